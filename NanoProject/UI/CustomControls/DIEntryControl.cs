/*
 * A data-item entry field that binds to an ExpressionOperand set in Setup and lets the user choose
 * a project data item by typing or through a non-modal find dialog. Typed text is checked when the
 * text box loses focus (or on Return) by matching it to a data item, or by reading it as a plain
 * index or as the type's prefix followed by a dash and an index. A dialog selection arrives
 * through FoundDI_Callback. Either path writes the item's logical index and subtype into the
 * operand, shows its ID and quoted tag name, refreshes the subtype/units label and notifies the
 * IDataItemValidation owner. Setup must run before any other public call or event, because the
 * operand, project and validation interface are dereferenced without checks.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Globalization;

using NanoProject.Blocks;
using NanoProject.UI.Resources;

namespace NanoProject.UI.CustomControls
{
    internal sealed partial class DIEntryControl : UserControl
    {
        #region ***** properties *****
        /// <summary>
        /// Raised whenever the subtype label is rebuilt; the subscriber returns the integer units
        /// for the operand, and a units suffix is appended to the label only when the result is not
        /// None.
        /// </summary>
        public event FormattingIntegerDelegate FormattingInteger;
        public string LabelText { get { return lblDataItem.Text; } set { lblDataItem.Text = value; } }

        /// <summary>
        /// This property and the next five are only handed on to the find dialog's Setup; typed
        /// entries are checked against ShowReadOnly alone.
        /// </summary>
        public bool IgnoreSubType { get { return _IgnoreSubType; } set { _IgnoreSubType = value; } }
        public bool IncludeSubtypeUnconfigured { get { return _IncludeSubtypeUnconfigured; } set { _IncludeSubtypeUnconfigured = value; } }
        public bool IncludeSubtypeNone { get { return _IncludeSubtypeNone; } set { _IncludeSubtypeNone = value; } }
        public bool ShowReadOnly { get { return _ShowReadOnly; } set { _ShowReadOnly = value; } }
        public bool ShowSubTypeLabel { get { return _ShowSubTypeLabel; } set { _ShowSubTypeLabel = value; } }
        public bool ShowSubTypeInFind { get { return _ShowSubTypeInFind; } set { _ShowSubTypeInFind = value; } }
        public List<DISubTypes> SubTypeList { get { return _SubTypeList; } set { _SubTypeList = value; } }
        #endregion ***** properties *****

        #region ***** class variables *****
        private ExpressionOperand _Operand;
        private IDataItemValidation _IDataItemValidation;
        private IProject _Project;
        /// <summary>
        /// True only after an entry has been accepted by Leave or by FoundDI_Callback; every Leave
        /// clears it first, and the Return key reads it.
        /// </summary>
        private bool _TextEntryValid;
        /// <summary>
        /// Last accepted or programmatically set text; Leave skips validation when the trimmed text
        /// still equals it.
        /// </summary>
        private string _LastText = String.Empty;

        private bool _IgnoreSubType = false;
        private bool _IncludeSubtypeUnconfigured = true;
        private bool _IncludeSubtypeNone = true;
        private bool _ShowReadOnly = true;
        private bool _ShowSubTypeLabel;
        private bool _ShowSubTypeInFind;
        private List<DISubTypes> _SubTypeList;
        #endregion ***** class variables *****


        #region ***** constructor / clean up *****
        public DIEntryControl()
        {
            InitializeComponent();
            _IgnoreSubType = false;
            _IncludeSubtypeUnconfigured = true;
            _IncludeSubtypeNone = true;
            _ShowReadOnly = true;
            _SubTypeList = null;
            // Clears the design-time placeholder so the subtype label starts empty.
            lblSubType.Text = String.Empty;

            // Puts the drop-down button flush against the text box's right edge, which is 296 with
            // the designer layout, and matches its height.
            btnFind.Left = txtDataItem.Right;
            btnFind.Top = txtDataItem.Top;
            btnFind.Height = txtDataItem.Height;
        }

        /// <summary>
        /// Setup resets ShowReadOnly to true, so a ShowReadOnly value assigned before this call is
        /// lost.
        /// </summary>
        public void Setup(IProject project, IDataItemValidation dataItemValidationInterface,
            ExpressionOperand operand, bool showSubTypeLabel)
        {
            _Project = project;
            _IDataItemValidation = dataItemValidationInterface;
            _Operand = operand;
            _ShowSubTypeLabel = showSubTypeLabel;
            _ShowReadOnly = true;
        }

        protected override void OnPaint(PaintEventArgs pe)
        {
            base.OnPaint(pe);
        }
        #endregion ***** constructor / clean up *****


        #region ***** public methods *****
        public void ClearText()
        {
            txtDataItem.Text = string.Empty;
            lblSubType.Text = string.Empty;
            // Storing the cleared text means an immediate Leave sees no change and does not
            // validate.
            _LastText = txtDataItem.Text;
        }

        public void ResetText()
        {
            // A DINULL type or a LogicalIndex of -1 means no data item is selected, so the box is
            // left empty.
            if (_Operand.DiType != DITypes.DINULL && _Operand.LogicalIndex != -1)
                txtDataItem.Text = String.Format("{0} \"{1}\"", _Operand.Logical_ID, _Operand.TagName);
            else
                txtDataItem.Text = string.Empty;

            FillSubTypeLabel(_Operand);

            _LastText = txtDataItem.Text;
        }
        #endregion ***** public methods *****


        #region ***** events *****
        private void btnFind_Paint(object sender, PaintEventArgs e)
        {
            // Paints the button face as a combo-box drop-down arrow.
            ControlPaint.DrawComboButton(e.Graphics, ((Button)sender).ClientRectangle, ButtonState.Normal);
        }

        private void btnFind_Click(object sender, EventArgs e)
        {
            DlgFindDataItem dlgFindDataItem = new DlgFindDataItem();
            // Opens the dialog 2 px left of and 19 px below the control's top-left corner in
            // screen coordinates, widened by the button, e.g. 313 + 16 = 329 with the designer
            // sizes.
            dlgFindDataItem.Location = this.PointToScreen(new Point(-2, 19));
            dlgFindDataItem.Width = this.Width + btnFind.Width;
            dlgFindDataItem.Setup(_Project, _Operand, FoundDI_Callback,
                _IgnoreSubType, _IncludeSubtypeUnconfigured, _IncludeSubtypeNone, _ShowReadOnly, _ShowSubTypeInFind, _SubTypeList);
            
            // Show is non-modal, so this returns at once and the chosen item arrives later through
            // FoundDI_Callback.
            dlgFindDataItem.Show();
            dlgFindDataItem.Focus();
        }

        public void FoundDI_Callback(string logicalID)
        {
            // An empty ID means the dialog ended without a selection, so focus simply returns to
            // the text box.
            if (logicalID.Length > 0)
            {
                DataItem di = _Project.GetDataItem(logicalID);
                if (di == null)
                    throw(new Exception("DIEntryControl.FindButton_Click: LID returned from Find Dialog not found."));

                _Operand.LogicalIndex = di.LogicalIndex;
                txtDataItem.Text = String.Format("{0} \"{1}\"", _Operand.LogicalID, di.TagName);
                _LastText = txtDataItem.Text;
                _Operand.DiSubType = di.SubType;
                FillSubTypeLabel(_Operand);
                _TextEntryValid = true;
                _IDataItemValidation.ValidatedLeave_Callback(this);
            }
            else
                txtDataItem.Focus();
        }


        private void txtDataItem_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                // Return runs the same validation as losing focus, and the OK callback fires only
                // if that validation accepted the entry.
                txtDataItem_Leave(sender, new EventArgs());
                if (_TextEntryValid)
                    _IDataItemValidation.OK_Click_Callback(sender, null);
            }
        }

        private void txtDataItem_Leave(object sender, EventArgs e)
        {
            _TextEntryValid = false;
            // When the validation interface allows leaving without checks, the text is wiped and
            // the operand is left unchanged.
            if (DataItemValidation.IsUnValidatedLeaveOK(_IDataItemValidation, this))
            {
                txtDataItem.Text = string.Empty;
                return;
            }

            txtDataItem.Text = txtDataItem.Text.Trim();
            // Unchanged text returns with _TextEntryValid still false, so Return on an already
            // accepted entry does not fire the OK callback.
            if (txtDataItem.Text == _LastText)
                return;


            txtDataItem.Text = txtDataItem.Text.Trim();
            // Erasing a previous entry clears the selection by setting the index to -1, with no
            // message.
            if (txtDataItem.Text == string.Empty && _LastText != string.Empty)
            {
                _Operand.LogicalIndex = -1;
                return;
            }

            DataItem di;

            // Lookup order: first the text as given for the operand's type, then a plain integer
            // index, then the type prefix with a dash and an index; anything else is rejected.
            if ((di = _Project.GetDataItem(_Operand.DiType, txtDataItem.Text)) != null)
                _Operand.LogicalIndex = di.LogicalIndex;
            else
            {
                int logicalIndex;
                // For example, "42" sets LogicalIndex to 42 and then checks that such an item
                // exists.
                if (int.TryParse(txtDataItem.Text, NumberStyles.Integer,
                        NumberFormatInfo.InvariantInfo, out logicalIndex))
                {
                    _Operand.LogicalIndex = logicalIndex;

                    di = _Project.GetDataItem(_Operand);
                    if (di == null)
                    {
                        MessageBox.Show(
                            String.Format(Resources.Resources.Error_BlockEdit_InvalidIndex, DataItem.DITypeLocalized[_Operand.DiType], _Operand.LogicalID),
                            Resources.Resources.MsgBox_EnterDataItem,
                            MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        _Operand.LogicalIndex = -1;
                        txtDataItem.Focus();
                        return;
                    }
                }
                else if (txtDataItem.Text.ToUpper().StartsWith(DataItem.DIPrefixLocalized[_Operand.DiType]))
                {
                    // The index is whatever follows the first dash, so with a type prefix P the
                    // input "p-7" upper-cases to match the prefix and yields index 7.
                    int charIndex = txtDataItem.Text.IndexOf('-');
                    if (charIndex == -1 || charIndex == Text.Length || !int.TryParse(
                        txtDataItem.Text.Substring(charIndex + 1), NumberStyles.Integer,
                        NumberFormatInfo.InvariantInfo, out logicalIndex))
                    {
                        MessageBox.Show(
                            String.Format(Resources.Resources.Error_BlockEdit_InvalidDataItem, DataItem.DITypeLocalized[_Operand.DiType], _Operand.LogicalID),
                            Resources.Resources.MsgBox_EnterDataItem,
                            MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        _Operand.LogicalIndex = -1;
                        txtDataItem.Focus();
                        return;
                    }
                    _Operand.LogicalIndex = logicalIndex;
                    di = _Project.GetDataItem(_Operand);
                    if (di == null)
                    {
                        MessageBox.Show(
                            String.Format(Resources.Resources.Error_BlockEdit_InvalidDataItem, DataItem.DITypeLocalized[_Operand.DiType], _Operand.LogicalID),
                            Resources.Resources.MsgBox_EnterDataItem,
                            MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        _Operand.LogicalIndex = -1;
                        txtDataItem.Focus();
                        return;
                    }
                }
                else
                {
                    MessageBox.Show(
                        String.Format(Resources.Resources.Error_BlockEdit_InvalidDataItem, DataItem.DITypeLocalized[_Operand.DiType], _Operand.LogicalID),
                        Resources.Resources.MsgBox_EnterDataItem,
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    _Operand.LogicalIndex = -1;
                    txtDataItem.Focus();
                    return;
                }
            }
            // Read-only items are refused only when ShowReadOnly is false; after a refusal the
            // index is -1 and the typed text stays in the box.
            if (DataItem.IsReadOnly(di.Attributes) && !_ShowReadOnly)
            {
                MessageBox.Show(
                    String.Format(Resources.Resources.Error_BlockEdit_ReadOnly, di.Logical_ID, di.TagName),
                    Resources.Resources.MsgBox_EnterDataItem,
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                _Operand.LogicalIndex = -1;
                txtDataItem.Focus();
                return;
            }

            // Replaces the input with the canonical ID and quoted tag name and records it, so
            // leaving again without edits skips validation.
            txtDataItem.Text = String.Format("{0} \"{1}\"", _Operand.LogicalID, di.TagName);
            _LastText = txtDataItem.Text;
            _Operand.DiSubType = di.SubType;
            FillSubTypeLabel(_Operand);
            _TextEntryValid = true;
            _IDataItemValidation.ValidatedLeave_Callback(this);
        }

        /// <summary>
        /// Rebuilds the label from the localized subtype name plus an optional units suffix; with
        /// subtype None and units Second the text becomes a space followed by the seconds string.
        /// </summary>
        private void FillSubTypeLabel(ExpressionOperand operand)
        {
            lblSubType.Text = string.Empty;
            if (operand.DiSubType != DISubTypes.None)
            {
                if (operand.DiType == DITypes.DIREGISTER && operand.DiSubType == DISubTypes.Integer)
                    lblSubType.Text = DataItem.DISubTypeLocalized[DISubTypes.Integer];
                else
                    lblSubType.Text = DataItem.DISubTypeLocalized[operand.DiSubType];
            }

            IntegerUnits units = IntegerUnits.None;
            if (FormattingInteger != null)
                units = FormattingInteger(this, operand);

            if (units != IntegerUnits.None)
            {
                lblSubType.Text += " ";

                switch (units)
                {
                    case IntegerUnits.MSec: lblSubType.Text += Resources.Resources.IntegerUnits_MSecs; break;
                    case IntegerUnits.Second: lblSubType.Text += Resources.Resources.IntegerUnits_Secs; break;
                    case IntegerUnits.Day: lblSubType.Text += Resources.Resources.IntegerUnits_Days; break;
                    case IntegerUnits.Scalar: lblSubType.Text += Resources.Resources.IntegerUnits_Scalar; break;
                }
            }

            // An empty label is always hidden; otherwise it is shown only when Setup asked for the
            // subtype label.
            if (lblSubType.Text == string.Empty)
                lblSubType.Visible = false;
            else
                lblSubType.Visible = _ShowSubTypeLabel;
        }

        /// <summary>
        /// Text set while the box does not hold focus is programmatic, so it becomes the baseline;
        /// text typed by the user keeps the old baseline so Leave can detect the edit.
        /// </summary>
        private void txtDataItem_TextChanged(object sender, EventArgs e)
        {
            if (!this.txtDataItem.ContainsFocus)
                _LastText = txtDataItem.Text;
        }

        private void txtDataItem_MouseDoubleClick(object sender, MouseEventArgs e)
        {
        }

        /// <summary>
        /// Copies the enabled state of the whole control, not the text box, to the child controls;
        /// the subtype label follows it only when it is configured to be shown.
        /// </summary>
        private void txtDataItem_EnabledChanged(object sender, EventArgs e)
        {
            this.lblDataItem.Enabled = this.Enabled;
            if (_ShowSubTypeLabel)
                this.lblSubType.Enabled = this.Enabled;
            this.btnFind.Enabled = this.Enabled;
        }

        /// <summary>
        /// Mirrors the control's visibility onto the caption label, and onto the subtype label when
        /// that label is configured to be shown.
        /// </summary>
        private void txtDataItem_VisibleChanged(object sender, EventArgs e)
        {
            this.lblDataItem.Visible = this.Visible;
            if (_ShowSubTypeLabel)
                this.lblSubType.Visible = this.Visible;
        }

        #endregion ***** events *****
    }
}
