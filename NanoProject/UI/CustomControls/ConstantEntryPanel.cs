using NanoProject.Blocks;
using NanoProject.Rules;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using resources = NanoProject.UI.Resources.Resources;

namespace NanoProject.UI.CustomControls
{
    internal sealed partial class ConstantEntryPanel : Panel
	{
        //------------------------------------------------------------
        #region Delegates

        public event FormattingIntegerDelegate FormattingInteger;
        #endregion /* Delegates */

        //------------------------------------------------------------
        #region Member Variables

        private System.Windows.Forms.Control _Parent;
        /// <summary>
        /// Edits go straight to this operand: each validation writes FormattedValue into it.
        /// </summary>
        private ExpressionOperand _Operand;
        private IDataItemValidation _IDataItemValidation;
        private TCFields _TCField;
        /// <summary>
        /// Set only after a full successful validation; the Enter key handler reads it to decide
        /// whether to confirm.
        /// </summary>
        private bool _ValueEntryValid;
        #endregion /* Member Variables */

        //------------------------------------------------------------
        #region Lifetime Management
        public ConstantEntryPanel()
        {
            InitializeComponent();

            // Starts hidden because ResetValue decides which editor control is shown for the
            // operand's subtype.
            txtValue.Visible = false;
        }

        /// <summary>
        /// Setup this object for operation.
        /// </summary>
        /// <param name="parent">Owner control of the panel</param>
        /// <param name="operand">Operand whose constant value is edited</param>
        /// <param name="dataItemValidationInterface">Validation callbacks of the owner</param>
        public void Setup(System.Windows.Forms.Control parent, ExpressionOperand operand, IDataItemValidation dataItemValidationInterface)
        {
            // TCFields.None makes ResetValue use the generic labels for timer and counter
            // subtypes.
            Setup(parent, operand, dataItemValidationInterface, TCFields.None);
        }

        /// <summary>
        /// Setup this object for operation when there is a Timer or Counter associated with the constant
        /// </summary>
        /// <param name="parent">Owner control of the panel</param>
        /// <param name="operand">Operand whose constant value is edited</param>
        /// <param name="dataItemValidationInterface">Validation callbacks of the owner</param>
        /// <param name="tcField">Field that the constant is associated with</param>
        public void Setup(System.Windows.Forms.Control parent, ExpressionOperand operand, IDataItemValidation dataItemValidationInterface, TCFields tcField)
        {
            _Parent = parent;
            _Operand = operand;
            _IDataItemValidation = dataItemValidationInterface;
            _TCField = tcField;

            // setup day of week selection combobox with names and index numbers
            cboDayOfWeek.Items.Clear();
            // Day names come from the current culture; the combo index is stored as the
            // day-of-week value, so list order must match DayNames order.
            string[] dayNames = System.Globalization.DateTimeFormatInfo.CurrentInfo.DayNames;
            cboDayOfWeek.Items.AddRange(dayNames);

            // setup the datepicker
            dateTimePicker.MinDate = MathRules.MIN_DATE;
            // These overwrite the designer's date range, so MathRules decides the limits the
            // picker accepts.
            dateTimePicker.MaxDate = MathRules.MAX_DATE;
        }
		#endregion /* Lifetime Management */

        //------------------------------------------------------------
        #region Properties
        #endregion /* Properties */

        //------------------------------------------------------------
		#region Functions

        /// <summary>
        /// Reset the constant value based on the operand value
        /// </summary>
        public void ResetValue()
        {
            // Setup must run before this, since every branch reads _Operand.
            lblValue.Visible = true;

            switch (_Operand.DiSubType)
            {
                case DISubTypes.Integer:
                    // The resource text holds placeholders {0} and {1} for the operand's minimum
                    // and maximum integer values.
                    lblValue.Text = String.Format(resources.ConstantEntryLabel_Integer, _Operand.MinIntegerValue, _Operand.MaxIntegerValue);
                    txtValue.Text = _Operand.FormattedValue;
                    txtValue.Visible = true;
                    cboDayOfWeek.Visible = false;
                    dateTimePicker.Visible = false;
                    btnHelper.Visible = false;
                    break;
                case DISubTypes.Date:
                    lblValue.Text = resources.ConstantEntryLabel_Date;
                    dateTimePicker.Format = DateTimePickerFormat.Custom;
                    dateTimePicker.CustomFormat = CultureInfo.CurrentUICulture.DateTimeFormat.ShortDatePattern;
                    // Setting Text parses the operand's formatted string; a value outside
                    // MinDate..MaxDate makes the picker throw.
                    dateTimePicker.Text = _Operand.FormattedValue;
                    txtValue.Visible = false;
                    cboDayOfWeek.Visible = false;
                    dateTimePicker.Visible = true;
                    btnHelper.Visible = true;
                    break;
                case DISubTypes.Time:
                    lblValue.Text = resources.ConstantEntryLabel_Time;
                    dateTimePicker.Format = DateTimePickerFormat.Custom;
                    // Time uses the invariant long-time pattern while Date uses the UI culture's
                    // short-date pattern, so time text must be in invariant form.
                    dateTimePicker.CustomFormat = DateTimeFormatInfo.InvariantInfo.LongTimePattern;
                    dateTimePicker.Text = _Operand.FormattedValue;
                    txtValue.Visible = false;
                    cboDayOfWeek.Visible = false;
                    dateTimePicker.Visible = true;
                    btnHelper.Visible = false;
                    break;
                case DISubTypes.DayOfWeek:
                    lblValue.Text = resources.ConstantEntryLabel_DOW;
                    // An index outside the item range makes the ComboBox throw, so
                    // GetDayOfWeekValue must lie within 0..6 or be -1.
                    cboDayOfWeek.SelectedIndex = _Operand.GetDayOfWeekValue();
                    txtValue.Visible = false;
                    cboDayOfWeek.Visible = true;
                    dateTimePicker.Visible = false;
                    btnHelper.Visible = false;
                    break;
                case DISubTypes.HrsMinSec:
                    switch (_TCField)
                    {
                        case TCFields.Accumulator:
                            lblValue.Text = resources.ConstantEntryLabel_HMS_Accumulator;
                            break;
                        case TCFields.Preset:
                            lblValue.Text = resources.ConstantEntryLabel_HMS_Preset;
                            break;
                        default:
                            lblValue.Text = resources.ConstantEntryLabel_HMS;
                            break;
                    }
                    txtValue.Text = _Operand.FormattedValue;
                    txtValue.Visible = true;
                    cboDayOfWeek.Visible = false;
                    dateTimePicker.Visible = false;
                    btnHelper.Visible = false;
                    break;
                case DISubTypes.MSec:
                    switch (_TCField)
                    {
                        case TCFields.Accumulator:
                            lblValue.Text = resources.ConstantEntryLabel_MSec_Accumulator;
                            break;
                        case TCFields.Preset:
                            lblValue.Text = resources.ConstantEntryLabel_MSec_Preset;
                            break;
                        default:
                            lblValue.Text = resources.ConstantEntryLabel_MSec;
                            break;
                    }

                    txtValue.Text = _Operand.FormattedValue;
                    txtValue.Visible = true;
                    cboDayOfWeek.Visible = false;
                    dateTimePicker.Visible = false;
                    btnHelper.Visible = false;
                    break;
                case DISubTypes.Counter:
                // Tristate shares the counter labels and range formatting.
                case DISubTypes.None:
                    switch (_TCField)
                    {
                        case TCFields.Accumulator:
                            lblValue.Text = resources.ConstantEntryLabel_Counter_Accumulator;
                            break;
                        case TCFields.Preset:
                            lblValue.Text = resources.ConstantEntryLabel_Counter_Preset;
                            break;
                        default:
                            lblValue.Text = resources.ConstantEntryLabel_Counter;
                            break;
                    }
                    // Counter labels are formatted with the range, unlike the HMS and MSec labels,
                    // so only these resources may carry {0} and {1}.
                    lblValue.Text = String.Format(lblValue.Text, _Operand.MinIntegerValue, _Operand.MaxIntegerValue);

                    txtValue.Text = _Operand.FormattedValue;
                    txtValue.Visible = true;
                    cboDayOfWeek.Visible = false;
                    dateTimePicker.Visible = false;
                    btnHelper.Visible = false;
                    break;
                default:
                    // Any subtype added to DISubTypes needs a case here, or opening the panel
                    // throws.
                    throw new Exception("ConstantEntryPanel.EnableChanged: Invalid subtype for constant!");
            }

			IntegerUnits units = IntegerUnits.None;
		    if (FormattingInteger != null)
		    {
			    // With no subscriber the units stay Indeterminate and the units label is blanked.
			    units = FormattingInteger(this, _Operand);
		    }
            switch (units)
			{
				case IntegerUnits.MSec:
					lblIntegerUnits.Text = resources.IntegerUnits_MSecs;
					break;
				case IntegerUnits.Second:
					lblIntegerUnits.Text = resources.IntegerUnits_Secs;
					break;
				case IntegerUnits.Day:
					lblIntegerUnits.Text = resources.IntegerUnits_Days;
					break;
				case IntegerUnits.Scalar:
					lblIntegerUnits.Text = resources.IntegerUnits_Scalar;
					break;
				default:
					lblIntegerUnits.Text = string.Empty;
					break;
			}
        }

        #region OnPaint

        /// <summary>
        /// Paints the control
        /// </summary>
        /// <param name="pe">graphic clipping area</param>
        [SuppressMessage("Microsoft.Security", "CA2123:OverrideLinkDemandsShouldBeIdenticalToBase")]
        protected override void OnPaint(PaintEventArgs pe)
        {
            base.OnPaint(pe);
        }
        #endregion // OnPaint

        /// <summary>
        /// if an enter key is pressed inside the textbox then 'press' the parent's ok button
        /// </summary>
        /// <param name="sender">control sending the event</param>
        /// <param name="e">key event data</param>
        [SuppressMessage("Microsoft.Security", "CA2123:OverrideLinkDemandsShouldBeIdenticalToBase")]
        private void txtValue_KeyDown(object sender, KeyEventArgs e)
        {
            // make some calls based on the enter key
            if (e.KeyCode == Keys.Return)
            {
                // trigger validation
                txtValue_Leave(sender, new EventArgs());

                // if validation is ok then confirm/close the panel with the data
                if (_ValueEntryValid)
                {
                    // A null EventArgs is passed, so the callback must not read it.
                    _IDataItemValidation.OK_Click_Callback(sender, null);
                }
            }
        }

        /// <summary>
        /// Get the value from the text box and validate it by checking for string length, whole number, etc.
        /// </summary>
        /// <param name="sender">sending object</param>
        /// <param name="e">event data</param>
        [SuppressMessage("Microsoft.Security", "CA2123:OverrideLinkDemandsShouldBeIdenticalToBase")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        private void txtValue_Leave(object sender, EventArgs e)
        {
            // All three Leave handlers share one validation, whichever control was left.
            ValidateEntry(sender, e);
        }

        /// <summary>
        /// Get the value from the text box and validate it by checking for string length, whole number, etc.
        /// </summary>
        /// <param name="sender">sending object</param>
        /// <param name="e">event data</param>
        [SuppressMessage("Microsoft.Security", "CA2123:OverrideLinkDemandsShouldBeIdenticalToBase")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        private void cboDayOfWeek_Leave(object sender, EventArgs e)
        {
            ValidateEntry(sender, e);
        }

        /// <summary>
        /// Get the value from the text box and validate it by checking for string length, whole number, etc.
        /// </summary>
        /// <param name="sender">sending object</param>
        /// <param name="e">event data</param>
        [SuppressMessage("Microsoft.Security", "CA2123:OverrideLinkDemandsShouldBeIdenticalToBase")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        private void dateTimePicker_Leave(object sender, EventArgs e)
        {
            ValidateEntry(sender, e);
        }

        /// <summary>
        /// Generalized routine to validate the entry of text into datetimepicker and textbox
        /// </summary>
        /// <param name="sender">control being left</param>
        /// <param name="e">event data</param>
        private void ValidateEntry(object sender, EventArgs e)
        {
            // do a cancel check
            if (DataItemValidation.IsUnValidatedLeaveOK(_IDataItemValidation, this))
            {
                // Clears the panel's own Text, not the textbox; the entry is dropped without
                // validation, for example on cancel.
                Text = string.Empty;
                return;
            }

            // trim the value to be validated removing extraneous space on either side
            // note that the trim doesn't remove internal spaces
            txtValue.Text = txtValue.Text.Trim();

            // reset the validity flag and errors
            _ValueEntryValid = false;
            // Errors are cleared first so only errors from this assignment are reported below.
            _Operand.Errors.ResetErrors();

            switch (_Operand.DiSubType)
            {
                case DISubTypes.Integer:
                case DISubTypes.Counter:
                case DISubTypes.MSec:
                case DISubTypes.HrsMinSec:
                case DISubTypes.None:
                    _Operand.FormattedValue = txtValue.Text;
                    break;
                case DISubTypes.Date:
                case DISubTypes.Time:
                    _Operand.FormattedValue = dateTimePicker.Text;
                    break;
                case DISubTypes.DayOfWeek:
                    int dayOfWeek = cboDayOfWeek.SelectedIndex;
                    // Stores the combo index as text; with nothing selected this is "-1" and the
                    // operand's own checks decide it.
                    _Operand.FormattedValue = dayOfWeek.ToString(CultureInfo.InvariantCulture);
                    break;
                default:
                    throw new Exception("ConstantEntryPanel.txtValueLeave: Invalid subtype");
            }

            // present errors if there are errors
            if (_Operand.Errors.HasErrors)
            {
                // Focus goes back to the left control so the user must fix the entry;
                // _ValueEntryValid stays false.
                MessageBox.Show(_Operand.Errors.ToFormattedList(), resources.MsgBox_EnterConstantValue,
                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                // It goes back once the move that left it is done: taken back at once, Mono's second
                // select of a clicked text box left it again and the refusal showed twice.
                BeginInvoke(new MethodInvoker(delegate
                {
                    ((Control)sender).Focus();
                }));
                return;
            }

            // show the cleaned-up format
            txtValue.Text = _Operand.FormattedValue;
            
            // we're good, reset the flags and return
            _ValueEntryValid = true;
            // The owner is notified only after the value has passed and been written back in
            // normalized form.
            _IDataItemValidation.ValidatedLeave_Callback(this);
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Bubble up the exception if any are encountered")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "2", Justification = "Bubble up the exception if any are encountered")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "Bubble up the exception if any are encountered")]
        [SuppressMessage("Microsoft.Security", "CA2123:OverrideLinkDemandsShouldBeIdenticalToBase")]
        private void btnHelper_Click(object sender, EventArgs e)
        {
            if (_Operand.DiSubType == DISubTypes.Date)
            {
                // bring up datepicker dialog and return the value as a short date string
                DlgDatePicker datePickerDlg = new DlgDatePicker();
                Point locationSrc = PointToScreen(dateTimePicker.Location);
                // Shifts the dialog up by its height less the picker height, so its bottom lines
                // up with the picker's bottom.
                locationSrc.Y += (dateTimePicker.Height - datePickerDlg.Height);  // adjust Y so that the dialog doesn't cover the parent text field
                datePickerDlg.Location = locationSrc;

                // Modal to the owner control; the operand changes only when the dialog reports OK.
                datePickerDlg.ShowDialog(_Parent);
                if (datePickerDlg.Results == DialogResult.OK)
                {
                    // Written as a short date in the current culture, then pushed to the picker so
                    // both agree.
                    _Operand.FormattedValue = datePickerDlg.SelectedDate.ToShortDateString();
                    dateTimePicker.Text = _Operand.FormattedValue;
                }

                // Disposed by hand because ShowDialog does not dispose the form.
                datePickerDlg.Dispose();
            }
            else if (_Operand.DiSubType == DISubTypes.HrsMinSec)
            {
                MessageBox.Show("Help is on the way!");
            }
        }

        public void SetFocus()
        {
            // Counter and Tristate have no case here, so no control takes focus for them even
            // though ResetValue shows the textbox.
            switch (_Operand.DiSubType)
            {
                case DISubTypes.Integer:
                case DISubTypes.HrsMinSec:
                case DISubTypes.MSec:
                    txtValue.Focus();
                    break;
                case DISubTypes.Date:
                case DISubTypes.Time:
                    dateTimePicker.Focus();
                    break;
                case DISubTypes.DayOfWeek:
                    cboDayOfWeek.Focus();
                    break;
            }
        }
        #endregion /* Functions */
    }
}
