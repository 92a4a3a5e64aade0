/*
 * Modal dialog that collects one constant value while debugging a data item. Setup must be called
 * before the dialog is shown. It records the project and item type, builds a constant
 * ExpressionOperand whose integer limits depend on that type, and hands the operand to a
 * ConstantEntryPanel, which edits it. The form passes itself to the panel as its
 * IDataItemValidation host, so the panel can fire OK or skip validation when Cancel is active.
 * After the dialog closes, callers read Result and Value.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using NanoProject.Blocks;
using NanoProject.Rules;
using NanoProject.UI.CustomControls;
using Utilities;

namespace NanoProject.UI
{
    /// <summary>
    /// Debug value form
    /// </summary>
    internal sealed class DlgEnterDebugValue : Form, IDataItemValidation
    {
        #region declarations

        private IContainer components;
        private Button btnCancel;
        private Button btnOK;
        private ConstantEntryPanel pnlConstantEntry;

        /// <summary>
        /// Shared with the operand, which is created in Setup. It is built in the constructor so it
        /// already exists by then.
        /// </summary>
        ErrorList _Errors;
        /// <summary>
        /// Stays Cancel unless OK is pressed with a non-blank value. Closing the window or pressing
        /// Cancel leaves it as Cancel.
        /// </summary>
        DialogResult _Result;

        IProject _Project;

        DITypes _DIType;
        DISubTypes _DISubType;
        bool _AllowCancel;

        /// <summary>
        /// A new operand is created on each Setup call. Reading Value before Setup dereferences
        /// null.
        /// </summary>
        ExpressionOperand _Operand;

        #endregion

        #region construction/destruction

        /// <summary>
        /// Constructor
        /// </summary>
        public DlgEnterDebugValue()
        {
            InitializeComponent();

            this._Errors = new ErrorList();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer initialization
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(DlgEnterDebugValue));
            this.btnCancel = new Button();
            this.btnOK = new Button();
            this.pnlConstantEntry = new ConstantEntryPanel();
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
            // pnlConstantEntry
            // 
            resources.ApplyResources(this.pnlConstantEntry, "pnlConstantEntry");
            this.pnlConstantEntry.Name = "pnlConstantEntry";
            // 
            // DlgEnterDebugValue
            // 
            this.AcceptButton = this.btnOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.pnlConstantEntry);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.Name = "DlgEnterDebugValue";
            this.ShowInTaskbar = false;
            this.Load += new EventHandler(this.DlgEnterDebugValue_Load);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Setup
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="project"></param>
        /// <param name="diType"></param>
        /// <param name="diSubType"></param>
        /// <param name="tcField"></param>
        /// <param name="title"></param>
        /// <param name="allowCancel"></param>
        public void Setup(Control parent, IProject project, DITypes diType, DISubTypes diSubType, TCFields tcField, string title, bool allowCancel)
        {
            _Project = project;

            _DIType = diType;
            _DISubType = diSubType;
            _AllowCancel = allowCancel;

            this.Text = title;
            // Without a control box the title bar has no close button, so the user must enter a
            // value when cancelling is not allowed.
            this.ControlBox = allowCancel;

            // Resets the result so a reused dialog starts out cancelled.
            _Result = DialogResult.Cancel;

            if (_AllowCancel == false)
            {
                btnCancel.Visible = false;
                btnOK.Text = Resources.Resources.DlgEnterValue_Enter;
            }

            _Operand = new ExpressionOperand(_Project, _Errors);
            // The operand is always a constant. The item's own type only chooses the range set
            // below.
            _Operand.DiType = DITypes.DICONSTANT;
            _Operand.DiSubType = _DISubType;

            // Only the combinations listed here get limits. For example, DIREGISTER with a
            // non-Integer subtype, or any type not listed, keeps the operand's existing limits.
            if ((diType == DITypes.DIREGISTER) && (diSubType == DISubTypes.Integer))
            {
                _Operand.MinIntegerValue = (int)MathRules.MIN_INT;
                _Operand.MaxIntegerValue = (int)MathRules.MAX_INT;
            }
            else if ((diType == DITypes.DIHSC) && (diSubType == DISubTypes.None))
            {
                _Operand.MinIntegerValue = (int)MathRules.MIN_COUNTER;
                _Operand.MaxIntegerValue = (int)MathRules.MAX_COUNTER;
            }
            else if (diType == DITypes.DITMRCNTR)
            {
                _Operand.MinIntegerValue = (int)MathRules.MIN_COUNTER;
                _Operand.MaxIntegerValue = (int)MathRules.MAX_COUNTER;
            }
            else if ((diType == DITypes.DICONSTANT) && (diSubType == DISubTypes.Integer))
            {
                _Operand.MinIntegerValue = (int)MathRules.MIN_INT;
                _Operand.MaxIntegerValue = (int)MathRules.MAX_INT;
            }
            else if (diType == DITypes.DIOUTPUT)
            {
                _Operand.MinIntegerValue = (int)MathRules.MIN_INT;
                _Operand.MaxIntegerValue = (int)MathRules.MAX_INT;
            }
            else if (diType == DITypes.DIAIN)
            {
                _Operand.MinIntegerValue = (int)MathRules.MIN_AIN;
                _Operand.MaxIntegerValue = (int)MathRules.MAX_AIN;
            }
        
            // The panel receives the operand after its limits have been set, and receives this
            // form as its validation host.
            pnlConstantEntry.Setup(parent, _Operand, this, tcField);
            pnlConstantEntry.ResetValue();
        }

        #endregion

        #region public properties

        /// <summary>
        /// Return dialog result
        /// </summary>
        public DialogResult Result
        {
            get { return _Result; }
        }

        /// <summary>
        /// Return entered value
        /// </summary>
        public string Value
        {
            get { return _Operand.Value; }
        }

        #endregion

        #region overrides

        /// <summary>
        /// On load
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DlgEnterDebugValue_Load(object sender, EventArgs e)
        {
            pnlConstantEntry.Focus();
            // Focuses the panel first, then lets the panel move focus to its own entry control.
            pnlConstantEntry.SetFocus();
        }

        #endregion

        #region event handlers

        /// <summary>
        /// Ok button click event handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnOK_Click(object sender, EventArgs e)
        {
            // Moving focus to OK takes it away from the entry panel before the value is read. This
            // also covers OK reached through the Enter key or the validation callback.
            if (!btnOK.Focused)
                btnOK.Focus();

            // A blank or whitespace-only entry counts as a cancel. For example, "  " trims to
            // length 0, so the result is Cancel.
            if (_Operand.Value.Trim().Length == 0)
            {
                _Result = DialogResult.Cancel;
            }
            else
            {
                _Result = DialogResult.OK;
            }

            Close();
        }

        /// <summary>
        /// Cancel button click event handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Closes without changing the result, which Setup set to Cancel.
            Close();
        }

        #endregion

        #region IDataItemValidation Interface

        bool IDataItemValidation.IsUnValidatedLeaveOK(Control sender)
        {
            // Focus may leave the entry unvalidated only when Cancel is the active control, so an
            // invalid entry does not block cancelling.
            if (ActiveControl == btnCancel)
                return true;

            return false;
        }

        void IDataItemValidation.OK_Click_Callback(object sender, EventArgs e)
        {
            // Lets the panel trigger the same path as clicking OK, including the blank-value
            // check.
            this.btnOK_Click(sender, e);
        }

        void IDataItemValidation.ValidatedLeave_Callback(object sender)
        {
            // Nothing needs doing after a validated leave.
            return;
        }

        #endregion //IDataItemValidation
    }
}
