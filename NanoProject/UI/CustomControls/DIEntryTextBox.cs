using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

using NanoProject.Blocks;

namespace NanoProject.UI.CustomControls
{
    /// <summary>
    /// Text box for a data item operand, the form of DIEntryControl that lives directly on a
    /// dialog: the dialog owns the caption label, the subtype label and the find button and hands
    /// them in. Typed text is resolved as a tag name, a bare logical index or a logical ID when the
    /// box is left; a good entry is rewritten as ID plus quoted tag.
    /// </summary>
    internal class DIEntryTextBox : TextBox
    {
        #region ***** properties *****
        public bool IgnoreSubType { get { return _IgnoreSubType; } set { _IgnoreSubType = value; } }
        public bool IncludeSubtypeUnconfigured { get { return _IncludeSubtypeUnconfigured; } set { _IncludeSubtypeUnconfigured = value; } }
        public bool IncludeSubtypeNone { get { return _IncludeSubtypeNone; } set { _IncludeSubtypeNone = value; } }
        /// <summary>
        /// Refuse read-only data items, in typing and in the find list.
        /// </summary>
        public bool HideReadOnly { get { return _HideReadOnly; } set { _HideReadOnly = value; } }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<DISubTypes> SubTypeList { get { return _SubTypeList; } set { _SubTypeList = value; } }
        /// <summary>
        /// Caption label that follows the box's Enabled and Visible state; may be null.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Label ControlLabel { get { return _ControlLabel; } set { _ControlLabel = value; } }
        /// <summary>
        /// Label that shows the subtype of the entered item; may be null.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Label SubTypeLabel { get { return _SubTypeLabel; } set { _SubTypeLabel = value; } }
        /// <summary>
        /// The operand the box edits.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ExpressionOperand DIEOperand { get { return _Operand; } set { _Operand = value; } }
        #endregion ***** properties *****

        #region ***** class variables *****
        private ExpressionOperand _Operand;
        private IDataItemValidation _IDataItemValidation;
        private IProject _Project;
        private Button _FindButton;
        private Label _ControlLabel;
        private Label _SubTypeLabel;
        private bool _TextEntryValid;
        private string _LastText = String.Empty;

        private bool _IgnoreSubType = false;
        private bool _IncludeSubtypeUnconfigured = true;
        private bool _IncludeSubtypeNone = true;
        private bool _HideReadOnly = false;
        private List<DISubTypes> _SubTypeList;
        #endregion ***** class variables *****

        #region ***** setup *****
        /// <summary>
        /// Binds the box to its operand and arms the find button, which opens the data item list
        /// below the box.
        /// </summary>
        public void Setup(IProject project, IDataItemValidation dataItemValidationInterface,
            ExpressionOperand operand, Button findButton)
        {
            _Project = project;
            _IDataItemValidation = dataItemValidationInterface;
            _Operand = operand;
            if (_FindButton != null)
                _FindButton.Click -= new EventHandler(FindButton_Click);
            _FindButton = findButton;
            if (_FindButton != null)
                _FindButton.Click += new EventHandler(FindButton_Click);
        }

        public ExpressionOperand GetOperand()
        {
            return _Operand;
        }

        public void SetOperand(ExpressionOperand operand)
        {
            _Operand = operand;
            ResetText();
        }
        #endregion ***** setup *****

        #region ***** public methods *****
        public void ClearText()
        {
            Text = string.Empty;
            if (_SubTypeLabel != null)
                _SubTypeLabel.Text = string.Empty;
            _LastText = Text;
        }

        /// <summary>
        /// Shows the operand as ID plus quoted tag, or nothing when no item is assigned.
        /// </summary>
        public override void ResetText()
        {
            if (_Operand != null && _Operand.DiType != DITypes.DINULL && _Operand.LogicalIndex != -1)
                Text = String.Format("{0} \"{1}\"", _Operand.Logical_ID, _Operand.TagName);
            else
                Text = string.Empty;

            if (_Operand != null)
                FillSubTypeLabel(_Operand);
            _LastText = Text;
        }
        #endregion ***** public methods *****

        #region ***** events *****
        private void FindButton_Click(object sender, EventArgs e)
        {
            DlgFindDataItem dlgFindDataItem = new DlgFindDataItem();
            dlgFindDataItem.Location = this.PointToScreen(new Point(-2, Height));
            dlgFindDataItem.Width = this.Width + (_FindButton != null ? _FindButton.Width : 0);
            dlgFindDataItem.Setup(_Project, _Operand, FoundDI_Callback,
                _IgnoreSubType, _IncludeSubtypeUnconfigured, _IncludeSubtypeNone, !_HideReadOnly, true, _SubTypeList);
            dlgFindDataItem.Show();
            dlgFindDataItem.Focus();
        }

        /// <summary>
        /// Takes the pick of the find list; an empty ID means nothing was picked.
        /// </summary>
        public void FoundDI_Callback(string logicalID)
        {
            if (logicalID.Length > 0)
            {
                DataItem di = _Project.GetDataItem(logicalID);
                if (di == null)
                    throw (new Exception("DIEntryTextBox.FoundDI_Callback: LID returned from Find Dialog not found."));

                _Operand.LogicalIndex = di.LogicalIndex;
                Text = String.Format("{0} \"{1}\"", _Operand.LogicalID, di.TagName);
                _LastText = Text;
                _Operand.DiSubType = di.SubType;
                FillSubTypeLabel(_Operand);
                _TextEntryValid = true;
                _IDataItemValidation.ValidatedLeave_Callback(this);
            }
            else
                Focus();
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.KeyCode == Keys.Return)
            {
                OnLeave(EventArgs.Empty);
                if (_TextEntryValid)
                    _IDataItemValidation.OK_Click_Callback(this, null);
            }
        }

        protected override void OnLeave(EventArgs e)
        {
            base.OnLeave(e);
            if (_Project != null && _Operand != null)
                ValidateEntry();
        }

        /// <summary>
        /// Text set while the box lacks focus counts as accepted; typed text does not.
        /// </summary>
        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            if (!ContainsFocus)
                _LastText = Text;
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
            if (_ControlLabel != null)
                _ControlLabel.Enabled = Enabled;
            if (_SubTypeLabel != null)
                _SubTypeLabel.Enabled = Enabled;
            if (_FindButton != null)
                _FindButton.Enabled = Enabled;
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (_ControlLabel != null)
                _ControlLabel.Visible = Visible;
            if (_FindButton != null)
                _FindButton.Visible = Visible;
        }
        #endregion ***** events *****

        #region ***** validation *****
        /// <summary>
        /// The entry is tried as a tag of the operand's type, then as a bare logical index, then as
        /// the localized type prefix followed by "-" and a number; anything else is refused and the
        /// operand unassigned (-1).
        /// </summary>
        private void ValidateEntry()
        {
            _TextEntryValid = false;
            if (DataItemValidation.IsUnValidatedLeaveOK(_IDataItemValidation, this))
            {
                Text = string.Empty;
                return;
            }

            Text = Text.Trim();
            if (Text == _LastText)
                return;

            if (Text == string.Empty && _LastText != string.Empty)
            {
                _Operand.LogicalIndex = -1;
                return;
            }

            DataItem di;
            int logicalIndex;
            if ((di = _Project.GetDataItem(_Operand.DiType, Text)) != null)
                _Operand.LogicalIndex = di.LogicalIndex;
            else if (int.TryParse(Text, NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out logicalIndex))
            {
                _Operand.LogicalIndex = logicalIndex;
                di = _Project.GetDataItem(_Operand);
                if (di == null)
                {
                    Refuse(Resources.Resources.Error_BlockEdit_InvalidIndex);
                    return;
                }
            }
            else if (Text.ToUpper().StartsWith(DataItem.DIPrefixLocalized[_Operand.DiType]))
            {
                int charIndex = Text.IndexOf('-');
                if (charIndex == -1 || !int.TryParse(Text.Substring(charIndex + 1), NumberStyles.Integer,
                        NumberFormatInfo.InvariantInfo, out logicalIndex))
                {
                    Refuse(Resources.Resources.Error_BlockEdit_InvalidDataItem);
                    return;
                }
                _Operand.LogicalIndex = logicalIndex;
                di = _Project.GetDataItem(_Operand);
                if (di == null)
                {
                    Refuse(Resources.Resources.Error_BlockEdit_InvalidDataItem);
                    return;
                }
            }
            else
            {
                Refuse(Resources.Resources.Error_BlockEdit_InvalidDataItem);
                return;
            }

            if (DataItem.IsReadOnly(di.Attributes) && _HideReadOnly)
            {
                MessageBox.Show(
                    String.Format(Resources.Resources.Error_BlockEdit_ReadOnly, di.Logical_ID, di.TagName),
                    Resources.Resources.MsgBox_EnterDataItem,
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                _Operand.LogicalIndex = -1;
                Focus();
                return;
            }

            Text = String.Format("{0} \"{1}\"", _Operand.LogicalID, di.TagName);
            _LastText = Text;
            _Operand.DiSubType = di.SubType;
            FillSubTypeLabel(_Operand);
            _TextEntryValid = true;
            _IDataItemValidation.ValidatedLeave_Callback(this);
        }

        private void Refuse(string format)
        {
            MessageBox.Show(
                String.Format(format, DataItem.DITypeLocalized[_Operand.DiType], _Operand.LogicalID),
                Resources.Resources.MsgBox_EnterDataItem,
                MessageBoxButtons.OK, MessageBoxIcon.Warning);
            _Operand.LogicalIndex = -1;
            Focus();
        }

        private void FillSubTypeLabel(ExpressionOperand operand)
        {
            if (_SubTypeLabel == null)
                return;
            _SubTypeLabel.Text = string.Empty;
            if (operand.DiSubType != DISubTypes.None)
                _SubTypeLabel.Text = DataItem.DISubTypeLocalized[operand.DiSubType];
        }
        #endregion ***** validation *****
    }
}
