namespace NanoProject.UI.BlockEditDialogs
{
    internal sealed partial class DlgEditCompare
    {
        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DlgEditCompare));
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tabExpression = new System.Windows.Forms.TabPage();
            this.grpOperator = new System.Windows.Forms.GroupBox();
            this.chkCaseSensitive = new System.Windows.Forms.CheckBox();
            this.cboOperator = new System.Windows.Forms.ComboBox();
            this.grpSecondOperand = new System.Windows.Forms.GroupBox();
            this.grpDateTimeIncludes = new System.Windows.Forms.GroupBox();
            this.chkInclude1st = new System.Windows.Forms.CheckBox();
            this.chkInclude2nd = new System.Windows.Forms.CheckBox();
            this.chkInclude3rd = new System.Windows.Forms.CheckBox();
            this.lblSecondOperandConstantSubType = new System.Windows.Forms.Label();
            this.cboSecondOperandConstantSubType = new System.Windows.Forms.ComboBox();
            this.pnlSecondOperandConstant = new NanoProject.UI.CustomControls.ConstantEntryPanel();
            this.cboSecondOperandType = new System.Windows.Forms.ComboBox();
            this.lblSecondOperandType = new System.Windows.Forms.Label();
            this.diSecondOperandEntry = new NanoProject.UI.CustomControls.DIEntryControl();
            this.grpFirstOperand = new System.Windows.Forms.GroupBox();
            this.lblFirstOperandConstantSubType = new System.Windows.Forms.Label();
            this.cboFirstOperandConstantSubType = new System.Windows.Forms.ComboBox();
            this.diFirstOperandEntry = new NanoProject.UI.CustomControls.DIEntryControl();
            this.cboFirstOperandType = new System.Windows.Forms.ComboBox();
            this.lblFirstOperandType = new System.Windows.Forms.Label();
            this.pnlFirstOperandConstant = new NanoProject.UI.CustomControls.ConstantEntryPanel();
            this.tabProperties = new System.Windows.Forms.TabPage();
            this.userPropertiesUI = new NanoProject.UI.CustomControls.BlockPropertiesPanel();
            this.tabControl.SuspendLayout();
            this.tabExpression.SuspendLayout();
            this.grpOperator.SuspendLayout();
            this.grpSecondOperand.SuspendLayout();
            this.grpDateTimeIncludes.SuspendLayout();
            this.grpFirstOperand.SuspendLayout();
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
            this.tabControl.SelectedIndex = 0;
            this.tabControl.TabStop = false;
            // 
            // tabExpression
            // 
            this.tabExpression.BackColor = System.Drawing.Color.Transparent;
            this.tabExpression.Controls.Add(this.grpOperator);
            this.tabExpression.Controls.Add(this.grpSecondOperand);
            this.tabExpression.Controls.Add(this.grpFirstOperand);
            resources.ApplyResources(this.tabExpression, "tabExpression");
            this.tabExpression.Name = "tabExpression";
            this.tabExpression.UseVisualStyleBackColor = true;
            // 
            // grpOperator
            // 
            this.grpOperator.Controls.Add(this.chkCaseSensitive);
            this.grpOperator.Controls.Add(this.cboOperator);
            resources.ApplyResources(this.grpOperator, "grpOperator");
            this.grpOperator.Name = "grpOperator";
            this.grpOperator.TabStop = false;
            // 
            // chkCaseSensitive
            // 
            resources.ApplyResources(this.chkCaseSensitive, "chkCaseSensitive");
            this.chkCaseSensitive.Name = "chkCaseSensitive";
            this.chkCaseSensitive.UseVisualStyleBackColor = true;
            // 
            // cboOperator
            // 
            this.cboOperator.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboOperator.FormattingEnabled = true;
            resources.ApplyResources(this.cboOperator, "cboOperator");
            this.cboOperator.Name = "cboOperator";
            this.cboOperator.SelectionChangeCommitted += new System.EventHandler(this.cboOperator_SelectionChangeCommitted);
            // 
            // grpSecondOperand
            // 
            this.grpSecondOperand.Controls.Add(this.grpDateTimeIncludes);
            this.grpSecondOperand.Controls.Add(this.lblSecondOperandConstantSubType);
            this.grpSecondOperand.Controls.Add(this.cboSecondOperandConstantSubType);
            this.grpSecondOperand.Controls.Add(this.pnlSecondOperandConstant);
            this.grpSecondOperand.Controls.Add(this.cboSecondOperandType);
            this.grpSecondOperand.Controls.Add(this.lblSecondOperandType);
            this.grpSecondOperand.Controls.Add(this.diSecondOperandEntry);
            resources.ApplyResources(this.grpSecondOperand, "grpSecondOperand");
            this.grpSecondOperand.Name = "grpSecondOperand";
            this.grpSecondOperand.TabStop = false;
            // 
            // grpDateTimeIncludes
            // 
            this.grpDateTimeIncludes.Controls.Add(this.chkInclude1st);
            this.grpDateTimeIncludes.Controls.Add(this.chkInclude2nd);
            this.grpDateTimeIncludes.Controls.Add(this.chkInclude3rd);
            resources.ApplyResources(this.grpDateTimeIncludes, "grpDateTimeIncludes");
            this.grpDateTimeIncludes.Name = "grpDateTimeIncludes";
            this.grpDateTimeIncludes.TabStop = false;
            // 
            // chkInclude1st
            // 
            resources.ApplyResources(this.chkInclude1st, "chkInclude1st");
            this.chkInclude1st.Name = "chkInclude1st";
            this.chkInclude1st.Tag = "";
            this.chkInclude1st.UseVisualStyleBackColor = true;
            // 
            // chkInclude2nd
            // 
            resources.ApplyResources(this.chkInclude2nd, "chkInclude2nd");
            this.chkInclude2nd.Name = "chkInclude2nd";
            this.chkInclude2nd.Tag = "";
            this.chkInclude2nd.UseVisualStyleBackColor = true;
            // 
            // chkInclude3rd
            // 
            resources.ApplyResources(this.chkInclude3rd, "chkInclude3rd");
            this.chkInclude3rd.Name = "chkInclude3rd";
            this.chkInclude3rd.Tag = "";
            this.chkInclude3rd.UseVisualStyleBackColor = true;
            // 
            // lblSecondOperandConstantSubType
            // 
            resources.ApplyResources(this.lblSecondOperandConstantSubType, "lblSecondOperandConstantSubType");
            this.lblSecondOperandConstantSubType.Name = "lblSecondOperandConstantSubType";
            // 
            // cboSecondOperandConstantSubType
            // 
            this.cboSecondOperandConstantSubType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cboSecondOperandConstantSubType, "cboSecondOperandConstantSubType");
            this.cboSecondOperandConstantSubType.FormattingEnabled = true;
            this.cboSecondOperandConstantSubType.Name = "cboSecondOperandConstantSubType";
            this.cboSecondOperandConstantSubType.SelectedValueChanged += new System.EventHandler(this.cboConstantSecondOperandSubType_SelectedValueChanged);
            // 
            // pnlSecondOperandConstant
            // 
            resources.ApplyResources(this.pnlSecondOperandConstant, "pnlSecondOperandConstant");
            this.pnlSecondOperandConstant.Name = "pnlSecondOperandConstant";
            // 
            // cboSecondOperandType
            // 
            this.cboSecondOperandType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboSecondOperandType.FormattingEnabled = true;
            resources.ApplyResources(this.cboSecondOperandType, "cboSecondOperandType");
            this.cboSecondOperandType.Name = "cboSecondOperandType";
            this.cboSecondOperandType.SelectionChangeCommitted += new System.EventHandler(this.cboSecondOperandType_SelectionChangeCommitted);
            // 
            // lblSecondOperandType
            // 
            resources.ApplyResources(this.lblSecondOperandType, "lblSecondOperandType");
            this.lblSecondOperandType.Name = "lblSecondOperandType";
            // 
            // diSecondOperandEntry
            // 
            this.diSecondOperandEntry.IgnoreSubType = false;
            this.diSecondOperandEntry.IncludeSubtypeNone = true;
            this.diSecondOperandEntry.IncludeSubtypeUnconfigured = true;
            this.diSecondOperandEntry.LabelText = "Data Item";
            resources.ApplyResources(this.diSecondOperandEntry, "diSecondOperandEntry");
            this.diSecondOperandEntry.Name = "diSecondOperandEntry";
            this.diSecondOperandEntry.ShowReadOnly = true;
            this.diSecondOperandEntry.ShowSubTypeInFind = true;
            this.diSecondOperandEntry.ShowSubTypeLabel = true;
            this.diSecondOperandEntry.SubTypeList = null;
            // 
            // grpFirstOperand
            // 
            this.grpFirstOperand.Controls.Add(this.lblFirstOperandConstantSubType);
            this.grpFirstOperand.Controls.Add(this.cboFirstOperandConstantSubType);
            this.grpFirstOperand.Controls.Add(this.diFirstOperandEntry);
            this.grpFirstOperand.Controls.Add(this.cboFirstOperandType);
            this.grpFirstOperand.Controls.Add(this.lblFirstOperandType);
            this.grpFirstOperand.Controls.Add(this.pnlFirstOperandConstant);
            resources.ApplyResources(this.grpFirstOperand, "grpFirstOperand");
            this.grpFirstOperand.Name = "grpFirstOperand";
            this.grpFirstOperand.TabStop = false;
            // 
            // lblFirstOperandConstantSubType
            // 
            resources.ApplyResources(this.lblFirstOperandConstantSubType, "lblFirstOperandConstantSubType");
            this.lblFirstOperandConstantSubType.Name = "lblFirstOperandConstantSubType";
            // 
            // cboFirstOperandConstantSubType
            // 
            this.cboFirstOperandConstantSubType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cboFirstOperandConstantSubType, "cboFirstOperandConstantSubType");
            this.cboFirstOperandConstantSubType.FormattingEnabled = true;
            this.cboFirstOperandConstantSubType.Name = "cboFirstOperandConstantSubType";
            this.cboFirstOperandConstantSubType.SelectedValueChanged += new System.EventHandler(this.cboConstantFirstOperandSubType_SelectedValueChanged);
            // 
            // diFirstOperandEntry
            // 
            this.diFirstOperandEntry.IgnoreSubType = false;
            this.diFirstOperandEntry.IncludeSubtypeNone = true;
            this.diFirstOperandEntry.IncludeSubtypeUnconfigured = true;
            this.diFirstOperandEntry.LabelText = "Data Item:";
            resources.ApplyResources(this.diFirstOperandEntry, "diFirstOperandEntry");
            this.diFirstOperandEntry.Name = "diFirstOperandEntry";
            this.diFirstOperandEntry.ShowReadOnly = true;
            this.diFirstOperandEntry.ShowSubTypeInFind = true;
            this.diFirstOperandEntry.ShowSubTypeLabel = true;
            this.diFirstOperandEntry.SubTypeList = null;
            // 
            // cboFirstOperandType
            // 
            this.cboFirstOperandType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboFirstOperandType.FormattingEnabled = true;
            resources.ApplyResources(this.cboFirstOperandType, "cboFirstOperandType");
            this.cboFirstOperandType.Name = "cboFirstOperandType";
            this.cboFirstOperandType.SelectionChangeCommitted += new System.EventHandler(this.cboFirstOperandType_SelectionChangeCommitted);
            // 
            // lblFirstOperandType
            // 
            resources.ApplyResources(this.lblFirstOperandType, "lblFirstOperandType");
            this.lblFirstOperandType.Name = "lblFirstOperandType";
            // 
            // pnlFirstOperandConstant
            // 
            resources.ApplyResources(this.pnlFirstOperandConstant, "pnlFirstOperandConstant");
            this.pnlFirstOperandConstant.Name = "pnlFirstOperandConstant";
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
            // DlgEditCompare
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
            this.Name = "DlgEditCompare";
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.EditDialog_Load);
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.DlgEditCompare_HelpButtonClicked);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.EditBlockDialog_FormClosing);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.DlgEditCompare_HelpRequested);
            this.tabControl.ResumeLayout(false);
            this.tabExpression.ResumeLayout(false);
            this.grpOperator.ResumeLayout(false);
            this.grpOperator.PerformLayout();
            this.grpSecondOperand.ResumeLayout(false);
            this.grpSecondOperand.PerformLayout();
            this.grpDateTimeIncludes.ResumeLayout(false);
            this.grpFirstOperand.ResumeLayout(false);
            this.grpFirstOperand.PerformLayout();
            this.tabProperties.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.TabPage tabExpression;
        private System.Windows.Forms.GroupBox grpOperator;
        private System.Windows.Forms.CheckBox chkCaseSensitive;
        private System.Windows.Forms.ComboBox cboOperator;
        private System.Windows.Forms.GroupBox grpSecondOperand;
        private System.Windows.Forms.ComboBox cboSecondOperandType;
        private System.Windows.Forms.Label lblSecondOperandType;
        private System.Windows.Forms.GroupBox grpFirstOperand;
        private System.Windows.Forms.ComboBox cboFirstOperandType;
        private System.Windows.Forms.Label lblFirstOperandType;
        private System.Windows.Forms.TabControl tabControl;
        private NanoProject.UI.CustomControls.ConstantEntryPanel pnlSecondOperandConstant;
        private System.Windows.Forms.CheckBox chkInclude3rd;
        private System.Windows.Forms.CheckBox chkInclude1st;
        private System.Windows.Forms.CheckBox chkInclude2nd;
        private System.Windows.Forms.GroupBox grpDateTimeIncludes;
        private System.Windows.Forms.TabPage tabProperties;
        private NanoProject.UI.CustomControls.BlockPropertiesPanel userPropertiesUI;
        private NanoProject.UI.CustomControls.DIEntryControl diFirstOperandEntry;
        private NanoProject.UI.CustomControls.DIEntryControl diSecondOperandEntry;
        private NanoProject.UI.CustomControls.ConstantEntryPanel pnlFirstOperandConstant;
        private System.Windows.Forms.Label lblFirstOperandConstantSubType;
        private System.Windows.Forms.ComboBox cboFirstOperandConstantSubType;
        private System.Windows.Forms.Label lblSecondOperandConstantSubType;
        private System.Windows.Forms.ComboBox cboSecondOperandConstantSubType;
    }
}
