/*
 * Startup choice dialog: it shows a set of buttons and records which startup action the user
 * picked. When opening a project, it also records the project file path. It exposes these through
 * Action and ProjectToOpen, then closes. Setup must run before the dialog is shown. Setup builds
 * the open-last button's context menu from the supplied MRU items and looks up a stored last
 * directory and project in the user preferences. A single space in _LastProjectLine2 marks that
 * there is no valid last project. Both the open-last click handler and the button's custom
 * painting test that marker.
 */
namespace RenbeTo.NanoNavigator
{
    using Resources;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using Utilities;

    internal sealed class DlgStartup : Form
    {
        private FrmMain _MainForm;
        /// <summary>
        /// Second text line painted on the open-last button. It holds the delimited project name,
        /// or a single space when no existing last project was found. That single space is the
        /// "none" marker compared in btnOpenLast_Click and btnOpenLast_Paint.
        /// </summary>
        private string _LastProjectLine2;

        public DlgStartup()
        {
            // Required for Windows Form Designer support
            InitializeComponent();
        }

        /// <summary>
        /// Sets _LastProjectLine2 and _ProjectToOpen, and resets _Action to None, so it must be
        /// called before showing. mruList must not be null, because its Count is read directly.
        /// </summary>
        public void Setup(FrmMain MainForm, System.Collections.Generic.List<ToolStripMenuItem> mruList)
        {
            _MainForm = MainForm;

            // create a menu from the supplied MRU items
            ContextMenuStrip smru = new ContextMenuStrip();
            // With no MRU items the whole context menu is disabled.
            smru.Enabled = (mruList.Count > 0);
            ToolStripMenuItem mi;
            // populate the most recent project list
            foreach (ToolStripMenuItem item in mruList)
            {
                // Only the text of each MRU item is copied. mnuOpenMRUItem_Click later uses that
                // text directly as the path to open.
                mi = new ToolStripMenuItem(item.Text);
                mi.Click += new EventHandler(mnuOpenMRUItem_Click);
                smru.Items.Add(mi);
            }
            btnOpenLast.ContextMenuStrip = smru;

            // determine if there is a valid last proejct to open
            App.PrefMgr[PrefType.User].Prefix = "User";
            string path = App.PrefMgr[PrefType.User].Item("LastDirectory"); // As that is where we will look for a last project
            string pjt = App.PrefMgr[PrefType.User].Item("LastProject");
            // The path is plain concatenation of directory, name, "." and extension, so
            // LastDirectory must end with a separator; e.g. C:\p\ and demo give
            // C:\p\demo.<extension>. A stored project whose file is missing is treated the same as
            // no stored project.
            if (!System.IO.File.Exists(path + pjt + "." + App.ProjectFileExtention))
                pjt = "None";
            if (pjt == "None")
            {
                // A single space, not an empty string, serves as the "no last project" marker.
                _LastProjectLine2 = " ";
                _ProjectToOpen = string.Empty;
            }
            else
            {
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                sb.Append(Nano_Resources.DlgStartup_LastProjectDelimiterOpen);
                sb.Append(pjt); // like, [c:\test\myproject.checs]
                sb.Append(Nano_Resources.DlgStartup_LastProjectDelimiterClose);
                // The resource delimiters wrap only the project name, not the directory.
                _LastProjectLine2 = sb.ToString();
                // Same full path that the File.Exists check above tested.
                _ProjectToOpen = path + pjt + "." + App.ProjectFileExtention;
            }
            // Stays None if the dialog is closed without any handler choosing an action.
            _Action = StartupActions.None;
        }

        private void DlgStartup_Load(object sender, EventArgs e)
        {
        }

        #region Button handlers
        private void btnConnect_Click(object sender, EventArgs e)
        {
            _Action = StartupActions.ConnectToNano;
            Close();
        }

        private void btnCreateNew_Click(object sender, EventArgs e)
        {
            _Action = StartupActions.CreateProject;
            Close();
        }

        private void btnOpenLast_Click(object sender, EventArgs e)
        {
            // With no valid last project the click does nothing and the dialog stays open.
            if (_LastProjectLine2 == " ")
                return;
            _Action = StartupActions.OpenLastProject;
            Close();
        }

        private void btnOpenExisting_Click(object sender, EventArgs e)
        {
            _Action = StartupActions.OpenExistingProject;
            Close();
        }

        private void btnExit_Click(object sender, EventArgs e)
        {
            _Action = StartupActions.ExitApplication;
            Close();
        }

        private void mnuOpenMRUItem_Click(object sender, EventArgs e)
        {
            // Replaces the path found in Setup with the menu item's text. It reuses
            // OpenLastProject, so Action alone does not tell an MRU pick from the last project.
            ToolStripMenuItem si = (ToolStripMenuItem)sender;
            _ProjectToOpen = si.Text;
            _Action = StartupActions.OpenLastProject;
            Close();
        }
        #endregion

        private string _ProjectToOpen = string.Empty;
        public string ProjectToOpen
        {
            get { return _ProjectToOpen; }
        }

        private StartupActions _Action;
        internal StartupActions Action { get { return _Action; } }

        /// <summary>
        /// Draws two lines centred on the split button: the resource caption, then
        /// _LastProjectLine2. Both are drawn in bold, gray when there is no last project and black
        /// otherwise. Sizes are measured with the form's regular font.
        /// </summary>
        private void btnOpenLast_Paint(object sender, PaintEventArgs e)
        {
            using (Font boldFont = new Font(this.Font, FontStyle.Bold)) 
            {
                SizeF line1TextSize = e.Graphics.MeasureString(Nano_Resources.DlgStartup_LastProject, this.Font);
                SizeF line2TextSize = e.Graphics.MeasureString(_LastProjectLine2, this.Font);

                float x, h, y;
                PointF psLine1, psLine2;

                x = (btnOpenLast.ClientRectangle.Width - line1TextSize.Width) / 2;

                // Height is both lines plus a gap of 10% of line one. E.g. two 13-pixel lines give
                // h = 13 + 13 + 1.3 = 27.3, and on a 60-pixel button y = (60 - 27.3) / 2 = 16.35.
                h = line1TextSize.Height + line2TextSize.Height + Convert.ToSingle((line1TextSize.Height * 0.1));
                y = (btnOpenLast.ClientRectangle.Height - h) / 2;
                psLine1 = new PointF(x, y);

                x = (btnOpenLast.ClientRectangle.Width - line2TextSize.Width) / 2;

                // Line two starts below line one plus the same 10% gap, and is centred on its own
                // width.
                psLine2 = new PointF(x, y + line1TextSize.Height + Convert.ToSingle((line1TextSize.Height * 0.1)));

                if (_LastProjectLine2 == " ")
                {
                    e.Graphics.DrawString(Nano_Resources.DlgStartup_LastProject, boldFont, System.Drawing.Brushes.Gray, psLine1);
                    e.Graphics.DrawString(_LastProjectLine2, boldFont, System.Drawing.Brushes.Gray, psLine2);
                }
                else
                {
                    e.Graphics.DrawString(Nano_Resources.DlgStartup_LastProject, boldFont, System.Drawing.Brushes.Black, psLine1);
                    e.Graphics.DrawString(_LastProjectLine2, boldFont, System.Drawing.Brushes.Black, psLine2);
                }
            } // end using (Font boldFont = new Font(this.Font, FontStyle.Bold)) 
        }

        /// <summary>
        /// Title-bar help button. It opens the same topic as F1 below.
        /// </summary>
        private void DlgStartup_HelpButtonClicked(object sender, CancelEventArgs e)
        {
            Help.ShowHelp(this, Utilities.ProductHelp.HelpFile, HelpNavigator.TopicId, Utilities.ProductHelp.Keywords[HelpID.Dialog_StartUp]);
        }

        private void DlgStartup_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            Help.ShowHelp(this, Utilities.ProductHelp.HelpFile, HelpNavigator.TopicId, Utilities.ProductHelp.Keywords[HelpID.Dialog_StartUp]);
        }

        private void DlgStartup_KeyDown(object sender, KeyEventArgs e)
        {
            // Only Ctrl+Alt+F11 without Shift selects Playback. KeyPreview is set in
            // InitializeComponent, so the form sees the key even while a button has focus.
            if (e.Control && e.Alt && !e.Shift && e.KeyCode == Keys.F11)
            {
                _Action = StartupActions.Playback;
                Close();
            }
        }

        #region region for Windows Form Designer-generated code and Dispose method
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
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DlgStartup));
            this.btnGrp = new System.Windows.Forms.GroupBox();
            this.btnExit = new System.Windows.Forms.Button();
            this.btnOpenExisting = new System.Windows.Forms.Button();
            this.btnCreateNew = new System.Windows.Forms.Button();
            this.btnConnect = new System.Windows.Forms.Button();
            this.btnOpenLast = new SplitButton();
            this.btnGrp.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnGrp
            // 
            this.btnGrp.Controls.Add(this.btnExit);
            this.btnGrp.Controls.Add(this.btnOpenExisting);
            this.btnGrp.Controls.Add(this.btnCreateNew);
            this.btnGrp.Controls.Add(this.btnConnect);
            this.btnGrp.Controls.Add(this.btnOpenLast);
            resources.ApplyResources(this.btnGrp, "btnGrp");
            this.btnGrp.Name = "btnGrp";
            this.btnGrp.TabStop = false;
            // 
            // btnExit
            // 
            resources.ApplyResources(this.btnExit, "btnExit");
            this.btnExit.Name = "btnExit";
            this.btnExit.UseVisualStyleBackColor = true;
            this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
            // 
            // btnOpenExisting
            // 
            resources.ApplyResources(this.btnOpenExisting, "btnOpenExisting");
            this.btnOpenExisting.Name = "btnOpenExisting";
            this.btnOpenExisting.UseVisualStyleBackColor = true;
            this.btnOpenExisting.Click += new System.EventHandler(this.btnOpenExisting_Click);
            // 
            // btnCreateNew
            // 
            resources.ApplyResources(this.btnCreateNew, "btnCreateNew");
            this.btnCreateNew.Name = "btnCreateNew";
            this.btnCreateNew.UseVisualStyleBackColor = true;
            this.btnCreateNew.Click += new System.EventHandler(this.btnCreateNew_Click);
            // 
            // btnConnect
            // 
            resources.ApplyResources(this.btnConnect, "btnConnect");
            this.btnConnect.Name = "btnConnect";
            this.btnConnect.UseVisualStyleBackColor = true;
            this.btnConnect.Click += new System.EventHandler(this.btnConnect_Click);
            // 
            // btnOpenLast
            // 
            resources.ApplyResources(this.btnOpenLast, "btnOpenLast");
            this.btnOpenLast.Name = "btnOpenLast";
            this.btnOpenLast.SplitHeight = 1;
            this.btnOpenLast.SplitWidth = 1;
            this.btnOpenLast.UseVisualStyleBackColor = true;
            this.btnOpenLast.Paint += new System.Windows.Forms.PaintEventHandler(this.btnOpenLast_Paint);
            this.btnOpenLast.ButtonClick += new System.EventHandler(this.btnOpenLast_Click);
            // 
            // DlgStartup
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnGrp);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.HelpButton = true;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DlgStartup";
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.DlgStartup_Load);
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.DlgStartup_HelpButtonClicked);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.DlgStartup_HelpRequested);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.DlgStartup_KeyDown);
            this.btnGrp.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        private System.Windows.Forms.GroupBox btnGrp;
        private System.Windows.Forms.Button btnOpenExisting;
        private System.Windows.Forms.Button btnCreateNew;
        private System.Windows.Forms.Button btnConnect;
        private System.Windows.Forms.Button btnExit;
        /// <summary>
        /// A SplitButton so the MRU menu can hang off it. Its ButtonClick, not Click, is wired to
        /// btnOpenLast_Click.
        /// </summary>
        private SplitButton btnOpenLast;
        #endregion
    }
}
