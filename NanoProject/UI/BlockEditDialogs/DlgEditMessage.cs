/*
 * Edits the message expression and the block properties of a message block in a modal Windows
 * Forms dialog. Setup must run before the form is shown: it stores the host and block, builds a
 * MessageExpression for the block, snapshots the block's expression string and connects the entry
 * box and the properties panel. Load then parses the block's stored string into that expression.
 * OK validates the expression, writes it back and saves the properties. Cancel closes without
 * asking. Any other close goes through FormClosing, which offers to save pending changes, and
 * Result reports how the dialog ended.
 */
#region Using Directives
using System;
using System.Windows.Forms;
using System.ComponentModel;
using Utilities;
using NanoProject.Blocks;
using NanoProject.UI.LogicEditor;
using NanoProject.UI.CustomControls;
using NanoProject.UI.Resources;
using IDataItemValidation = NanoProject.UI.IDataItemValidation;
#endregion

namespace NanoProject.UI.BlockEditDialogs
{
	internal sealed class DlgEditMessage : Form, IDataItemValidation, IBlockEditDialog
	{
    #region Form Controls & containers
		private IContainer components;
		private Button btnCancel;
		private Button btnOK;
		private TabControl tabControl;
		private TabPage tabExpression;
		private GroupBox grpDisplayMessage;
		private Label lblMessageNumber;
		private DIEntryTextBox diEntryMessage;
		private Button btnFind;
    #endregion

    #region Data Members
		private DialogResult							_Result;
		
		private IHost     _Host														 = null;
		private Control														_Parent						   = null;
		private BlockBase													_Block							 = null;
		private MessageExpression _Expression					 = null;
		private string															_StartingExpressionStr		 = null;
		private bool														_ExpressionStartedEmpty;
		private bool														_CheckSaveOnCancel			 = true;
    #endregion

		#region Form initialization, layout, & event handling

	  /// <summary>
	  /// Returns true only when Cancel is the active control, or when the sender is the message
	  /// entry and Find is active; every other case returns false.
	  /// </summary>
	  bool IDataItemValidation.IsUnValidatedLeaveOK(Control sender)
	  {
		  if (ActiveControl == this.btnCancel)			  return true;
		  if ((sender == this.diEntryMessage) && (ActiveControl == this.btnFind) )   return true;

		  return false;
	  }
	  
	  /// <summary>
	  /// Sends the validation callback's OK request down the same path as a click on OK.
	  /// </summary>
	  void IDataItemValidation.OK_Click_Callback(Object sender, EventArgs e)
	  {
		  btnOK_Click( sender, e);
	  }

	  void IDataItemValidation.ValidatedLeave_Callback(Object sender)
	  {
	  }
	  
		public DialogResult Result {	get { return _Result;	} }

    private TabPage tabProperties;
    private BlockPropertiesPanel userPropertiesUI;
    

		public DlgEditMessage()
		{
			InitializeComponent();
			// Places Find against the entry box's right edge, with the same top and height.
			btnFind.Left = diEntryMessage.Right;
			btnFind.Top = diEntryMessage.Top;
			btnFind.Height = diEntryMessage.Height;
			btnFind.Width = btnFind.Width;

			// These override the designer values, so subtypes are ignored, unconfigured subtypes
			// are excluded and "none" stays included.
			diEntryMessage.ControlLabel = lblMessageNumber;
			diEntryMessage.SubTypeLabel = null;
			diEntryMessage.IgnoreSubType = true;
			diEntryMessage.IncludeSubtypeUnconfigured = false;
			diEntryMessage.IncludeSubtypeNone = true;
		}

		public void Setup(IHost host, IProject project, FrmLogicEditorBase editor, BlockBase block, EditDialogTab tab)
		{
      // Only a MessageBlock is accepted; null or any other block throws before any field is set.
      if ( (null == block) || !(block is MessageBlock) )
        throw new Exception("DlgEditMessage.Setup: Message block edit dialog passed an incorrect block!");
			
			_Host = host;
			this._Parent = host.DialogOwner;
			this._Block = block;

			// Ladder charts remove the tab at index 1, which InitializeComponent added as
			// Properties, and use the coil title; the ContainsKey check below then skips that tab.
			if (editor.FlowChart.Type == ChartTypes.LadderChart)
			{
				// Remove the properties tab
				tabControl.TabPages.RemoveAt(1);
				this.Text = Resources.Resources.DialogTitle_Coil_Message;
			}
			// The expression is created here but filled only in Load, so Setup must come first;
			// the starting string feeds HasExpressionChanges.
			this._Expression = new MessageExpression(this._Block);
			this._StartingExpressionStr = block.ExpressionStr;

			diEntryMessage.Setup(project, this, this._Expression.Operand, btnFind);
			userPropertiesUI.Setup(block, editor, this, host.IsOnline);
		  
		  if (tab == EditDialogTab.Expression)
        tabControl.SelectTab("tabExpression");
		  else if (tabControl.TabPages.ContainsKey("tabProperties"))
        tabControl.SelectTab("tabProperties");
      
			// The user can't edit the expression if a download is in progress
			if (this._Host.IsOnline)
			{
        // While online only the no-save path remains: OK is disabled, Cancel reads Close, and Load
        // disables the entry box.
        this.btnOK.Enabled = false;
                
        this.btnCancel.Text = Resources.Resources.Close;
			}
		}

    // Setup up certain fields in the edit dialog
		private void EditDialog_Load(object sender, EventArgs e)
		{
			// Starts as Cancel, so any close that does not pass through an OK path reports Cancel.
			_Result = DialogResult.Cancel;

      if (!_Expression.ParseStringIntoExpression(_Block.ExpressionStr) )
				throw new Exception("DlgEditMessage.Setup - Invalid Message Expression String Encountered!");
			
      // Kept so that OK can skip validation when the expression was empty on open and is still
      // empty.
      _ExpressionStartedEmpty = _Expression.IsEmpty();

			{
				diEntryMessage.Enabled = _Host.IsOnline ? false : true;
				diEntryMessage.Visible = true;
				diEntryMessage.ResetText();
			}
		}

		// The save changes routines in DIEntry, and BlockProperties saves user data only
		// when its control looses the focus.  In cases where the user changes one or more
		// properties, but doesn't change the focus, this routine will check if any values
		// have been changed since the last save.
		private bool HasConnectionChanges()
		{
		  return	userPropertiesUI.HasConnectorChanges;
		}

		private bool HasCommentChanges()
		{
      return userPropertiesUI.HasBlockChanges;
		}

		private bool HasExpressionChanges()
		{
			// This becomes true once the block's string differs from the Setup snapshot, for
			// example after OK has written a new one.
			return !( _Block.ExpressionStr == _StartingExpressionStr );
		}

		public bool HasChanges
		{
			get
			{
				return	HasExpressionChanges() || userPropertiesUI.HasChanges;
			}
		}

		private void btnCancel_Click(object sender, EventArgs e)
		{
			// Clearing the flag before Close makes FormClosing return at once, so Cancel never
			// prompts or saves.
			_CheckSaveOnCancel = false;
			_Result = DialogResult.Cancel;
			this.Close();
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			// this test is not valid if the expression is empty for this block.  In this case the expression is always not valid
			if (!(_ExpressionStartedEmpty && _Expression.IsEmpty()))
			{
				_Expression.Errors.ResetErrors();
				if (!_Expression.IsValid())
				{
					MessageBox.Show(_Expression.Errors.ToFormattedList(), Resources.Resources.MsgBox_EditMessage, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					return;
				}

				_Block.ExpressionStr = _Expression.ExpressionToString();
			}

      // The properties are saved even when the expression step was skipped.
      userPropertiesUI.SaveChanges();
			
      _CheckSaveOnCancel = false;
			_Result = DialogResult.OK;
			Close();
		}

		private void EditBlockDialog_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Reached only by closes that did not start from OK or Cancel, such as the title-bar
			// close box.
			if (!_CheckSaveOnCancel)
				return;

			// An invalid expression closes as Cancel with no prompt and nothing saved.
			if (!_Expression.IsValid())
			{
				_Result = DialogResult.Cancel;
				return;
			}
			
			// Expression changes may require user confirmation, so check for those changes first.
			if ( (_Block.ExpressionStr != _Expression.ExpressionToString()) || (userPropertiesUI.HasChanges) )
			{
				DialogResult dlgResult = MessageBox.Show(Resources.Resources.DialogClose_OKToClose, Resources.Resources.MsgBox_EditMessage, MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
				if (dlgResult == DialogResult.Yes)
				{
					_Block.ExpressionStr = _Expression.ExpressionToString();
					userPropertiesUI.SaveChanges();
					_Result = DialogResult.OK;
					return;
				}
			}
			
			_Result = DialogResult.Cancel;
			return;
		}
    #endregion

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// _Expression is set in Setup; it stays null for a dialog that was never set up.
			if (_Expression != null)
				_Expression.Dispose();

			if( disposing && components != null )
				components.Dispose();
			base.Dispose( disposing );
		}

		private void DlgEditMessage_HelpButtonClicked(object sender, CancelEventArgs e)
		{
			ShowHelp();
		}

		private void DlgEditMessage_HelpRequested(object sender, HelpEventArgs hlpevent)
		{
			ShowHelp();
		}

		private void ShowHelp()
		{
			// Flowchart blocks open the message block topic, and every other chart type opens the
			// coil topic.
			HelpID helpID = ( _Block.FlowChart.Type == ChartTypes.Flowchart ) ? HelpID.Dialog_MessageBlock : HelpID.Dialog_MessageCoil;
			Help.ShowHelp(_Parent, ProductHelp.HelpFile, HelpNavigator.TopicId, ProductHelp.Keywords[helpID]);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DlgEditMessage));
      this.btnCancel = new System.Windows.Forms.Button();
      this.btnOK = new System.Windows.Forms.Button();
      this.tabControl = new System.Windows.Forms.TabControl();
      this.tabExpression = new System.Windows.Forms.TabPage();
      this.grpDisplayMessage = new System.Windows.Forms.GroupBox();
      this.btnFind = new System.Windows.Forms.Button();
      this.diEntryMessage = new NanoProject.UI.CustomControls.DIEntryTextBox();
      this.lblMessageNumber = new System.Windows.Forms.Label();
      this.tabProperties = new System.Windows.Forms.TabPage();
      this.userPropertiesUI = new NanoProject.UI.CustomControls.BlockPropertiesPanel();
      this.tabControl.SuspendLayout();
      this.tabExpression.SuspendLayout();
      this.grpDisplayMessage.SuspendLayout();
      this.tabProperties.SuspendLayout();
      this.SuspendLayout();
      // 
      // btnCancel
      // 
      resources.ApplyResources(this.btnCancel, "btnCancel");
      this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.btnCancel.Name = "btnCancel";
      this.btnCancel.UseVisualStyleBackColor = true;
      this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
      // 
      // btnOK
      // 
      resources.ApplyResources(this.btnOK, "btnOK");
      this.btnOK.Name = "btnOK";
      this.btnOK.UseVisualStyleBackColor = true;
      this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
      // 
      // tabControl
      // 
      this.tabControl.Controls.Add(this.tabExpression);
      this.tabControl.Controls.Add(this.tabProperties);
      resources.ApplyResources(this.tabControl, "tabControl");
      this.tabControl.Name = "tabControl";
      this.tabControl.SelectedIndex = 1;
      // 
      // tabExpression
      // 
      this.tabExpression.BackColor = System.Drawing.Color.Transparent;
      this.tabExpression.Controls.Add(this.grpDisplayMessage);
      resources.ApplyResources(this.tabExpression, "tabExpression");
      this.tabExpression.Name = "tabExpression";
      this.tabExpression.UseVisualStyleBackColor = true;
      // 
      // grpDisplayMessage
      // 
      this.grpDisplayMessage.Controls.Add(this.btnFind);
      this.grpDisplayMessage.Controls.Add(this.diEntryMessage);
      this.grpDisplayMessage.Controls.Add(this.lblMessageNumber);
      resources.ApplyResources(this.grpDisplayMessage, "grpDisplayMessage");
      this.grpDisplayMessage.Name = "grpDisplayMessage";
      this.grpDisplayMessage.TabStop = false;
      // 
      // btnFind
      // 
      this.btnFind.BackColor = System.Drawing.Color.LightSteelBlue;
      resources.ApplyResources(this.btnFind, "btnFind");
      this.btnFind.Name = "btnFind";
      this.btnFind.TabStop = false;
      this.btnFind.UseVisualStyleBackColor = false;
      // 
      // diEntryMessage
      // 
      this.diEntryMessage.DIEOperand = null;
      this.diEntryMessage.HideReadOnly = false;
      this.diEntryMessage.IgnoreSubType = false;
      this.diEntryMessage.IncludeSubtypeNone = true;
      this.diEntryMessage.IncludeSubtypeUnconfigured = true;
      resources.ApplyResources(this.diEntryMessage, "diEntryMessage");
      this.diEntryMessage.Name = "diEntryMessage";
      this.diEntryMessage.SubTypeList = null;
      // 
      // lblMessageNumber
      // 
      resources.ApplyResources(this.lblMessageNumber, "lblMessageNumber");
      this.lblMessageNumber.Name = "lblMessageNumber";
      // 
      // tabProperties
      // 
      this.tabProperties.Controls.Add(this.userPropertiesUI);
      resources.ApplyResources(this.tabProperties, "tabProperties");
      this.tabProperties.Name = "tabProperties";
      this.tabProperties.UseVisualStyleBackColor = true;
      // 
      // userPropertiesUI
      // 
      resources.ApplyResources(this.userPropertiesUI, "userPropertiesUI");
      this.userPropertiesUI.Name = "userPropertiesUI";
      // 
      // DlgEditMessage
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.tabControl);
      this.Controls.Add(this.btnCancel);
      this.Controls.Add(this.btnOK);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.HelpButton = true;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "DlgEditMessage";
      this.ShowInTaskbar = false;
      this.Load += new System.EventHandler(this.EditDialog_Load);
      this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.DlgEditMessage_HelpButtonClicked);
      this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.EditBlockDialog_FormClosing);
      this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.DlgEditMessage_HelpRequested);
      this.tabControl.ResumeLayout(false);
      this.tabExpression.ResumeLayout(false);
      this.grpDisplayMessage.ResumeLayout(false);
      this.grpDisplayMessage.PerformLayout();
      this.tabProperties.ResumeLayout(false);
      this.ResumeLayout(false);

		}
		#endregion			
	}
}
