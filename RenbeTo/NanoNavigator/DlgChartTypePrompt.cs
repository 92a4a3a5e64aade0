/*
 * Lays out two side-by-side buttons in a fixed dialog; each click records its chart type and sets
 * DialogResult, which closes the form, so ChartType holds the choice once the dialog returns OK.
 */
namespace RenbeTo.NanoNavigator
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using NanoProject;

    /// <summary>
    /// Asks which kind of chart a new project starts with. ChartType is None when the dialog
    /// is closed without a choice.
    /// </summary>
    internal sealed class DlgChartTypePrompt : Form
    {
        private ChartTypes _ChartType = ChartTypes.None;

        public DlgChartTypePrompt()
        {
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(330, 60);

            Button btnFlowchart = new Button();
            btnFlowchart.Name = "btnFlowchart";
            btnFlowchart.Text = "Standard Flowchart";
            btnFlowchart.Bounds = new Rectangle(12, 16, 147, 28);
            // Each anonymous handler passes its button's fixed chart type to Choose.
            btnFlowchart.Click += delegate { Choose(ChartTypes.Flowchart); };
            Controls.Add(btnFlowchart);

            Button btnLadder = new Button();
            btnLadder.Name = "btnLadder";
            btnLadder.Text = "Relay Ladder Chart";
            btnLadder.Bounds = new Rectangle(171, 16, 147, 28);
            btnLadder.Click += delegate { Choose(ChartTypes.LadderChart); };
            Controls.Add(btnLadder);

            // Enter picks a flowchart by default; no cancel button is set.
            AcceptButton = btnFlowchart;
        }

        /// <summary>
        /// The chosen chart type.
        /// </summary>
        public ChartTypes ChartType
        {
            get { return _ChartType; }
        }

        private void Choose(ChartTypes chartType)
        {
            _ChartType = chartType;
            // On a form shown with ShowDialog, setting DialogResult closes it.
            DialogResult = DialogResult.OK;
        }
    }
}
