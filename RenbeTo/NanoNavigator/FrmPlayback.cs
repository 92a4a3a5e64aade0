/*
 * Window that loads a recorded command log into the host's command service. It replays the log one
 * step at a time or up to the last step, listing each command in a tree and showing the next step
 * number. Setup must be called with the main form before the form loads, because loading reads the
 * stored command service. After each action, button states and the step box are recomputed from
 * CurrentPlaybackStep and the PlayBackStrings count. Closing notifies the host, and a separate
 * button deletes playback log files from the preferences folder.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Utilities;

namespace RenbeTo.NanoNavigator
{
    public class FrmPlayback : Form
    {
        private FrmMain _Host;
        private ICommandService _CommandService;

        public FrmPlayback()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Must precede Show: FrmPlayback_Load calls LoadPlaybackTree, which dereferences
        /// _CommandService.
        /// </summary>
        public void Setup(FrmMain host)
        {
            _Host=host;
            _CommandService = _Host.CommandService;
        }

        #region event handlers
        private void FrmPlayback_Load(object sender, EventArgs e)
        {
            // A TreeView raises no Paint event on Windows. Mono draws the tree itself and raises it
            // afterwards, where PlaybackTree_Paint would clear the drawn commands, so it is not hooked.
            LoadPlaybackTree();  
        }

        /// <summary>
        /// Fills the whole tree with its back colour, then draws a light gray box as wide as the
        /// text of each visible, selected top-level node. It draws no node text itself.
        /// </summary>
        private void PlaybackTree_Paint(object sender, PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            using (SolidBrush br = new SolidBrush(treePlayback.BackColor))
            {
                g.FillRectangle(br, treePlayback.ClientRectangle);
            }
            foreach (TreeNode tn in treePlayback.Nodes)
            {
                if (tn.IsVisible)
                {
                    if (tn.IsSelected)
                    {
                        Rectangle nodeBounds = new Rectangle
                        (tn.Bounds.X, tn.Bounds.Y, (int)g.MeasureString
                        (tn.Text, treePlayback.Font).Width,
                        tn.Bounds.Height);
                        g.FillRectangle(Brushes.LightGray, nodeBounds);
                    }
                }
            }
        }

        /// <summary>
        /// Display log of commands read in 
        /// </summary>
        private void LoadPlaybackTree()
        {
            // Rebuilt from scratch each time, so repeated loads do not duplicate nodes.
            treePlayback.Nodes.Clear();

            // The LogInfo node is numbered 0. Each playback string then gets the node count before
            // it is added, so the string at index i is labelled i + 1, matching the step box's
            // CurrentPlaybackStep + 1.
            TreeNode tmpNode = new TreeNode(string.Format("{0}, {1}", treePlayback.Nodes.Count, _CommandService.LogInfo));
            treePlayback.Nodes.Add(tmpNode);
            treePlayback.SelectedNode = tmpNode;
            foreach (string item in _CommandService.PlayBackStrings)
            {
                tmpNode = new TreeNode(string.Format("{0}, {1}", treePlayback.Nodes.Count, item));
                treePlayback.Nodes.Add(tmpNode);
                // Selecting each new node leaves the last one selected.
                treePlayback.SelectedNode = tmpNode;
            }
        }

      


        private void FrmPlayback_FormClosed(object sender, FormClosedEventArgs e)
        {
            _Host.PlaybackFormClosed();
        }

        #region buttons
        private void btnLoad_Click(object sender, EventArgs e)
        {
            string openFileName = string.Empty;
            using (OpenFileDialog openPlayback = new OpenFileDialog())
            {
                openPlayback.InitialDirectory = App.PreferencesPath;
                openPlayback.Title = @"Open nanoNavigator Playback File";
                openPlayback.Filter = "Automation Playback files (*.ACmd)|*.ACmd|All Files (*.*)|*.*";
                openPlayback.DefaultExt = "ACmd";
                openPlayback.FilterIndex = 0;
                openPlayback.Multiselect = false;
                openPlayback.AddExtension = true;
                openPlayback.ShowHelp = false;
                openPlayback.ShowDialog();
                openFileName = openPlayback.FileName;
            }
            // An empty FileName, as when the dialog is cancelled, leaves the loaded log and tree
            // untouched.
            if (openFileName == string.Empty)
                return;

            // Cleared first so the deserialised commands replace, rather than add to, what was
            // loaded.
            _CommandService.Clear();
            _CommandService.DeSerialize(openFileName);
            
            LoadPlaybackTree();
            // Single Step needs any remaining step, while Play to Last needs at least two. E.g.
            // with 5 strings at step 0 both are enabled; at step 4 only Single Step is.
            btnSingleStep.Enabled = (_CommandService.CurrentPlaybackStep < _CommandService.PlayBackStrings.Count);
            btnPlayToLast.Enabled = (_CommandService.CurrentPlaybackStep < _CommandService.PlayBackStrings.Count - 1);
            // display next step to be executed
            txtNextStep.Text = string.Format("{0}", _CommandService.CurrentPlaybackStep + 1);
            txtNextStep.BackColor = Color.PaleGreen;
            // Load can succeed only once, since nothing in this form enables it again.
            btnLoad.Enabled = false;

        }

        /// <summary>
        /// Runs one step, then recomputes the buttons. When no step remains, the box shows -done-
        /// in crimson.
        /// </summary>
        private void btnSingleStep_Click(object sender, EventArgs e)
        {
            _CommandService.PlayBackStep();
            btnSingleStep.Enabled = (_CommandService.CurrentPlaybackStep < _CommandService.PlayBackStrings.Count);
            btnPlayToLast.Enabled = (_CommandService.CurrentPlaybackStep < _CommandService.PlayBackStrings.Count - 1);
            // display next step to be executed
            if (btnSingleStep.Enabled)
                txtNextStep.Text = string.Format("{0}", _CommandService.CurrentPlaybackStep + 1);
            else
            {
                txtNextStep.Text = "-done-";
                txtNextStep.BackColor = Color.Crimson;
            }
        }

        /// <summary>
        /// Steps until CurrentPlaybackStep reaches Count - 1, leaving the last command for Single
        /// Step; with 5 strings it stops at step 4. The loop ends only if PlayBackStep advances
        /// CurrentPlaybackStep.
        /// </summary>
        private void btnPlayBack_Click(object sender, EventArgs e)
        {
            // under most circumstances, we don't want to play to the command just 
            // before the one that throws the exception
            while (_CommandService.CurrentPlaybackStep < _CommandService.PlayBackStrings.Count-1)
            {
                _CommandService.PlayBackStep();
                // display next step to be executed
                txtNextStep.Text = string.Format("{0}", _CommandService.CurrentPlaybackStep + 1);
            }
            btnPlayToLast.Enabled = false;
        }

        private void btnClearLogs_Click(object sender, EventArgs e)
        {
            // Deletes files ending in .acmd, .aback or .playback.nano, compared in lower case. It
            // looks only in the top level of the preferences folder; the tree and the loaded log
            // are left as they are.
            DirectoryInfo di = new DirectoryInfo(App.PreferencesPath);
            FileInfo[] Logs = di.GetFiles();
            foreach (FileInfo fi in Logs)
            {
                string ext = Path.GetExtension(fi.FullName).ToLower();
                if (ext == ".acmd" || ext == ".aback" || fi.FullName.ToLower().EndsWith(".playback.nano"))
                    fi.Delete();
            }
        }
   
    #endregion
    #endregion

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
        /// <summary>
        /// Single Step and Play to Last start disabled and the step box starts at -done-, so
        /// nothing can play until Load succeeds.
        /// </summary>
        private void InitializeComponent()
        {
            this.treePlayback = new System.Windows.Forms.TreeView();
            this.btnPlayToLast = new System.Windows.Forms.Button();
            this.btnSingleStep = new System.Windows.Forms.Button();
            this.btnLoad = new System.Windows.Forms.Button();
            this.lblStep = new System.Windows.Forms.Label();
            this.txtNextStep = new System.Windows.Forms.TextBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.btnClearLogs = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // treePlayback
            // 
            this.treePlayback.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.treePlayback.Location = new System.Drawing.Point(145, 23);
            this.treePlayback.Name = "treePlayback";
            this.treePlayback.Size = new System.Drawing.Size(376, 402);
            this.treePlayback.TabIndex = 9;
            // 
            // btnPlayToLast
            // 
            this.btnPlayToLast.Enabled = false;
            this.btnPlayToLast.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnPlayToLast.Location = new System.Drawing.Point(7, 54);
            this.btnPlayToLast.Name = "btnPlayToLast";
            this.btnPlayToLast.Size = new System.Drawing.Size(100, 34);
            this.btnPlayToLast.TabIndex = 8;
            this.btnPlayToLast.Text = "Play to Last";
            this.btnPlayToLast.UseVisualStyleBackColor = true;
            this.btnPlayToLast.Click += new System.EventHandler(this.btnPlayBack_Click);
            // 
            // btnSingleStep
            // 
            this.btnSingleStep.Enabled = false;
            this.btnSingleStep.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnSingleStep.Location = new System.Drawing.Point(7, 14);
            this.btnSingleStep.Name = "btnSingleStep";
            this.btnSingleStep.Size = new System.Drawing.Size(100, 34);
            this.btnSingleStep.TabIndex = 7;
            this.btnSingleStep.Text = "Single Step";
            this.btnSingleStep.UseVisualStyleBackColor = true;
            this.btnSingleStep.Click += new System.EventHandler(this.btnSingleStep_Click);
            // 
            // btnLoad
            // 
            this.btnLoad.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnLoad.Location = new System.Drawing.Point(12, 26);
            this.btnLoad.Name = "btnLoad";
            this.btnLoad.Size = new System.Drawing.Size(114, 34);
            this.btnLoad.TabIndex = 6;
            this.btnLoad.Text = "Load";
            this.btnLoad.UseVisualStyleBackColor = true;
            this.btnLoad.Click += new System.EventHandler(this.btnLoad_Click);
            // 
            // lblStep
            // 
            this.lblStep.AutoSize = true;
            this.lblStep.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblStep.Location = new System.Drawing.Point(18, 106);
            this.lblStep.Name = "lblStep";
            this.lblStep.Size = new System.Drawing.Size(79, 16);
            this.lblStep.TabIndex = 11;
            this.lblStep.Text = "Next Step #:";
            // 
            // txtNextStep
            // 
            this.txtNextStep.BackColor = System.Drawing.SystemColors.Control;
            this.txtNextStep.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtNextStep.Location = new System.Drawing.Point(21, 129);
            this.txtNextStep.Name = "txtNextStep";
            this.txtNextStep.ReadOnly = true;
            this.txtNextStep.Size = new System.Drawing.Size(76, 26);
            this.txtNextStep.TabIndex = 12;
            this.txtNextStep.Text = "-done-";
            this.txtNextStep.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.lblStep);
            this.groupBox1.Controls.Add(this.txtNextStep);
            this.groupBox1.Controls.Add(this.btnPlayToLast);
            this.groupBox1.Controls.Add(this.btnSingleStep);
            this.groupBox1.Location = new System.Drawing.Point(12, 91);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(114, 180);
            this.groupBox1.TabIndex = 13;
            this.groupBox1.TabStop = false;
            // 
            // btnClearLogs
            // 
            this.btnClearLogs.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnClearLogs.Location = new System.Drawing.Point(12, 391);
            this.btnClearLogs.Name = "btnClearLogs";
            this.btnClearLogs.Size = new System.Drawing.Size(114, 34);
            this.btnClearLogs.TabIndex = 13;
            this.btnClearLogs.Text = "Clear All Logs";
            this.btnClearLogs.UseVisualStyleBackColor = true;
            this.btnClearLogs.Click += new System.EventHandler(this.btnClearLogs_Click);
            // 
            // FrmPlayback
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(533, 437);
            this.Controls.Add(this.btnClearLogs);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.treePlayback);
            this.Controls.Add(this.btnLoad);
            this.Name = "FrmPlayback";
            this.Text = "FrmPlayback";
            this.Load += new System.EventHandler(this.FrmPlayback_Load);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FrmPlayback_FormClosed);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        private System.Windows.Forms.TreeView treePlayback;
        private System.Windows.Forms.Button btnPlayToLast;
        private System.Windows.Forms.Button btnSingleStep;
        private System.Windows.Forms.Button btnLoad;
        private System.Windows.Forms.Label lblStep;
        private System.Windows.Forms.TextBox txtNextStep;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button btnClearLogs;
        #endregion
    }
}
