/*
 * Builds a fixed-size dialog in code: two resource text lines above a read-only, scrolling box
 * that holds the full exception text, with one button to close it.
 */
namespace RenbeTo.NanoNavigator
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using Resources;

    /// <summary>
    /// Shown when an exception reaches the top of the program: it tells the user that the program
    /// must close and shows the exception's details.
    /// </summary>
    internal sealed class DlgException : Form
    {
        private readonly Label lblText;
        private readonly TextBox txtDetails;

        /// <summary>
        /// Setup must be called after construction to fill the label and the text box; until then
        /// both are empty.
        /// </summary>
        public DlgException()
        {
            Text = Nano_Resources.MsgBox_nanoNavigator;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MaximizeBox = false;
            MinimizeBox = false;
            ClientSize = new Size(500, 320);

            lblText = new Label();
            lblText.Bounds = new Rectangle(12, 12, 476, 60);
            Controls.Add(lblText);

            txtDetails = new TextBox();
            txtDetails.Multiline = true;
            txtDetails.ReadOnly = true;
            txtDetails.ScrollBars = ScrollBars.Both;
            // With word wrap off and both scroll bars, each stack-trace line stays on one row and
            // scrolls sideways.
            txtDetails.WordWrap = false;
            txtDetails.Bounds = new Rectangle(12, 78, 476, 200);
            Controls.Add(txtDetails);

            Button btnClose = new Button();
            btnClose.Text = Nano_Resources.Close;
            // On a modally shown dialog, this result closes the form when the button is clicked.
            btnClose.DialogResult = DialogResult.OK;
            btnClose.Bounds = new Rectangle(413, 286, 75, 24);
            Controls.Add(btnClose);
            // Making the same button both accept and cancel lets Enter and Escape close the dialog
            // too.
            AcceptButton = btnClose;
            CancelButton = btnClose;
        }

        /// <summary>
        /// Fills the dialog from the exception.
        /// </summary>
        public void Setup(Exception e)
        {
            lblText.Text = Nano_Resources.AppExceptionDialogText1 + Environment.NewLine + Nano_Resources.AppExceptionDialogText2;
            // Exception.ToString gives the type, message, inner exceptions and stack trace; a null
            // argument would throw here.
            txtDetails.Text = e.ToString();
        }
    }
}
