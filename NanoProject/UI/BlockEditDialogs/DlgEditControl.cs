using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

using Utilities;
using NanoProject.Blocks;



namespace NanoProject.UI.BlockEditDialogs
{
    using Resources = NanoProject.UI.Resources.Resources;

    internal sealed partial class DlgEditControl : Form, IDataItemValidation, IBlockEditDialog
    {
        /// <summary>
        /// DialogResult enum, indicating whether the edit dialog was closed with OK or Cancel.
        /// </summary>
        public DialogResult Result { get { return _Result; } }
        /// <summary>
        /// Starts as Cancel in EditDialog_Load; only OK, or answering Yes to the close prompt, sets
        /// it to OK.
        /// </summary>
        private DialogResult _Result;


        private IHost _Host;                        // Host Form
        private Control _Parent;                    // Owner for help parenting

        private IProject _Project;                  // Current Project

        private BlockBase _Block;                   // Block we're editing
        private ChartTypes _ChartType;              // Type of flowchart we're editing

        private ControlExpression _Expression;       // Control block's expression
        private string _StartingExpressionStr;      // Starting expression string

        private bool _ExpressionStartedEmpty;       // Did we start off with an empty expression?

        private bool _DialogLoaded;                 // Has the dialog gone through it's initialize & setup functions?
        
        private ControlItemManager[] _ItemManagers; // Array of items managers for each item in the expression


        private GroupBox _ActiveGroup;              // Which group is highlighted?

        private bool _CheckSaveOnCancel = true;     // Should closing check for unsaved changes?


        // Expose the data item validation properties to the forms that use this control

        bool IDataItemValidation.IsUnValidatedLeaveOK(System.Windows.Forms.Control sender)
        {
            // Leaving an unvalidated data item entry is always allowed while Cancel has focus, so
            // the user can back out of a bad entry.
            if (this.ActiveControl == btnCancel)
            {
                return (true);
            }

            if (sender == diEntry0)
            {
                // Within an item, focus may move from the data item entry only to that item's type
                // box or find button; anywhere else needs a validated entry first.
                return (ActiveControl == cboType0 || ActiveControl == btnFindDI0);
            }

            if (sender == diEntry1)
            {
                return (ActiveControl == cboType1 || ActiveControl == btnFindDI1);
            }

            if (sender == diEntry2)
            {
                return (ActiveControl == cboType2 || ActiveControl == btnFindDI2);
            }

            if (sender == diEntry3)
            {
                return (ActiveControl == cboType3 || ActiveControl == btnFindDI3);
            }

            // A sender that is none of the four entries is never allowed to leave unvalidated.
            return (false);
        }

        void IDataItemValidation.OK_Click_Callback(object sender, EventArgs e)
        {
            // Validated data item entries route their OK through the same checks as the OK button.
            btnOK_Click(sender, e);
        }

        void IDataItemValidation.ValidatedLeave_Callback(object sender)
        {
            if (sender == diEntry0)
            {
                // Forwards to the item manager at the entry's own index; entries and managers
                // share the 0 to 3 numbering.
                _ItemManagers[0].ValidatedDIEntry_Leave(sender, null);
            }
            else if (sender == diEntry1)
            {
                _ItemManagers[1].ValidatedDIEntry_Leave(sender, null);
            }
            else if (sender == diEntry2)
            {
                _ItemManagers[2].ValidatedDIEntry_Leave(sender, null);
            }
            else if (sender == diEntry3)
            {
                _ItemManagers[3].ValidatedDIEntry_Leave(sender, null);
            }
        }



        /// <summary>
        /// DlgEditControl constructor.
        /// Initializes controls & properties, but does not setup block until Setup method is called.
        /// </summary>
        public DlgEditControl()
        {
            // Set to False so we don't trigger focus events when initializing the data objects and/or grab the focus.
            _DialogLoaded = false;

            // This call is required by the Form Designer.
            InitializeComponent();

            // Hook up the high-light events
            grpItem0.Click += grpItem_Click;
            grpItem1.Click += grpItem_Click;
            grpItem2.Click += grpItem_Click;
            grpItem3.Click += grpItem_Click;

            // Create the item manager objects
            _ItemManagers = new ControlItemManager[4];
            _ItemManagers[0] = new ControlItemManager();
            _ItemManagers[1] = new ControlItemManager();
            _ItemManagers[2] = new ControlItemManager();
            _ItemManagers[3] = new ControlItemManager();
        }

        /// <summary>
        /// Finish preperation of the control dialog after it has been instantiated.
        /// </summary>
        /// <param name="host">Form hosting this dialog.</param>
        /// <param name="project">Current Project.</param>
        /// <param name="editor">Editor we're editing the block in.</param>
        /// <param name="block">Block we're editing.</param>
        /// <param name="tab">Tab we're selecting when we first show up.</param>
        public void Setup(IHost host, IProject project, NanoProject.UI.LogicEditor.FrmLogicEditorBase editor, BlockBase block, EditDialogTab tab)
        {
            // Only control blocks can be edited here; anything else is a programming error.
            if((block == null) || !(block is ControlBlock))
            {
                throw (new Exception("DlgEditControl.Setup: Control block edit dialog passed an incorrect block."));
            }

            _Host = host;
            _Parent = host.DialogOwner;
            _Project = project;
            _Block = (ControlBlock)block;
            _ChartType = editor.FlowChart.Type;

            // Flowcharts highlight the first item; ladder coil control blocks only use a single item
            if (editor.FlowChart.Type == ChartTypes.Flowchart)
            {
                grpItem0.BackColor = Color.Gainsboro;
            }
            else
            {
                // Removes the second tab page (tabProperties) while the page order is still the
                // designer's.
                tabControl.TabPages.RemoveAt(1);
                // Shrinks the tab control so it just fits item 1's group box, its top margin
                // mirrored below, plus 25 pixels for the tab strip. E.g. a 300 pixel tab control
                // with a 90 pixel group at Y 8 loses 300 - (90 + 16 + 25) = 169 pixels, and the
                // form shrinks by the same amount.
                int heightDifference = (tabControl.Height - (grpItem0.Height + (2 * grpItem0.Location.Y) + 25));  //25 pixels for tab height
                tabControl.Height -= heightDifference;
                this.Height -= heightDifference;

                this.Text = Resources.DialogTitle_Coil_Control;

                grpItem1.Enabled = false;
                grpItem2.Enabled = false;
                grpItem3.Enabled = false;

                grpItem0.BackColor = Color.Transparent;
            }

            // Create the expression we're editing from the element expression string
            _Expression = new ControlExpression(_Block);
            // Saved before any edit so HasExpressionChanges can compare the block's string against
            // it later.
            _StartingExpressionStr = block.ExpressionStr;


            // Setup the user properties control
            userPropertiesUI.Setup(block, editor, this, host.IsOnline);
            

            // Set which tab we're on when we start
            if (tab == EditDialogTab.Expression)
            {
               // Tab pages are selected by name, so this still works after a tab page is removed
               // above.
               tabControl.SelectTab("tabExpression");
            }
            else if (tabControl.TabPages.ContainsKey("tabProperties"))
            {
                tabControl.SelectTab("tabProperties");
            }


            // Setup each item
            _ItemManagers[0].Setup(host, project,
                _Expression.ControlItems[0],
                this,
                lblType0, cboType0,
                lblDataItem0, diEntry0, btnFindDI0,
                lblAction0, cboAction0, btnClear0);

            _ItemManagers[1].Setup(host, project,
                _Expression.ControlItems[1],
                this,
                lblType1, cboType1,
                lblDataItem1, diEntry1, btnFindDI1,
                lblAction1, cboAction1, btnClear1);

            _ItemManagers[2].Setup(host, project,
                _Expression.ControlItems[2],
                this,
                lblType2, cboType2,
                lblDataItem2, diEntry2, btnFindDI2,
                lblAction2, cboAction2, btnClear2);

            _ItemManagers[3].Setup(host, project,
                _Expression.ControlItems[3],
                this,
                lblType3, cboType3,
                lblDataItem3, diEntry3, btnFindDI3,
                lblAction3, cboAction3, btnClear3);


            // Start it off at №1
            _ActiveGroup = grpItem0;

            // No move up/move down when online or for coil control
            btnMoveDown.Enabled = (((!_Host.IsOnline) && (editor.FlowChart.Type == ChartTypes.Flowchart)) ? true : false);
            btnMoveUp.Enabled = (((!_Host.IsOnline) && (editor.FlowChart.Type == ChartTypes.Flowchart)) ? true : false);

            // Online mode is read-only: nothing can be saved, so Cancel becomes a Close button.
            if (_Host.IsOnline)
            {
                btnOK.Enabled = false;
                btnCancel.Text = Resources.Close;
            }
        }

        /// <summary>
        /// Show dialog load event handler
        /// </summary>
        /// <param name="sender">Object sender.</param>
        /// <param name="e">Event Arguments.</param>
        private void EditDialog_Load(object sender, EventArgs e)
        {
            // Default to result cancel
            _Result = DialogResult.Cancel;


            // Create the expression we're editing from the element expression string
            if (!_Expression.ParseStringIntoExpression(_Block.ExpressionStr))
            {
                throw (new Exception("DlgEditControl.EditDialog_Load: Invalid Compare Expression String Encountered!"));
            }
       
            // Remembered so OK can leave an expression that started empty and stayed empty
            // unvalidated and unwritten.
            _ExpressionStartedEmpty = _Expression.IsEmpty();          


            // Set each item to it's starting value
            for (int i = 0; i < _ItemManagers.Length; i++)
            {
                // Fills each item's controls from the parsed expression.
                _ItemManagers[i].ResetValue();
            }

            // Allow group box items to hi-light and grab focus now
            _DialogLoaded = true;
        }


        /// <summary>
        /// Did we change any of the connections around?
        /// </summary>
        private bool HasConnectionChanges
        {
            get
            {
                return userPropertiesUI.HasConnectorChanges;
            }
        }

        /// <summary>
        /// Have we changed any of the block information? (Name, comment, location, etc)
        /// </summary>
        private bool HasBlockChanges
        {
            get
            {
                return userPropertiesUI.HasBlockChanges;
            }
        }


        /// <summary>
        /// Have we changed the element's expression around?
        /// </summary>
        private bool HasExpressionChanges
        {
            get
            {
                // Compares against the string seen in Setup, so it only changes once OK or the
                // close prompt has written to the block.
                return (_Block.ExpressionStr != _StartingExpressionStr);
            }
        }

        /// <summary>
        /// Has any data changed while we were editing the block?
        /// Exposed to the editors we were called for to check if they need
        /// prompt users about saving the chart.
        /// </summary>
        public bool HasChanges
        {
            get
            {
                // Connection and block changes are expected to be covered by the panel's own
                // HasChanges.
                return (HasExpressionChanges || userPropertiesUI.HasChanges);
            }
        }



        /// <summary>
        /// Group was clicked on/entered via tabbing
        /// </summary>
        /// <param name="sender">Object sender.</param>
        /// <param name="e">Event Arguments.</param>
        private void grpItem_Enter(object sender, EventArgs e)
        {
            // Ignores re-entering the group already highlighted so focus moving within a group
            // does nothing.
            if (sender != _ActiveGroup)
            {
                grpItem_FocusChange(sender, null);
            }
        }

        /// <summary>
        /// Group was clicked on/entered via tabbing
        /// </summary>
        /// <param name="sender">Object sender.</param>
        /// <param name="e">Event Arguments.</param>
        private void grpItem_Click(object sender, EventArgs e)
        {
            if (sender != _ActiveGroup)
            {
                grpItem_FocusChange(sender, null);
            }
        }

        /// <summary>
        /// Group was clicked on/entered via tabbing
        /// </summary>
        /// <param name="sender">Object sender.</param>
        /// <param name="e">Event Arguments.</param>
        private void grpItem_FocusChange(object sender, EventArgs e)
        {
            // Don't do this while we're still initializing
            if (!_DialogLoaded)
            {
                // Enter events fire while the dialog is being built; _ActiveGroup must not move
                // until Load is done.
                return;
            }


            // Only flowcharts move the highlight between groups
            if (_ChartType == ChartTypes.Flowchart)
            {
                // The highlight moves from the last group to this one.
                _ActiveGroup.BackColor = Color.Transparent;

                _ActiveGroup = (GroupBox)sender;

                _ActiveGroup.BackColor = Color.Gainsboro;
            }
        }

        private void btnMoveUp_Click(object sender, EventArgs e)
        {
            // Don't do this while we're still initializing
            if (!_DialogLoaded)
            {
                return;
            }

            // move item2 up to item1 [s2 to s1]
            if (_ActiveGroup == grpItem1)
            {
                // The data moves but the managers stay on their controls, so both affected rows
                // must be reloaded and the highlight must follow the moved item.
                _Expression.ExchangeControlItems(1, 0);

                _ItemManagers[0].ResetValue();
                _ItemManagers[1].ResetValue();

                // Moving the highlight with the item lets repeated clicks keep moving the same
                // item.
                grpItem_FocusChange(grpItem0, null);   
            }
            // move item3 up to item2 [s3 to s2]
            else if (_ActiveGroup == grpItem2)
            {
                _Expression.ExchangeControlItems(2, 1);

                _ItemManagers[1].ResetValue();
                _ItemManagers[2].ResetValue();

                grpItem_FocusChange(grpItem1, null);  
            }
            // move item4 up to item3 [s4 to s3]
            else if (_ActiveGroup == grpItem3)
            {
                _Expression.ExchangeControlItems(3, 2);

                _ItemManagers[2].ResetValue();
                _ItemManagers[3].ResetValue();

                grpItem_FocusChange(grpItem2, null);  
            }            
        }

        private void btnMoveDown_Click(object sender, EventArgs e)
        {
            // Don't do this while we're still initializing
            if (!_DialogLoaded)
            {
                return;
            }

            // move item1 down to item2 [s1 to s2]
            if (_ActiveGroup == grpItem0)
            {
                _Expression.ExchangeControlItems(0, 1);

                _ItemManagers[0].ResetValue();
                _ItemManagers[1].ResetValue();

                grpItem_FocusChange(grpItem1, null);  
            }
            // move item2 down to item3 [s2 to s3]
            else if (_ActiveGroup == grpItem1)
            {
                _Expression.ExchangeControlItems(1, 2);

                _ItemManagers[1].ResetValue();
                _ItemManagers[2].ResetValue();

                grpItem_FocusChange(grpItem2, null);  
            }
            // move item3 down to item4 [s3 to s4]
            else if (_ActiveGroup == grpItem2)
            {
                _Expression.ExchangeControlItems(2, 3);

                _ItemManagers[2].ResetValue();
                _ItemManagers[3].ResetValue();

                grpItem_FocusChange(grpItem3, null);  
            }
        }

        
        /// <summary>
        /// Cancel button clicked
        /// </summary>
        /// <param name="sender">Object sender.</param>
        /// <param name="e">Event Arguments.</param>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Cleared before Close so FormClosing does not prompt about unsaved changes.
            _CheckSaveOnCancel = false;


            // Force a result, then close
            _Result = System.Windows.Forms.DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// OK button clicked
        /// </summary>
        /// <param name="sender">Object sender.</param>
        /// <param name="e">Event Arguments.</param>
        private void btnOK_Click(object sender, EventArgs e)
        {
            // Skipped only when the expression began empty and is still empty; then the block's
            // string is left as it was.
            if (!_ExpressionStartedEmpty || !_Expression.IsEmpty())
            {
                // Errors from an earlier failed attempt must be cleared or they would show up
                // again in the list.
                _Expression.Errors.ResetErrors();
               
                if (!_Expression.IsValid())
                {
                    MessageBox.Show(_Expression.Errors.ToFormattedList(),
                        Resources.MsgBox_EditControl, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    // The dialog stays open on invalid input so the user can correct it.
                    return;
                }

                // The block is written only after validation passes.
                _Block.ExpressionStr = _Expression.ExpressionToString();
            }

            // Update the logic block's properties
            userPropertiesUI.SaveChanges();      


            // Force a result, then close
            _CheckSaveOnCancel = false;
            _Result = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Edit Block Dialog Form Closing
        /// We check here to see if they closed the dialog without
        /// Clicking OK or Cancel
        /// </summary>
        /// <param name="sender">Object sender.</param>
        /// <param name="e">Event Arguments.</param>
        private void EditBlockDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            // If we clicked OK or Cancel there is nothing left to check,
            // otherwise see if the dialog was closed accidentally
            if (!_CheckSaveOnCancel)
            {
                // OK and Cancel have already set the result; only the title bar close and similar
                // paths go on from here.
                return;
            }


            // Check that they didn't just cancel out of a
            // Dialog which might not have a correct expression
            if (!_Expression.IsValid())
            {
                _Result = DialogResult.Cancel;
                return;
            }


            // if the block has changed, prompt throw up a warning and
            // see if they want to proceed
            if ((_Block.ExpressionStr != _Expression.ExpressionToString())
                || userPropertiesUI.HasChanges)
            {
                // Prompt them
                DialogResult dialogResult = MessageBox.Show(Resources.DialogClose_OKToClose,
                    Resources.MsgBox_EditControl, MessageBoxButtons.YesNo, MessageBoxIcon.Warning);


                // if they click yes, set the parameter and keep on closin'
                if (dialogResult == DialogResult.Yes)
                {                    
                    // Update the logic block's expression
                    _Block.ExpressionStr = _Expression.ExpressionToString();


                    // Update the logic block's properties
                    userPropertiesUI.SaveChanges();      

                    // Set the dialog result
                    _Result = DialogResult.OK;
                    return;
                }
            }

            // Force a cancel
            _Result = DialogResult.Cancel;
        }

        /// <summary>
        /// Event Handler for Control Block's dialog dispose.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // The expression is created in Setup, so it can still be null here if Setup never ran.
            if (_Expression != null)
            {
                _Expression.Dispose();
            }

            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region HELP file

        private void DlgEditControl_HelpButtonClicked(object sender, CancelEventArgs e)
        {
            ShowHelp();
        }

        private void DlgEditControl_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            ShowHelp();
        }

        private void ShowHelp()
        {
            HelpID topic = HelpID.Dialog_ControlCoil;
            // Ladder and coil charts open different help topics.
            if (_Block.FlowChart.Type != ChartTypes.LadderChart)
            {
                topic = HelpID.Dialog_ControlBlock;
            }

            // Show help for this dialog.
            Help.ShowHelp(_Parent, ProductHelp.HelpFile, HelpNavigator.TopicId, ProductHelp.Keywords[topic]);

        }

        #endregion //HELP file
    }
}
