/*
 * Shows a dialog for changing a four-digit numeric password held as a ushort from 0 to 9999. The
 * caller calls Setup before showing the form, then reads Results and NewPassword after it closes.
 * On load, a nonzero current password disables OK and Clear until txtCurrentPassword_Leave
 * confirms the typed value. btnOK_Click then parses and compares the new entry with its
 * confirmation. Keystrokes in all three boxes are filtered to digits.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Media;
using System.Windows.Forms;

using NanoBaseComm.UI.Resources;

using Utilities;

namespace NanoBaseComm.UI
{
	internal sealed partial class DlgSetNanoPassword : Form
	{
		#region Constructor...

		public DlgSetNanoPassword()
		{
			InitializeComponent();
		}

		#endregion		// constructor...

		#region Methods...

		/// <summary>
		/// Call this before the form loads, because DlgSetNanoPassword_Load branches on
		/// _CurrentPassword; _Parent is the owner passed to the help viewer.
		/// </summary>
		public void Setup(
			Control  parent,
			ushort   currentPassword)
		{
			_Parent = parent;
			_CurrentPassword = currentPassword;
		}

		#endregion		// methods...

		#region Properities...

		/// <summary>
		/// Stays Cancel unless btnOK_Click passes every check, so closing the window by any other
		/// route reports Cancel.
		/// </summary>
		private DialogResult _Results = DialogResult.Cancel;

		/// <summary>
		/// Meaningful only when Results is OK; it is 0 when both new-password boxes were left
		/// empty.
		/// </summary>
		public ushort NewPassword
		{
			get {return _NewPassword;}
		}

		public DialogResult Results
		{
			get {return this._Results;}
		}

		#endregion		// Properities...

		#region Event Handlers...

		private void DlgSetNanoPassword_HelpButtonClicked(
			object					sender,
			CancelEventArgs			e)
		{
			Help.ShowHelp(
				  _Parent,
				  ProductHelp.HelpFile,
				  HelpNavigator.TopicId,
				  ProductHelp.Keywords[HelpID.Dialog_Password]);
		}

		private void DlgSetNanoPassword_HelpRequested(
			object					sender,
			HelpEventArgs			hlpevent)
		{
			Help.ShowHelp(
				  _Parent,
				  ProductHelp.HelpFile,
				  HelpNavigator.TopicId,
				  ProductHelp.Keywords[HelpID.Dialog_Password]);
		}

		private void DlgSetNanoPassword_KeyDown(
			object			sender,
			KeyEventArgs	e)
		{
			// KeyPreview lets the form see Enter first; it acts as OK only while OK is enabled.
			if (e.KeyCode == Keys.Return && this.btnOK.Enabled)
			{
				e.Handled = true;
				this.btnOK_Click(null, null);
			}
		}

		private void DlgSetNanoPassword_Load(object sender, EventArgs e)
		{
			this.txtCurrentPassword.Text		= string.Empty;
			this.txtNewPassword.Text			= string.Empty;
			this.txtNewPasswordConfirm.Text		= string.Empty;

			// A current password of 0 needs no verification, so the new-password fields are usable
			// at once.
			if (_CurrentPassword == 0)
			{
				this.btnOK.Enabled					= true;
				this.btnClear.Enabled				= true;

				this.grpCurrentPassword.Enabled		= false;
				this.txtNewPassword.Focus();
			}
			else
			{
				this.btnOK.Enabled					= false;
				this.btnClear.Enabled				= false;

				this.grpCurrentPassword.Enabled		= true;
				this.txtCurrentPassword.Focus();
			}
		}

		private void txtPassword_KeyDown(object sender, KeyEventArgs e)
		{
			switch (e.KeyCode)
			{
			case Keys.Back:
			case Keys.Escape:
			case Keys.Delete:
				// OK
				break;

			default:
				// A key passes if it is a top-row digit (0x30–0x39) or a keypad digit (0x60–0x69);
				// the ranges don't overlap, so the XOR acts as an OR. Any key also beeps and is
				// dropped once the box holds four characters, so typing 5 into "1234" is refused.
				if (!((e.KeyValue >= '0' && e.KeyValue <= '9') ^
					(e.KeyValue >= '\x60' && e.KeyValue <= '\x69')) ||
					((TextBox)sender).Text.Length >= 4)
				{
					SystemSounds.Asterisk.Play();
					e.SuppressKeyPress = true;
				}
				break;
			}
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			// An empty new password means 0; there is no return here, so an empty confirmation
			// then matches and the dialog closes with 0.
			if (this.txtNewPassword.Text.Length == 0)
			{
				_NewPassword = 0;
				this.txtNewPasswordConfirm.Focus();
			}
			else if (!ushort.TryParse(
				this.txtNewPassword.Text,
				NumberStyles.Integer, NumberFormatInfo.InvariantInfo,
				out _NewPassword) ||
				_NewPassword > 9999)
			{
				MessageBox.Show(
					Utilities.RichText.Format(Resources.Resources.nanoLC_InvalidPassword),
					Resources.Resources.MsgBox_nanoLCPassword,
					MessageBoxButtons.OK,
					MessageBoxIcon.Warning);

				_NewPassword = 0;
				this.txtNewPassword.Text = string.Empty;
				this.txtNewPassword.Focus();
				return;
			}

			if (this.txtNewPasswordConfirm.Text.Length == 0)
			{
				_NewPasswordConfirm = 0;
			}
			else if (!ushort.TryParse(
				this.txtNewPasswordConfirm.Text,
				NumberStyles.Integer, NumberFormatInfo.InvariantInfo,
				out _NewPasswordConfirm) ||
				_NewPasswordConfirm > 9999)
			{
				MessageBox.Show(
					Utilities.RichText.Format(Resources.Resources.nanoLC_InvalidPassword),
					Resources.Resources.MsgBox_nanoLCPassword,
					MessageBoxButtons.OK,
					MessageBoxIcon.Warning);

				_NewPasswordConfirm = 0;
				this.txtNewPasswordConfirm.Text = string.Empty;
				this.txtNewPasswordConfirm.Focus();
				return;
			}

			// Compares parsed values, not text, so "12" and "0012" count as equal.
			if (_NewPassword != _NewPasswordConfirm)
			{
				MessageBox.Show(
					Utilities.RichText.Format(Resources.Resources.nanoLC_PasswordMismatch),
					Resources.Resources.MsgBox_nanoLCPassword,
					MessageBoxButtons.OK,
					MessageBoxIcon.Warning);

				_NewPassword = 0;
				this.txtNewPassword.Text = string.Empty;
				_NewPasswordConfirm = 0;
				this.txtNewPasswordConfirm.Text = string.Empty;
				this.txtNewPassword.Focus();
				return;
			}

			// Typed zeros such as "0" or "0000" parse to 0 but are rejected, so 0 can only be set
			// by leaving both boxes empty or pressing Clear.
			if (_NewPassword == 0 && this.txtNewPassword.Text != string.Empty)
			{
				MessageBox.Show(
					Utilities.RichText.Format(Resources.Resources.nanoLC_InvalidPassword),
					Resources.Resources.MsgBox_nanoLCPassword,
					MessageBoxButtons.OK,
					MessageBoxIcon.Warning);

				_NewPassword = 0;
				this.txtNewPassword.Text = string.Empty;
				_NewPasswordConfirm = 0;
				this.txtNewPasswordConfirm.Text = string.Empty;
				this.txtNewPassword.Focus();
				return;
			}

			// The outcome is stored in _Results rather than the form's DialogResult, so callers
			// must read Results.
			this._Results = DialogResult.OK;		// did not cancel
			this.Close();
		}

		/// <summary>
		/// Both btnCancel and button2 are wired to this handler.
		/// </summary>
		private void btnCancel_Click(object sender, EventArgs e)
		{
			_Results = DialogResult.Cancel;
			this.Close();
		}

		/// <summary>
		/// Only empties the new-password fields; the change to 0 still has to be committed with OK.
		/// </summary>
		private void btnClear_Click(object sender, EventArgs e)
		{
			_NewPassword = 0;
			_NewPasswordConfirm = 0;
			this.txtNewPassword.Text = string.Empty;
			this.txtNewPasswordConfirm.Text = string.Empty;
		}

		private void txtCurrentPassword_Leave(object sender, System.EventArgs e)
		{
			// Skipped when focus moves to Cancel so the user can back out without entering the
			// correct password.
			if (this.ActiveControl == btnCancel)
				return;	// not performing leave validation

			if (this.txtCurrentPassword.Text.Length == 0)
			{
				_EnteredPassword = 0;
			}
			else if (!ushort.TryParse(
				this.txtCurrentPassword.Text,
				NumberStyles.Integer, NumberFormatInfo.InvariantInfo,
				out _EnteredPassword) ||
				_EnteredPassword > 9999)
			{
				MessageBox.Show(
					Utilities.RichText.Format(Resources.Resources.nanoLC_InvalidPassword),
					Resources.Resources.MsgBox_nanoLCPassword,
					MessageBoxButtons.OK,
					MessageBoxIcon.Warning);

				_EnteredPassword = 0;
				this.txtCurrentPassword.Text = string.Empty;
				this.txtCurrentPassword.Focus();
			}

			if (_EnteredPassword != _CurrentPassword)
			{
				MessageBox.Show(
					Utilities.RichText.Format(Resources.Resources.nanoLC_PasswordMismatch),
					Resources.Resources.MsgBox_nanoLCPassword,
					MessageBoxButtons.OK,
					MessageBoxIcon.Warning);

				_EnteredPassword = 0;
				this.txtCurrentPassword.Text = string.Empty;
				this.txtCurrentPassword.Focus();
			}
			else
			{
				this.btnOK.Enabled					= true;
				this.btnClear.Enabled				= true;

				this.grpCurrentPassword.Enabled		= false;
				this.txtNewPassword.Focus();
			}
		}
		#endregion		// event handlers...

		#region Fields...
		private Control  _Parent;

		private ushort   _CurrentPassword;
		/// <summary>
		/// Parsed value of txtCurrentPassword; 0 when that box is empty.
		/// </summary>
		private ushort   _EnteredPassword;

		/// <summary>
		/// Written by btnOK_Click and btnClear_Click and read through NewPassword.
		/// </summary>
		private ushort   _NewPassword;
		private ushort   _NewPasswordConfirm;

		#endregion		// fields...
	}
}
