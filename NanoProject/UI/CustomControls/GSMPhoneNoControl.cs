/*
 * Edits one GSMPhoneNumber: its Number is shown in a text box and its Type flags as five
 * checkboxes, and edits are written back into the object that Setup supplied. Setup must run
 * before the user edits, because the text and checkbox handlers write into _PhoneNumber. The
 * message-confirm box shows the inverse of the SilentMode flag and is only usable while call
 * accept is checked. Each user change to a box updates its flag in Type and raises
 * CheckStateChangedEvent.
 */
using System;
using System.Windows.Forms;
using static NanoProject.NanoConfig;
using System.Text.RegularExpressions;
using System.Media;

namespace NanoProject.UI.CustomControls
{
    internal partial class GSMPhoneNoControl : UserControl
    {
        /// <summary>
        /// The number being edited; Setup assigns it, and the handlers write Number and Type into
        /// it.
        /// </summary>
        private GSMPhoneNumber _PhoneNumber;

        public event CheckStateChanged CheckStateChangedEvent;
        /// <summary>
        /// True while Setup loads the checkboxes, so those assignments neither change Type nor
        /// raise the event.
        /// </summary>
        private bool _disableCheckChanged = false;

        public string Label
        {
            get { return lblPhoneNumber.Text; }
            set { lblPhoneNumber.Text = value; }
        }

        public GSMPhoneNoControl()
        {
            InitializeComponent();
            // Each Tag holds the flag its box controls, so the shared handler can tell which flag
            // changed; the message-confirm box carries SilentMode even though it displays its
            // inverse.
            chkControlMonitor.Tag = GSM_PNType.ControlMonitor;
            chkFaultMonitor.Tag = GSM_PNType.FaultMonitor;
            chkCallAccept.Tag = GSM_PNType.CallAccept;
            chkMsgConfirm.Tag = GSM_PNType.SilentMode;
            chkChartMessage.Tag = GSM_PNType.ChartMessage;
        }

        public void Setup(GSMPhoneNumber phoneNumber)
        {
            _PhoneNumber = phoneNumber;
            txtPhoneNo.Text = _PhoneNumber.Number;

            // Suppress the handler so that loading the boxes does not feed back into Type.
            _disableCheckChanged = true;
            chkControlMonitor.Checked = ((_PhoneNumber.Type & GSM_PNType.ControlMonitor) == GSM_PNType.ControlMonitor);
            chkFaultMonitor.Checked = ((_PhoneNumber.Type & GSM_PNType.FaultMonitor) == GSM_PNType.FaultMonitor);
            chkCallAccept.Checked = ((_PhoneNumber.Type & GSM_PNType.CallAccept) == GSM_PNType.CallAccept);
            chkChartMessage.Checked = ((_PhoneNumber.Type & GSM_PNType.ChartMessage) == GSM_PNType.ChartMessage);

            // Without CallAccept, SilentMode is cleared and message confirm is unchecked.
            // Otherwise the box is the inverse of SilentMode: CallAccept|SilentMode leaves it
            // unchecked, while CallAccept alone checks it.
            if ((_PhoneNumber.Type & GSM_PNType.CallAccept) == 0)
            {
                _PhoneNumber.Type &= ~GSM_PNType.SilentMode;
                chkMsgConfirm.Checked = false;
            }
            else
            {
                chkMsgConfirm.Checked = !((_PhoneNumber.Type & GSM_PNType.SilentMode) == GSM_PNType.SilentMode);
            }
            // Re-enabled before EnableCheckBoxes, so with an empty number its unchecks go through
            // the handler, which clears each flag and raises the event.
            _disableCheckChanged = false;
            EnableCheckBoxes();
        }

        private void EnableCheckBoxes()
        {
            // An empty number disables and unchecks every box; each uncheck that changes state
            // clears its flag through the handler.
            if (string.IsNullOrEmpty(txtPhoneNo.Text))
            {
                chkCallAccept.Enabled = false;
                chkMsgConfirm.Enabled = false;
                chkControlMonitor.Enabled = false;
                chkFaultMonitor.Enabled = false;
                chkChartMessage.Enabled = false;
                chkCallAccept.Checked = false;
                chkMsgConfirm.Checked = false;
                chkControlMonitor.Checked = false;
                chkFaultMonitor.Checked = false;
                chkChartMessage.Checked = false;
                _PhoneNumber.Type &= ~GSM_PNType.SilentMode;
            }
            else
            {
                chkCallAccept.Enabled = true;
                // Message confirm is editable only while call accept is checked.
                chkMsgConfirm.Enabled = chkCallAccept.Checked;
                chkControlMonitor.Enabled = true;
                chkFaultMonitor.Enabled = true;
                chkChartMessage.Enabled = true;
            }
        }


        private void txtPhoneNo_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Backspace skips every check, so deletion works even at the maximum length.
            if (e.KeyChar == 8) //ignore backspace key
                return;

            // Characters outside the allowed pattern are swallowed with a beep.
            if (!Regex.IsMatch(e.KeyChar.ToString(), GSMConfig.PhoneNumber_AllowedCharRegxMatch))
            {
                e.Handled = true;
                SystemSounds.Asterisk.Play();
                return;
            }

            // Length is measured on the extracted number, so punctuation does not count toward the
            // maximum.
            string currentText = GSMConfig.ExtractPhoneNumber(((TextBox)sender).Text);

            // Punctuation is exempt from the limit. The text is measured before the key is added,
            // so a digit is refused once the extracted length already equals
            // PhoneNumber_MaxLength.
            if (!Regex.IsMatch(e.KeyChar.ToString(), GSMConfig.PhoneNumber_PunctCharRegxMatch))
            {
                if (currentText.Length >= GSMConfig.PhoneNumber_MaxLength)
                {
                    e.Handled = true;
                    SystemSounds.Asterisk.Play();
                }
            }

        }

        private void txtPhoneNo_TextChanged(object sender, System.EventArgs e)
        {
            // Each edit stores the raw text, punctuation included, and re-evaluates which boxes
            // are enabled.
            _PhoneNumber.Number = this.txtPhoneNo.Text;
            EnableCheckBoxes();
        }
        /// <summary>
        /// Shared by all five boxes. The Tag picks the flag, which is set or cleared to match
        /// Checked, and then the event reports that flag and its new state.
        /// </summary>
        private void chkCallType_CheckedChanged(object sender, System.EventArgs e)
        {
            if (_disableCheckChanged)
                return;

            CheckBox chkBox = sender as CheckBox;
            PhoneTypeChangedEventArgs eventargs = new PhoneTypeChangedEventArgs((GSM_PNType)chkBox.Tag, chkBox.Checked);
            switch (eventargs.Type)
            {
                case GSM_PNType.ControlMonitor:
                    if (chkControlMonitor.Checked)
                    {
                        _PhoneNumber.Type |= GSM_PNType.ControlMonitor;
                    }
                    else
                    {
                        _PhoneNumber.Type &= ~GSM_PNType.ControlMonitor;
                    }
                    break;
                case GSM_PNType.FaultMonitor:
                    if (chkFaultMonitor.Checked)
                    {
                        _PhoneNumber.Type |= GSM_PNType.FaultMonitor;
                    }
                    else
                    {
                        _PhoneNumber.Type &= ~GSM_PNType.FaultMonitor;
                    }

                    break;
                case GSM_PNType.CallAccept:
                    if (chkCallAccept.Checked)
                    {
                        _PhoneNumber.Type |= GSM_PNType.CallAccept;
                        // Changing chkMsgConfirm re-enters this handler for SilentMode when its
                        // state changes, which raises a second event. SilentMode is then cleared
                        // by the line after the if-else in both branches.
                        chkMsgConfirm.Checked = true;
                        chkMsgConfirm.Enabled = true;
                    }
                    else
                    {
                        _PhoneNumber.Type &= ~GSM_PNType.CallAccept;
                        chkMsgConfirm.Checked = false;
                        chkMsgConfirm.Enabled = false;
                    }
                    _PhoneNumber.Type &= ~GSM_PNType.SilentMode;
                    break;
                case GSM_PNType.SilentMode:
                    // A checked confirm box means not silent. When unchecked, SilentMode is set
                    // only if call accept is both enabled and checked.
                    if (chkMsgConfirm.Checked) //No message confirm check box
                    {
                        _PhoneNumber.Type &= ~GSM_PNType.SilentMode;
                    }
                    else if (!chkCallAccept.Enabled)
                    {
                        _PhoneNumber.Type &= ~GSM_PNType.SilentMode; //No call accept check so remove 
                    }
                    else if (chkCallAccept.Checked)
                    {
                        _PhoneNumber.Type |= GSM_PNType.SilentMode;
                    }
                    else
                    {
                        _PhoneNumber.Type &= ~GSM_PNType.SilentMode;
                    }
                    break;
                case GSM_PNType.ChartMessage:
                    if (chkChartMessage.Checked)
                    {
                        _PhoneNumber.Type |= GSM_PNType.ChartMessage;
                    }
                    else
                    {
                        _PhoneNumber.Type &= ~GSM_PNType.ChartMessage;
                    }
                    break;
            }
            // Raised only after Type has been updated.
            if (CheckStateChangedEvent != null)
            {
                CheckStateChangedEvent(this, eventargs);
            }
        }

        /// <summary>
        /// Type is the single flag taken from the box's Tag, and State is that box's new Checked
        /// value; for message confirm, State true means SilentMode is off.
        /// </summary>
        public class PhoneTypeChangedEventArgs:EventArgs
        {
            public GSM_PNType Type { get; set; }
            public bool State { get; set; }
            public PhoneTypeChangedEventArgs(GSM_PNType type, bool state)
            {
                Type = type;
                State = state;
            }
        }

        public delegate void CheckStateChanged(object sender, PhoneTypeChangedEventArgs e);
    }
}
