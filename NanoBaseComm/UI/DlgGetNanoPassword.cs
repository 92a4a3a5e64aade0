/*
 * Shows a dialog that asks for a numeric password of at most four digits and accepts it only if it
 * equals a value given beforehand. The caller constructs it, calls Setup with a parent control,
 * the expected password and a reason, then shows it. After it closes, Results is OK only after a
 * matching entry, and EnteredPassword then holds that value. Key filtering lets only digits into
 * the text box, and Return runs the same check as the OK button.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using Utilities;

namespace NanoBaseComm.UI
{
    internal sealed class DlgGetNanoPassword : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox grpLockCode;
        private System.Windows.Forms.TextBox txtPassword;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Label lblValidPW;
		private System.Windows.Forms.Button btnCancel;

        // This is only a copy of the reference            
        private Control                 _Parent;

        private AccessPasswordReasons   _Reason;

        private ushort                  _CurrentPassword;	// User's Password, used to validate entered value
        private ushort                  _EnteredPassword;   // Password entered by the user

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            //component resource manager
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DlgGetNanoPassword));
            this.grpLockCode = new System.Windows.Forms.GroupBox();
            this.lblValidPW = new System.Windows.Forms.Label();
            this.txtPassword = new System.Windows.Forms.TextBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.grpLockCode.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpLockCode
            // 
            this.grpLockCode.AccessibleDescription = null;
            this.grpLockCode.AccessibleName = null;
            resources.ApplyResources(this.grpLockCode, "grpLockCode");
            this.grpLockCode.BackgroundImage = null;
            this.grpLockCode.Controls.Add(this.lblValidPW);
            this.grpLockCode.Controls.Add(this.txtPassword);
            this.grpLockCode.Font = null;
            this.grpLockCode.Name = "grpLockCode";
            this.grpLockCode.TabStop = false;
            // 
            // lblValidPW
            // 
            this.lblValidPW.AccessibleDescription = null;
            this.lblValidPW.AccessibleName = null;
            resources.ApplyResources(this.lblValidPW, "lblValidPW");
            this.lblValidPW.Font = null;
            this.lblValidPW.Name = "lblValidPW";
            // 
            // txtPassword
            // 
            this.txtPassword.AccessibleDescription = null;
            this.txtPassword.AccessibleName = null;
            resources.ApplyResources(this.txtPassword, "txtPassword");
            this.txtPassword.BackgroundImage = null;
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.KeyDown += new KeyEventHandler(this.txtPassword_KeyDown);
            // 
            // btnOK
            // 
            this.btnOK.AccessibleDescription = null;
            this.btnOK.AccessibleName = null;
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.BackgroundImage = null;
            this.btnOK.Font = null;
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.AccessibleDescription = null;
            this.btnCancel.AccessibleName = null;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.BackgroundImage = null;
            this.btnCancel.Font = null;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            // 
            // DlgGetNanoPassword
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = null;
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.grpLockCode);
            this.Controls.Add(this.btnOK);
            this.Font = null;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.HelpButton = true;
            this.Icon = null;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DlgGetNanoPassword";
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.DlgGetNanoPassword_Load);
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.DlgGetNanoPassword_HelpButtonClicked);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.DlgGetNanoPassword_HelpRequested);
            this.KeyDown += new KeyEventHandler(this.DlgGetNanoPassword_KeyDown);
            this.grpLockCode.ResumeLayout(false);
            this.grpLockCode.PerformLayout();
            this.ResumeLayout(false);

        }

        // Accessor to _Results
        public DialogResult Results
        {
            get { return _Results; }
        }

        /// <summary>
        /// Starts as Cancel, so any close other than a successful OK (title bar, Cancel button)
        /// reports Cancel.
        /// </summary>
        private DialogResult _Results = DialogResult.Cancel;

        public ushort EnteredPassword 
        {
            get { return _EnteredPassword; }
        }

        //Constructor
        public DlgGetNanoPassword()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Must run before the form loads, because Load reads _Reason to pick the title. Without it
        /// the expected password stays 0, which an empty entry matches.
        /// </summary>
        public void Setup(Control parent, ushort currentPassword, AccessPasswordReasons reason)
        {
            _Parent             = parent;
            _CurrentPassword    = currentPassword;
            _Reason             = reason;
        }

        private void DlgGetNanoPassword_Load(object sender, EventArgs e)
        {
            txtPassword.Text = string.Empty;

            // A reason not listed here keeps the title applied from resources.
            switch (_Reason)
            {
                case AccessPasswordReasons.LockNanoLC:
                    this.Text = Resources.Resources.GetPasswordTitle_Lock;
                    break;

                case AccessPasswordReasons.UnlockNanoLC:
                    this.Text = Resources.Resources.GetPasswordTitle_UnLock;
                    break;

                case AccessPasswordReasons.ChangePassword:
                    this.Text = Resources.Resources.GetPasswordTitle_ChangePassword;
                    break;
            }
        }

        #region KeyDown Handlers
        private void DlgGetNanoPassword_KeyDown(object sender, KeyEventArgs e)
        {
			// KeyPreview is set, so Return pressed anywhere in the form is caught here and
			// validated like a click on OK.
			if (e.KeyCode == Keys.Return)
			{
				e.Handled = true;
				// Null arguments are harmless because btnOK_Click never reads them.
				btnOK_Click(null, null);
			}
		}

        private void txtPassword_KeyDown(object sender, KeyEventArgs e)
		{
			switch (e.KeyCode)
			{
				// These editing keys pass unfiltered, so a full four-digit entry can still be
				// corrected.
				case Keys.Back:
				case Keys.Escape:
				case Keys.Delete:
					break;
				default:
		            // Anything but digits
                    bool bNotDigit = !((e.KeyValue >= 0x30 && e.KeyValue <= 0x39) ^ (e.KeyValue >= 0x60 && e.KeyValue <= 0x69));

                    // Any key is refused once four characters are present, and refused keys beep
                    // instead of reaching the box.
                    if (bNotDigit || ((TextBox)sender).Text.Length >= 4)
					{
						System.Media.SystemSounds.Asterisk.Play();
						e.SuppressKeyPress = true;
					}
					break;
			}
		}
        #endregion

        #region Mouse Handlers

        private void btnCancel_Click(object sender, EventArgs e)
        {
            _Results = DialogResult.Cancel;
            Close();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // An empty box counts as password 0.
            if (txtPassword.Text.Length == 0)
                _EnteredPassword = 0;
            else
            {
                bool ok = ushort.TryParse(txtPassword.Text, NumberStyles.Integer, 
                            NumberFormatInfo.InvariantInfo, out _EnteredPassword);
                // Text that fails to parse or exceeds 9999 shows a warning, clears the box and
                // keeps the dialog open for another try.
                if (!ok || _EnteredPassword > 9999)
                {
                    MessageBox.Show(RichText.Format(Resources.Resources.nanoLC_InvalidPassword), Resources.Resources.MsgBox_nanoLCPassword, MessageBoxButtons.OK, MessageBoxIcon.Warning);

			        _EnteredPassword = 0;
                    txtPassword.Text = string.Empty;
                    txtPassword.Focus();
                    return;
                }
            }

            // A mismatch likewise clears the box and returns without closing, so the user can
            // retry any number of times.
            if (_EnteredPassword != _CurrentPassword)
            {
                MessageBox.Show(RichText.Format(Resources.Resources.nanoLC_PasswordMismatch), Resources.Resources.MsgBox_nanoLCPassword, MessageBoxButtons.OK, MessageBoxIcon.Warning);
			    _EnteredPassword = 0;
                txtPassword.Text = string.Empty;
                txtPassword.Focus();
                return;
            }

		    _Results = DialogResult.OK;
		    Close();
        }

        private void DlgGetNanoPassword_HelpButtonClicked(object sender, CancelEventArgs e)
        {
            // Help opens against the parent control rather than this dialog. Both help events show
            // the same topic.
            Help.ShowHelp(_Parent,
                ProductHelp.HelpFile,
                HelpNavigator.TopicId,
                ProductHelp.Keywords[HelpID.Dialog_Password]);
        }

        private void DlgGetNanoPassword_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            Help.ShowHelp(_Parent,
                ProductHelp.HelpFile,
                HelpNavigator.TopicId,
                ProductHelp.Keywords[HelpID.Dialog_Password]);
        }
        #endregion

    }
}
