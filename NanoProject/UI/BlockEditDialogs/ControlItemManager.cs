using System;
using System.Data;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using NanoProject.Blocks;
using NanoProject.UI.CustomControls;
using NanoProject.UI.Resources;
using Utilities;
using NanoProject.UI;

namespace NanoProject.UI.BlockEditDialogs
{

/// <summary>
/// Drives the type, data item and action fields of a block edit dialog for one ControlItem, keeping
/// the combo boxes in step with the item's operand and action.
/// </summary>
internal sealed class ControlItemManager
{
	public void ControlItemPanel()
	{
		// Zero equals the enum's default value, so no earlier type or subtype is recorded.
		this._LastType = 0;
		this._LastSubType = 0;
	}//ControlItemPanel
	
	//-----------------------------------------------------------------------------------------------
    /// <summary>
	/// This method performs the setup for the control
	/// </summary>
    //-----------------------------------------------------------------------------------------------
    public void Setup(IHost host, IProject project, NanoProject.Blocks.ControlItem item, IDataItemValidation dataItemValidationInterface, Label lblType, ComboBox cboType, Label lblDataItem, DIEntryTextBox diEntry, Button btnFindDI, Label lblAction, ComboBox cboAction, Button btnClear)
    {
		// Setup must run before any handler does useful work; the handlers return early until
		// _SetupComplete is set at the end.
		this._Host = host;
        // The dialog owner is cast to Control, so it must be a Control or this throws
        // InvalidCastException; it parents the subtype dialog and HSC setup.
        this._Parent = (Control)(host.DialogOwner);
        this._Project = project;
        this._Item = item;
        this._IDataItemValidation = dataItemValidationInterface;
		this.lblType = lblType;
		this.cboType = cboType;
		this.lblDataItem = lblDataItem;
		this.diEntry = diEntry;
		this.btnFindDI = btnFindDI;
		this.lblAction = lblAction;
		this.cboAction = cboAction;
		this.btnClear = btnClear;
        
        //Size and position the find button to match the height of the Data Item text box.
        this.btnFindDI.Left = this.diEntry.Right;
        this.btnFindDI.Top = this.diEntry.Top;                
        this.btnFindDI.Height = this.diEntry.Height;
        this.btnFindDI.Width = this.btnFindDI.Width;              
    
		this.cboType.DropDown += new EventHandler(this.cboType_DropDown);
		this.cboType.SelectedIndexChanged += new EventHandler(this.cboType_SelectedIndexChanged);
		this.cboType.SelectionChangeCommitted += new EventHandler(this.cboType_SelectionChangeCommitted);
		this.cboAction.DropDown += new EventHandler(this.cboAction_DropDown);
		this.cboAction.SelectedIndexChanged += new EventHandler(this.cboAction_SelectedIndexChanged);				
		this.btnClear.Click += new EventHandler(this.btnClear_Click);

            //Initialize the DataItem entry
            this.diEntry.ControlLabel = this.lblDataItem;
            this.diEntry.SubTypeLabel = null;
            this.diEntry.IgnoreSubType = true;

            //Fill the combo boxes                      
			this._Item.GetOperandTypeDataTable();
            this._TypeDataView = new DataView(this._Item.OperandTypeDataTable);
            this._Item.GetActionDataTable();
            this._ActionDataView = new DataView(this._Item.ActionDataTable);

		//---------------------------------------------------------------------------
        // Configure the Data Item selection controls
        //---------------------------------------------------------------------------           
		this.diEntry.Setup(project, dataItemValidationInterface, this._Item.Operand, this.btnFindDI);
		this.diEntry.HideReadOnly = true;
        
        //Control the controls with what's available
        this.cboType.Enabled = this._Host.IsOnline ? false : true;
        this.diEntry.Enabled = this._Host.IsOnline ? false : true;
        this.cboAction.Enabled = this._Host.IsOnline ? false : true;
        this.btnFindDI.Enabled = this._Host.IsOnline ? false : true;
        this.btnClear.Enabled = this._Host.IsOnline ? false : true;

		// Set last so handlers fired by the binding above are ignored.
		this._SetupComplete = true;                
	}//Setup    
	    
    //-----------------------------------------------------------------------------------------------
    /// <summary>
    /// Clears the entry controls
    /// </summary>
    //-----------------------------------------------------------------------------------------------
    private void ClearEntry()
    {                         
        //Disable boxes
        this.cboType.Enabled = this._Host.IsOnline ? false : true;
        // Data item and action stay disabled until a type is chosen again.
        this.diEntry.Enabled = false;
        this.cboAction.Enabled = false;
        this.btnClear.Enabled = this._Host.IsOnline ? false : true;
        
        //Clear the combos
        this.cboType.DataSource = null;
        this.cboType.SelectedIndex = -1;
        this._LastType = 0;
        this._LastSubType = 0;

        // collapse the Data Item fields
        this.diEntry.ResetText();

        this.cboAction.DataSource = null;
        this.cboAction.SelectedIndex = -1;
        
        //clear the selected items for the combo boxes
		this.diEntry.Clear();
		this.cboType.SelectedItem = null;
		this.cboAction.SelectedItem = null;
    }//ClearEntry
    
    //-----------------------------------------------------------------------------------------------
    /// <summary>
    /// Prepares the control to display the currently selected DataItem
    /// </summary>
    //-----------------------------------------------------------------------------------------------
    public void ResetValue()
    {
        //Set flag that indicates that the value is being reset
        this._ResetingValue = true;
        
        //If the cell doesn't contain the operand that is the reference to the Block, change it to
        //the instance in the dialog
        if (this.diEntry.GetOperand() != this._Item.Operand)
        {
            this.diEntry.SetOperand(this._Item.Operand);
        }//if       
                                       
        //Reset the Operand type view
        if(this._TypeDataView == null){this._TypeDataView.Dispose();}
        this._TypeDataView = new DataView(this._Item.OperandTypeDataTable);
        
        //Determine if there is not a DataItem
		if (this._Item.Operand.DiType == DITypes.DINULL)
		{
			this.ClearEntry();
		}//if
		else
		{
            //Remove current datasource
            this.cboType.DataSource = null;

            //Create a datasource and bind the controls
            this.cboType_DropDown(null, null);                   
            
            //Find this Type
            string filter = "FormattedValue = " + ((int)this._Item.Operand.DiType).ToString();
            DataRow[] rows = this._Item.OperandTypeDataTable.Select(filter);
            // If the stored type does not appear exactly once in the table, the entry and the
            // operand are both cleared.
            if (rows.Length != 1)
            {
                this.ClearEntry();
                this._Item.Operand.Clear();
            }//if
            else
            {
                this.cboType.SelectedIndex = (int)rows[0]["Index"];

                //Fill IO box	           
                this.diEntry.ResetText();
                this.diEntry.Enabled = (this._Host.IsOnline == false && this.cboType.SelectedItem != null) ? true : false;

                //Fill action box            
                if (this.diEntry.DIEOperand.IsDeleted == false && this.diEntry.DIEOperand.LogicalIndex != -1)
                {
                    //Reset the operand table
                    this._Item.GetActionDataTable();
                    
                    //Bind the combobox
                    this.cboAction_DropDown(null, null);               

                    //Find the action
                    if (this._Item.Action != NanoProject.Blocks.ControlItem.ActionTypes.None)
                    {
                        filter = "FormattedValue = " + ((int)this._Item.Action).ToString();
                        rows = this._Item.ActionDataTable.Select(filter);
                        // Unlike the type lookup, an action missing from the table is treated as
                        // an error and throws.
                        if (rows.Length != 1)
                        {
                            throw new Exception("DlgEditControl.ResetValue: Invalid action in decision expression");
                        }//if
                        this.cboAction.SelectedIndex = (int)rows[0]["Index"];
                    }//if
                    else
                    {
                        this.cboAction.SelectedIndex = -1;
                    }//else

                    //Enable/disable control
                    this.cboAction.Enabled = this._Host.IsOnline ? false : true;
                }//if           
                else
                {
                    this.cboAction.Enabled = false;
                    this.cboAction.SelectedIndex = -1;
                }//else
            }//else
        }//else

        //Remember values to detect change
        this._LastType = this._Item.Operand.DiType;
        this._LastSubType = this._Item.Operand.DiSubType;

        //Set sub type option on entry control for Registers only
        if (this._Item.Operand.DiType == DITypes.DIREGISTER)
        {
            this.diEntry.IgnoreSubType = false;
        }//if
        else
        {
            this.diEntry.IgnoreSubType = true;
        }//else
            
        //Reset flag
        this._ResetingValue = false;
    }//ResetValue
    
    //-----------------------------------------------------------------------------------------------
    /// <summary>
    /// Loads the combobox as needed
    /// </summary>
    //-----------------------------------------------------------------------------------------------
    private void cboType_DropDown(object sender, EventArgs e)
    {
        // Binds only once; ClearEntry, the type change and the Clear button set DataSource to null
        // to force a rebind.
        if (this.cboType.DataSource == null)
        {                                  
            //Remember change is in progress
            this._TypeDataSourceChanging = true;

            //Bind the combobox
            this.cboType.DataSource = this._TypeDataView;
            this.cboType.ValueMember = "FormattedValue";
            this.cboType.DisplayMember = "Display";

            //If there is no type, choose the first one in the list
            if (this._Item.Operand.DiType == DITypes.DINULL)
            {
                // With no type chosen, the first row of the view becomes the operand type; this
                // throws if the view has no rows.
                this._Item.Operand.DiType = (DITypes)this._TypeDataView[0]["FormattedValue"];
                this.diEntry.Enabled = this._Host.IsOnline ? false : true;
            }//if

            //Remember change is no longer in progress
            this._TypeDataSourceChanging = false;
        }//if
    }//cboType_DropDown
                
    //-----------------------------------------------------------------------------------------------
    /// <summary>
    /// Collect the information from the combobox
    /// </summary>
    //-----------------------------------------------------------------------------------------------
    private void cboType_SelectionChangeCommitted(object sender, EventArgs e)
    {
        //Exit if datasource is null or is being updated          
        if (this._SetupComplete == false ||
            this._ResetingValue == true ||
            this.cboType.DataSource == null ||
            this.cboType.SelectedItem == null ||
            this._TypeDataSourceChanging == true)
        {
            return;
        }//if

        // The row's FormattedValue holds the numeric DITypes value.
        DITypes newDIType = (DITypes)((System.Data.DataRowView)this.cboType.SelectedItem)["FormattedValue"];

        //If the the selection changed, clear the controls to there default value
		if ( newDIType != this._LastType)
		{
            //Change DataItem
            this._Item.Operand.Clear();
            this._Item.Operand.DiType = newDIType;
                            
            this.cboAction.Enabled = false;
            this.cboAction.DataSource = null;
            this._Item.Action = NanoProject.Blocks.ControlItem.ActionTypes.None;                              
            
            //Restore initial conditions to return to entering datatype state               
            this._LastType = DITypes.DINULL;
            this._LastSubType = DISubTypes.None;
            if(newDIType == DITypes.DIREGISTER)
            {                
                // Registers begin as the Egd register subtype; every other type uses NonEgdItem.
                this._Item.Operand.DiSubType = DISubTypes.Integer;                
                this.diEntry.IgnoreSubType = false;
            }//if
            else
            {                
                this._Item.Operand.DiSubType = DISubTypes.Unconfigured;
                this.diEntry.IgnoreSubType = true;
            }//else
            this.diEntry.ResetText();
            this.diEntry.Enabled = this._Host.IsOnline ? false : true;
            this.diEntry.Focus();                        
		}//if           
    }//cboType_SelectionChangeCommitted
        
    //-----------------------------------------------------------------------------------------------
    /// <summary>
    /// Handles a change of the selected type
    /// </summary>
    //-----------------------------------------------------------------------------------------------
    private void cboType_SelectedIndexChanged(object sender, EventArgs e)
    {
        // A keyboard change raises no SelectionChangeCommitted under Mono; the handler's guards
        // skip the changes made by code.
        this.cboType_SelectionChangeCommitted(sender, e);
    }//cboType_SelectedIndexChanged  
        
    //-----------------------------------------------------------------------------------------------
    /// <summary>
    /// Collect the information from the DataItem entry control and update the action and type fields
    /// </summary>
    //-----------------------------------------------------------------------------------------------
    public void ValidatedDIEntry_Leave(object sender, EventArgs e)
    {
        //Select subtype for various cases
        if (this._Item.Operand.DiType == DITypes.DIREGISTER)
        {
            // A register without a subtype is set to EgdRegister both on the operand and on the
            // project's data item.
            if (this._Item.Operand.DiSubType == DISubTypes.None)
            {
                //Default to Egd regiter
                this._Item.Operand.DiSubType = DISubTypes.Integer;

                //Change subtype in project
                DataItem dataItem = this._Item.Block.FlowChart.Project.GetDataItem(this._Item.Operand);
                dataItem.SubType = DISubTypes.Integer;
            }//if

            // Registers accept only the Egd subtype; any other subtype shows an error and returns
            // before the last values are updated.
            if (this._Item.Operand.DiSubType != DISubTypes.Integer)
            {
                //Invalid subtype
                MessageBox.Show(string.Format(Resources.Resources.Error_BlockEdit_InvalidRegisterSubType, this._Item.Operand.LogicalIndex));
                this.diEntry.Focus();
                return;
            }//if
        }//if
        else if (this._Item.Operand.DiSubType == DISubTypes.Unconfigured)
        {
            //Allow user to select sub type
            using (DlgSelectSubType dlgSubType = new DlgSelectSubType(this._Parent, this._Item.Block.FlowChart.Project, this._Item.Operand, DlgSelectSubType.SubTypeOptions.All))
            {
                dlgSubType.ShowDialog(this._Parent);
                // NonEgdItem returned from the subtype dialog means the user backed out, so the
                // operand index is cleared to -1.
                if (dlgSubType.SelectedSubType == DISubTypes.Unconfigured)
                {
                    //User canceled selecting from multiple available
                    this._Item.Operand.LogicalIndex = -1;
                    this.diEntry.ResetText();
                    this.cboAction.DataSource = null;
                    this.cboAction.SelectedIndex = -1;
                    this.diEntry.Focus();
                    return;
                }//if
                else
                {
                    //Update user entry control to reflect the selection
                    this.diEntry.ResetText();
                }//else
            }//using 
        }//else if
        else if (this._Item.Operand.DiType == DITypes.DIHSC)
        {
            BlockDialogHelper.ConfigureHSC(this._Parent, this._Project, this._Item.Operand);
        }//else if

		//Update the action combobox if the type is different than its last value or the subtype changed (special case) 
		if ( this._LastType != this._Item.Operand.DiType ||
             this._LastSubType == DISubTypes.Unconfigured ||
             (this._Item.Operand.DiType == DITypes.DITMRCNTR && this._LastSubType == DISubTypes.Counter && this._Item.Operand.DiSubType != DISubTypes.Counter) ||
             (this._Item.Operand.DiType == DITypes.DITMRCNTR &&  this._LastSubType != DISubTypes.Counter && this._Item.Operand.DiSubType == DISubTypes.Counter) )
		{
            this._Item.GetActionDataTable();
            this.cboAction.Enabled = this._Host.IsOnline ? false : true;
            this.cboAction.DataSource = null;
            this._Item.Action = NanoProject.Blocks.ControlItem.ActionTypes.None;
		}//if

        //Remember values
        this._LastType = this._Item.Operand.DiType;
        this._LastSubType = this._Item.Operand.DiSubType;
    }//ValidatedDIEntry_Leave 
        
    //-----------------------------------------------------------------------------------------------
    /// <summary>
    /// Loads the combobox as needed
    /// </summary>
    //-----------------------------------------------------------------------------------------------
    private void cboAction_DropDown(object sender, EventArgs e)
    {
        //Load the datasource if it wasn't previously
        if (this.cboAction.DataSource == null)
        {                        
            //Remember change is in progress
            this._ActionDataSourceChanging = true;

            //Bind the combobox
            this.cboAction.DataSource = this._ActionDataView;
            this.cboAction.ValueMember = "FormattedValue";
            this.cboAction.DisplayMember = "Display";

            // With no action chosen, the first action in the view is taken; this throws if the
            // view has no rows.
            if (this._Item.Action == NanoProject.Blocks.ControlItem.ActionTypes.None)
            {
                this._Item.Action = (NanoProject.Blocks.ControlItem.ActionTypes)this._ActionDataView[0]["FormattedValue"];
            }//if

            //Remember change is no longer in progress
            this._ActionDataSourceChanging = false;
        }//if
    }//cboAction_DropDown

    //-----------------------------------------------------------------------------------------------
    /// <summary>
    /// Collect the information from the combobox
    /// </summary>
    //-----------------------------------------------------------------------------------------------
    private void cboAction_SelectedIndexChanged(object sender, EventArgs e)
    {
        //Exit if datasource is null or is being updated          
        if (this._SetupComplete == false ||
            this._ResetingValue == true ||
            this.cboAction.DataSource == null ||
            this.cboAction.SelectedItem == null ||
            this._ActionDataSourceChanging == true)
	    {
		    return;
	    }//if
        
        // The row's FormattedValue holds the numeric ActionTypes value written to the item.
        NanoProject.Blocks.ControlItem.ActionTypes newAction = (NanoProject.Blocks.ControlItem.ActionTypes)((System.Data.DataRowView)this.cboAction.SelectedItem)["FormattedValue"];
        this._Item.Action = newAction;
    }//cboAction_SelectedIndexChanged
    
	//---------------------------------------------------------------------------
	/// <summary>
	/// Clear the control.
	/// </summary>
	//---------------------------------------------------------------------------
	private void btnClear_Click(object sender, EventArgs e)
	{
		// Clears the item, then unbinds both combos so they reload on next open.
		this._Item.Clear();
        this.cboType.DataSource = null;
        this._LastType = DITypes.DINULL;
        this._LastSubType = DISubTypes.None;        
        this.diEntry.ResetText();
        this.cboAction.DataSource = null;
    }//btnClear_Click
        
    //-----------------------------------------------------------------------------------------------
    /// <summary>
    /// Draws the find button as a combo box button
    /// </summary>
    //-----------------------------------------------------------------------------------------------
    private void btnFind_Paint(object sender, PaintEventArgs e)
    {
        ControlPaint.DrawComboButton(e.Graphics, ((Button)sender).ClientRectangle, ButtonState.Normal);
    }//btnFind_Paint 
        
    //-----------------------------------------------------------------------------------------------
    /// <summary>
    /// Draws the clear button as a combo box button
    /// </summary>
    //-----------------------------------------------------------------------------------------------
    private void btnClear_Paint(object sender, PaintEventArgs e)
    {
        ControlPaint.DrawComboButton(e.Graphics, ((Button)sender).ClientRectangle, ButtonState.Normal);
    }//btnClear_Paint 

        private System.Windows.Forms.Label lblType;

        private System.Windows.Forms.ComboBox cboType;

        private System.Windows.Forms.Label lblDataItem;

        private DIEntryTextBox diEntry;

        private System.Windows.Forms.Button btnFindDI;

        private System.Windows.Forms.Label lblAction;

        private System.Windows.Forms.ComboBox cboAction;

        private System.Windows.Forms.Button btnClear;

        private IHost _Host;
        private Control _Parent;
        private IProject _Project;
        private NanoProject.Blocks.ControlItem _Item;
        private IDataItemValidation _IDataItemValidation;
        private DataView _TypeDataView;
        private DataView _ActionDataView;
        private bool _SetupComplete;
        private bool _ResetingValue;
        private bool _TypeDataSourceChanging;
        private bool _ActionDataSourceChanging;
        private DITypes _LastType;
        private DISubTypes _LastSubType;
}//ControlItemManager
}//BlockEditDialogs
