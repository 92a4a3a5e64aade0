using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CysaTor;
using NanoProject;
using NanoProject.Blocks;
using NanoProject.UI;
using NanoProject.UI.LogicEditor;
using nanoNavigator.Tests.NanoProjectUI;
using RenbeTo.NanoNavigator;
using Utilities;
using Xunit;

namespace nanoNavigator.Tests.Navigator
{
    /// <summary>
    /// Controller > Verify Program, run through the main window's own menu.
    /// </summary>
    public class VerifyJobTests
    {
        [Fact]
        public void VerifyOfEditedChartsReopensThemAndListsTheErrors()
        {
            string name = Path.Combine(Path.GetTempPath(), "VerifyTest" + Guid.NewGuid().ToString("N").Substring(0, 8));
            using (NavigatorTests.DialogDriver driver = new NavigatorTests.DialogDriver { SaveAs = name })
            using (FrmMain main = NavigatorTests.NewMainWindow())
            {
                main.Show();
                // The flowchart grows as blocks are dropped near its bottom.
                FrmFlowChartEditor flowchart = (FrmFlowChartEditor)main.ActiveMdiChild;
                foreach (int row in new[] { 8, 10 })
                {
                    flowchart.BlockToolBar_Click(BlockTypes.Control);
                    EditorTests.Click(flowchart, flowchart.FlowChartContainer, row, 1, DrawingMetrics.CellCenter);
                }
                NavigatorTests.ClickMenu(main, "relayLadderChartToolStripMenuItem");
                FrmLadderDiagramEditor editor = (FrmLadderDiagramEditor)main.ActiveMdiChild;
                FlowChart ladder = editor.FlowChart;
                editor.LadderToolBar_Click(LadderElementTypes.DecisionContact);
                EditorTests.Click(editor, editor.LadderChartContainer, ladder.FirstRung.FirstRow, 1, DrawingMetrics.CellCenter);

                // Verify saves the project, reopens both charts in new editors and compiles: the
                // contact without a data item is listed as an error, in project info tall enough
                // to show every message.
                App.PrefMgr[PrefType.Project].Prefix = "Nano.ProjectInformation.Position";
                App.PrefMgr[PrefType.Project].UpdateDataElement("Width", "700");
                App.PrefMgr[PrefType.Project].UpdateDataElement("Height", "700");
                NavigatorTests.ClickMenu(main, "mnuNanoVerifyProgram");
                Assert.True(File.Exists(name + "." + App.ProjectFileExtention));
                FrmFlowChartEditor flowchartAgain = main.MdiChildren.OfType<FrmFlowChartEditor>().Single();
                Assert.NotSame(flowchart, flowchartAgain);
                Assert.True(flowchartAgain.FlowChartContainer.NumberOfRows > 10, "the reopened flowchart has no row for its last block");
                FrmLadderDiagramEditor reopened = (FrmLadderDiagramEditor)main.ActiveMdiChild;
                Assert.NotSame(editor, reopened);
                Assert.Same(ladder, reopened.FlowChart);
                Assert.True(reopened.LadderChartContainer.NumberOfCols > ladder.FirstRung.FirstCoil.Col, "the reopened grid has no column for the coil");
                DataGridView messages = UiTestHost.Field<DataGridView>(Application.OpenForms.OfType<DlgProjectInfo>().Last(), "dgvMessages");
                // The message column is sized to its messages, not left as narrow as the empty table's.
                Assert.True(messages.Columns[0].Width > messages.Columns[0].MinimumWidth, "the message column shows no text");
                Assert.Contains(messages.Rows.Cast<DataGridViewRow>(), r =>
                    Convert.ToInt32(((DataRowView)r.DataBoundItem)["Level"]) == (int)CompileMessageTable.MsgLevels.Error);
                main.Close();
            }
            File.Delete(name + "." + App.ProjectFileExtention);
        }
    }
}
