#region Directives
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Utilities;
using Resc = NanoProject.UI.Resources.Resources;
using NanoBaseComm;
using NanoProject.Blocks;
#endregion

namespace NanoProject.UI
{
	internal sealed class DlgFlowChartExplorer : Form
	{

		#region components

		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Button btnDown;
		private System.Windows.Forms.Button btnUp;
		private NanoProject.UI.CustomControls.FlowChartTreeView FlowChartTree;
		private System.Windows.Forms.Button btnExit;
		private System.Windows.Forms.Button btnDelete;
		private System.Windows.Forms.Button btnRename;
		private System.Windows.Forms.Button btnOpen;
		private System.Windows.Forms.Button btnCopy;
		private System.Windows.Forms.Button btnImport;
		private System.Windows.Forms.ContextMenuStrip contextFlowLadder;
		private System.Windows.Forms.ToolStripMenuItem newFlowChartToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem newLadderChartToolStripMenuItem;
		private System.Windows.Forms.Panel panelSeparator;
		private System.Windows.Forms.Button btnNewFlowChart;
		private System.Windows.Forms.Button btnNewLadderChart;
		private System.Windows.Forms.ImageList imageList;

		#endregion

		#region components
		private void InitializeComponent()
		{
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources =
        new System.ComponentModel.ComponentResourceManager(typeof(DlgFlowChartExplorer));
      this.btnUp = new System.Windows.Forms.Button();
      this.btnDown = new System.Windows.Forms.Button();
      this.btnImport = new System.Windows.Forms.Button();
      this.contextFlowLadder = new System.Windows.Forms.ContextMenuStrip(this.components);
      this.newFlowChartToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.newLadderChartToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.btnCopy = new System.Windows.Forms.Button();
      this.btnOpen = new System.Windows.Forms.Button();
      this.btnDelete = new System.Windows.Forms.Button();
      this.btnRename = new System.Windows.Forms.Button();
      this.btnExit = new System.Windows.Forms.Button();
      this.panelSeparator = new System.Windows.Forms.Panel();
      this.btnNewFlowChart = new System.Windows.Forms.Button();
      this.btnNewLadderChart = new System.Windows.Forms.Button();
      this.imageList = new System.Windows.Forms.ImageList(this.components);
      this.FlowChartTree = new NanoProject.UI.CustomControls.FlowChartTreeView();
      this.contextFlowLadder.SuspendLayout();
      this.SuspendLayout();
      // 
      // btnUp
      // 
      resources.ApplyResources(this.btnUp, "btnUp");
      this.btnUp.Name = "btnUp";
      this.btnUp.UseVisualStyleBackColor = true;
      this.btnUp.Click += new System.EventHandler(this.btnUp_Click);
      // 
      // btnDown
      // 
      resources.ApplyResources(this.btnDown, "btnDown");
      this.btnDown.Name = "btnDown";
      this.btnDown.UseVisualStyleBackColor = true;
      this.btnDown.Click += new System.EventHandler(this.btnDown_Click);
      // 
      // btnImport
      // 
      resources.ApplyResources(this.btnImport, "btnImport");
      this.btnImport.Name = "btnImport";
      this.btnImport.UseVisualStyleBackColor = true;
      this.btnImport.Click += new System.EventHandler(this.btnImport_Click);
      // 
      // contextFlowLadder
      // 
      this.contextFlowLadder.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newFlowChartToolStripMenuItem,
            this.newLadderChartToolStripMenuItem});
      this.contextFlowLadder.Name = "contextFlowLadder";
      resources.ApplyResources(this.contextFlowLadder, "contextFlowLadder");
      // 
      // newFlowChartToolStripMenuItem
      // 
      this.newFlowChartToolStripMenuItem.Name = "newFlowChartToolStripMenuItem";
      resources.ApplyResources(this.newFlowChartToolStripMenuItem, "newFlowChartToolStripMenuItem");
      this.newFlowChartToolStripMenuItem.Click += new System.EventHandler(this.mnuNewFlowchart_Click);
      // 
      // newLadderChartToolStripMenuItem
      // 
      this.newLadderChartToolStripMenuItem.Name = "newLadderChartToolStripMenuItem";
      resources.ApplyResources(this.newLadderChartToolStripMenuItem, "newLadderChartToolStripMenuItem");
      this.newLadderChartToolStripMenuItem.Click += new System.EventHandler(this.mnuNewLadderChart_Click);
      // 
      // btnCopy
      // 
      resources.ApplyResources(this.btnCopy, "btnCopy");
      this.btnCopy.Name = "btnCopy";
      this.btnCopy.UseVisualStyleBackColor = true;
      this.btnCopy.Click += new System.EventHandler(this.btnCopy_Click);
      // 
      // btnOpen
      // 
      resources.ApplyResources(this.btnOpen, "btnOpen");
      this.btnOpen.Name = "btnOpen";
      this.btnOpen.UseVisualStyleBackColor = true;
      this.btnOpen.Click += new System.EventHandler(this.btnOpen_Click);
      // 
      // btnDelete
      // 
      resources.ApplyResources(this.btnDelete, "btnDelete");
      this.btnDelete.Name = "btnDelete";
      this.btnDelete.UseVisualStyleBackColor = true;
      this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
      // 
      // btnRename
      // 
      resources.ApplyResources(this.btnRename, "btnRename");
      this.btnRename.Name = "btnRename";
      this.btnRename.UseVisualStyleBackColor = true;
      this.btnRename.Click += new System.EventHandler(this.btnRename_Click);
      // 
      // btnExit
      // 
      resources.ApplyResources(this.btnExit, "btnExit");
      this.btnExit.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.btnExit.Name = "btnExit";
      this.btnExit.UseVisualStyleBackColor = true;
      this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
      // 
      // panelSeparator
      // 
      resources.ApplyResources(this.panelSeparator, "panelSeparator");
      this.panelSeparator.BackColor = System.Drawing.SystemColors.InactiveBorder;
      this.panelSeparator.Name = "panelSeparator";
      // 
      // btnNewFlowChart
      // 
      resources.ApplyResources(this.btnNewFlowChart, "btnNewFlowChart");
      this.btnNewFlowChart.Name = "btnNewFlowChart";
      this.btnNewFlowChart.UseVisualStyleBackColor = true;
      this.btnNewFlowChart.Click += new System.EventHandler(this.btnNew_Click);
      // 
      // btnNewLadderChart
      // 
      resources.ApplyResources(this.btnNewLadderChart, "btnNewLadderChart");
      this.btnNewLadderChart.Name = "btnNewLadderChart";
      this.btnNewLadderChart.UseVisualStyleBackColor = true;
      this.btnNewLadderChart.Click += new System.EventHandler(this.btnNew_Click);
      // 
      // imageList
      // 
      this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
      this.imageList.TransparentColor = System.Drawing.Color.Transparent;
      this.imageList.Images.SetKeyName(0, "FCE");
      this.imageList.Images.SetKeyName(1, "LDE");
      // 
      // FlowChartTree
      // 
      resources.ApplyResources(this.FlowChartTree, "FlowChartTree");
      this.FlowChartTree.HideSelection = false;
      this.FlowChartTree.ImageList = this.imageList;
      this.FlowChartTree.ItemHeight = 19;
      this.FlowChartTree.Name = "FlowChartTree";
      this.FlowChartTree.ShowLines = false;
      this.FlowChartTree.ShowPlusMinus = false;
      this.FlowChartTree.ShowRootLines = false;
      this.FlowChartTree.NodeMouseDoubleClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.FlowChartTree_NodeMouseDoubleClick);
      this.FlowChartTree.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.FlowChartTree_AfterSelect);
      this.FlowChartTree.MouseDown += new System.Windows.Forms.MouseEventHandler(this.FlowChartTree_MouseDown);
      this.FlowChartTree.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FlowChartTree_KeyDown);
      // 
      // DlgFlowChartExplorer
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.btnExit;
      this.Controls.Add(this.btnUp);
      this.Controls.Add(this.panelSeparator);
      this.Controls.Add(this.btnDown);
      this.Controls.Add(this.btnRename);
      this.Controls.Add(this.FlowChartTree);
      this.Controls.Add(this.btnNewFlowChart);
      this.Controls.Add(this.btnImport);
      this.Controls.Add(this.btnCopy);
      this.Controls.Add(this.btnOpen);
      this.Controls.Add(this.btnDelete);
      this.Controls.Add(this.btnExit);
      this.Controls.Add(this.btnNewLadderChart);
      this.HelpButton = true;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "DlgFlowChartManager";
      this.ShowInTaskbar = false;
      this.Load += new System.EventHandler(this.DlgFlowChartManager_Load);
      this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.DlgFlowChartManager_HelpButtonClicked);
      this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.DlgFlowChartManager_FormClosing);
      this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.DlgFlowChartManager_HelpRequested);
      this.contextFlowLadder.ResumeLayout(false);
      this.ResumeLayout(false);

		}
		#endregion

    // dispose of gdi objects when app is being torn down
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }


		#region Fields (instance)
    private IProjectService _ProjectService;

		private bool _ShuttingDown;

		#endregion

		#region Properties -- Instance
		public string ChartToOpen
		{
			get { return _ChartToOpen; }
		}

    public ChartTypes LastNewChartType
    {
      get { return _LastNewChartType; }
    }
		#endregion

		#region Construction and Destruction
		public DlgFlowChartExplorer(IProjectService projectService)
		{
      if (projectService == null)
      {
        throw new ArgumentNullException("ProjectService dependency");
      }
      _ProjectService = projectService;
			InitializeComponent();
			FlowChartTree.HideSelection = false;
			_ShuttingDown = false;
			_ChartToOpen = string.Empty;
    }
		#endregion

    #region Private delcarations

    // used to sort flowcharts by Execution order without changing the actual flowchart
    private struct FlowChartSequence
    {
      public int Sequence;
      public FlowChart Chart;

      public FlowChartSequence(int sequence, FlowChart chart)
      {
        this.Sequence = sequence;
        this.Chart = chart;
      }
    }


    internal sealed class FlowChartNode : TreeNode
    {
      FlowChart _FlowChart;
      string _NodeName = null;
      NanoFlowchartModes _Mode;
      string _CurrentBlock;

      public FlowChartNode(FlowChart Flowchart)
      {
        _FlowChart = Flowchart;
        _NodeName = String.Format(NanoProject.UI.Resources.Resources.FlowChartExplorer_TreeNode,
                                           _FlowChart.ExecutionOrder + 1, _FlowChart.Name);
        this.Text = _NodeName;
      }

      public FlowChart FlowChart
      {
        get { return _FlowChart; }
      }
      public String NodeName
      {
        get { return _NodeName; }
      }

      public NanoFlowchartModes Mode
      {
        get { return _Mode; }
        set { _Mode = value; }
      }

      public string CurrentBlock
      {
        get { return _CurrentBlock; }
        set { _CurrentBlock = value; }
      }
    }

    #endregion

    private IProject _Project;
    private Control _Parent;
    private IHost _Host;
    private INanoComm _NanoLC;
    private DebugStoppedInChartExplorer _DebugStoppedCallback;
    private ContextMenuStrip _TreeContextMenu;
    private Timer _DebugTimer;                    // for refreshing runningCC status
    private String[] _ColumnNames;          // column headings for runnningCC grid.
    private System.Drawing.SolidBrush _BackGroundBrush;
    private System.Drawing.Font _EnabledFont;
    private System.Drawing.Font _DisabledFont;
    private System.Drawing.Font _WaitingFont;
    private float _ColWidthFCName;
    private float _ColWidthMode;
    private string _ChartToOpen;
    private ChartTypes _LastNewChartType;

    public void Setup(IHost host, IProject project, INanoComm nanoLC, DebugStoppedInChartExplorer debugStoppedCallback)
    {
      _Host = host;
      _Parent = host.DialogOwner;
      _Project = project;
      _NanoLC = nanoLC;
      _DebugStoppedCallback = debugStoppedCallback;
    }

    private void DlgFlowChartManager_Load(object sender, EventArgs e)
    {
      App.PrefMgr[PrefType.Project].Prefix = "Nano.FlowChartExplorer";
      FlowChartTree.BackColor = App.PrefMgr[PrefType.Project].GetColor("BackColor");
      FlowChartTree.ForeColor = App.PrefMgr[PrefType.Project].GetColor("TreeFontColor");
      FlowChartTree.Font = App.PrefMgr[PrefType.Project].Font("TreeFont");

      RefreshFlowChartTree();
      
      if (!_Host.IsMonitoring)
      {
        if (FlowChartTree.Nodes.Count > 0)
        {
          FlowChartTree.SelectedNode = FlowChartTree.Nodes[0];
        }

        _TreeContextMenu = new ContextMenuStrip();
        int m = 0;
        _TreeContextMenu.Items.Add(NanoProject.UI.Resources.Resources.FlowChartExplorer_ContextMenu_Rename);
        _TreeContextMenu.Items[m++].Click += new EventHandler(Rename_Click);
        _TreeContextMenu.Items.Add(NanoProject.UI.Resources.Resources.FlowChartExplorer_ContextMenu_Delete);
        _TreeContextMenu.Items[m++].Click += new EventHandler(Delete_Click);
        _TreeContextMenu.Items.Add(NanoProject.UI.Resources.Resources.FlowChartExplorer_ContextMenu_Copy);
        _TreeContextMenu.Items[m++].Click += new EventHandler(Copy_Click);
      }
      else
      {
        if (FlowChartTree.Nodes.Count > 0)
        {
          FlowChartTree.SelectedNode = FlowChartTree.Nodes[0];
        }

        FlowChartTree.Paint += new PaintEventHandler(FlowChartTree_Paint); 
        _ColumnNames = new String[] {ColumnNames.Items[0].ToString(),
                                    ColumnNames.Items[1].ToString(),
                                    ColumnNames.Items[2].ToString(),
                                    ColumnNames.Items[3].ToString(),
                                    ColumnNames.Items[4].ToString()};
        _DebugTimer = new Timer();
        _DebugTimer.Interval = 500;
        _DebugTimer.Tick += new EventHandler(DebugRefreshTimer_Tick);
        _DebugTimer.Enabled = true;

        // Necessary for all measurements/painting on this control
        _BackGroundBrush = new System.Drawing.SolidBrush(FlowChartTree.BackColor);
        _EnabledFont = new System.Drawing.Font(FlowChartTree.Font, FontStyle.Bold);
        _DisabledFont = new System.Drawing.Font(FlowChartTree.Font, FontStyle.Regular);
        _WaitingFont = new System.Drawing.Font(FlowChartTree.Font, FontStyle.Italic);

        using (Graphics g = Graphics.FromHwnd(FlowChartTree.Handle))
        {
          _ColWidthFCName = 0;
          foreach (FlowChartNode n in FlowChartTree.Nodes)
          {
            _ColWidthFCName = Math.Max(_ColWidthFCName, g.MeasureString(n.Text, _EnabledFont).Width);
          }
        }

        using (Graphics g = Graphics.FromHwnd(FlowChartTree.Handle))
        {
          _ColWidthMode = g.MeasureString(ModeName(NanoFlowchartModes.Enabled), _EnabledFont).Width;
          _ColWidthMode = Math.Max(_ColWidthMode, g.MeasureString(ModeName(NanoFlowchartModes.Disabled), _DisabledFont).Width);
          _ColWidthMode = Math.Max(_ColWidthMode, g.MeasureString(ModeName(NanoFlowchartModes.Waiting), _WaitingFont).Width);
          _ColWidthMode = _ColWidthMode + g.MeasureString("W", FlowChartTree.Font).Width;
        }
      }
    
      FlowChartTree.Focus();
    }

    void DlgFlowChartManager_FormClosing(object sender, FormClosingEventArgs e)
    {
      if (_Host.IsMonitoring && _NanoLC.Connected)
      {
        _ShuttingDown = true;

        if (_DebugTimer != null)
        {
          _DebugTimer.Enabled = false;
          _DebugTimer.Tick -= new EventHandler(DebugRefreshTimer_Tick);
          _DebugTimer.Dispose();
        }

        if (_BackGroundBrush != null)
          _BackGroundBrush.Dispose();

        if (_EnabledFont != null)
          _EnabledFont.Dispose();

        if (_DisabledFont != null)
          _DisabledFont.Dispose();

        if (_WaitingFont != null)
          _WaitingFont.Dispose();
      }
    }

    // Refresh Flowchart status during debug
    private void DebugRefreshTimer_Tick(object sender, EventArgs e)
    {
      if (_ShuttingDown)
        return;

      if (_NanoLC.Connected)
      {
        this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
        if (!_NanoLC.QueryFlowchartStatus())
        {
          if (_DebugStoppedCallback != null)
            _DebugStoppedCallback();

          this.Cursor = System.Windows.Forms.Cursors.Default;
          
          return;
        }

        using (Graphics g = Graphics.FromHwnd(FlowChartTree.Handle))
        {
          int count = FlowChartTree.Nodes.Count;
          for (int i = 0; i < count; i++)
          {
            FlowChartNode node = (FlowChartNode)FlowChartTree.Nodes[i];
            node.Mode = _NanoLC.NanoFlowchartStatus[i].Mode;

            BlockBase debugBlock = node.FlowChart.BlockReferenceForAddress(_NanoLC.NanoFlowchartStatus[i].Row,
                                                                       _NanoLC.NanoFlowchartStatus[i].Col);
            if (debugBlock == null)
            {
              node.CurrentBlock = string.Format(Resc.FlowChart_Explorer_InvalidDebugBlock);
            }
            else
            {
              if (node.Mode == NanoFlowchartModes.Disabled)
                node.CurrentBlock = Resc.FlowChart_Explorer_DisabledFlowchart;
              else
                node.CurrentBlock = String.Format(Resc.FlowChart_Explorer_DebugBlockFormat,
                                                                          _ColumnNames[_NanoLC.NanoFlowchartStatus[i].Col],
                                                                         (_NanoLC.NanoFlowchartStatus[i].Row + Limits.FirstRow),
                                                                          debugBlock.BlockName);
            }
            
          }
        }

        FlowChartTree.Invalidate();
        this.Cursor = System.Windows.Forms.Cursors.Default;
      }
    }


    private string ModeName(NanoFlowchartModes Mode)
    {
      switch (Mode)
      {
        case NanoFlowchartModes.Enabled:
          return Resc.FlowChart_Explorer_ModeEnabled;
        case NanoFlowchartModes.Disabled:
          return Resc.FlowChart_Explorer_ModeDisabled;
        case NanoFlowchartModes.Waiting:
          return Resc.FlowChart_Explorer_ModeWaiting;
        default:
          throw new Exception("DlgFlowChartManager.ModeName Undefined Flowchart mode passed.");          
      }
    }


    #region Event Handlers:  Flow Chart contextual menu
    private void FlowChartTree_AfterSelect(object sender, TreeViewEventArgs e)
    {
      if (_Host.IsMonitoring && _NanoLC.Connected)
      {
        return ;
      }
      
      // Can't modify flowchart order while running project
      if (FlowChartTree.Nodes.Count < 2)
      {
        btnUp.Enabled = _Host.IsOnline ? false : false;
        btnDown.Enabled = _Host.IsOnline ? false : false;
        return;
      }

      if (((FlowChartNode)e.Node).FlowChart.ExecutionOrder == 0)
      {
        btnUp.Enabled = _Host.IsOnline ? false : false;
        btnDown.Enabled = _Host.IsOnline ? false : true;
      }
      else if (((FlowChartNode)e.Node).FlowChart.ExecutionOrder == FlowChartTree.Nodes.Count - 1)
      {
        btnUp.Enabled = _Host.IsOnline ? false : true;
        btnDown.Enabled = _Host.IsOnline ? false : false;
      }
      else
      {
        btnUp.Enabled = _Host.IsOnline ? false : true;
        btnDown.Enabled = _Host.IsOnline ? false : true;
      }
    }

    private void FlowChartTree_MouseDown(object sender, MouseEventArgs e)
    {
      if (e.Button == MouseButtons.Right)
      {
        FlowChartNode n = (FlowChartNode)FlowChartTree.GetNodeAt(new Point(e.X, e.Y));
        FlowChartTree.SelectedNode = n;

        if (n == null)
          return;

        if (!_Host.IsOnline)
        {
          _TreeContextMenu.Show(this.PointToScreen(new Point(n.Bounds.X + n.Bounds.Width, n.Bounds.Y + (n.Bounds.Height * 2))));
        }
      }
    }

    private void FlowChartTree_KeyDown(object sender, KeyEventArgs e)
    {
      if (e.KeyCode == Keys.Delete)
      {
        if (!_Host.IsOnline)
        {
          e.Handled = true;
          Delete_Click(this, new EventArgs());
        }
      }
    }

    private void FlowChartTree_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
    {
      // Double click opens the flowchart and closes dialog
      _ShuttingDown = true;
      _ChartToOpen = ((FlowChartNode)e.Node).FlowChart.Name;
      Close();
    }

    // Customer drawing of FlowChartTree to display columns
    // Format is:  Flowchart Name | Mode | BlockStatus
    private void FlowChartTree_Paint(object sender, PaintEventArgs e)
    {
      if (_ShuttingDown)
        return;

      Graphics g = e.Graphics;
      using (System.Drawing.SolidBrush b = new System.Drawing.SolidBrush(FlowChartTree.BackColor))
      {
        g.FillRectangle(b, FlowChartTree.ClientRectangle);
      }
      foreach (FlowChartNode n in FlowChartTree.Nodes)
      {
        if (n.IsVisible)
        {
          if (n.IsSelected)
          {
            Rectangle r = new Rectangle(n.Bounds.X, n.Bounds.Y, (int)(_ColWidthFCName + _ColWidthMode + g.MeasureString(n.CurrentBlock, FlowChartTree.Font).Width), n.Bounds.Height);
            g.FillRectangle(Brushes.LightGray, r);
          }
          g.DrawString(n.Text, FlowChartTree.Font, Brushes.Black, new PointF(n.Bounds.X, n.Bounds.Y));

          System.Drawing.Font f = null;
          switch (n.Mode)
          {
            case NanoFlowchartModes.Enabled:
              f = _EnabledFont;
              break;
            case NanoFlowchartModes.Disabled:
              f = _DisabledFont;
              break;
            case NanoFlowchartModes.Waiting:
              f = _WaitingFont;
              break;
          }

          g.DrawString(ModeName(n.Mode), f, Brushes.Black, new PointF(n.Bounds.X + _ColWidthFCName, n.Bounds.Y));
          g.DrawString(n.CurrentBlock, FlowChartTree.Font, Brushes.Black, new PointF(n.Bounds.X + _ColWidthFCName + _ColWidthMode, n.Bounds.Y));
        }
      }
    }

    #endregion Event Handlers:  Flow Chart contextual menu

    #region Event handlers:  Tool strip contextual menu
    private void Rename_Click(object sender, EventArgs e)
    {
      FlowChartNode node = (FlowChartNode)FlowChartTree.SelectedNode;
      if (node == null)
      {
        MessageBox.Show(NanoProject.UI.Resources.Resources.FlowChartExplorer_NothingSelectedToRename, NanoProject.UI.Resources.Resources.MsgBox_FlowchartExplorer, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        return;
      }

      string oldName = node.FlowChart.Name;
      
      using (DlgFlowChartRename frmFcRename = new DlgFlowChartRename())
      {        
        frmFcRename.SetupShowCancel(_Parent, _Project, oldName, true);
        frmFcRename.Location = this.PointToScreen(new Point(node.Bounds.X + node.Bounds.Width, node.Bounds.Y));
        frmFcRename.ShowDialog(_Parent);

        if (frmFcRename.Result == DialogResult.OK)
        {
          _Project.RenameFlowChart(node.FlowChart, frmFcRename.FlowChartName, true);
          node.Text = String.Format(Resc.FlowChartExplorer_TreeNode, (node.FlowChart.ExecutionOrder + 1), node.FlowChart.Name);
          
          // Keep project preference for Last Flowchart Opened in sync.
          App.PrefMgr[PrefType.Project].Prefix = "Nano.Project";
          string s = App.PrefMgr[PrefType.Project].ItemEx("LastFlowChart", "None");
          if (s != "None" && s == oldName)
          {
            App.PrefMgr[PrefType.Project].UpdateDataElement("LastFlowChart", node.FlowChart.Name);
            _Project.Preferences = App.PrefMgr[PrefType.Project].GetPreferencesContent();
          }
        }
      }
    }
    private void Delete_Click(object sender, EventArgs e)
    {
      FlowChartNode node = (FlowChartNode)FlowChartTree.SelectedNode;

      if (node == null)
      {
        MessageBox.Show(NanoProject.UI.Resources.Resources.FlowChartExplorer_NothingSelectedToDelete, NanoProject.UI.Resources.Resources.MsgBox_FlowchartExplorer, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        return;
      }

      if (MessageBox.Show(String.Format(NanoProject.UI.Resources.Resources.FlowChartExplorer_ConfirmDelete, node.FlowChart.Name),
                     NanoProject.UI.Resources.Resources.MsgBox_FlowchartExplorer,
                     MessageBoxButtons.YesNo,
                     MessageBoxIcon.Question) == DialogResult.No)
      {
        return;
      }

      // Locate position in treecontrol
      int index = 0;
      for (; index < FlowChartTree.Nodes.Count; index++)
      {
        if (node == (FlowChartNode)FlowChartTree.Nodes[index])
          break;
      }

      _Project.RemoveFlowChart(node.FlowChart, true);
      List<FlowChartSequence> flowChartsSortedByExecOrder = new List<FlowChartSequence>();
      foreach (FlowChart f in _Project.FlowCharts)
      {
        flowChartsSortedByExecOrder.Add(new FlowChartSequence(f.ExecutionOrder, f));
      }
      flowChartsSortedByExecOrder.Sort(CompareFlowChartsBySequence);

      // Update remaining flowchart nodes
      int i = 0;
      foreach (FlowChartSequence f in flowChartsSortedByExecOrder)
      {
        f.Chart.ExecutionOrder = i;
        i++;
      }

      RefreshFlowChartTree();
      
      // Position in flowchart tree where deleted node was
      if (FlowChartTree.Nodes.Count > 0)
      {
        if (index < FlowChartTree.Nodes.Count)
        {
          FlowChartTree.SelectedNode = FlowChartTree.Nodes[index];
        } 
        else
        {
          FlowChartTree.SelectedNode = FlowChartTree.Nodes[FlowChartTree.Nodes.Count - 1];
        }
      }
      btnOpen.Enabled = FlowChartTree.Nodes.Count > 0;
      btnRename.Enabled = ! _Host.IsOnline && FlowChartTree.Nodes.Count > 0;
      btnDelete.Enabled = !_Host.IsOnline && btnRename.Enabled;
    }

    private void Copy_Click(object sender, EventArgs e)
    {
      FlowChartNode node = (FlowChartNode)FlowChartTree.SelectedNode;

      if (node == null)
      {
        MessageBox.Show(NanoProject.UI.Resources.Resources.FlowChartExplorer_NothingSelectedToCopy, NanoProject.UI.Resources.Resources.MsgBox_FlowchartExplorer, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        return;
      }

      if (_Project.FlowChartCount >= App.Product.MaxNumberFlowcharts)
      {
        string text = String.Format(Resc.Error_FlowChartCountExceeded, App.Product.MaxNumberFlowcharts);
        MessageBox.Show(text, Resc.MsgBox_nanoNavigator, MessageBoxButtons.OK, MessageBoxIcon.Stop);
        return;
      }

      FlowChart fc = _Project.FlowchartRefForID(node.FlowChart.DAL_ID);
      if (_Project.BlockCount + fc.BlockCount >= App.Product.MaxBlocksPerProject)
      {
        string text = String.Format(Resc.Error_ProjectBlockCountExceeded, App.Product.MaxBlocksPerProject);
        MessageBox.Show(text, Resc.MsgBox_nanoNavigator, MessageBoxButtons.OK, MessageBoxIcon.Stop);
        return;
      }

      if (node.FlowChart.ChangesMade)
      {
        // Save flowchart BEFORE copy to ensure most recent flowchart copy is used.
        node.FlowChart.Save(true);
      }

      string defaultName = _Project.GetDefaultChartName(fc.Type);
      using (DlgFlowChartRename frmFcRename = new DlgFlowChartRename())
      {
        frmFcRename.SetupShowCancel(_Parent, _Project, defaultName, false);

        frmFcRename.StartPosition = FormStartPosition.CenterParent;
        frmFcRename.ShowDialog(_Parent);
        defaultName = frmFcRename.Result == DialogResult.Cancel ? null : frmFcRename.FlowChartName;
      }

      if (defaultName != null)
      {
        FlowChart newFc = _Project.AddFlowChart(defaultName, node.FlowChart.Type, false);

        // Preserve Dal_ID for project save
        long id = newFc.DAL_ID;
        newFc.Reload(node.FlowChart.DAL_ID);
        newFc.DAL_ID = id;

        // Need new unique ID for each block
        foreach (BlockBase b in newFc.Blocks)
        {
          b.DAL_ID = 0;
        }

        // Preserve Auto Route preference from original source as opposed to settting to true.
        newFc.AutoRouteOnOpen = node.FlowChart.AutoRouteOnOpen;
        newFc.Save(true);
        newFc.UpdateXRef();
                
        RefreshFlowChartTree();
        FlowChartTree.SelectedNode = FlowChartTree.Nodes[FlowChartTree.Nodes.Count - 1];
      }
    }

    private void btnUp_Click(object sender, EventArgs e)
    {
      FlowChartNode node = (FlowChartNode)FlowChartTree.SelectedNode;

      if (node == null)
      {
        MessageBox.Show(NanoProject.UI.Resources.Resources.FlowChartExplorer_NothingSelectedToChange, NanoProject.UI.Resources.Resources.MsgBox_FlowchartExplorer, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        return;
      }
      
      // Place all the flowcharts into a collection that keeps the flowchart and its execution order together.
      List<FlowChartSequence> flowChartsSortedByExecOrder = new List<FlowChartSequence>();
      foreach (FlowChart f in _Project.FlowCharts)
      {
        flowChartsSortedByExecOrder.Add(new FlowChartSequence(f.ExecutionOrder, f));
      }

      // Sort the collection by execution order.
      flowChartsSortedByExecOrder.Sort(CompareFlowChartsBySequence);

      int index = node.FlowChart.ExecutionOrder;
      flowChartsSortedByExecOrder[index].Chart.ExecutionOrder = flowChartsSortedByExecOrder[index - 1].Chart.ExecutionOrder;
      flowChartsSortedByExecOrder[index - 1].Chart.ExecutionOrder = index;

      RefreshFlowChartTree();

      SelectNode(node);
    }

    private void btnDown_Click(object sender, EventArgs e)
    {
      FlowChartNode node = (FlowChartNode)FlowChartTree.SelectedNode;
      if (node == null)
      {
        MessageBox.Show(NanoProject.UI.Resources.Resources.FlowChartExplorer_NothingSelectedToChange, NanoProject.UI.Resources.Resources.MsgBox_FlowchartExplorer, MessageBoxButtons.OK, MessageBoxIcon.Warning);              
        return;
      }

      // Place all the flowcharts into a collection that keeps the flowchart and its execution order together.
      List<FlowChartSequence> flowChartsSortedByExecOrder = new List<FlowChartSequence>();
      foreach (FlowChart f in _Project.FlowCharts)
      {
        flowChartsSortedByExecOrder.Add(new FlowChartSequence(f.ExecutionOrder, f));
      }

      // Sort the collection by execution order.
      flowChartsSortedByExecOrder.Sort(CompareFlowChartsBySequence);

      int index = node.FlowChart.ExecutionOrder;
      flowChartsSortedByExecOrder[index].Chart.ExecutionOrder = flowChartsSortedByExecOrder[index + 1].Chart.ExecutionOrder;
      flowChartsSortedByExecOrder[index + 1].Chart.ExecutionOrder = index;

      RefreshFlowChartTree();

      SelectNode(node);
    }

    private void btnNew_Click(object sender, EventArgs e)
    {
      if (sender == btnNewFlowChart)
      {
        _LastNewChartType = ChartTypes.Flowchart;
      }
      else if (sender == btnNewLadderChart)
      {
        _LastNewChartType = ChartTypes.LadderChart;
      }

      CreateNewChart(_LastNewChartType);
    }

    private void mnuNewFlowchart_Click(object sender, EventArgs e)
    {
      if (CreateNewChart(ChartTypes.Flowchart))
      {
        _LastNewChartType = ChartTypes.Flowchart;
      }
    }

    private void mnuNewLadderChart_Click(object sender, EventArgs e)
    {
      if (CreateNewChart(ChartTypes.LadderChart))
      {
        _LastNewChartType = ChartTypes.LadderChart;
      }
    }


    private void btnDelete_Click(object sender, EventArgs e)
    {
      Delete_Click(sender, e);
    }

    private void btnRename_Click(object sender, EventArgs e)
    {
      Rename_Click(sender, e);
    }

    private void btnCopy_Click(object sender, EventArgs e)
    {
      Copy_Click(sender, e);
    }

    private void btnImport_Click(object sender, EventArgs e)
    {
      using (DlgFlowChartImport dlg = new DlgFlowChartImport(_ProjectService))
      {
        dlg.Setup(_Parent, _Project);
        dlg.ShowDialog();
      }
      RefreshFlowChartTree();
    }

    private void btnOpen_Click(object sender, EventArgs e)
    {
      _ShuttingDown = true;
      _ChartToOpen = ((FlowChartNode)FlowChartTree.SelectedNode).FlowChart.Name;
      Close();
    }

    private void btnExit_Click(object sender, EventArgs e)
    {
      // Prevent double close caused by paint event that may be occuring on shutdown
      _ShuttingDown = true;
      this.Close();
    }
    #endregion Event handlers:  Tool strip contextual menu

    #region Support routines
    private static int CompareFlowChartsBySequence(FlowChartSequence X, FlowChartSequence Y)
    {
      if (X.Sequence == Y.Sequence)
        return 0;
      if (X.Sequence > Y.Sequence)
        return 1;
      else
        return -1;
    }

    private void RefreshFlowChartTree()
    {
      if (IsDisposed)
        return;

      FlowChartTree.Nodes.Clear();

      FlowChartTree.BeginUpdate();

      SortedList<int, FlowChart> sortedCharts = new SortedList<int, FlowChart>();
      foreach (FlowChart chart in _Project.FlowCharts)
      {
        sortedCharts.Add(chart.ExecutionOrder, chart);
      }

      foreach (KeyValuePair<int, FlowChart> kv in sortedCharts)
      {
        FlowChartNode node = new FlowChartNode(kv.Value);
        if (kv.Value.Type == ChartTypes.LadderChart)
        {
          node.ImageKey = "LDE";
          node.SelectedImageKey = "LDE";
        }
        else
        {
          node.ImageKey = "FCE";
          node.SelectedImageKey = "FCE";
        }
        FlowChartTree.Nodes.Add(node);
      }
      
      FlowChartTree.ExpandAll();
      FlowChartTree.EndUpdate();

      if (FlowChartTree.Nodes.Count > 0)
      {
        FlowChartTree.SelectedNode = FlowChartTree.Nodes[0];
      }

      btnOpen.Enabled = FlowChartTree.Nodes.Count > 0;
      btnDelete.Enabled = ! _Host.IsOnline && FlowChartTree.Nodes.Count > 0;
      btnRename.Enabled = ! _Host.IsOnline && FlowChartTree.Nodes.Count > 0;
      btnCopy.Enabled = ! _Host.IsOnline && FlowChartTree.Nodes.Count > 0;
      btnImport.Enabled = !_Host.IsOnline;
      btnNewFlowChart.Enabled = ! _Host.IsOnline;
      btnNewLadderChart.Enabled = !_Host.IsOnline;
      FlowChartNode selectedNode = (FlowChartNode)FlowChartTree.SelectedNode;
      btnUp.Enabled = !_Host.IsOnline && (FlowChartTree.Nodes.Count > 1 && selectedNode.FlowChart.ExecutionOrder != 0);
      btnDown.Enabled = !_Host.IsOnline && (FlowChartTree.Nodes.Count > 1 && selectedNode.FlowChart.ExecutionOrder != (FlowChartTree.Nodes.Count - 1));
    }
    
    private void SelectNode(FlowChartNode Node)
    {
      foreach (FlowChartNode n in FlowChartTree.Nodes)
      {
        if (n.FlowChart == Node.FlowChart)
        {
          FlowChartTree.SelectedNode = n;
          return;
        }
      }
    }

    private bool CreateNewChart(ChartTypes chartType)
    {
      if (_Project.FlowChartCount >= App.Product.MaxNumberFlowcharts)
      {
        string text = String.Format(Resc.Error_FlowChartCountExceeded, App.Product.MaxNumberFlowcharts);
        MessageBox.Show(text, Resc.MsgBox_nanoNavigator, MessageBoxButtons.OK, MessageBoxIcon.Stop);
        return false;
      }

      string defaultName = _Project.GetDefaultChartName(chartType);
      using (DlgFlowChartRename frmFcRename = new DlgFlowChartRename())
      {
        frmFcRename.SetupShowCancel(_Parent, _Project, defaultName, false);
        frmFcRename.StartPosition = FormStartPosition.CenterParent;
        frmFcRename.ShowDialog(_Parent);
        defaultName = frmFcRename.Result == DialogResult.Cancel ? null : frmFcRename.FlowChartName;
      }

      if (defaultName != null)
      {
        FlowChart tmpFC = _Project.AddFlowChart(defaultName, chartType, true);
        tmpFC.Save(false);
        RefreshFlowChartTree();
        FlowChartTree.SelectedNode = FlowChartTree.Nodes[FlowChartTree.Nodes.Count - 1];
      }
      return true;
    }
    #endregion Support Routines

    #region Event Handlers:  Help

    void DlgFlowChartManager_HelpButtonClicked(object sender, System.ComponentModel.CancelEventArgs e)
    {
      //Could possible be run from the desktop or from nanoflowstudio
      Help.ShowHelp(_Parent, ProductHelp.HelpFile, HelpNavigator.TopicId, ProductHelp.Keywords[HelpID.Dialog_ChartExplorer]);
    }
    void DlgFlowChartManager_HelpRequested(object sender, HelpEventArgs hlpevent)
    {
      //Could possible be run from the desktop or from nanoflowstudio
      Help.ShowHelp(_Parent, ProductHelp.HelpFile, HelpNavigator.TopicId, ProductHelp.Keywords[HelpID.Dialog_ChartExplorer]);
    }
    #endregion
  }
}
