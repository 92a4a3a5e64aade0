/*
 * Each test creates a new project and opens a project editor or dialog through ProjectUIService on
 * a UiTestHost. It drives the form through private fields and handlers, then checks the project,
 * the saved preferences or the values returned. A button that opens a further modal dialog blocks
 * until that dialog closes, so WhenShown starts a WinForms timer before the click. The timer's
 * ticks run inside the inner modal loop, where they fill in and close the dialog. The chart
 * explorer is driven by the host's ModalDriver, with a WhenShown nested inside it for the rename
 * dialog that its copy button opens. Handlers added to static events and
 * Application.ThreadException are removed in finally blocks, even when an assertion fails.
 */
using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using NanoProject;
using NanoProject.UI;
using NanoProject.UI.CustomControls;
using Utilities;
using Xunit;

namespace nanoNavigator.Tests.NanoProjectUI
{
    /// <summary>
    /// Jobs of the project dialogs that open further dialogs of their own, run under Xvfb: the
    /// inner dialog is driven from a timer while its modal loop runs.
    /// </summary>
    public class ProjectDialogJobTests
    {
        /// <summary>
        /// xUnit builds a new class instance for each test, so each test gets its own service and
        /// ProjectService.
        /// </summary>
        private readonly ProjectUIService _Service = new ProjectUIService { ProjectService = new ProjectService() };

        /// <summary>
        /// Runs drive once on the first shown form of type T; the form is closed if drive fails,
        /// so a modal loop never waits for ever.
        /// </summary>
        private static System.Windows.Forms.Timer WhenShown<T>(Action<T> drive) where T : Form
        {
            // A WinForms timer ticks from the UI thread's message loop, so it keeps firing while a
            // ShowDialog loop is running; the form is polled every 50 ms.
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                // A form of type T only counts once it is visible; until then the tick returns and
                // the next tick polls again.
                T form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
                if (form == null)
                    return;
                // The timer is stopped before drive runs, so drive runs at most once, even if it
                // pumps messages or opens dialogs of its own.
                timer.Stop();
                // If drive throws, the form is closed first, which ends its modal loop, and the
                // exception is then rethrown.
                try { drive(form); }
                catch { form.Close(); throw; }
            };
            timer.Start();
            // Callers dispose the timer with a using block, which also stops it if no form of type
            // T ever appeared.
            return timer;
        }

        [Fact]
        public void DataItemEditorClosedInTheMainWindowSavesItsPanelStates()
        {
            IProject project = UiTestHost.NewProject();
            Exception thrown = null;
            // An exception raised on the UI thread while the editor closes is caught here instead
            // of being shown, and is asserted null below.
            ThreadExceptionEventHandler onError = (s, e) => thrown = e.Exception;
            bool closed = false;
            FrmDataItemEditor.EditorClosedDelegate onClosed = () => closed = true;
            Application.ThreadException += onError;
            FrmDataItemEditor.EditorClosed += onClosed;
            try
            {
                using (UiTestHost host = new UiTestHost())
                using (Form main = new Form { IsMdiContainer = true })
                {
                    // The MDI parent is shown before the editor is made its child and shown.
                    main.Show();
                    FrmDataItemEditor editor = _Service.CreateDataItemEditor(host, project);
                    editor.MdiParent = main;
                    editor.Show();
                    // Collapse all is pressed, then only the first panel is expanded. With 4
                    // panels the saved state is expected to read
                    // "Expanded;Collapsed;Collapsed;Collapsed".
                    UiTestHost.Field<Button>(editor, "btnCollapseAll").PerformClick();
                    UiTestHost.Field<Panel>(editor, "DataItemsPanel").Controls.OfType<DataItemPanel>().First().State = DataItemPanel.DataItemPanelStates.Expanded;
                    int panels = UiTestHost.Field<Panel>(editor, "DataItemsPanel").Controls.Count;
                    editor.Close();
                    // DoEvents runs the messages the close has posted, before the checks are made.
                    Application.DoEvents();

                    Assert.Null(thrown);
                    Assert.True(closed);
                    // The prefix is set to the editor's section, so that Item reads PanelState
                    // from that section.
                    App.PrefMgr[PrefType.Project].Prefix = "Nano.DataItemEditor";
                    Assert.Equal("Expanded" + string.Concat(Enumerable.Repeat(";Collapsed", panels - 1)),
                        App.PrefMgr[PrefType.Project].Item("PanelState"));
                }
            }
            finally
            {
                Application.ThreadException -= onError;
                FrmDataItemEditor.EditorClosed -= onClosed;
            }
        }

        [Fact]
        public void DataItemEditorCrossReferenceLinkShowsAndOpensTheItemsReferences()
        {
            IProject project = UiTestHost.NewProject();
            string opened = null;
            FrmDataItemEditor.XRefSelectedDelegate onXRef = id => opened = id;
            FrmDataItemEditor.XRefSelected += onXRef;
            try
            {
                using (UiTestHost host = new UiTestHost())
                using (FrmDataItemEditor editor = _Service.CreateDataItemEditor(host, project))
                {
                    editor.Show();
                    DataItemPanel inputs = UiTestHost.Field<Panel>(editor, "DataItemsPanel").Controls.OfType<DataItemPanel>().First();
                    DataGridView grid = (DataGridView)inputs.Controls[0];
                    // Row 1, column 0 of the first panel's grid shows the cross reference button
                    // text.
                    Assert.Equal(NanoProject.UI.Resources.Resources.DataItemEditor_CrossReference_Button, grid.Rows[1].Cells[0].FormattedValue);
                    // The private click handler is called directly for column 0, row 1, just as a
                    // click on that button cell would call it.
                    typeof(DataItemPanel).GetMethod("DataItemGrid_CellContentClicked", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                        .Invoke(inputs, new object[] { grid, new DataGridViewCellEventArgs(0, 1) });
                }
            }
            finally
            {
                FrmDataItemEditor.XRefSelected -= onXRef;
            }
            // The id sent by XRefSelected must be the logical ID of input 1. It is checked after
            // the handler has been removed.
            Assert.Equal(project.GetDataItem(DITypes.DIINPUT, 1).Logical_ID, opened);
        }

        [Fact]
        public void MessageEditorCopiesTheShownMessageToTheChosenOne()
        {
            IProject project = UiTestHost.NewProject();
            using (UiTestHost host = new UiTestHost())
            using (FrmMessageEditor editor = _Service.CreateMessageEditor(host, project, 0))
            {
                editor.Show();
                Application.DoEvents();
                // Each character of "Go" goes through the form's private KeyPress handler, and the
                // hidden focus box is focused again after each key.
                foreach (char c in "Go")
                {
                    UiTestHost.Raise(editor, "FrmMessageEditor_KeyPress", new KeyPressEventArgs(c));
                    UiTestHost.Field<TextBox>(editor, "txtHiddenCharPanelFocus").Focus();
                }
                // The typed message is saved first; the check below expects "Go" in message 3
                // after the copy.
                UiTestHost.Field<Button>(editor, "btnSave").PerformClick();
                // The timer must be running before Copy To is clicked, because that click blocks
                // until the timer picks destination 3 and presses OK.
                using (WhenShown<DlgMessageCopyTo>(dlg =>
                {
                    UiTestHost.Field<ComboBox>(dlg, "cboDestination").SelectedIndex = 3;
                    UiTestHost.Field<Button>(dlg, "btnOK").PerformClick();
                }))
                {
                    UiTestHost.Field<Button>(editor, "btnCopyTo").PerformClick();
                }

                Assert.Equal("Go", project.Messages[3].MessageFields.Single(f => f.Type == MessageField.Types.StaticText).Text);
                // After the copy, the editor's message combo shows the destination message.
                Assert.Equal(3, UiTestHost.Field<ComboBox>(editor, "cboMessages").SelectedIndex);
            }
        }

        [Fact]
        public void DebugValueDialogReturnsTheEnteredValue()
        {
            IProject project = UiTestHost.NewProject();
            string value;
            DialogResult result;
            using (UiTestHost host = new UiTestHost())
            using (WhenShown<DlgEnterDebugValue>(dlg =>
            {
                // The value is typed into the text box that sits inside the constant entry panel.
                UiTestHost.Field<TextBox>(UiTestHost.Field<ConstantEntryPanel>(dlg, "pnlConstantEntry"), "txtValue").Text = "1234";
                UiTestHost.Field<Button>(dlg, "btnOK").PerformClick();
            }))
            {
                // This call blocks in the dialog's modal loop until the timer enters 1234 and
                // presses OK; the result and the value are checked once it returns.
                result = _Service.ShowEnterDebugValueDialog(host.DialogOwner, project, DITypes.DIREGISTER, DISubTypes.Integer,
                    TCFields.None, "Set value", true, out value);
            }
            Assert.Equal(DialogResult.OK, result);
            Assert.Equal("1234", value);
        }

        [Fact]
        public void ChartExplorerMovesCopiesAndOpensCharts()
        {
            IProject project = UiTestHost.NewProject();
            FlowChart pumps = project.AddFlowChart("Pumps", ChartTypes.Flowchart, true);
            FlowChart valves = project.AddFlowChart("Valves", ChartTypes.Flowchart, true);
            string chartToOpen;
            using (UiTestHost host = new UiTestHost())
            {
                // The host passes the chart explorer form to ModalDriver, which works the form's
                // buttons as a user would.
                host.ModalDriver = form =>
                {
                    TreeView tree = UiTestHost.Field<TreeView>(form, "FlowChartTree");
                    tree.SelectedNode = tree.Nodes[0];
                    UiTestHost.Field<Button>(form, "btnDown").PerformClick();
                    // Moving the first node down leaves Pumps at execution order 1 and Valves at
                    // 0.
                    Assert.Equal(1, pumps.ExecutionOrder);
                    Assert.Equal(0, valves.ExecutionOrder);

                    using (WhenShown<DlgFlowChartRename>(dlg =>
                    {
                        UiTestHost.Field<TextBox>(dlg, "txtName").Text = "Pumps2";
                        UiTestHost.Field<Button>(dlg, "btnOK").PerformClick();
                    }))
                    {
                        // Copy opens the rename dialog, which is answered with "Pumps2", and the
                        // project then holds three charts.
                        UiTestHost.Field<Button>(form, "btnCopy").PerformClick();
                    }
                    Assert.Equal(3, project.FlowChartCount);

                    // The copy's node is found by text that ends in "Pumps2".
                    tree.SelectedNode = tree.Nodes.Cast<TreeNode>().Single(n => n.Text.EndsWith("Pumps2"));
                    UiTestHost.Field<Button>(form, "btnOpen").PerformClick();
                    return DialogResult.OK;
                };
                // chartToOpen returns the name of the chart that was selected when Open was
                // pressed.
                _Service.ShowChartExplorer(host, project, null, null, out chartToOpen);
            }
            Assert.Equal("Pumps2", chartToOpen);
        }
    }
}
