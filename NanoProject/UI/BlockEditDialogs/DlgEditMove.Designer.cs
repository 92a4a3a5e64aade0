using System.Windows.Forms;

namespace NanoProject.UI.BlockEditDialogs
{
    partial class DlgEditMove
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (_EditExpression != null)
                _EditExpression.Dispose();

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DlgEditMove));
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tabExpression = new System.Windows.Forms.TabPage();
            this.grpFirstOperand = new System.Windows.Forms.GroupBox();
            this.lblFirstOperandConstantSubType = new System.Windows.Forms.Label();
            this.cboFirstOperandConstantSubType = new System.Windows.Forms.ComboBox();
            this.cboFirstOperandType = new System.Windows.Forms.ComboBox();
            this.lbFromType = new System.Windows.Forms.Label();
            this.grpResult = new System.Windows.Forms.GroupBox();
            this.cboResultType = new System.Windows.Forms.ComboBox();
            this.lblResultType = new System.Windows.Forms.Label();
            this.tabProperties = new System.Windows.Forms.TabPage();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.diFirstOperandEntry = new NanoProject.UI.CustomControls.DIEntryControl();
            this.pnlFirstOperandConstant = new NanoProject.UI.CustomControls.ConstantEntryPanel();
            this.diResultEntry = new NanoProject.UI.CustomControls.DIEntryControl();
            this.userPropertiesUI = new NanoProject.UI.CustomControls.BlockPropertiesPanel();
            this.tabControl.SuspendLayout();
            this.tabExpression.SuspendLayout();
            this.grpFirstOperand.SuspendLayout();
            this.grpResult.SuspendLayout();
            this.tabProperties.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(this.tabExpression);
            this.tabControl.Controls.Add(this.tabProperties);
            resources.ApplyResources(this.tabControl, "tabControl");
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            // 
            // tabExpression
            // 
            this.tabExpression.BackColor = System.Drawing.Color.Transparent;
            this.tabExpression.Controls.Add(this.grpFirstOperand);
            this.tabExpression.Controls.Add(this.grpResult);
            resources.ApplyResources(this.tabExpression, "tabExpression");
            this.tabExpression.Name = "tabExpression";
            this.tabExpression.UseVisualStyleBackColor = true;
            // 
            // grpFirstOperand
            // 
            this.grpFirstOperand.Controls.Add(this.lblFirstOperandConstantSubType);
            this.grpFirstOperand.Controls.Add(this.cboFirstOperandConstantSubType);
            this.grpFirstOperand.Controls.Add(this.cboFirstOperandType);
            this.grpFirstOperand.Controls.Add(this.lbFromType);
            this.grpFirstOperand.Controls.Add(this.diFirstOperandEntry);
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
            // cboFirstOperandType
            // 
            this.cboFirstOperandType.DropDownHeight = 160;
            this.cboFirstOperandType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboFirstOperandType.FormattingEnabled = true;
            resources.ApplyResources(this.cboFirstOperandType, "cboFirstOperandType");
            this.cboFirstOperandType.Name = "cboFirstOperandType";
            this.cboFirstOperandType.SelectionChangeCommitted += new System.EventHandler(this.cboFirstOperandType_SelectionChangeCommitted);
            // 
            // lbFromType
            // 
            resources.ApplyResources(this.lbFromType, "lbFromType");
            this.lbFromType.Name = "lbFromType";
            // 
            // grpResult
            // 
            this.grpResult.Controls.Add(this.cboResultType);
            this.grpResult.Controls.Add(this.lblResultType);
            this.grpResult.Controls.Add(this.diResultEntry);
            resources.ApplyResources(this.grpResult, "grpResult");
            this.grpResult.Name = "grpResult";
            this.grpResult.TabStop = false;
            // 
            // cboResultType
            // 
            this.cboResultType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboResultType.FormattingEnabled = true;
            resources.ApplyResources(this.cboResultType, "cboResultType");
            this.cboResultType.Name = "cboResultType";
            this.cboResultType.SelectionChangeCommitted += new System.EventHandler(this.cboResultType_SelectionChangeCommitted);
            // 
            // lblResultType
            // 
            resources.ApplyResources(this.lblResultType, "lblResultType");
            this.lblResultType.Name = "lblResultType";
            // 
            // tabProperties
            // 
            this.tabProperties.Controls.Add(this.userPropertiesUI);
            resources.ApplyResources(this.tabProperties, "tabProperties");
            this.tabProperties.Name = "tabProperties";
            this.tabProperties.UseVisualStyleBackColor = true;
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
            // diFirstOperandEntry
            // 
            this.diFirstOperandEntry.IgnoreSubType = false;
            this.diFirstOperandEntry.IncludeSubtypeNone = true;
            this.diFirstOperandEntry.IncludeSubtypeUnconfigured = true;
            this.diFirstOperandEntry.LabelText = "Data Item";
            resources.ApplyResources(this.diFirstOperandEntry, "diFirstOperandEntry");
            this.diFirstOperandEntry.Name = "diFirstOperandEntry";
            this.diFirstOperandEntry.ShowReadOnly = true;
            this.diFirstOperandEntry.ShowSubTypeInFind = true;
            this.diFirstOperandEntry.ShowSubTypeLabel = true;
            this.diFirstOperandEntry.SubTypeList = null;
            // 
            // pnlFirstOperandConstant
            // 
            resources.ApplyResources(this.pnlFirstOperandConstant, "pnlFirstOperandConstant");
            this.pnlFirstOperandConstant.Name = "pnlFirstOperandConstant";
            // 
            // diResultEntry
            // 
            this.diResultEntry.IgnoreSubType = false;
            this.diResultEntry.IncludeSubtypeNone = true;
            this.diResultEntry.IncludeSubtypeUnconfigured = true;
            this.diResultEntry.LabelText = "Data Item";
            resources.ApplyResources(this.diResultEntry, "diResultEntry");
            this.diResultEntry.Name = "diResultEntry";
            this.diResultEntry.ShowReadOnly = true;
            this.diResultEntry.ShowSubTypeInFind = true;
            this.diResultEntry.ShowSubTypeLabel = true;
            this.diResultEntry.SubTypeList = null;
            // 
            // userPropertiesUI
            // 
            resources.ApplyResources(this.userPropertiesUI, "userPropertiesUI");
            this.userPropertiesUI.Name = "userPropertiesUI";
            // 
            // DlgEditMove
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
            this.Name = "DlgEditMove";
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.EditDialog_Load);
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.DlgEditMove_HelpButtonClicked);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.EditBlockDialog_FormClosing);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.DlgEditMove_HelpRequested);
            this.tabControl.ResumeLayout(false);
            this.tabExpression.ResumeLayout(false);
            this.grpFirstOperand.ResumeLayout(false);
            this.grpFirstOperand.PerformLayout();
            this.grpResult.ResumeLayout(false);
            this.grpResult.PerformLayout();
            this.tabProperties.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TabControl tabControl;
        private System.Windows.Forms.TabPage tabExpression;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.GroupBox grpFirstOperand;
        private System.Windows.Forms.ComboBox cboFirstOperandType;
        private System.Windows.Forms.Label lbFromType;
        private System.Windows.Forms.GroupBox grpResult;
        private System.Windows.Forms.ComboBox cboResultType;
        private System.Windows.Forms.Label lblResultType;
        private System.Windows.Forms.Label lblFirstOperandConstantSubType;
        private System.Windows.Forms.ComboBox cboFirstOperandConstantSubType;
        private CustomControls.ConstantEntryPanel pnlFirstOperandConstant;
        private System.Windows.Forms.TabPage tabProperties;
        private CustomControls.BlockPropertiesPanel userPropertiesUI;
        private CustomControls.DIEntryControl diFirstOperandEntry;
        private CustomControls.DIEntryControl diResultEntry;
    }
}
