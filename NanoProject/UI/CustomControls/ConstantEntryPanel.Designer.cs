using System;
using System.Windows.Forms;

namespace NanoProject.UI.CustomControls
{
    partial class ConstantEntryPanel
    {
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblValue = new System.Windows.Forms.Label();
            this.txtValue = new System.Windows.Forms.TextBox();
            this.btnHelper = new System.Windows.Forms.Button();
            this.cboDayOfWeek = new System.Windows.Forms.ComboBox();
            this.dateTimePicker = new System.Windows.Forms.DateTimePicker();
            this.lblIntegerUnits = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblValue
            // 
            this.lblValue.AutoSize = true;
            this.lblValue.Location = new System.Drawing.Point(0, 2);
            this.lblValue.Margin = new System.Windows.Forms.Padding(0, 0, 0, 0);
            this.lblValue.Name = "lblValue";
            this.lblValue.Size = new System.Drawing.Size(84, 13);
            this.lblValue.TabIndex = 0;
            this.lblValue.Text = "FormattedValue:";
            this.lblValue.Visible = false;
            // 
            // txtValue
            // 
            this.txtValue.Location = new System.Drawing.Point(0, 18);
            this.txtValue.MaxLength = 12;
            this.txtValue.Name = "txtValue";
            this.txtValue.Size = new System.Drawing.Size(110, 20);
            this.txtValue.TabIndex = 0;
            this.txtValue.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtValue_KeyDown);
            this.txtValue.Leave += new System.EventHandler(this.txtValue_Leave);
            // 
            // btnHelper
            // 
            this.btnHelper.Location = new System.Drawing.Point(115, 16);
            this.btnHelper.Name = "btnHelper";
            this.btnHelper.Size = new System.Drawing.Size(30, 23);
            this.btnHelper.TabIndex = 0;
            this.btnHelper.Text = "...";
            this.btnHelper.UseVisualStyleBackColor = true;
            this.btnHelper.Click += new System.EventHandler(this.btnHelper_Click);
            // 
            // cboDayOfWeek
            // 
            this.cboDayOfWeek.FormattingEnabled = true;
            this.cboDayOfWeek.Location = new System.Drawing.Point(0, 18);
            this.cboDayOfWeek.Name = "cboDayOfWeek";
            this.cboDayOfWeek.Size = new System.Drawing.Size(110, 21);
            this.cboDayOfWeek.TabIndex = 0;
            this.cboDayOfWeek.Leave += new System.EventHandler(this.cboDayOfWeek_Leave);
            // 
            // dateTimePicker
            // 
            this.dateTimePicker.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dateTimePicker.Location = new System.Drawing.Point(0, 18);
            this.dateTimePicker.MaxDate = new System.DateTime(2099, 12, 31, 0, 0, 0, 0);
            this.dateTimePicker.MinDate = new System.DateTime(2000, 1, 1, 0, 0, 0, 0);
            this.dateTimePicker.Name = "dateTimePicker";
            this.dateTimePicker.ShowUpDown = true;
            this.dateTimePicker.Size = new System.Drawing.Size(110, 20);
            this.dateTimePicker.TabIndex = 0;
            this.dateTimePicker.Visible = false;
            this.dateTimePicker.Leave += new System.EventHandler(this.dateTimePicker_Leave);
            // 
            // lblIntegerUnits
            // 
            this.lblIntegerUnits.AutoSize = true;
            this.lblIntegerUnits.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            this.lblIntegerUnits.Location = new System.Drawing.Point(111, 21);
            this.lblIntegerUnits.Name = "lblIntegerUnits";
            this.lblIntegerUnits.Size = new System.Drawing.Size(35, 13);
            this.lblIntegerUnits.TabIndex = 0;
            this.lblIntegerUnits.Text = "label1";
            this.lblIntegerUnits.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // ConstantEntryPanel
            // 
            this.Controls.Add(this.lblValue);
            this.Controls.Add(this.txtValue);
            this.Controls.Add(this.dateTimePicker);
            this.Controls.Add(this.cboDayOfWeek);
            this.Controls.Add(this.btnHelper);
            this.Controls.Add(this.lblIntegerUnits);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private Label lblValue;
        private TextBox txtValue;
        private DateTimePicker dateTimePicker;
        private ComboBox cboDayOfWeek;
        private Button btnHelper;
        private Label lblIntegerUnits;
    }
}
