namespace NanoProject.UI.BlockEditDialogs
{
    partial class DlgEditControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DlgEditControl));
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tabExpression = new System.Windows.Forms.TabPage();
            this.grpItem3 = new System.Windows.Forms.GroupBox();
            this.btnClear3 = new System.Windows.Forms.Button();
            this.btnFindDI3 = new System.Windows.Forms.Button();
            this.diEntry3 = new global::NanoProject.UI.CustomControls.DIEntryTextBox();
            this.cboType3 = new System.Windows.Forms.ComboBox();
            this.lblAction3 = new System.Windows.Forms.Label();
            this.lblDataItem3 = new System.Windows.Forms.Label();
            this.cboAction3 = new System.Windows.Forms.ComboBox();
            this.lblType3 = new System.Windows.Forms.Label();
            this.grpItem2 = new System.Windows.Forms.GroupBox();
            this.btnClear2 = new System.Windows.Forms.Button();
            this.btnFindDI2 = new System.Windows.Forms.Button();
            this.diEntry2 = new global::NanoProject.UI.CustomControls.DIEntryTextBox();
            this.cboType2 = new System.Windows.Forms.ComboBox();
            this.lblAction2 = new System.Windows.Forms.Label();
            this.lblDataItem2 = new System.Windows.Forms.Label();
            this.cboAction2 = new System.Windows.Forms.ComboBox();
            this.lblType2 = new System.Windows.Forms.Label();
            this.grpItem1 = new System.Windows.Forms.GroupBox();
            this.btnClear1 = new System.Windows.Forms.Button();
            this.btnFindDI1 = new System.Windows.Forms.Button();
            this.diEntry1 = new global::NanoProject.UI.CustomControls.DIEntryTextBox();
            this.cboType1 = new System.Windows.Forms.ComboBox();
            this.lblAction1 = new System.Windows.Forms.Label();
            this.lblDataItem1 = new System.Windows.Forms.Label();
            this.cboAction1 = new System.Windows.Forms.ComboBox();
            this.lblType1 = new System.Windows.Forms.Label();
            this.grpItem0 = new System.Windows.Forms.GroupBox();
            this.btnClear0 = new System.Windows.Forms.Button();
            this.btnFindDI0 = new System.Windows.Forms.Button();
            this.diEntry0 = new global::NanoProject.UI.CustomControls.DIEntryTextBox();
            this.cboType0 = new System.Windows.Forms.ComboBox();
            this.lblAction0 = new System.Windows.Forms.Label();
            this.lblDataItem0 = new System.Windows.Forms.Label();
            this.cboAction0 = new System.Windows.Forms.ComboBox();
            this.lblType0 = new System.Windows.Forms.Label();
            this.btnMoveUp = new System.Windows.Forms.Button();
            this.btnMoveDown = new System.Windows.Forms.Button();
            this.tabProperties = new System.Windows.Forms.TabPage();
            this.userPropertiesUI = new global::NanoProject.UI.CustomControls.BlockPropertiesPanel();
            this.tabControl.SuspendLayout();
            this.tabExpression.SuspendLayout();
            this.grpItem3.SuspendLayout();
            this.grpItem2.SuspendLayout();
            this.grpItem1.SuspendLayout();
            this.grpItem0.SuspendLayout();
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
            // 
            // tabExpression
            // 
            this.tabExpression.BackColor = System.Drawing.Color.Transparent;
            this.tabExpression.Controls.Add(this.grpItem3);
            this.tabExpression.Controls.Add(this.grpItem2);
            this.tabExpression.Controls.Add(this.grpItem1);
            this.tabExpression.Controls.Add(this.grpItem0);
            this.tabExpression.Controls.Add(this.btnMoveUp);
            this.tabExpression.Controls.Add(this.btnMoveDown);
            resources.ApplyResources(this.tabExpression, "tabExpression");
            this.tabExpression.Name = "tabExpression";
            this.tabExpression.UseVisualStyleBackColor = true;
            // 
            // grpItem3
            // 
            this.grpItem3.Controls.Add(this.btnClear3);
            this.grpItem3.Controls.Add(this.btnFindDI3);
            this.grpItem3.Controls.Add(this.diEntry3);
            this.grpItem3.Controls.Add(this.cboType3);
            this.grpItem3.Controls.Add(this.lblAction3);
            this.grpItem3.Controls.Add(this.lblDataItem3);
            this.grpItem3.Controls.Add(this.cboAction3);
            this.grpItem3.Controls.Add(this.lblType3);
            resources.ApplyResources(this.grpItem3, "grpItem3");
            this.grpItem3.Name = "grpItem3";
            this.grpItem3.TabStop = false;
            this.grpItem3.Enter += new System.EventHandler(this.grpItem_Enter);
            // 
            // btnClear3
            // 
            this.btnClear3.BackColor = System.Drawing.Color.Transparent;
            this.btnClear3.Image = global::NanoProject.UI.Resources.Resources.Delete;
            resources.ApplyResources(this.btnClear3, "btnClear3");
            this.btnClear3.Name = "btnClear3";
            this.btnClear3.UseVisualStyleBackColor = false;
            // 
            // btnFindDI3
            // 
            this.btnFindDI3.BackColor = System.Drawing.Color.LightSteelBlue;
            resources.ApplyResources(this.btnFindDI3, "btnFindDI3");
            this.btnFindDI3.Name = "btnFindDI3";
            this.btnFindDI3.TabStop = false;
            this.btnFindDI3.UseVisualStyleBackColor = false;
            // 
            // diEntry3
            // 
            this.diEntry3.DIEOperand = null;
            this.diEntry3.HideReadOnly = false;
            this.diEntry3.IgnoreSubType = false;
            this.diEntry3.IncludeSubtypeNone = true;
            this.diEntry3.IncludeSubtypeUnconfigured = true;
            resources.ApplyResources(this.diEntry3, "diEntry3");
            this.diEntry3.Name = "diEntry3";
            this.diEntry3.SubTypeList = null;
            // 
            // cboType3
            // 
            this.cboType3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboType3.FormattingEnabled = true;
            resources.ApplyResources(this.cboType3, "cboType3");
            this.cboType3.Name = "cboType3";
            // 
            // lblAction3
            // 
            resources.ApplyResources(this.lblAction3, "lblAction3");
            this.lblAction3.Name = "lblAction3";
            // 
            // lblDataItem3
            // 
            resources.ApplyResources(this.lblDataItem3, "lblDataItem3");
            this.lblDataItem3.Name = "lblDataItem3";
            // 
            // cboAction3
            // 
            this.cboAction3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboAction3.FormattingEnabled = true;
            resources.ApplyResources(this.cboAction3, "cboAction3");
            this.cboAction3.Name = "cboAction3";
            // 
            // lblType3
            // 
            resources.ApplyResources(this.lblType3, "lblType3");
            this.lblType3.Name = "lblType3";
            // 
            // grpItem2
            // 
            this.grpItem2.Controls.Add(this.btnClear2);
            this.grpItem2.Controls.Add(this.btnFindDI2);
            this.grpItem2.Controls.Add(this.diEntry2);
            this.grpItem2.Controls.Add(this.cboType2);
            this.grpItem2.Controls.Add(this.lblAction2);
            this.grpItem2.Controls.Add(this.lblDataItem2);
            this.grpItem2.Controls.Add(this.cboAction2);
            this.grpItem2.Controls.Add(this.lblType2);
            resources.ApplyResources(this.grpItem2, "grpItem2");
            this.grpItem2.Name = "grpItem2";
            this.grpItem2.TabStop = false;
            this.grpItem2.Enter += new System.EventHandler(this.grpItem_Enter);
            // 
            // btnClear2
            // 
            this.btnClear2.BackColor = System.Drawing.Color.Transparent;
            this.btnClear2.Image = global::NanoProject.UI.Resources.Resources.Delete;
            resources.ApplyResources(this.btnClear2, "btnClear2");
            this.btnClear2.Name = "btnClear2";
            this.btnClear2.UseVisualStyleBackColor = false;
            // 
            // btnFindDI2
            // 
            this.btnFindDI2.BackColor = System.Drawing.Color.LightSteelBlue;
            resources.ApplyResources(this.btnFindDI2, "btnFindDI2");
            this.btnFindDI2.Name = "btnFindDI2";
            this.btnFindDI2.TabStop = false;
            this.btnFindDI2.UseVisualStyleBackColor = false;
            // 
            // diEntry2
            // 
            this.diEntry2.DIEOperand = null;
            this.diEntry2.HideReadOnly = false;
            this.diEntry2.IgnoreSubType = false;
            this.diEntry2.IncludeSubtypeNone = true;
            this.diEntry2.IncludeSubtypeUnconfigured = true;
            resources.ApplyResources(this.diEntry2, "diEntry2");
            this.diEntry2.Name = "diEntry2";
            this.diEntry2.SubTypeList = null;
            // 
            // cboType2
            // 
            this.cboType2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboType2.FormattingEnabled = true;
            resources.ApplyResources(this.cboType2, "cboType2");
            this.cboType2.Name = "cboType2";
            // 
            // lblAction2
            // 
            resources.ApplyResources(this.lblAction2, "lblAction2");
            this.lblAction2.Name = "lblAction2";
            // 
            // lblDataItem2
            // 
            resources.ApplyResources(this.lblDataItem2, "lblDataItem2");
            this.lblDataItem2.Name = "lblDataItem2";
            // 
            // cboAction2
            // 
            this.cboAction2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboAction2.FormattingEnabled = true;
            resources.ApplyResources(this.cboAction2, "cboAction2");
            this.cboAction2.Name = "cboAction2";
            // 
            // lblType2
            // 
            resources.ApplyResources(this.lblType2, "lblType2");
            this.lblType2.Name = "lblType2";
            // 
            // grpItem1
            // 
            this.grpItem1.Controls.Add(this.btnClear1);
            this.grpItem1.Controls.Add(this.btnFindDI1);
            this.grpItem1.Controls.Add(this.diEntry1);
            this.grpItem1.Controls.Add(this.cboType1);
            this.grpItem1.Controls.Add(this.lblAction1);
            this.grpItem1.Controls.Add(this.lblDataItem1);
            this.grpItem1.Controls.Add(this.cboAction1);
            this.grpItem1.Controls.Add(this.lblType1);
            resources.ApplyResources(this.grpItem1, "grpItem1");
            this.grpItem1.Name = "grpItem1";
            this.grpItem1.TabStop = false;
            this.grpItem1.Enter += new System.EventHandler(this.grpItem_Enter);
            // 
            // btnClear1
            // 
            this.btnClear1.BackColor = System.Drawing.Color.Transparent;
            this.btnClear1.Image = global::NanoProject.UI.Resources.Resources.Delete;
            resources.ApplyResources(this.btnClear1, "btnClear1");
            this.btnClear1.Name = "btnClear1";
            this.btnClear1.UseVisualStyleBackColor = false;
            // 
            // btnFindDI1
            // 
            this.btnFindDI1.BackColor = System.Drawing.Color.LightSteelBlue;
            resources.ApplyResources(this.btnFindDI1, "btnFindDI1");
            this.btnFindDI1.Name = "btnFindDI1";
            this.btnFindDI1.TabStop = false;
            this.btnFindDI1.UseVisualStyleBackColor = false;
            // 
            // diEntry1
            // 
            this.diEntry1.DIEOperand = null;
            this.diEntry1.HideReadOnly = false;
            this.diEntry1.IgnoreSubType = false;
            this.diEntry1.IncludeSubtypeNone = true;
            this.diEntry1.IncludeSubtypeUnconfigured = true;
            resources.ApplyResources(this.diEntry1, "diEntry1");
            this.diEntry1.Name = "diEntry1";
            this.diEntry1.SubTypeList = null;
            // 
            // cboType1
            // 
            this.cboType1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboType1.FormattingEnabled = true;
            resources.ApplyResources(this.cboType1, "cboType1");
            this.cboType1.Name = "cboType1";
            // 
            // lblAction1
            // 
            resources.ApplyResources(this.lblAction1, "lblAction1");
            this.lblAction1.Name = "lblAction1";
            // 
            // lblDataItem1
            // 
            resources.ApplyResources(this.lblDataItem1, "lblDataItem1");
            this.lblDataItem1.Name = "lblDataItem1";
            // 
            // cboAction1
            // 
            this.cboAction1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboAction1.FormattingEnabled = true;
            resources.ApplyResources(this.cboAction1, "cboAction1");
            this.cboAction1.Name = "cboAction1";
            // 
            // lblType1
            // 
            resources.ApplyResources(this.lblType1, "lblType1");
            this.lblType1.Name = "lblType1";
            // 
            // grpItem0
            // 
            this.grpItem0.Controls.Add(this.btnClear0);
            this.grpItem0.Controls.Add(this.btnFindDI0);
            this.grpItem0.Controls.Add(this.diEntry0);
            this.grpItem0.Controls.Add(this.cboType0);
            this.grpItem0.Controls.Add(this.lblAction0);
            this.grpItem0.Controls.Add(this.lblDataItem0);
            this.grpItem0.Controls.Add(this.cboAction0);
            this.grpItem0.Controls.Add(this.lblType0);
            resources.ApplyResources(this.grpItem0, "grpItem0");
            this.grpItem0.Name = "grpItem0";
            this.grpItem0.TabStop = false;
            this.grpItem0.Enter += new System.EventHandler(this.grpItem_Enter);
            // 
            // btnClear0
            // 
            this.btnClear0.BackColor = System.Drawing.Color.Transparent;
            this.btnClear0.Image = global::NanoProject.UI.Resources.Resources.Delete;
            resources.ApplyResources(this.btnClear0, "btnClear0");
            this.btnClear0.Name = "btnClear0";
            this.btnClear0.UseVisualStyleBackColor = false;
            // 
            // btnFindDI0
            // 
            this.btnFindDI0.BackColor = System.Drawing.Color.LightSteelBlue;
            resources.ApplyResources(this.btnFindDI0, "btnFindDI0");
            this.btnFindDI0.Name = "btnFindDI0";
            this.btnFindDI0.TabStop = false;
            this.btnFindDI0.UseVisualStyleBackColor = false;
            // 
            // diEntry0
            // 
            this.diEntry0.DIEOperand = null;
            this.diEntry0.HideReadOnly = false;
            this.diEntry0.IgnoreSubType = false;
            this.diEntry0.IncludeSubtypeNone = true;
            this.diEntry0.IncludeSubtypeUnconfigured = true;
            resources.ApplyResources(this.diEntry0, "diEntry0");
            this.diEntry0.Name = "diEntry0";
            this.diEntry0.SubTypeList = null;
            // 
            // cboType0
            // 
            this.cboType0.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboType0.FormattingEnabled = true;
            resources.ApplyResources(this.cboType0, "cboType0");
            this.cboType0.Name = "cboType0";
            // 
            // lblAction0
            // 
            resources.ApplyResources(this.lblAction0, "lblAction0");
            this.lblAction0.Name = "lblAction0";
            // 
            // lblDataItem0
            // 
            resources.ApplyResources(this.lblDataItem0, "lblDataItem0");
            this.lblDataItem0.Name = "lblDataItem0";
            // 
            // cboAction0
            // 
            this.cboAction0.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboAction0.FormattingEnabled = true;
            resources.ApplyResources(this.cboAction0, "cboAction0");
            this.cboAction0.Name = "cboAction0";
            // 
            // lblType0
            // 
            resources.ApplyResources(this.lblType0, "lblType0");
            this.lblType0.Name = "lblType0";
            // 
            // btnMoveUp
            // 
            resources.ApplyResources(this.btnMoveUp, "btnMoveUp");
            this.btnMoveUp.Name = "btnMoveUp";
            this.btnMoveUp.UseVisualStyleBackColor = true;
            this.btnMoveUp.Click += new System.EventHandler(this.btnMoveUp_Click);
            // 
            // btnMoveDown
            // 
            resources.ApplyResources(this.btnMoveDown, "btnMoveDown");
            this.btnMoveDown.Name = "btnMoveDown";
            this.btnMoveDown.UseVisualStyleBackColor = true;
            this.btnMoveDown.Click += new System.EventHandler(this.btnMoveDown_Click);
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
            // DlgEditControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.tabControl);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.HelpButton = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DlgEditControl";
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.EditDialog_Load);
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.DlgEditControl_HelpButtonClicked);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.EditBlockDialog_FormClosing);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.DlgEditControl_HelpRequested);
            this.tabControl.ResumeLayout(false);
            this.tabExpression.ResumeLayout(false);
            this.grpItem3.ResumeLayout(false);
            this.grpItem3.PerformLayout();
            this.grpItem2.ResumeLayout(false);
            this.grpItem2.PerformLayout();
            this.grpItem1.ResumeLayout(false);
            this.grpItem1.PerformLayout();
            this.grpItem0.ResumeLayout(false);
            this.grpItem0.PerformLayout();
            this.tabProperties.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.TabControl tabControl;
        private System.Windows.Forms.TabPage tabExpression;
        private System.Windows.Forms.Button btnMoveDown;
        private System.Windows.Forms.Button btnMoveUp;
        private System.Windows.Forms.GroupBox grpItem0;
        private System.Windows.Forms.Button btnClear0;
        private System.Windows.Forms.Button btnFindDI0;
        private global::NanoProject.UI.CustomControls.DIEntryTextBox diEntry0;
        private System.Windows.Forms.ComboBox cboType0;
        private System.Windows.Forms.Label lblAction0;
        private System.Windows.Forms.Label lblDataItem0;
        private System.Windows.Forms.ComboBox cboAction0;
        private System.Windows.Forms.Label lblType0;
        private System.Windows.Forms.GroupBox grpItem2;
        private System.Windows.Forms.Button btnClear2;
        private System.Windows.Forms.Button btnFindDI2;
        private global::NanoProject.UI.CustomControls.DIEntryTextBox diEntry2;
        private System.Windows.Forms.ComboBox cboType2;
        private System.Windows.Forms.Label lblAction2;
        private System.Windows.Forms.Label lblDataItem2;
        private System.Windows.Forms.ComboBox cboAction2;
        private System.Windows.Forms.Label lblType2;
        private System.Windows.Forms.GroupBox grpItem1;
        private System.Windows.Forms.Button btnClear1;
        private System.Windows.Forms.Button btnFindDI1;
        private global::NanoProject.UI.CustomControls.DIEntryTextBox diEntry1;
        private System.Windows.Forms.ComboBox cboType1;
        private System.Windows.Forms.Label lblAction1;
        private System.Windows.Forms.Label lblDataItem1;
        private System.Windows.Forms.ComboBox cboAction1;
        private System.Windows.Forms.Label lblType1;
        private System.Windows.Forms.GroupBox grpItem3;
        private System.Windows.Forms.Button btnClear3;
        private System.Windows.Forms.Button btnFindDI3;
        private global::NanoProject.UI.CustomControls.DIEntryTextBox diEntry3;
        private System.Windows.Forms.ComboBox cboType3;
        private System.Windows.Forms.Label lblAction3;
        private System.Windows.Forms.Label lblDataItem3;
        private System.Windows.Forms.ComboBox cboAction3;
        private System.Windows.Forms.Label lblType3;
        private System.Windows.Forms.TabPage tabProperties;
        private global::NanoProject.UI.CustomControls.BlockPropertiesPanel userPropertiesUI;
    }
}
