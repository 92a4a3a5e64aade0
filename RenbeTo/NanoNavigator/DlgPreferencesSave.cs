/*
 * Builds a fixed-size modal dialog with one radio button per save choice and, when OK is clicked,
 * turns the checked button's index into a PreferencesSaveActions value. Buttons are created in the
 * order of _Choices and btnOK_Click casts each index to the enum, so entry i of _Choices must
 * describe enum member i. Result and Action keep Cancel and ChangeNothing unless OK is clicked.
 */
namespace RenbeTo.NanoNavigator
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Asks where the changed preferences go. The caller reads Result (OK or Cancel) and Action
    /// after it closes.
    /// </summary>
    internal sealed class DlgPreferencesSave : Form
    {
        /// <summary>
        /// Five labels, one per PreferencesSaveActions member from ChangeNothing to
        /// ResetProjectTemplate; the array's length also sizes _Options and the form.
        /// </summary>
        private static readonly string[] _Choices =
        {
            "Discard the changes",
            "Save the changes in this project",
            "Save the changes in this project and make them the default for new projects",
            "Reset this project to the default preferences",
            "Reset the default preferences and this project to the original settings"
        };

        private readonly RadioButton[] _Options = new RadioButton[_Choices.Length];
        private DialogResult _Result = DialogResult.Cancel;
        private PreferencesSaveActions _Action = PreferencesSaveActions.ChangeNothing;

        public DlgPreferencesSave()
        {
            Text = "Save Preferences";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            // The height is 40 for the button row plus 26 per choice: with five choices, 40 + 26 ×
            // 5 = 170.
            ClientSize = new Size(540, 40 + 26 * _Choices.Length);

            for (int i = 0; i < _Choices.Length; i++)
            {
                _Options[i] = new RadioButton();
                _Options[i].Text = _Choices[i];
                // Each option sits 26 pixels below the last. The fifth (i = 4) starts at y = 112
                // and ends at 136, clear of the buttons at 170 − 30 = 140.
                _Options[i].Bounds = new Rectangle(12, 8 + 26 * i, 516, 24);
                Controls.Add(_Options[i]);
            }
            // Preselects "Save the changes in this project" through the enum value UpdateProject
            // (1), so pressing OK without a choice saves to the project.
            _Options[(int)PreferencesSaveActions.UpdateProject].Checked = true;

            Button btnOK = new Button();
            btnOK.Text = "OK";
            btnOK.Bounds = new Rectangle(372, ClientSize.Height - 30, 75, 24);
            btnOK.Click += btnOK_Click;
            Controls.Add(btnOK);

            Button btnCancel = new Button();
            btnCancel.Text = "Cancel";
            // Cancel closes through the button's own DialogResult and never touches _Result, so
            // Result stays Cancel.
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Bounds = new Rectangle(453, ClientSize.Height - 30, 75, 24);
            Controls.Add(btnCancel);

            // Enter runs btnOK_Click, and Esc acts as Cancel.
            AcceptButton = btnOK;
            CancelButton = btnCancel;
        }

        /// <summary>
        /// OK when a save target was chosen, Cancel when the dialog was cancelled.
        /// </summary>
        public DialogResult Result
        {
            get { return _Result; }
        }

        /// <summary>
        /// The chosen save target.
        /// </summary>
        public PreferencesSaveActions Action
        {
            get { return _Action; }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Radio buttons in one container allow one checked button at most. If none is checked,
            // _Action keeps ChangeNothing.
            for (int i = 0; i < _Options.Length; i++)
            {
                if (_Options[i].Checked)
                    _Action = (PreferencesSaveActions)i;
            }
            _Result = DialogResult.OK;
            // Setting the form's DialogResult closes the modal dialog. _Result keeps the same
            // value for the Result property.
            DialogResult = DialogResult.OK;
        }
    }
}
