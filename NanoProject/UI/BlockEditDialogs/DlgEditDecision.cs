/*
 * Edits the test expression of a Decision or Enable block row by row. Setup must run before the
 * form is shown: it binds the block, builds the working expression and wires each data item box to
 * its row's operand. Load parses the block's ExpressionStr into that expression and fills each
 * row's type, condition and operator boxes, with _Loading keeping the type handler quiet
 * meanwhile. Changing a row's type clears its operand and refills its conditions. OK copies the
 * combo choices into the expression, validates it and writes it back to the block; closing any
 * other way compares the expression with the block's and asks whether to save.
 */
#region Using Directives
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using Utilities;
using NanoProject.Blocks;
using NanoProject.UI.LogicEditor;
using NanoProject.UI.CustomControls;
#endregion

namespace NanoProject.UI.BlockEditDialogs
{
    /// <summary>
    /// Edit dialog of Decision blocks (and of ladder contacts, which are Decision blocks) and of
    /// Enable blocks. Each of the DecisionExpression.MaxNumberOfItems rows picks an operand type,
    /// a data item and a test condition; an operator (AND/OR) links a row to the next one.
    /// </summary>
    internal sealed class DlgEditDecision : Form, IDataItemValidation, IBlockEditDialog
    {
        #region Form Controls & containers
        private Button btnCancel;
        private Button btnOK;
        private TabControl tabControl;
        private TabPage tabExpression;
        private TabPage tabProperties;
        private BlockPropertiesPanel userPropertiesUI;
        /// <summary>
        /// Each control array has DecisionExpression.MaxNumberOfItems entries, and index i in every
        /// array belongs to DecisionItems[i].
        /// </summary>
        private ComboBox[] cboType;
        private DIEntryTextBox[] diEntry;
        private Button[] btnFind;
        private ComboBox[] cboCondition;
        private ComboBox[] cboOperator;
        #endregion

        #region Data Members
        /// <summary>
        /// Read by the caller after closing; it stays Cancel unless OK succeeds or the close prompt
        /// is answered Yes.
        /// </summary>
        private DialogResult _Result = DialogResult.Cancel;
        private IHost _Host;
        private Control _Parent;
        private BlockBase _Block;
        private DecisionExpression _Expression;
        /// <summary>
        /// Snapshot taken in Setup; HasChanges compares against it.
        /// </summary>
        private string _StartingExpressionStr;
        /// <summary>
        /// Lets OK skip validation when the block had no expression and still has none.
        /// </summary>
        private bool _ExpressionStartedEmpty;
        /// <summary>
        /// While true, FormClosing checks for unsaved changes; both buttons clear it so their own
        /// Close doesn't prompt again.
        /// </summary>
        private bool _CheckSaveOnCancel = true;
        /// <summary>
        /// Set during Load so that setting SelectedIndex doesn't clear the operands being shown.
        /// </summary>
        private bool _Loading;
        #endregion

        public DialogResult Result { get { return _Result; } }

        public bool HasChanges
        {
            // Only reflects expression edits already written to the block; combo choices not yet
            // stored don't count.
            get { return (_Block.ExpressionStr != _StartingExpressionStr) || userPropertiesUI.HasChanges; }
        }

        #region IDataItemValidation
        bool IDataItemValidation.IsUnValidatedLeaveOK(Control sender)
        {
            // Pressing Cancel lets focus leave a box with bad input.
            if (ActiveControl == btnCancel)
                return true;
            // Leaving a data item box for its own find button skips the check, so Find works with
            // bad input.
            for (int i = 0; i < diEntry.Length; i++)
                if (sender == diEntry[i] && ActiveControl == btnFind[i])
                    return true;
            // Any other move away from a box makes it validate first.
            return false;
        }

        void IDataItemValidation.OK_Click_Callback(object sender, EventArgs e)
        {
            // Pressing OK while a data item box still needs validation ends here, so it runs the
            // same steps as a normal OK.
            btnOK_Click(sender, e);
        }

        void IDataItemValidation.ValidatedLeave_Callback(object sender)
        {
            // A new item may have another subtype (timers), which changes the conditions offered.
            for (int i = 0; i < diEntry.Length; i++)
                if (sender == diEntry[i])
                {
                    // An unconfigured timer/counter gets its subtype first, as in the Control
                    // dialog; backing out leaves the row without an item.
                    ExpressionOperand operand = _Expression.DecisionItems[i].Operand;
                    if (operand.DiSubType == DISubTypes.Unconfigured)
                        using (DlgSelectSubType dlgSubType = new DlgSelectSubType(_Parent, _Block.FlowChart.Project, operand, DlgSelectSubType.SubTypeOptions.All))
                        {
                            dlgSubType.ShowDialog(_Parent);
                            if (dlgSubType.SelectedSubType == DISubTypes.Unconfigured)
                                operand.LogicalIndex = -1;
                            diEntry[i].ResetText();
                        }
                    // Runs whether or not the subtype dialog was shown, so the condition list
                    // matches the operand's final subtype.
                    FillConditions(i);
                }
        }
        #endregion

        public DlgEditDecision()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Rows sit 82 pixels apart from top 30: row 2 has its boxes at y=194, captions at 176 and
        /// operator box at 222.
        /// </summary>
        private void InitializeComponent()
        {
            int n = DecisionExpression.MaxNumberOfItems;
            cboType = new ComboBox[n];
            diEntry = new DIEntryTextBox[n];
            btnFind = new Button[n];
            cboCondition = new ComboBox[n];
            cboOperator = new ComboBox[n];

            btnOK = new Button();
            btnCancel = new Button();
            tabControl = new TabControl();
            tabExpression = new TabPage();
            tabProperties = new TabPage();
            userPropertiesUI = new BlockPropertiesPanel();
            SuspendLayout();

            for (int i = 0; i < n; i++)
            {
                int top = 30 + i * 82;
                // Each row's boxes are captioned above, as in the other block dialogs.
                string[] captions = { "Type:", "Data Item:", "Condition:" };
                int[] captionLefts = { 12, 128, 334 };
                for (int c = 0; c < captions.Length; c++)
                    tabExpression.Controls.Add(new Label { Text = captions[c], Location = new Point(captionLefts[c], top - 18), AutoSize = true });
                cboType[i] = new ComboBox();
                cboType[i].DropDownStyle = ComboBoxStyle.DropDownList;
                cboType[i].Location = new Point(12, top);
                cboType[i].Size = new Size(110, 21);
                cboType[i].SelectedIndexChanged += new EventHandler(cboType_SelectedIndexChanged);

                diEntry[i] = new DIEntryTextBox();
                diEntry[i].Location = new Point(128, top);
                diEntry[i].Size = new Size(180, 20);
                diEntry[i].Name = "diEntry" + i;

                btnFind[i] = new Button();
                btnFind[i].Location = new Point(308, top);
                btnFind[i].Size = new Size(20, 20);
                btnFind[i].Text = "...";
                btnFind[i].BackColor = Color.LightSteelBlue;
                btnFind[i].TabStop = false;

                cboCondition[i] = new ComboBox();
                cboCondition[i].DropDownStyle = ComboBoxStyle.DropDownList;
                cboCondition[i].Location = new Point(334, top);
                cboCondition[i].Size = new Size(110, 21);

                cboOperator[i] = new ComboBox();
                cboOperator[i].DropDownStyle = ComboBoxStyle.DropDownList;
                cboOperator[i].Location = new Point(128, top + 28);
                cboOperator[i].Size = new Size(80, 21);
                // The last row has nothing to link to.
                cboOperator[i].Visible = (i < n - 1);

                tabExpression.Controls.AddRange(new Control[] { cboType[i], diEntry[i], btnFind[i], cboCondition[i], cboOperator[i] });
            }

            tabExpression.Name = "tabExpression";
            tabExpression.Text = "Expression";
            tabProperties.Name = "tabProperties";
            tabProperties.Text = "Properties";
            userPropertiesUI.Dock = DockStyle.Fill;
            tabProperties.Controls.Add(userPropertiesUI);

            tabControl.Location = new Point(8, 8);
            tabControl.Size = new Size(468, 220);
            tabControl.TabPages.Add(tabExpression);
            tabControl.TabPages.Add(tabProperties);

            btnOK.Location = new Point(320, 236);
            btnOK.Size = new Size(75, 23);
            btnOK.Text = "OK";
            btnOK.Click += new EventHandler(btnOK_Click);

            btnCancel.Location = new Point(401, 236);
            btnCancel.Size = new Size(75, 23);
            btnCancel.Text = "Cancel";
            btnCancel.Click += new EventHandler(btnCancel_Click);

            AcceptButton = btnOK;
            CancelButton = btnCancel;
            ClientSize = new Size(484, 268);
            Controls.AddRange(new Control[] { tabControl, btnOK, btnCancel });
            FormBorderStyle = FormBorderStyle.FixedDialog;
            HelpButton = true;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = Resources.Resources.BlockName_Decision;
            Load += new EventHandler(DlgEditDecision_Load);
            FormClosing += new FormClosingEventHandler(DlgEditDecision_FormClosing);
            HelpButtonClicked += new CancelEventHandler(DlgEditDecision_HelpButtonClicked);
            ResumeLayout(false);
        }

        public void Setup(IHost host, IProject project, FrmLogicEditorBase editor, BlockBase block, EditDialogTab tab)
        {
            // Throws for null or for any block that is neither Decision nor Enable.
            if ((null == block) || !(block is DecisionBlock || block is EnableBlock))
                throw new Exception("DlgEditDecision.Setup: Decision block edit dialog passed an incorrect block!");

            _Host = host;
            _Parent = host.DialogOwner;
            _Block = block;
            // Built here but filled only in Load, from the block's string.
            _Expression = new DecisionExpression(block);
            _StartingExpressionStr = block.ExpressionStr;
            Text = (block is EnableBlock) ? Resources.Resources.BlockName_Enable : Resources.Resources.BlockName_Decision;

            for (int i = 0; i < diEntry.Length; i++)
            {
                diEntry[i].ControlLabel = null;
                diEntry[i].SubTypeLabel = null;
                diEntry[i].IgnoreSubType = true;
                // Each box edits the operand of its row's DecisionItem directly and uses that
                // row's find button.
                diEntry[i].Setup(project, this, _Expression.DecisionItems[i].Operand, btnFind[i]);
            }
            userPropertiesUI.Setup(block, editor, this, host.IsOnline);

            if (tab == EditDialogTab.Expression)
                tabControl.SelectTab("tabExpression");
            else
                tabControl.SelectTab("tabProperties");

            // The expression can't be edited while online.
            if (_Host.IsOnline)
            {
                // Online the dialog is view-only: OK is off and Cancel is relabelled Close.
                btnOK.Enabled = false;
                btnCancel.Text = Resources.Resources.Close;
            }
        }

        private void DlgEditDecision_Load(object sender, EventArgs e)
        {
            _Result = DialogResult.Cancel;
            // A string that doesn't parse stops the dialog from loading.
            if (!_Expression.ParseStringIntoExpression(_Block.ExpressionStr))
                throw new Exception("DlgEditDecision.Setup - Invalid Decision Expression String Encountered!");
            // Recorded after parsing, so it describes the block's stored expression.
            _ExpressionStartedEmpty = _Expression.IsEmpty();

            _Loading = true;
            // These calls fill OperandTypeDataTable and OperatorDataTable, which the loop below
            // reads.
            _Expression.GetOperandTypeDataTable();
            _Expression.GetOperatorDataTable();
            for (int i = 0; i < diEntry.Length; i++)
            {
                DecisionItem item = _Expression.DecisionItems[i];

                // The type list starts with an empty choice, which leaves the row unused.
                cboType[i].Items.Clear();
                // Index 0 is DINULL with an empty caption.
                cboType[i].Items.Add(new TypeChoice(DITypes.DINULL, string.Empty));
                foreach (DataRow row in _Expression.OperandTypeDataTable.Rows)
                    cboType[i].Items.Add(new TypeChoice((DITypes)row["FormattedValue"], (string)row["Display"]));
                // Selection starts at the empty choice and moves to the entry matching the
                // operand; a DINULL operand, or a type missing from the table, leaves the row
                // empty.
                cboType[i].SelectedIndex = 0;
                for (int j = 0; j < cboType[i].Items.Count; j++)
                    if (((TypeChoice)cboType[i].Items[j]).Type == item.Operand.DiType)
                        cboType[i].SelectedIndex = j;

                // Each box gets its own copy, because boxes bound to the same DataTable share one
                // currency position and would all change together.
                cboOperator[i].DataSource = _Expression.OperatorDataTable.Copy();
                cboOperator[i].DisplayMember = "Display";
                cboOperator[i].ValueMember = "FormattedValue";
                cboOperator[i].SelectedValue = item.Operator;

                FillConditions(i);
                // The data item box is usable only offline and only when the row has a type.
                diEntry[i].Enabled = !_Host.IsOnline && item.Operand.DiType != DITypes.DINULL;
                diEntry[i].ResetText();
            }
            _Loading = false;
        }

        /// <summary>
        /// Offers the test conditions that fit the row's operand and keeps the current one.
        /// </summary>
        private void FillConditions(int i)
        {
            DecisionItem item = _Expression.DecisionItems[i];
            // Saved before rebinding, because a new DataSource resets the selection.
            DecisionItem.TestCondition current = item.Condition;
            _Expression.GetTestConditionDataTable(i, item.Operand, true);
            cboCondition[i].DataSource = _Expression.OperandConditionDataTable[i].Copy();
            cboCondition[i].DisplayMember = "Display";
            cboCondition[i].ValueMember = "FormattedValue";
            if (cboCondition[i].Items.Count > 0)
            {
                // If the kept condition isn't in the new list (say a timer's subtype changed),
                // SelectedIndex is -1 and the first condition is picked instead.
                cboCondition[i].SelectedValue = current;
                if (cboCondition[i].SelectedIndex < 0)
                    cboCondition[i].SelectedIndex = 0;
            }
        }

        private void cboType_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_Loading)
                return;
            // The row is found by the sender's position in cboType.
            int i = Array.IndexOf(cboType, sender);
            DecisionItem item = _Expression.DecisionItems[i];
            DITypes type = ((TypeChoice)cboType[i].SelectedItem).Type;
            // Picking the same type again keeps the row's item.
            if (type == item.Operand.DiType)
                return;

            // A new type clears the row's item.
            item.Operand.Clear();
            item.Operand.DiType = type;
            // As in the subtype dialog, -1 marks the row as having no item.
            item.Operand.LogicalIndex = -1;
            diEntry[i].Enabled = !_Host.IsOnline && type != DITypes.DINULL;
            diEntry[i].ResetText();
            FillConditions(i);
        }

        /// <summary>
        /// Writes the conditions and operators picked in the combo boxes into the expression.
        /// </summary>
        private void StoreChoices()
        {
            // Must run before validation or saving, since the combo boxes aren't bound to the
            // expression.
            for (int i = 0; i < diEntry.Length; i++)
            {
                DecisionItem item = _Expression.DecisionItems[i];
                if (item.Operand.DiType == DITypes.DINULL)
                {
                    // Empty rows are stored with no condition or operator, whatever the boxes
                    // show.
                    item.Condition = DecisionItem.TestCondition.None;
                    item.Operator = DecisionItem.OpTypes.None;
                    continue;
                }
                DataRowView condition = cboCondition[i].SelectedItem as DataRowView;
                if (condition != null)
                {
                    item.Condition = (DecisionItem.TestCondition)condition["FormattedValue"];
                    // TCFields is DBNull for conditions that aren't tied to a timer field, and
                    // then TimerField is left as it was.
                    if (condition["TCFields"] != DBNull.Value)
                        item.Operand.TimerField = (TCFields)Convert.ToInt32(condition["TCFields"]);
                }
                // The last row's operator box is hidden, so that row always gets None.
                item.Operator = (cboOperator[i].Visible && cboOperator[i].SelectedValue != null)
                    ? (DecisionItem.OpTypes)cboOperator[i].SelectedValue : DecisionItem.OpTypes.None;
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Without this, Close would fire FormClosing and ask whether to save.
            _CheckSaveOnCancel = false;
            _Result = DialogResult.Cancel;
            Close();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            StoreChoices();
            // An expression that was empty and is still empty is neither validated nor written;
            // only the properties get saved.
            if (!(_ExpressionStartedEmpty && _Expression.IsEmpty()))
            {
                // Cleared first so only this check's errors are listed.
                _Expression.Errors.ResetErrors();
                if (!_Expression.IsValid())
                {
                    MessageBox.Show(_Expression.Errors.ToFormattedList(), Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    // Returning leaves the dialog open so the expression can be corrected.
                    return;
                }
                _Block.ExpressionStr = _Expression.ExpressionToString();
            }
            userPropertiesUI.SaveChanges();

            _CheckSaveOnCancel = false;
            _Result = DialogResult.OK;
            Close();
        }

        private void DlgEditDecision_FormClosing(object sender, FormClosingEventArgs e)
        {
            // OK and Cancel already decided the result.
            if (!_CheckSaveOnCancel)
                return;
            StoreChoices();
            // An invalid expression is dropped on close rather than prompting to save it.
            if (!_Expression.IsValid())
            {
                // No prompt is shown and nothing is written to the block.
                _Result = DialogResult.Cancel;
                return;
            }
            // The expression is compared as a string, after StoreChoices has copied in the current
            // choices.
            if ((_Block.ExpressionStr != _Expression.ExpressionToString()) || userPropertiesUI.HasChanges)
            {
                // Yes saves both the expression and the properties; No falls through to Cancel.
                if (MessageBox.Show(Resources.Resources.DialogClose_OKToClose, Text, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                {
                    _Block.ExpressionStr = _Expression.ExpressionToString();
                    userPropertiesUI.SaveChanges();
                    _Result = DialogResult.OK;
                    return;
                }
            }
            _Result = DialogResult.Cancel;
        }

        private void DlgEditDecision_HelpButtonClicked(object sender, CancelEventArgs e)
        {
            bool ladder = _Block.FlowChart.Type == ChartTypes.LadderChart;
            // One of four topics: Enable or Decision, each as a ladder contact or as a flowchart
            // block.
            HelpID helpID = (_Block is EnableBlock)
                ? (ladder ? HelpID.Dialog_EnableContact : HelpID.Dialog_EnableBlock)
                : (ladder ? HelpID.Dialog_DecisionContact : HelpID.Dialog_DecisionBlock);
            Help.ShowHelp(_Parent, ProductHelp.HelpFile, HelpNavigator.TopicId, ProductHelp.Keywords[helpID]);
        }

        protected override void Dispose(bool disposing)
        {
            // Setup may never have run, so _Expression can be null here.
            if (_Expression != null)
                _Expression.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// An entry of the operand type list.
        /// </summary>
        private class TypeChoice
        {
            /// <summary>
            /// The operand type that this choice sets on the row's operand.
            /// </summary>
            public readonly DITypes Type;
            private readonly string _Display;
            public TypeChoice(DITypes type, string display) { Type = type; _Display = display; }
            /// <summary>
            /// ComboBox shows an item's ToString, so this caption is what the list displays.
            /// </summary>
            public override string ToString() { return _Display; }
        }
    }
}
