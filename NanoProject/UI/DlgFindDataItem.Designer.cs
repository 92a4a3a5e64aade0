using System.Drawing;
using System.Windows.Forms;

using NanoProject.Blocks;

namespace NanoProject.UI
{
    internal sealed partial class DlgFindDataItem
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.DataGridView dgvDataItems;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) {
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
			//
			//dgvDataItems
			//
			DataGridViewCellStyle dgvDataItems_DefaultCellStyle = new DataGridViewCellStyle();
			DataGridViewCellStyle dgvDataItems_RowHeadersDefaultCellStyle = new DataGridViewCellStyle();
			this.dgvDataItems = new System.Windows.Forms.DataGridView();
			//
			//DlgFindDataItem
			//
			((System.ComponentModel.ISupportInitialize)(this.dgvDataItems)).BeginInit();
			this.SuspendLayout();
			dgvDataItems_DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
			dgvDataItems_DefaultCellStyle.BackColor = System.Drawing.Color.WhiteSmoke;
			dgvDataItems_DefaultCellStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
			dgvDataItems_DefaultCellStyle.ForeColor = System.Drawing.SystemColors.ControlText;
			dgvDataItems_DefaultCellStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dgvDataItems_DefaultCellStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dgvDataItems_DefaultCellStyle.WrapMode = DataGridViewTriState.False;
			this.dgvDataItems.DefaultCellStyle = dgvDataItems_DefaultCellStyle;
			this.dgvDataItems.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dgvDataItems.GridColor = System.Drawing.SystemColors.Control;
			this.dgvDataItems.Location = new System.Drawing.Point(0, 0);
			this.dgvDataItems.MultiSelect = false;
			this.dgvDataItems.Name = "dgvDataItems";
			this.dgvDataItems.ReadOnly = true;
			this.dgvDataItems.RowHeadersBorderStyle = DataGridViewHeaderBorderStyle.None;
			dgvDataItems_RowHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
			dgvDataItems_RowHeadersDefaultCellStyle.BackColor = System.Drawing.Color.FromArgb(236, 233, 200);
			dgvDataItems_RowHeadersDefaultCellStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
			dgvDataItems_RowHeadersDefaultCellStyle.ForeColor = System.Drawing.SystemColors.WindowText;
			dgvDataItems_RowHeadersDefaultCellStyle.SelectionBackColor = System.Drawing.SystemColors.ControlLight;
			dgvDataItems_RowHeadersDefaultCellStyle.SelectionForeColor = System.Drawing.SystemColors.ControlDark;
			dgvDataItems_RowHeadersDefaultCellStyle.WrapMode = DataGridViewTriState.True;
			this.dgvDataItems.RowHeadersDefaultCellStyle = dgvDataItems_RowHeadersDefaultCellStyle;
			this.dgvDataItems.RowHeadersVisible = false;
			this.dgvDataItems.RowTemplate.Height = 20;
			this.dgvDataItems.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.dgvDataItems.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.dgvDataItems.ShowCellErrors = false;
			this.dgvDataItems.ShowCellToolTips = false;
			this.dgvDataItems.ShowEditingIcon = false;
			this.dgvDataItems.ShowRowErrors = false;
			this.dgvDataItems.Size = new System.Drawing.Size(367, 374);
			this.dgvDataItems.TabIndex = 0;
			this.dgvDataItems.CellMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dgvDataItems_CellMouseClick);
			this.dgvDataItems.KeyDown += new System.Windows.Forms.KeyEventHandler(this.DlgFindDataItem_KeyDown);
			this.dgvDataItems.AllowDrop = true;
			this.dgvDataItems.AllowUserToAddRows = false;
			this.dgvDataItems.AllowUserToDeleteRows = false;
			this.dgvDataItems.AllowUserToResizeColumns = false;
			this.dgvDataItems.AllowUserToResizeRows = false;
			this.dgvDataItems.BorderStyle = BorderStyle.None;
			this.dgvDataItems.CausesValidation = false;
			this.dgvDataItems.CellBorderStyle = DataGridViewCellBorderStyle.None;
			this.dgvDataItems.ColumnHeadersHeight = 25;
			this.dgvDataItems.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
			this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.Control;
			this.ClientSize = new System.Drawing.Size(367, 374);
			this.ControlBox = false;
			this.Controls.Add(this.dgvDataItems);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "DlgFindDataItem";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.TopMost = true;
			this.Deactivate += new System.EventHandler(this.DlgFindDataItem_Deactivate);
			this.Load += new System.EventHandler(this.DlgFindDataItem_Load);
			this.Shown += new System.EventHandler(this.DlgFindDataItem_Shown);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.DlgFindDataItem_KeyDown);
			((System.ComponentModel.ISupportInitialize)(this.dgvDataItems)).EndInit();
			this.ResumeLayout(false);

        }

        #endregion
    }
}
