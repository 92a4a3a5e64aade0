/*
 * Builds a fixed-size dialog in code that copies charts from another project file into the open
 * project. Setup stores the target project. Browse loads the chosen file as a separate project
 * through the project service and lists its charts, all ticked. Import collects the ticked charts,
 * hands them to the target project together with the tag-name choice, shows any messages and
 * closes with OK. Setup has to run before an import, since the target project is only stored
 * there.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Utilities;

namespace NanoProject.UI
{
    /// <summary>
    /// Imports charts from another project file into the open project: the user picks the file,
    /// ticks the charts to copy and whether their tag names come along.
    /// </summary>
    public class DlgFlowChartImport : Form
    {
        #region Fields
        private readonly IProjectService _ProjectService;
        private IProject _Project;
        private IProject _SourceProject;

        private Label lblFile;
        private TextBox txtFile;
        private Button btnBrowse;
        private CheckedListBox lstCharts;
        private CheckBox chkTagNames;
        private Button btnImport;
        private Button btnCancel;
        #endregion

        public DlgFlowChartImport(IProjectService projectService)
        {
            _ProjectService = projectService;

            lblFile = new Label();
            txtFile = new TextBox();
            btnBrowse = new Button();
            lstCharts = new CheckedListBox();
            chkTagNames = new CheckBox();
            btnImport = new Button();
            btnCancel = new Button();
            SuspendLayout();

            lblFile.AutoSize = true;
            lblFile.Location = new Point(12, 15);
            lblFile.Text = "Project:";

            txtFile.Location = new Point(60, 12);
            txtFile.Size = new Size(230, 20);
            txtFile.ReadOnly = true;

            btnBrowse.Location = new Point(296, 10);
            btnBrowse.Size = new Size(75, 23);
            btnBrowse.Text = "Browse...";
            btnBrowse.Click += new EventHandler(btnBrowse_Click);

            lstCharts.Location = new Point(12, 42);
            lstCharts.Size = new Size(359, 154);
            lstCharts.CheckOnClick = true;

            chkTagNames.AutoSize = true;
            chkTagNames.Location = new Point(12, 204);
            chkTagNames.Text = "Import tag names";
            chkTagNames.Checked = true;

            btnImport.Location = new Point(215, 230);
            btnImport.Size = new Size(75, 23);
            btnImport.Text = "Import";
            btnImport.Click += new EventHandler(btnImport_Click);

            btnCancel.Location = new Point(296, 230);
            btnCancel.Size = new Size(75, 23);
            btnCancel.Text = "Cancel";
            btnCancel.DialogResult = DialogResult.Cancel;

            AcceptButton = btnImport;
            CancelButton = btnCancel;
            ClientSize = new Size(383, 265);
            Controls.AddRange(new Control[] { lblFile, txtFile, btnBrowse, lstCharts, chkTagNames, btnImport, btnCancel });
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Import Charts";
            ResumeLayout(false);
            PerformLayout();
        }

        public void Setup(Control parent, IProject project)
        {
            _Project = project;
        }

        /// <summary>
        /// Loads the source project and lists its charts in execution order.
        /// </summary>
        public void LoadSourceProject(string filePath)
        {
            // Each browse replaces the source with a freshly created project. If Load throws,
            // btnBrowse_Click clears the list and the source again.
            _SourceProject = _ProjectService.CreateProject(CreationMode.Existing);
            _SourceProject.Load(filePath);
            txtFile.Text = filePath;
            lstCharts.Items.Clear();
            foreach (FlowChart fc in _SourceProject.FlowCharts)
                lstCharts.Items.Add(new ChartItem(fc), true);
        }

        /// <summary>
        /// Imports the ticked charts; the project reports problems in the returned list.
        /// </summary>
        public ErrorList ImportCheckedCharts()
        {
            ErrorList importMessages = new ErrorList();
            List<FlowChart> charts = new List<FlowChart>();
            foreach (ChartItem item in lstCharts.CheckedItems)
                charts.Add(item.FlowChart);
            // With nothing ticked, ImportFlowcharts is skipped and the list comes back empty. A
            // return of zero is taken as the chart count limit being hit, and a message naming
            // App.Product.MaxNumberFlowcharts is added.
            if (charts.Count > 0 && _Project.ImportFlowcharts(_SourceProject, charts, chkTagNames.Checked, importMessages) == 0)
                importMessages.Add(string.Format(Resources.Resources.Error_FlowChartCountExceeded, App.Product.MaxNumberFlowcharts));
            return importMessages;
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                dlg.Filter = App.OpenSaveDialogFileFilter;
                if (dlg.ShowDialog(this) != DialogResult.OK)
                    return;
                try
                {
                    LoadSourceProject(dlg.FileName);
                }
                catch (Exception ex)
                {
                    // Clearing the source after a failed load makes btnImport_Click return without
                    // importing. The exception's message is shown instead of being passed on.
                    _SourceProject = null;
                    lstCharts.Items.Clear();
                    MessageBox.Show(ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
        }

        private void btnImport_Click(object sender, EventArgs e)
        {
            // Without a loaded source, Import does nothing and the dialog stays open.
            if (_SourceProject == null)
                return;
            ErrorList importMessages = ImportCheckedCharts();
            // The messages are shown only when the list has errors. The dialog closes with OK in
            // every case, even when no chart was copied.
            if (importMessages.HasErrors)
                MessageBox.Show(importMessages.ToFormattedList(), Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// A chart in the list, shown by its name.
        /// </summary>
        private class ChartItem
        {
            public readonly FlowChart FlowChart;
            public ChartItem(FlowChart flowChart) { FlowChart = flowChart; }
            /// <summary>
            /// CheckedListBox shows each entry by its ToString, so this decides the text in the
            /// list.
            /// </summary>
            public override string ToString() { return FlowChart.Name; }
        }
    }
}
