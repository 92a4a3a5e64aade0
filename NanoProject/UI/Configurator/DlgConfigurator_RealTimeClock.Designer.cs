using System;
using System.Drawing;
using System.Windows.Forms;

namespace NanoProject.UI.Configurator
{
    // WinForm Designer uses this class.
    internal sealed partial class DlgConfigurator_RealTimeClock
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DlgConfigurator_RealTimeClock));
            this.grpRTC = new System.Windows.Forms.GroupBox();
            this.btnHelper = new System.Windows.Forms.Button();
            this.lblEUTimeZone = new System.Windows.Forms.Label();
            this.cboEUTimeZone = new System.Windows.Forms.ComboBox();
            this.lblFault = new System.Windows.Forms.Label();
            this.cboFaultAction = new System.Windows.Forms.ComboBox();
            this.cboDayLightSavings = new System.Windows.Forms.ComboBox();
            this.lblDaylightSavings = new System.Windows.Forms.Label();
            this.cboLocale = new System.Windows.Forms.ComboBox();
            this.lblDateFmt = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.grpRTC.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpRTC
            // 
            this.grpRTC.Controls.Add(this.btnHelper);
            this.grpRTC.Controls.Add(this.lblEUTimeZone);
            this.grpRTC.Controls.Add(this.cboEUTimeZone);
            this.grpRTC.Controls.Add(this.lblFault);
            this.grpRTC.Controls.Add(this.cboFaultAction);
            this.grpRTC.Controls.Add(this.cboDayLightSavings);
            this.grpRTC.Controls.Add(this.lblDaylightSavings);
            this.grpRTC.Controls.Add(this.cboLocale);
            this.grpRTC.Controls.Add(this.lblDateFmt);
            resources.ApplyResources(this.grpRTC, "grpRTC");
            this.grpRTC.Name = "grpRTC";
            this.grpRTC.TabStop = false;
            // 
            // btnHelper
            // 
            resources.ApplyResources(this.btnHelper, "btnHelper");
            this.btnHelper.Name = "btnHelper";
            this.btnHelper.UseVisualStyleBackColor = true;
            this.btnHelper.Click += new System.EventHandler(this.btnHelper_Click);
            // 
            // lblEUTimeZone
            // 
            resources.ApplyResources(this.lblEUTimeZone, "lblEUTimeZone");
            this.lblEUTimeZone.Name = "lblEUTimeZone";
            // 
            // cboEUTimeZone
            // 
            this.cboEUTimeZone.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboEUTimeZone.FormattingEnabled = true;
            resources.ApplyResources(this.cboEUTimeZone, "cboEUTimeZone");
            this.cboEUTimeZone.Name = "cboEUTimeZone";
            // 
            // lblFault
            // 
            resources.ApplyResources(this.lblFault, "lblFault");
            this.lblFault.Name = "lblFault";
            // 
            // cboFaultAction
            // 
            this.cboFaultAction.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboFaultAction.FormattingEnabled = true;
            resources.ApplyResources(this.cboFaultAction, "cboFaultAction");
            this.cboFaultAction.Name = "cboFaultAction";
            // 
            // cboDayLightSavings
            // 
            this.cboDayLightSavings.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboDayLightSavings.FormattingEnabled = true;
            resources.ApplyResources(this.cboDayLightSavings, "cboDayLightSavings");
            this.cboDayLightSavings.Name = "cboDayLightSavings";
            this.cboDayLightSavings.SelectionChangeCommitted += new System.EventHandler(this.cboDayLightSavings_SelectionChangeCommitted);
            // 
            // lblDaylightSavings
            // 
            resources.ApplyResources(this.lblDaylightSavings, "lblDaylightSavings");
            this.lblDaylightSavings.Name = "lblDaylightSavings";
            // 
            // cboLocale
            // 
            this.cboLocale.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboLocale.FormattingEnabled = true;
            resources.ApplyResources(this.cboLocale, "cboLocale");
            this.cboLocale.Name = "cboLocale";
            // 
            // lblDateFmt
            // 
            resources.ApplyResources(this.lblDateFmt, "lblDateFmt");
            this.lblDateFmt.Name = "lblDateFmt";
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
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
            // DlgConfigurator_RealTimeClock
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.grpRTC);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.HelpButton = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DlgConfigurator_RealTimeClock";
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.DlgConfigurator_DlgConfigurator_RealTimeClock_Load);
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.DlgConfigurator_RealTimeClock_HelpButtonClicked);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.DlgConfigurator_RealTimeClock_HelpRequested);
            this.grpRTC.ResumeLayout(false);
            this.grpRTC.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion

        private System.Windows.Forms.GroupBox grpRTC;
        private System.Windows.Forms.ComboBox cboLocale;
        private System.Windows.Forms.Label lblDateFmt;
        private System.Windows.Forms.ComboBox cboDayLightSavings;
        private System.Windows.Forms.Label lblDaylightSavings;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Label lblFault;
        private System.Windows.Forms.ComboBox cboFaultAction;
        private System.Windows.Forms.Label lblEUTimeZone;
        private System.Windows.Forms.ComboBox cboEUTimeZone;
        private System.Windows.Forms.Button btnHelper;
    }
}
