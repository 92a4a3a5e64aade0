/*
 * Shows a modal prompt for a chart name and, on OK, trims the text and checks that it is not empty
 * and not already used by another chart of the project, before closing with OK. One of the two
 * Setup methods must run before the dialog is shown, because btnOK_Click reads the project and
 * default name they store. A failed check shows a warning and keeps the dialog open with focus on
 * the text box.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace NanoProject.UI
{
    /// <summary>
    /// Asks for a chart name that no other chart of the project uses. With a cancel button it
    /// only returns the name (new chart, rename from the explorer, Save As); without one it
    /// renames the given chart itself, so a newly created chart always gets a name.
    /// </summary>
    public class DlgFlowChartRename : Form
    {
        #region Fields
        private IProject _Project;
        private FlowChart _FlowChart;
        private string _DefaultName;
        private bool _AllowSameName;
        /// <summary>
        /// Starts as Cancel, so any close other than a successful OK reports Cancel.
        /// </summary>
        private DialogResult _Result = DialogResult.Cancel;

        private Label lblName;
        private TextBox txtName;
        private Button btnOK;
        private Button btnCancel;
        #endregion

        #region Properties
        public DialogResult Result
        {
            get { return _Result; }
        }

        public string FlowChartName
        {
            // Trimmed, so leading and trailing spaces never reach the existence check or the
            // rename.
            get { return txtName.Text.Trim(); }
        }
        #endregion

        public DlgFlowChartRename()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            lblName = new Label();
            txtName = new TextBox();
            btnOK = new Button();
            btnCancel = new Button();
            SuspendLayout();

            lblName.AutoSize = true;
            lblName.Location = new Point(12, 15);
            lblName.Text = "Chart name:";

            txtName.Location = new Point(90, 12);
            txtName.Size = new Size(200, 20);
            txtName.MaxLength = 64;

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
            Controls.AddRange(new Control[] { lblName, txtName, btnOK, btnCancel });
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            Text = "Chart Name";
            ResumeLayout(false);
            PerformLayout();
        }

        /// <summary>
        /// Setup with a cancel button: the caller reads Result and FlowChartName.
        /// </summary>
        /// <param name="allowSameNameChange">accept defaultName itself as the answer</param>
        public void SetupShowCancel(Control parent, IProject project, string defaultName, bool allowSameNameChange)
        {
            _Project = project;
            _FlowChart = null;
            _DefaultName = defaultName;
            _AllowSameName = allowSameNameChange;
            txtName.Text = defaultName;
            btnCancel.Visible = true;
            ControlBox = true;
        }

        /// <summary>
        /// Setup without a cancel button: OK renames the chart in the project.
        /// </summary>
        public void SetupHideCancel(Control parent, IProject project, FlowChart flowchart)
        {
            _Project = project;
            _FlowChart = flowchart;
            _DefaultName = flowchart.Name;
            _AllowSameName = true;
            txtName.Text = flowchart.Name;
            btnCancel.Visible = false;
            ControlBox = false;
            // With CancelButton cleared, Esc no longer closes the dialog, so the user has to
            // confirm a name.
            CancelButton = null;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            string name = FlowChartName;
            // The match ignores case, so "main" counts as the default "Main".
            bool sameName = string.Equals(name, _DefaultName, StringComparison.OrdinalIgnoreCase);
            if (name.Length == 0)
            {
                MessageBox.Show("Enter a name for the chart.", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                txtName.Focus();
                return;
            }
            // The existence check is skipped only for the default name when the same name is
            // allowed. With allowSameNameChange false, the default name itself is rejected if a
            // chart already uses it.
            if (!(sameName && _AllowSameName) && _Project.FlowChartExists(name))
            {
                MessageBox.Show(string.Format("A chart named \"{0}\" already exists.", name), Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                txtName.Focus();
                return;
            }

            // This test is case-sensitive, so a case-only change such as "main" to "Main" still
            // renames the chart.
            if (_FlowChart != null && name != _FlowChart.Name)
                _Project.RenameFlowChart(_FlowChart, name, true);

            _Result = DialogResult.OK;
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
