/*
 * Builds a small fixed dialog in code with a drop-down of the project's messages. The caller runs
 * Setup, shows the dialog and then reads Result and DestinationMessageNumber. Result stays Cancel
 * unless OK is pressed while an entry is selected.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace NanoProject.UI
{
    /// <summary>
    /// Picks the message that the message editor copies the current message to.
    /// </summary>
    public class DlgMessageCopyTo : Form
    {
        #region Fields
        /// <summary>
        /// Starting at Cancel means that closing the window or pressing Cancel reads as no copy.
        /// </summary>
        private DialogResult _Result = DialogResult.Cancel;
        private Label lblDestination;
        private ComboBox cboDestination;
        private Button btnOK;
        private Button btnCancel;
        #endregion

        #region Properties
        public DialogResult Result
        {
            get { return _Result; }
        }

        /// <summary>
        /// Index into IProject.Messages of the chosen destination.
        /// </summary>
        public int DestinationMessageNumber
        {
            // This is -1 when nothing is selected, for example when the project has no messages.
            get { return cboDestination.SelectedIndex; }
        }
        #endregion

        public DlgMessageCopyTo()
        {
            lblDestination = new Label();
            cboDestination = new ComboBox();
            btnOK = new Button();
            btnCancel = new Button();
            SuspendLayout();

            lblDestination.AutoSize = true;
            lblDestination.Location = new Point(12, 15);
            lblDestination.Text = "Copy to message:";

            // DropDownList allows no typed text, so the selection is always one of the listed
            // entries or none.
            cboDestination.DropDownStyle = ComboBoxStyle.DropDownList;
            cboDestination.Location = new Point(115, 12);
            cboDestination.Size = new Size(175, 21);

            btnOK.Location = new Point(134, 44);
            btnOK.Size = new Size(75, 23);
            btnOK.Text = "OK";
            btnOK.Click += new EventHandler(btnOK_Click);

            btnCancel.Location = new Point(215, 44);
            btnCancel.Size = new Size(75, 23);
            btnCancel.Text = "Cancel";
            btnCancel.DialogResult = DialogResult.Cancel;

            AcceptButton = btnOK;
            CancelButton = btnCancel;
            ClientSize = new Size(302, 79);
            Controls.AddRange(new Control[] { lblDestination, cboDestination, btnOK, btnCancel });
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Copy Message To";
            ResumeLayout(false);
            PerformLayout();
        }

        /// <summary>
        /// Lists every message of the project; the message after the source is preselected.
        /// </summary>
        public void Setup(IProject project, int sourceMessageNumber)
        {
            cboDestination.Items.Clear();
            for (int i = 0; i < project.Messages.Count; i++)
                cboDestination.Items.Add(string.Format("Message {0}", i));
            if (cboDestination.Items.Count > 0)
                cboDestination.SelectedIndex = (sourceMessageNumber + 1) % cboDestination.Items.Count;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Pressing OK with no selection is ignored, so Result is never OK while the index is
            // -1.
            if (cboDestination.SelectedIndex < 0)
                return;
            // The choice is kept in _Result as well, so Result can still be read after Close.
            _Result = DialogResult.OK;
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
