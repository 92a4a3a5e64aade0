using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Globalization;
using NanoProject.UI.Resources;
using System.Media;


namespace NanoProject.UI.CustomControls
{
    /// <summary>
    /// Custom IP Address Entry User Control.
    /// </summary>
    /// <remarks>
    /// <para>This control provides a way for the user to enter an IP address, Subnet, or Gateway address.  Entry
    /// sections are broken into four (4) one octet blocks.  User interaction follows standard windows interactions.</para>
    /// </remarks>
    internal partial class IPAddressEntryControl : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Stored address.
        /// </summary>
        uint _Address;

        /// <summary>
        /// Type of address currently supported by the control.
        /// </summary>
        Type _AddressType;

        /// <summary>
        /// Textboxes that comprise an IP address.
        /// </summary>
        TextBox[] _AddressTextBox;


        /// <summary>
        /// Address types.
        /// </summary>
        public enum Type
        {
            /// <summary>
            /// Address provided is an IP address.
            /// </summary>
            IPAddress,

            /// <summary>
            /// Address provided is a subnet mask.
            /// </summary>
            SubNetMask,

            /// <summary>
            /// Address provided is a gateway.
            /// </summary>
            Gateway
        }


        /// <summary>
        /// Address.
        /// </summary>
        public UInt32 Address
        {
            get
            {
                uint octet3 = txtOctet0.Text == string.Empty ? 0 : uint.Parse(txtOctet0.Text, NumberFormatInfo.InvariantInfo);
                uint octet2 = txtOctet1.Text == string.Empty ? 0 : uint.Parse(txtOctet1.Text, NumberFormatInfo.InvariantInfo);
                uint octet1 = txtOctet2.Text == string.Empty ? 0 : uint.Parse(txtOctet2.Text, NumberFormatInfo.InvariantInfo);
                uint octet0 = txtOctet3.Text == string.Empty ? 0 : uint.Parse(txtOctet3.Text, NumberFormatInfo.InvariantInfo);

                // Each box is expected to hold 0-255 here. A larger value would spill into the
                // byte above it.
                return (octet3 << 24) + (octet2 << 16) + (octet1 << 8) + (octet0);
            }
            set
            {
                _Address = value;

                if (_Address == 0)
                {
                    txtOctet0.Text = string.Empty;
                    txtOctet1.Text = string.Empty;
                    txtOctet2.Text = string.Empty;
                    txtOctet3.Text = string.Empty;
                }
                else
                {
                    txtOctet0.Text = ((_Address >> 24) & 0xff).ToString();
                    txtOctet1.Text = ((_Address >> 16) & 0xff).ToString();
                    txtOctet2.Text = ((_Address >> 8) & 0xff).ToString();
                    txtOctet3.Text = ((_Address >> 0) & 0xff).ToString();
                }
            }
        }

        /// <summary>
        /// Validates the control's contents.
        /// </summary>
        /// <param name="testIPAddress">IP Address to validate for subnet mask and gateway addresses.    </param>
        /// <returns><c>true</c> if valid, false otherwise.</returns>
        public bool ValidateAddress(UInt32 testIPAddress)
        {
            uint subNetMask;

            // Only the SubNetMask type is checked. The control's own Address is read as the mask and
            // testIPAddress as the address, and every other type returns true.
            if (_AddressType != Type.SubNetMask)
            {
                return true;
            }

 
            // Get subnet mask entry.
            subNetMask = Address;


#region Check the validity of the subnet mask.
            // Both masks would pass the single-bit test below (0x80000000 and 1), so they have to
            // be rejected here.
            if (subNetMask == 0x80000000 || subNetMask == 0xFFFFFFFF)
            {
                MessageBox.Show(Resources.Resources.Configurator_ENetError_InvalidSubNetValue);
                txtOctet0.Focus();
                return false;
            }

            uint i;
            i = ~subNetMask + 1;


            int count = 0;

            while (i != 0)
            {
                if ((i & 1) != 0)
                    count++;

                i >>= 1;
            }


            // Exactly one bit means the mask is a run of ones followed by zeros.
            if (count != 1)
            {
                MessageBox.Show(Resources.Resources.Configurator_ENetrError_InvalidSubNetFormat);
                txtOctet0.Focus();

                return false;
            }
#endregion



            uint IPHostAddress = (UInt32)(testIPAddress & (~subNetMask));

            // The network part of the address is zero.
            if ((testIPAddress & subNetMask) == 0)
            {
                MessageBox.Show(Resources.Resources.Configurator_ENetrError_IPHostAllZero);
                txtOctet0.Focus();
                return false;
            }

            else if ((IPHostAddress) == 0)
            {
                MessageBox.Show(Resources.Resources.Configurator_ENetError_IPHostAllOnes);
                txtOctet0.Focus();
                return false;
            }

            else if ((IPHostAddress) == (~subNetMask))
            {
                MessageBox.Show(Resources.Resources.Configurator_ENetError_IPHostAllZeros);
                txtOctet0.Focus();
                return false;
            }
            return true;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public IPAddressEntryControl()
        {
            // This call is required by the Windows Form Designer.
            InitializeComponent();

            // Store textboxes into an array for easier access.
            _AddressTextBox = new TextBox[4];
            // This order must match each box's Tag, because the key and leave handlers index this
            // array by Tag.
            _AddressTextBox[0] = txtOctet0;
            _AddressTextBox[1] = txtOctet1;
            _AddressTextBox[2] = txtOctet2;
            _AddressTextBox[3] = txtOctet3;
        }


        /// <summary>
        /// Set up the control for use.
        /// </summary>
        /// <param name="addressType">Type of address.</param>
        /// <param name="nextTabControl">Next control to receive focus.</param>
        public void Setup(Type addressType, Control nextTabControl)
        {
            _AddressType = addressType;

            for (int i = 0; i < _AddressTextBox.Length; i++)
            {
                // Setup clears the boxes but leaves _Address as it was.
                _AddressTextBox[i].Text = string.Empty;
            }
        }


        /// <summary>
        /// Key press event for the textbox.   Only allow numbers or the period.    Handles auto-advancing to the
        /// next section upon entry of the '.' character.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event parameters.</param>
        void txtIPOctet_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Tag holds the box index 0-3, which matches the order of _AddressTextBox.
            int outerIndex = Convert.ToInt32((sender as TextBox).Tag);

            switch (e.KeyChar)
            {
                case '0':
                case '1':
                case '2':
                case '3':
                case '4':
                case '5':
                case '6':
                case '7':
                case '8':
                case '9':
                    e.Handled = false;
                    break;

                // The dot is never inserted. It moves focus to the next box only when the current
                // box is not empty, and in the last box it is simply swallowed.
                case '.':
                    e.Handled = true;

                    if (_AddressTextBox[outerIndex].Text.Length == 0)
                    {
                        e.Handled = true;
                        break;
                    }
                    else if (outerIndex < _AddressTextBox.Length - 1)
                    {
                        _AddressTextBox[outerIndex + 1].Focus();
                    }
                    break;

                case '\b':
                    e.Handled = false;
                    break;
                // Any other key is blocked with a sound.
                default:
                    e.Handled = true;
                    SystemSounds.Asterisk.Play();
                    break;
            }
        }


        /// <summary>
        /// Validate data entered when leaving the section.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event parameters.</param>
        void txtIPOctet_Leave(object sender, EventArgs e)
        {
            TextBox tb = _AddressTextBox[Convert.ToInt32((sender as TextBox).Tag)];
            int value = 0;

            if (tb.Text.Length > 0)
            {
                value = int.Parse(tb.Text, NumberFormatInfo.InvariantInfo);
            }

            // For 0xE0000000, the first octet MUST be between 1 and 223.
            if ((_AddressType == Type.IPAddress || _AddressType == Type.Gateway) && tb == txtOctet0)
            {
                // If this is a gateway and no address was entered, let the end user leave without any testing.
                if (_AddressType == Type.Gateway && tb.Text.Length == 0) return;

                if (value > 223)
                {
                    // The value is clamped before the message is shown, so the box holds a legal
                    // value even if the user leaves it again.
                    tb.Text = "223";

                    MessageBox.Show(string.Format(Resources.Resources.Configurator_ENetError_InvalidFirstOctet, value), Resources.Resources.MsgBox_ConfigureComModule, MessageBoxButtons.OK, MessageBoxIcon.Warning );

                    tb.Focus();
                }

                else if (value < 1)
                {
                    tb.Text = "1";

                    MessageBox.Show(string.Format(Resources.Resources.Configurator_ENetError_InvalidFirstOctet, value), Resources.Resources.MsgBox_ConfigureComModule, MessageBoxButtons.OK, MessageBoxIcon.Warning );

                    tb.Focus();
                }
            }

            else
            {
                // All other boxes only need an upper limit, because 0 is legal there.
                if (value > 255)
                {
                    tb.Text = "255";

                    MessageBox.Show(string.Format(Resources.Resources.Configurator_ENetError_InvalidOctet, value), Resources.Resources.MsgBox_ConfigureComModule, MessageBoxButtons.OK, MessageBoxIcon.Warning);

                    tb.Focus();
                }
            }
        }

    }
}
