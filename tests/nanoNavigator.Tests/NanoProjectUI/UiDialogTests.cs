/*
 * Drives the main window's project dialogs on freshly built projects and checks what each one
 * writes back into the project. Each test builds its own project and opens a form, either through
 * the shared ProjectUIService field or by constructing it. It reaches private controls and
 * handlers through UiTestHost's Field and Raise helpers, then reads the project's data items,
 * messages or configuration to confirm the effect. For configurator runs, host.ModalDriver is set
 * before the call, and that delegate edits the form and returns the dialog result. The
 * command-text and paste-buffer tests use no form at all.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using CysaTor;
using NanoProject;
using NanoProject.Blocks;
using NanoProject.UI;
using NanoProject.UI.Commands;
using NanoProject.UI.CustomControls;
using NanoProject.UI.PasteBuffer;
using Xunit;

namespace nanoNavigator.Tests.NanoProjectUI
{
    /// <summary>
    /// The project dialogs of the main window, opened through ProjectUIService as the program
    /// opens them, on a real project (run under Xvfb).
    /// </summary>
    public class UiDialogTests
    {
        /// <summary>
        /// xUnit builds a new instance of the test class for each test, so every test gets its own
        /// service with a fresh ProjectService.
        /// </summary>
        private readonly ProjectUIService _Service = new ProjectUIService { ProjectService = new ProjectService() };

        /// <summary>
        /// Finds a cell by the data property its column is bound to, not by position, taking the
        /// first matching column; First throws if no column binds that property, so a renamed
        /// column fails the test at once.
        /// </summary>
        private static DataGridViewCell Cell(DataGridView grid, int row, string property)
        {
            return grid.Rows[row].Cells[grid.Columns.Cast<DataGridViewColumn>().First(c => c.DataPropertyName == property).Index];
        }

        /// <summary>
        /// Edits the first timer/counter row through the grid and commits it through the panel's
        /// binding source. Good values must reach the data item; bad ones must be flagged on the
        /// row and must not overwrite it.
        /// </summary>
        [Fact]
        public void DataItemEditorWritesTagNameAndPresetAndRefusesABadOne()
        {
            IProject project = UiTestHost.NewProject();
            using (UiTestHost host = new UiTestHost())
            using (FrmDataItemEditor editor = _Service.CreateDataItemEditor(host, project))
            {
                editor.Show();
                // Single throws if the editor shows no timer/counter panel or more than one.
                DataItemPanel timers = UiTestHost.Field<Panel>(editor, "DataItemsPanel").Controls
                    .OfType<DataItemPanel>().Single(p => p.Type == DITypes.DITMRCNTR);
                // The cast relies on the grid being the panel's first child; any other control
                // there ends the test with an InvalidCastException.
                DataGridView grid = (DataGridView)timers.Controls[0];

                Cell(grid, 0, "Tag_Name").Value = "Batch_Count";
                // The sub-type cell is given the enum's numeric value as a long, not the enum
                // itself.
                Cell(grid, 0, "SubType_ID").Value = (long)DISubTypes.Counter;
                Cell(grid, 0, "Initial_Value").Value = "42";
                // EndEdit pushes the pending cell values into the bound row; the data item read
                // next reflects them only after this call.
                timers.Bindings.EndEdit();
                DataItem counter = project.GetDataItem(DITypes.DITMRCNTR, 0);
                Assert.Equal("Batch_Count", counter.TagName);
                Assert.Equal("42", counter.InitialValue);
                // The bound DataRow is kept so its column errors can be checked again after the
                // second edit.
                DataRow row = ((DataRowView)timers.Bindings[0]).Row;
                // An empty error text means the numeric preset 42 raised no error on its column.
                Assert.Equal(string.Empty, row.GetColumnError("Initial_Value"));

                // A non-numeric preset and a whitespace-only tag name are committed together in
                // the next EndEdit.
                Cell(grid, 0, "Initial_Value").Value = "forty";
                Cell(grid, 0, "Tag_Name").Value = "   ";
                timers.Bindings.EndEdit();
                Assert.NotEqual(string.Empty, row.GetColumnError("Initial_Value"));
                Assert.Equal(NanoProject.UI.Resources.Resources.DataItem_Tag_Name_Required, row.GetColumnError("Tag_Name"));
                // The refused blank name leaves the data item's tag name at the value written by
                // the first edit.
                Assert.Equal("Batch_Count", project.GetDataItem(DITypes.DITMRCNTR, 0).TagName);
            }
        }

        /// <summary>
        /// The editor is opened on message index 2, so the message list must select its third
        /// entry, and with messages before it the Previous button must be enabled.
        /// </summary>
        [Fact]
        public void MessageEditorOpenedOnAMessageSelectsThatMessage()
        {
            IProject project = UiTestHost.NewProject();
            using (UiTestHost host = new UiTestHost())
            using (FrmMessageEditor editor = _Service.CreateMessageEditor(host, project, 2))
            {
                editor.Show();
                // DoEvents lets the form's load-time handlers run before the selection is read.
                Application.DoEvents();
                Assert.Equal(2, UiTestHost.Field<ComboBox>(editor, "cboMessages").SelectedIndex);
                Assert.True(UiTestHost.Field<Button>(editor, "btnPrevMessage").Enabled);
            }
        }

        /// <summary>
        /// Types two characters, inserts a data-display field for register 0 after them, saves, and
        /// checks the stored message fields.
        /// </summary>
        [Fact]
        public void MessageEditorSavesTextAndADataDisplayField()
        {
            IProject project = UiTestHost.NewProject();
            using (UiTestHost host = new UiTestHost())
            using (FrmMessageEditor editor = _Service.CreateMessageEditor(host, project, 0))
            {
                editor.Show();
                Application.DoEvents();
                Assert.False(editor.HasPendingChange);
                foreach (char c in "Hi")
                {
                    // Each keystroke goes through the form's KeyPress handler; focus is put back
                    // on the hidden text box after each one before the next key arrives.
                    UiTestHost.Raise(editor, "FrmMessageEditor_KeyPress", new KeyPressEventArgs(c));
                    UiTestHost.Field<TextBox>(editor, "txtHiddenCharPanelFocus").Focus();
                }
                // Typing alone marks the editor as changed, even before any save.
                Assert.True(editor.HasPendingChange);

                // Data display of register 0 after the text: type, item, insert.
                ComboBox type = UiTestHost.Field<ComboBox>(editor, "cboDataDisplayType");
                // The DropDown handler is raised before an index is set, as opening the list would
                // raise it.
                UiTestHost.Raise(editor, "cboDataDisplayType_DropDown", EventArgs.Empty);
                // Picks the row whose ID column equals the register type's numeric value;
                // FindIndex returns -1 if there is none, which would leave nothing selected.
                type.SelectedIndex = type.Items.Cast<DataRowView>().ToList().FindIndex(r => Convert.ToInt32(r["ID"]) == (int)DITypes.DIREGISTER);
                DIEntryTextBox entry = UiTestHost.Field<DIEntryTextBox>(editor, "diEntryDataDisplayItem");
                ExpressionOperand operand = entry.DIEOperand;
                DataItem register = project.GetDataItem(DITypes.DIREGISTER, 0);
                // The register is given a sub-type before it is picked, so it is already
                // configured when the entry receives it.
                register.SubType = DISubTypes.Integer;
                // Hands the register's logical ID to the entry, as choosing it from the entry's
                // find list would.
                entry.FoundDI_Callback(register.Logical_ID);
                // The Leave handler runs before Insert is pressed, as leaving the entry field
                // would.
                UiTestHost.Raise(editor, "diEntryDataDisplayItem_Leave", EventArgs.Empty);
                UiTestHost.Field<Button>(editor, "btnInsertDataDisplay").PerformClick();
                UiTestHost.Field<Button>(editor, "btnSave").PerformClick();
                Assert.False(editor.HasPendingChange);

                // The saved message must hold one static text field reading "Hi" and one
                // data-display field for the register.
                NanoProject.Message saved = project.Messages[0];
                Assert.Equal("Hi", saved.MessageFields.Single(f => f.Type == MessageField.Types.StaticText).Text);
                MessageField display = saved.MessageFields.Single(f => f.Type == MessageField.Types.DataDisplay);
                Assert.Equal(register.Logical_ID, display.DataDisplayLID);
                // With zero-based cells, H is in cell 0 and i in cell 1, so the display inserted
                // after them starts at cell 2.
                Assert.Equal(2, display.StartCell);
                // The entry keeps the same operand object through the pick, the leave and the
                // save; no new one is swapped in.
                Assert.Same(operand, entry.DIEOperand);
            }
        }

        /// <summary>
        /// Runs the configurator with a driver that fills I/O slot 1 and presses OK. The test then
        /// checks that the commit callback ran and that eight more inputs exist.
        /// </summary>
        [Fact]
        public void ConfiguratorAddsAnInputModuleAndItsInputsAppear()
        {
            IProject project = UiTestHost.NewProject();
            // The input count before the module is added; the new inputs are measured against it.
            int inputs = project.GetDataItemView(DITypes.DIINPUT).Count;
            bool committed = false;
            using (UiTestHost host = new UiTestHost())
            {
                host.ModalDriver = form =>
                {
                    ComboBox slot = (ComboBox)form.Controls["cboIOSlot1"];
                    // The module is chosen by the ModelNumber column of the combo box's
                    // DataRowView items.
                    slot.SelectedIndex = slot.Items.Cast<DataRowView>().ToList().FindIndex(r => (string)r["ModelNumber"] == "IO-8DI");
                    ((Button)form.Controls["btnOK"]).PerformClick();
                    return DialogResult.OK;
                };
                // The driver above answers the dialog; the final delegate sets committed, which is
                // checked once the host is disposed.
                Assert.Equal(DialogResult.OK, _Service.ShowConfigurator(host, project, null, true, () => committed = true));
            }

            Assert.True(committed);
            // Slot 1 must now carry hardware ID 1 instead of the empty slot's 0.
            Assert.Equal(1u, project.Configuration.ModuleConfigList[ModuleTypes.IOSlot1].HardwareID);
            // Inputs are numbered from zero, so if a project starts with 8 inputs, the new ones
            // take indexes 8 to 15, and the last (inputs + 7) must exist.
            Assert.Equal(inputs + 8, project.GetDataItemView(DITypes.DIINPUT).Count);
            Assert.NotNull(project.GetDataItem(DITypes.DIINPUT, inputs + 7));
        }

        [Fact]
        public void ConfiguratorGivesANewProjectTheChosenBaseUnit()
        {
            // The project is made by CreateProject(New) and project.New() instead of
            // UiTestHost.NewProject, so its base unit is set only by the configurator.
            IProject project = new ProjectService().CreateProject(CreationMode.New);
            Assert.True(project.New());
            using (UiTestHost host = new UiTestHost())
            {
                host.ModalDriver = form =>
                {
                    ComboBox baseUnit = (ComboBox)form.Controls["cboBase"];
                    // Picks the base unit's row by its ModelNumber column, then confirms with OK.
                    baseUnit.SelectedIndex = baseUnit.Items.Cast<DataRowView>().ToList().FindIndex(r => (string)r["ModelNumber"] == "nanoLC7");
                    ((Button)form.Controls["btnOK"]).PerformClick();
                    return DialogResult.OK;
                };
                Assert.Equal(DialogResult.OK, _Service.ShowConfigurator(host, project, null, true, null));
            }

            // Choosing the base sets BaseID to 7 and sizes the project for it: 16 charts and 8
            // inputs.
            Assert.Equal(7u, project.Configuration.BaseID);
            Assert.Equal(16, project.Configuration.GetMaxNumberCharts());
            Assert.Equal(8, project.GetDataItemView(DITypes.DIINPUT).Count);
            // The nanoLC7's 64 flags and its 8 system flags.
            Assert.Equal(72, project.GetDataItemView(DITypes.DIFLAG).Count);
        }

        /// <summary>
        /// On the cancel path, the driver picks a module but closes the form and returns Cancel, so
        /// nothing may be written to the project.
        /// </summary>
        [Fact]
        public void ConfiguratorCancelLeavesTheProjectAlone()
        {
            IProject project = UiTestHost.NewProject();
            int inputs = project.GetDataItemView(DITypes.DIINPUT).Count;
            using (UiTestHost host = new UiTestHost())
            {
                host.ModalDriver = form =>
                {
                    ComboBox slot = (ComboBox)form.Controls["cboIOSlot1"];
                    slot.SelectedIndex = slot.Items.Cast<DataRowView>().ToList().FindIndex(r => (string)r["ModelNumber"] == "IO-8DI");
                    form.Close();
                    return DialogResult.Cancel;
                };
                Assert.Equal(DialogResult.Cancel, _Service.ShowConfigurator(host, project, null, true, null));
            }
            // Slot 1 keeps hardware ID 0 and the input count is unchanged.
            Assert.Equal(0u, project.Configuration.ModuleConfigList[ModuleTypes.IOSlot1].HardwareID);
            Assert.Equal(inputs, project.GetDataItemView(DITypes.DIINPUT).Count);
        }

        /// <summary>
        /// Builds a chart with an unconfigured Control block, compiles it, and checks that the info
        /// dialog's Messages tab shows at least one Error-level row.
        /// </summary>
        [Fact]
        public void ProjectInfoListsTheCompileErrorsOfAFaultyProject()
        {
            IProject project = UiTestHost.NewProject();
            FlowChart chart = project.AddFlowChart("Main", ChartTypes.Flowchart, true);
            ControlBlock control = new ControlBlock(chart);
            control.Address = new BlockAddress(1, 0);
            chart.AddBlock(control, true);
            // Links the chart's first block's Out connection to the new Control block.
            chart.Blocks[0].UpdateConnection(ConnectionTypes.Out, control);
            CompilerService compiler = new CompilerService { ProjectService = new ProjectService() };
            CompileBuffer image;
            // The compile must fail here; otherwise the dialog would have no error rows to show.
            Assert.False(compiler.CompileProject(project, ProjectSchema.MaxBinarySchema, out image));

            using (UiTestHost host = new UiTestHost())
            using (DlgProjectInfo info = new DlgProjectInfo())
            {
                // compiler.Messages carries the failed build's messages into the dialog.
                info.Setup(host, project, compiler.Messages, string.Empty);
                info.Show(host.DialogOwner);
                info.SelectTab(DlgProjectInfo.Tabs.Messages);
                DataGridView messages = UiTestHost.Field<DataGridView>(info, "dgvMessages");
                // Level is read from each bound row and compared as an int with the Error level.
                Assert.Contains(messages.Rows.Cast<DataGridViewRow>(), r =>
                    Convert.ToInt32(((DataRowView)r.DataBoundItem)["Level"]) == (int)CompileMessageTable.MsgLevels.Error);
            }
        }

        /// <summary>
        /// Writes a rung-insert command to text and parses it back the way the command service
        /// reads commands.
        /// </summary>
        [Fact]
        public void LadderRungCommandIsWrittenAndReadBack()
        {
            InsertRungCommand command = new InsertRungCommand(new InsertRungParameter { ChartName = "Pumps", Row = 7 });
            string text = command.ToString();
            Assert.Equal("ACmd.LogicEditor.RungInsert(Chart='Pumps'|Row=7)", text);

            // Read back as the command service does: verb name, then the parameter text.
            string verb = text.Substring("ACmd.LogicEditor.".Length, text.IndexOf('(') - "ACmd.LogicEditor.".Length);
            // Takes everything between the first '(' and the last ')'; for the text above this
            // gives Chart='Pumps'|Row=7.
            string parameters = text.Substring(text.IndexOf('(') + 1, text.LastIndexOf(')') - text.IndexOf('(') - 1);
            // The prefix "ACmd.LogicEditor." is 17 characters long, so the verb slice runs from 17
            // up to the '(' and reads RungInsert.
            Assert.Equal(LogicEditorCommands.RungInsert, (LogicEditorCommands)Enum.Parse(typeof(LogicEditorCommands), verb));
            InsertRungParameter back = new InsertRungParameter(parameters);
            Assert.Equal("Pumps", back.ChartName);
            Assert.Equal(7, back.Row);
            // UnDo is built from parameter text and writes back only the chart part.
            Assert.Equal("ACmd.LogicEditor.UnDo(Chart='Pumps')", new UnDoCommand(new UnDoParameter("Chart='Pumps'")).ToString());
        }

        /// <summary>
        /// Copies a configured Control block into a paste buffer, then restores it into a new block
        /// on another chart at a different address.
        /// </summary>
        [Fact]
        public void CopiedBlockIsPastedWithItsExpressionAtTheNewAddress()
        {
            IProject project = UiTestHost.NewProject();
            FlowChart source = project.AddFlowChart("Source", ChartTypes.Flowchart, true);
            ControlBlock control = new ControlBlock(source);
            control.Address = new BlockAddress(2, 1);
            source.AddBlock(control, true);
            // The operand is set to output 1 with the TurnOn action, and ExpressionStr is rebuilt
            // from it so the pasted copy has text to compare.
            control.Expression.ControlItems[0].Operand.DiType = DITypes.DIOUTPUT;
            control.Expression.ControlItems[0].Operand.LogicalIndex = 1;
            control.Expression.ControlItems[0].Action = ControlItem.ActionTypes.TurnOn;
            control.ExpressionStr = control.Expression.ExpressionToString();
            control.Comments = "start pump";

            ProjectPasteBuffer buffer = new ProjectPasteBuffer();
            buffer.SourceFlowchart = source;
            buffer.Add(new BlockPasteItem(control));
            int blocks, connections, notes;
            // PasteItemsCount reports blocks, connections and notes separately; a single block is
            // expected here.
            buffer.PasteItemsCount(out blocks, out connections, out notes);
            Assert.Equal(1, blocks);
            // A block copied from a flowchart can be pasted into a flowchart but not into a ladder
            // chart.
            Assert.True(buffer.CanPaste(ChartTypes.Flowchart));
            Assert.False(buffer.CanPaste(ChartTypes.LadderChart));

            FlowChart target = project.AddFlowChart("Target", ChartTypes.Flowchart, true);
            // The item is looked up by its original address, (2,1).
            BlockPasteItem item = buffer.FindBlockItem(new BlockAddress(2, 1), true);
            // The paste address is set before RestoreBlock, and the restored block takes (4,3)
            // from it.
            item.BlockPasteAddress = new BlockAddress(4, 3);
            ControlBlock pasted = new ControlBlock(target);
            item.RestoreBlock(pasted);
            Assert.Equal(new BlockAddress(4, 3), pasted.Address);
            Assert.Equal(control.ExpressionStr, pasted.ExpressionStr);
            Assert.Equal("start pump", pasted.Comments);

            // Resetting the buffer clears the item's paste address back to BlockAddress.None.
            buffer.ResetPasteAddresses();
            Assert.Equal(BlockAddress.None, item.BlockPasteAddress);
        }
    }
}
