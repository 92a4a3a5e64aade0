using System;
using System.Drawing;
using System.Windows.Forms;
using NanoProject.Blocks;

namespace NanoProject.UI
{
    partial class FrmMessageEditor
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmMessageEditor));
            this.grpMessage = new System.Windows.Forms.GroupBox();
            this.txtHiddenCharPanelFocus = new System.Windows.Forms.TextBox();
            this.lblClearLine = new System.Windows.Forms.Label();
            this.chkClearLine3 = new System.Windows.Forms.CheckBox();
            this.chkClearLine0 = new System.Windows.Forms.CheckBox();
            this.chkClearLine2 = new System.Windows.Forms.CheckBox();
            this.chkClearLine1 = new System.Windows.Forms.CheckBox();
            this.grpInsertDisplayDI = new System.Windows.Forms.GroupBox();
            this.lblDataDisplaySubType = new System.Windows.Forms.Label();
            this.btnDataDisplayItemFind = new System.Windows.Forms.Button();
            this.diEntryDataDisplayItem = new NanoProject.UI.CustomControls.DIEntryTextBox();
            this.lblDataDisplayItem = new System.Windows.Forms.Label();
            this.btnInsertDataDisplay = new System.Windows.Forms.Button();
            this.cboDataDisplayType = new System.Windows.Forms.ComboBox();
            this.lblDataDisplayType = new System.Windows.Forms.Label();
            this.grpInsertDataEntryField = new System.Windows.Forms.GroupBox();
            this.btnInsertDataEntry = new System.Windows.Forms.Button();
            this.cboDataEntryType = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.grpInsertSymbol = new System.Windows.Forms.GroupBox();
            this.btnInsertOK = new System.Windows.Forms.Button();
            this.btnInsertDownDiamond = new System.Windows.Forms.Button();
            this.btnInsertUpDiamond = new System.Windows.Forms.Button();
            this.btnInsertRightDiamond = new System.Windows.Forms.Button();
            this.btnInsertLeftDiamond = new System.Windows.Forms.Button();
            this.btnClear = new System.Windows.Forms.Button();
            this.btnCopyTo = new System.Windows.Forms.Button();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnNextMessage = new System.Windows.Forms.Button();
            this.btnPrevMessage = new System.Windows.Forms.Button();
            this.cboMessages = new System.Windows.Forms.ComboBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.btnLastMessage = new System.Windows.Forms.Button();
            this.btnFirstMessage = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.grpMessageEditor = new System.Windows.Forms.GroupBox();
            this.grpCharacterSize = new System.Windows.Forms.GroupBox();
            this.optSizeNormal = new System.Windows.Forms.RadioButton();
            this.optSizeLarge = new System.Windows.Forms.RadioButton();
            this.grpDestination = new System.Windows.Forms.GroupBox();
            this.chkSerialModule = new System.Windows.Forms.CheckBox();
            this.chkCommExpansion = new System.Windows.Forms.CheckBox();
            this.chkLCDisplay = new System.Windows.Forms.CheckBox();
            this.grpMessage.SuspendLayout();
            this.grpInsertDisplayDI.SuspendLayout();
            this.grpInsertDataEntryField.SuspendLayout();
            this.grpInsertSymbol.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.grpMessageEditor.SuspendLayout();
            this.grpCharacterSize.SuspendLayout();
            this.grpDestination.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpMessage
            // 
            this.grpMessage.Controls.Add(this.txtHiddenCharPanelFocus);
            this.grpMessage.Controls.Add(this.lblClearLine);
            this.grpMessage.Controls.Add(this.chkClearLine3);
            this.grpMessage.Controls.Add(this.chkClearLine0);
            this.grpMessage.Controls.Add(this.chkClearLine2);
            this.grpMessage.Controls.Add(this.chkClearLine1);
            this.grpMessage.ForeColor = System.Drawing.SystemColors.GradientActiveCaption;
            resources.ApplyResources(this.grpMessage, "grpMessage");
            this.grpMessage.Name = "grpMessage";
            this.grpMessage.TabStop = false;
            // 
            // txtHiddenCharPanelFocus
            // 
            this.txtHiddenCharPanelFocus.AcceptsReturn = true;
            resources.ApplyResources(this.txtHiddenCharPanelFocus, "txtHiddenCharPanelFocus");
            this.txtHiddenCharPanelFocus.Name = "txtHiddenCharPanelFocus";
            this.txtHiddenCharPanelFocus.Leave += new System.EventHandler(this.txtHiddenCharPanelFocus_Leave);
            this.txtHiddenCharPanelFocus.Enter += new System.EventHandler(this.txtHiddenCharPanelFocus_Enter);
            // 
            // lblClearLine
            // 
            resources.ApplyResources(this.lblClearLine, "lblClearLine");
            this.lblClearLine.Name = "lblClearLine";
            // 
            // chkClearLine3
            // 
            resources.ApplyResources(this.chkClearLine3, "chkClearLine3");
            this.chkClearLine3.Name = "chkClearLine3";
            this.chkClearLine3.UseVisualStyleBackColor = true;
            // 
            // chkClearLine0
            // 
            resources.ApplyResources(this.chkClearLine0, "chkClearLine0");
            this.chkClearLine0.Name = "chkClearLine0";
            this.chkClearLine0.UseVisualStyleBackColor = true;
            // 
            // chkClearLine2
            // 
            resources.ApplyResources(this.chkClearLine2, "chkClearLine2");
            this.chkClearLine2.Name = "chkClearLine2";
            this.chkClearLine2.UseVisualStyleBackColor = true;
            // 
            // chkClearLine1
            // 
            resources.ApplyResources(this.chkClearLine1, "chkClearLine1");
            this.chkClearLine1.Name = "chkClearLine1";
            this.chkClearLine1.UseVisualStyleBackColor = true;
            // 
            // grpInsertDisplayDI
            // 
            this.grpInsertDisplayDI.Controls.Add(this.lblDataDisplaySubType);
            this.grpInsertDisplayDI.Controls.Add(this.btnDataDisplayItemFind);
            this.grpInsertDisplayDI.Controls.Add(this.diEntryDataDisplayItem);
            this.grpInsertDisplayDI.Controls.Add(this.lblDataDisplayItem);
            this.grpInsertDisplayDI.Controls.Add(this.btnInsertDataDisplay);
            this.grpInsertDisplayDI.Controls.Add(this.cboDataDisplayType);
            this.grpInsertDisplayDI.Controls.Add(this.lblDataDisplayType);
            resources.ApplyResources(this.grpInsertDisplayDI, "grpInsertDisplayDI");
            this.grpInsertDisplayDI.Name = "grpInsertDisplayDI";
            this.grpInsertDisplayDI.TabStop = false;
            // 
            // lblDataDisplaySubType
            // 
            this.lblDataDisplaySubType.ForeColor = System.Drawing.Color.Blue;
            resources.ApplyResources(this.lblDataDisplaySubType, "lblDataDisplaySubType");
            this.lblDataDisplaySubType.Name = "lblDataDisplaySubType";
            // 
            // btnDataDisplayItemFind
            // 
            this.btnDataDisplayItemFind.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            this.btnDataDisplayItemFind.BackColor = System.Drawing.Color.LightSteelBlue;
            resources.ApplyResources(this.btnDataDisplayItemFind, "btnDataDisplayItemFind");
            this.btnDataDisplayItemFind.Name = "btnDataDisplayItemFind";
            this.btnDataDisplayItemFind.TabStop = false;
            this.btnDataDisplayItemFind.UseVisualStyleBackColor = false;
            // 
            // diEntryDataDisplayItem
            // 
            this.diEntryDataDisplayItem.DIEOperand = null;
            resources.ApplyResources(this.diEntryDataDisplayItem, "diEntryDataDisplayItem");
            this.diEntryDataDisplayItem.HideReadOnly = false;
            this.diEntryDataDisplayItem.IgnoreSubType = false;
            this.diEntryDataDisplayItem.IncludeSubtypeNone = true;
            this.diEntryDataDisplayItem.IncludeSubtypeUnconfigured = true;
            this.diEntryDataDisplayItem.Name = "diEntryDataDisplayItem";
            this.diEntryDataDisplayItem.SubTypeList = null;
            // 
            // lblDataDisplayItem
            // 
            resources.ApplyResources(this.lblDataDisplayItem, "lblDataDisplayItem");
            this.lblDataDisplayItem.Name = "lblDataDisplayItem";
            // 
            // btnInsertDataDisplay
            // 
            resources.ApplyResources(this.btnInsertDataDisplay, "btnInsertDataDisplay");
            this.btnInsertDataDisplay.Name = "btnInsertDataDisplay";
            this.btnInsertDataDisplay.UseVisualStyleBackColor = true;
            this.btnInsertDataDisplay.Click += new System.EventHandler(this.btnInsertDataDisplayItem_Click);
            // 
            // cboDataDisplayType
            // 
            this.cboDataDisplayType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboDataDisplayType.FormattingEnabled = true;
            resources.ApplyResources(this.cboDataDisplayType, "cboDataDisplayType");
            this.cboDataDisplayType.Name = "cboDataDisplayType";
            this.cboDataDisplayType.SelectedValueChanged += new System.EventHandler(this.cboDataDisplayType_SelectionIndexChanged);
            this.cboDataDisplayType.DropDown += new System.EventHandler(this.cboDataDisplayType_DropDown);
            // 
            // lblDataDisplayType
            // 
            resources.ApplyResources(this.lblDataDisplayType, "lblDataDisplayType");
            this.lblDataDisplayType.Name = "lblDataDisplayType";
            // 
            // grpInsertDataEntryField
            // 
            this.grpInsertDataEntryField.Controls.Add(this.btnInsertDataEntry);
            this.grpInsertDataEntryField.Controls.Add(this.cboDataEntryType);
            this.grpInsertDataEntryField.Controls.Add(this.label1);
            resources.ApplyResources(this.grpInsertDataEntryField, "grpInsertDataEntryField");
            this.grpInsertDataEntryField.Name = "grpInsertDataEntryField";
            this.grpInsertDataEntryField.TabStop = false;
            // 
            // btnInsertDataEntry
            // 
            resources.ApplyResources(this.btnInsertDataEntry, "btnInsertDataEntry");
            this.btnInsertDataEntry.Name = "btnInsertDataEntry";
            this.btnInsertDataEntry.UseVisualStyleBackColor = true;
            this.btnInsertDataEntry.Click += new System.EventHandler(this.btnInsertDataEntryField_Click);
            // 
            // cboDataEntryType
            // 
            this.cboDataEntryType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboDataEntryType.FormattingEnabled = true;
            resources.ApplyResources(this.cboDataEntryType, "cboDataEntryType");
            this.cboDataEntryType.Name = "cboDataEntryType";
            this.cboDataEntryType.DropDown += new System.EventHandler(this.cboDataEntryType_DropDown);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // grpInsertSymbol
            // 
            this.grpInsertSymbol.Controls.Add(this.btnInsertOK);
            this.grpInsertSymbol.Controls.Add(this.btnInsertDownDiamond);
            this.grpInsertSymbol.Controls.Add(this.btnInsertUpDiamond);
            this.grpInsertSymbol.Controls.Add(this.btnInsertRightDiamond);
            this.grpInsertSymbol.Controls.Add(this.btnInsertLeftDiamond);
            resources.ApplyResources(this.grpInsertSymbol, "grpInsertSymbol");
            this.grpInsertSymbol.Name = "grpInsertSymbol";
            this.grpInsertSymbol.TabStop = false;
            // 
            // btnInsertOK
            // 
            resources.ApplyResources(this.btnInsertOK, "btnInsertOK");
            this.btnInsertOK.Name = "btnInsertOK";
            this.btnInsertOK.UseVisualStyleBackColor = true;
            this.btnInsertOK.Click += new System.EventHandler(this.btnInsertSymbol_Click);
            // 
            // btnInsertDownDiamond
            // 
            resources.ApplyResources(this.btnInsertDownDiamond, "btnInsertDownDiamond");
            this.btnInsertDownDiamond.Name = "btnInsertDownDiamond";
            this.btnInsertDownDiamond.UseVisualStyleBackColor = true;
            this.btnInsertDownDiamond.Click += new System.EventHandler(this.btnInsertSymbol_Click);
            // 
            // btnInsertUpDiamond
            // 
            resources.ApplyResources(this.btnInsertUpDiamond, "btnInsertUpDiamond");
            this.btnInsertUpDiamond.Name = "btnInsertUpDiamond";
            this.btnInsertUpDiamond.UseVisualStyleBackColor = true;
            this.btnInsertUpDiamond.Click += new System.EventHandler(this.btnInsertSymbol_Click);
            // 
            // btnInsertRightDiamond
            // 
            resources.ApplyResources(this.btnInsertRightDiamond, "btnInsertRightDiamond");
            this.btnInsertRightDiamond.Name = "btnInsertRightDiamond";
            this.btnInsertRightDiamond.UseVisualStyleBackColor = true;
            this.btnInsertRightDiamond.Click += new System.EventHandler(this.btnInsertSymbol_Click);
            // 
            // btnInsertLeftDiamond
            // 
            resources.ApplyResources(this.btnInsertLeftDiamond, "btnInsertLeftDiamond");
            this.btnInsertLeftDiamond.Name = "btnInsertLeftDiamond";
            this.btnInsertLeftDiamond.UseVisualStyleBackColor = true;
            this.btnInsertLeftDiamond.Click += new System.EventHandler(this.btnInsertSymbol_Click);
            // 
            // btnClear
            // 
            resources.ApplyResources(this.btnClear, "btnClear");
            this.btnClear.Name = "btnClear";
            this.btnClear.UseVisualStyleBackColor = true;
            this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
            // 
            // btnCopyTo
            // 
            resources.ApplyResources(this.btnCopyTo, "btnCopyTo");
            this.btnCopyTo.Name = "btnCopyTo";
            this.btnCopyTo.UseVisualStyleBackColor = true;
            this.btnCopyTo.Click += new System.EventHandler(this.btnCopyTo_Click);
            // 
            // btnSave
            // 
            resources.ApplyResources(this.btnSave, "btnSave");
            this.btnSave.Name = "btnSave";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnNextMessage
            // 
            resources.ApplyResources(this.btnNextMessage, "btnNextMessage");
            this.btnNextMessage.Name = "btnNextMessage";
            this.btnNextMessage.UseVisualStyleBackColor = true;
            this.btnNextMessage.Click += new System.EventHandler(this.btnNextMessage_Click);
            // 
            // btnPrevMessage
            // 
            resources.ApplyResources(this.btnPrevMessage, "btnPrevMessage");
            this.btnPrevMessage.Name = "btnPrevMessage";
            this.btnPrevMessage.UseVisualStyleBackColor = true;
            this.btnPrevMessage.Click += new System.EventHandler(this.btnPrevMessage_Click);
            // 
            // cboMessages
            // 
            this.cboMessages.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cboMessages, "cboMessages");
            this.cboMessages.FormattingEnabled = true;
            this.cboMessages.Name = "cboMessages";
            this.cboMessages.SelectedIndexChanged += new System.EventHandler(this.cboMessages_SelectedIndexChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.btnLastMessage);
            this.groupBox1.Controls.Add(this.btnFirstMessage);
            this.groupBox1.Controls.Add(this.btnNextMessage);
            this.groupBox1.Controls.Add(this.cboMessages);
            this.groupBox1.Controls.Add(this.btnPrevMessage);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // btnLastMessage
            // 
            resources.ApplyResources(this.btnLastMessage, "btnLastMessage");
            this.btnLastMessage.Name = "btnLastMessage";
            this.btnLastMessage.UseVisualStyleBackColor = true;
            this.btnLastMessage.Click += new System.EventHandler(this.btnLastMessage_Click);
            // 
            // btnFirstMessage
            // 
            resources.ApplyResources(this.btnFirstMessage, "btnFirstMessage");
            this.btnFirstMessage.Name = "btnFirstMessage";
            this.btnFirstMessage.UseVisualStyleBackColor = true;
            this.btnFirstMessage.Click += new System.EventHandler(this.btnFirstMessage_Click);
            // 
            // btnClose
            // 
            resources.ApplyResources(this.btnClose, "btnClose");
            this.btnClose.Name = "btnClose";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // grpMessageEditor
            // 
            this.grpMessageEditor.Controls.Add(this.grpCharacterSize);
            this.grpMessageEditor.Controls.Add(this.grpInsertSymbol);
            this.grpMessageEditor.Controls.Add(this.grpDestination);
            this.grpMessageEditor.Controls.Add(this.grpInsertDataEntryField);
            this.grpMessageEditor.Controls.Add(this.btnClose);
            this.grpMessageEditor.Controls.Add(this.grpInsertDisplayDI);
            this.grpMessageEditor.Controls.Add(this.groupBox1);
            this.grpMessageEditor.Controls.Add(this.btnCopyTo);
            this.grpMessageEditor.Controls.Add(this.btnClear);
            this.grpMessageEditor.Controls.Add(this.btnSave);
            resources.ApplyResources(this.grpMessageEditor, "grpMessageEditor");
            this.grpMessageEditor.Name = "grpMessageEditor";
            this.grpMessageEditor.TabStop = false;
            // 
            // grpCharacterSize
            // 
            this.grpCharacterSize.Controls.Add(this.optSizeNormal);
            this.grpCharacterSize.Controls.Add(this.optSizeLarge);
            resources.ApplyResources(this.grpCharacterSize, "grpCharacterSize");
            this.grpCharacterSize.Name = "grpCharacterSize";
            this.grpCharacterSize.TabStop = false;
            // 
            // optSizeNormal
            // 
            resources.ApplyResources(this.optSizeNormal, "optSizeNormal");
            this.optSizeNormal.Name = "optSizeNormal";
            this.optSizeNormal.TabStop = true;
            this.optSizeNormal.UseVisualStyleBackColor = true;
            this.optSizeNormal.CheckedChanged += new System.EventHandler(this.optCharacterSize_CheckChanged);
            // 
            // optSizeLarge
            // 
            resources.ApplyResources(this.optSizeLarge, "optSizeLarge");
            this.optSizeLarge.Name = "optSizeLarge";
            this.optSizeLarge.TabStop = true;
            this.optSizeLarge.UseVisualStyleBackColor = true;
            this.optSizeLarge.CheckedChanged += new System.EventHandler(this.optCharacterSize_CheckChanged);
            // 
            // grpDestination
            // 
            this.grpDestination.Controls.Add(this.chkSerialModule);
            this.grpDestination.Controls.Add(this.chkCommExpansion);
            this.grpDestination.Controls.Add(this.chkLCDisplay);
            resources.ApplyResources(this.grpDestination, "grpDestination");
            this.grpDestination.Name = "grpDestination";
            this.grpDestination.TabStop = false;
            this.grpDestination.Leave += new System.EventHandler(this.grpDestination_Leave);
            // 
            // chkSerialModule
            // 
            resources.ApplyResources(this.chkSerialModule, "chkSerialModule");
            this.chkSerialModule.Name = "chkSerialModule";
            this.chkSerialModule.UseVisualStyleBackColor = true;
            // 
            // chkCommExpansion
            // 
            resources.ApplyResources(this.chkCommExpansion, "chkCommExpansion");
            this.chkCommExpansion.Name = "chkCommExpansion";
            this.chkCommExpansion.UseVisualStyleBackColor = true;
            // 
            // chkLCDisplay
            // 
            resources.ApplyResources(this.chkLCDisplay, "chkLCDisplay");
            this.chkLCDisplay.Name = "chkLCDisplay";
            this.chkLCDisplay.UseVisualStyleBackColor = true;
            // 
            // FrmMessageEditor
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.grpMessageEditor);
            this.Controls.Add(this.grpMessage);
            this.KeyPreview = true;
            this.Name = "FrmMessageEditor";
            this.Load += new System.EventHandler(this.FrmMessageEditor_Load);
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.FrmMessageEditor_HelpButtonClicked);
            this.SizeChanged += new System.EventHandler(this.FrmMessageEditor_SizeChanged);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FrmMessageEditor_FormClosed);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.FrmMessageEditor_KeyPress);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.FrmMessageEditor_KeyUp);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FrmMessageEditor_FormClosing);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FrmMessageEditor_KeyDown);
            this.ResizeEnd += new System.EventHandler(this.FrmMessageEditor_Resize);
            this.grpMessage.ResumeLayout(false);
            this.grpMessage.PerformLayout();
            this.grpInsertDisplayDI.ResumeLayout(false);
            this.grpInsertDisplayDI.PerformLayout();
            this.grpInsertDataEntryField.ResumeLayout(false);
            this.grpInsertDataEntryField.PerformLayout();
            this.grpInsertSymbol.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.grpMessageEditor.ResumeLayout(false);
            this.grpCharacterSize.ResumeLayout(false);
            this.grpCharacterSize.PerformLayout();
            this.grpDestination.ResumeLayout(false);
            this.grpDestination.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// CharPanel is an extension of a standard Panel that also has a reference index for mapping.
        /// </summary>
        private class CharPanel : Panel
        {
            private int _Index;

            private CharTypes _Type;
            private string _Value;
            private MessageSymbols _Image;
            private int _FirstCellInToken;
            private DISubTypes _DataEntryType;
            private string _DataDisplayLID;  // Logical ids are strings...

            public CharPanel(int Index, Color Backcolor, PaintEventHandler PaintHandler,
                    EventHandler ClickHandler)
            {
                _Index = Index;
                this.Clear();  // init as if empty
                this.BorderStyle = BorderStyle.Fixed3D;
                this.BackColor = this.BackColor;
                this.Name = "MessageCharacterPanel";
                this.Click += ClickHandler;
                this.Paint += PaintHandler;
            }

            #region Clear the CharPanel

            public void Clear()
            {// This method is the equivalent of an InItem for the Charpanel.
                _Type = CharTypes.Empty;
                _Value = string.Empty;
                _Image = MessageSymbols.None;
                _FirstCellInToken = -1;
                _DataEntryType = DISubTypes.Unconfigured;
                _DataDisplayLID = string.Empty;
            }

            #endregion

            #region CharPanel Public Properties

            public int Index
            {
                get
                {
                    return _Index;
                }
            }

            public string Value
            {
                get
                {
                    return _Value;
                }
                set
                {
                    if (value == string.Empty)
                    {
                        _Value = string.Empty;
                        _Image = MessageSymbols.None;
                        _Type = CharTypes.Empty;
                        return;
                    }

                    _Value = value;
                    if (_Value[0] != '&')
                    {
                        _Image = MessageSymbols.None;
                        return;
                    }

                    _Type = CharTypes.Symbol;
                    switch (_Value)
                    {
                        case "&UpD;":
                            _Image = MessageSymbols.UpDiamond;
                            break;
                        case "&DnD;":
                            _Image = MessageSymbols.DownDiamond;
                            break;
                        case "&LfD;":
                            _Image = MessageSymbols.LeftDiamond;
                            break;
                        case "&RtD;":
                            _Image = MessageSymbols.RightDiamond;
                            break;
                        case "&ok;":
                            _Image = MessageSymbols.OK;
                            break;
                        case "&UpA;":
                            _Image = MessageSymbols.UpArrow;
                            break;
                        case "&DnA;":
                            _Image = MessageSymbols.DownArrow;
                            break;
                        case "&LfA;":
                            _Image = MessageSymbols.LeftArrow;
                            break;
                        case "&RtA;":
                            _Image = MessageSymbols.RightArrow;
                            break;
                        case "&blb;":
                            _Image = MessageSymbols.Blob;
                            break;
                        default:
                            break;
                    }
                }
            }

            public MessageSymbols Image
            {
                get
                {
                    return this._Image;
                }
                set
                {
                    _Image = value;
                    // Setting an image makes this a symbol cell
                    _Type = CharTypes.Symbol;
                }
            }

            public CharTypes Type
            {
                get
                {
                    return this._Type;
                }
                set
                {
                    if (this._Type != value)
                    {// if changing charpanel types (chartype), zero out details
                        this._Type = value;
                        this._FirstCellInToken = -1;
                    }
                }
            }

            public int FirstCellInToken
            {
                get
                {
                    return _FirstCellInToken;
                }
                set
                {
                    this._FirstCellInToken = value;
                }
            }

            public DISubTypes DataEntryType
            {
                get
                {
                    return this._DataEntryType;
                }
                set
                {
                    this._DataEntryType = value;
                }
            }

            public string DataDisplayLID
            {
                get
                {
                    return _DataDisplayLID;
                }
                set
                {
                    _DataDisplayLID = value;
                }
            }

            public bool IsInsideToken
            {
                get
                {
                    return !(_FirstCellInToken == -1);
                }
            }

            #endregion
        }

        private System.Windows.Forms.Button btnNextMessage;
        private System.Windows.Forms.Button btnPrevMessage;
        private System.Windows.Forms.GroupBox grpInsertSymbol;
        private System.Windows.Forms.Button btnInsertDownDiamond;
        private System.Windows.Forms.Button btnInsertUpDiamond;
        private System.Windows.Forms.Button btnInsertRightDiamond;
        private System.Windows.Forms.Button btnInsertLeftDiamond;
        private System.Windows.Forms.GroupBox grpInsertDataEntryField;
        private System.Windows.Forms.ComboBox cboDataEntryType;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btnCopyTo;
        private System.Windows.Forms.GroupBox grpMessage;
        private System.Windows.Forms.GroupBox grpInsertDisplayDI;
        private System.Windows.Forms.ComboBox cboDataDisplayType;
        private System.Windows.Forms.Label lblDataDisplayType;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnClear;
        private System.Windows.Forms.Button btnInsertDataDisplay;
        private System.Windows.Forms.Button btnInsertDataEntry;
        private System.Windows.Forms.Button btnInsertOK;
        private System.Windows.Forms.Label lblDataDisplayItem;
        private NanoProject.UI.CustomControls.DIEntryTextBox diEntryDataDisplayItem;
        private System.Windows.Forms.Button btnDataDisplayItemFind;
        private System.Windows.Forms.ComboBox cboMessages;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.GroupBox grpMessageEditor;
        private System.Windows.Forms.Button btnLastMessage;
        private System.Windows.Forms.Button btnFirstMessage;
        private System.Windows.Forms.Label lblDataDisplaySubType;
        private System.Windows.Forms.Label lblClearLine;
        private System.Windows.Forms.CheckBox chkClearLine3;
        private System.Windows.Forms.CheckBox chkClearLine2;
        private System.Windows.Forms.CheckBox chkClearLine1;
        private System.Windows.Forms.CheckBox chkClearLine0;
        private System.Windows.Forms.TextBox txtHiddenCharPanelFocus;
        private System.Windows.Forms.GroupBox grpDestination;
        private System.Windows.Forms.CheckBox chkSerialModule;
        private System.Windows.Forms.CheckBox chkCommExpansion;
        private System.Windows.Forms.CheckBox chkLCDisplay;
        private System.Windows.Forms.RadioButton optSizeLarge;
        private System.Windows.Forms.RadioButton optSizeNormal;
        private System.Windows.Forms.GroupBox grpCharacterSize;

        /// <summary>
        /// Local representation of a possible non-private message field value
        /// </summary>
        private enum CharTypes
        {
            Empty = 0,
            Regular = 1,
            Symbol = 2,
            DataEntryItem = 3,
            DataDisplayItem = 4
        }

        /// <summary>
        /// Local representation of a limited set of symbols
        /// </summary>
        private enum MessageSymbols
        {
            None = 0,
            UpDiamond,
            DownDiamond,
            LeftDiamond,
            RightDiamond,
            OK,
            UpArrow,
            DownArrow,
            LeftArrow,
            RightArrow,
            Blob
        }
    }
}
