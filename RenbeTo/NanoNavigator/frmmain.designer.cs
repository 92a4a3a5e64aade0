#pragma warning disable 1591

namespace RenbeTo.NanoNavigator
{
    partial class FrmMain
    {
        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support 
        /// </summary>
        void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmMain));
            this.StatusBar = new System.Windows.Forms.StatusStrip();
            this.General = new System.Windows.Forms.ToolStripStatusLabel();
            this.CurrentCell = new System.Windows.Forms.ToolStripStatusLabel();
            this.CapsLockStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.NanoConnectionStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.NanoRunStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.NanoLockStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.NumLockStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.MainMenu = new Utilities.ClickThroughMenuStrip();
            this.mnuFile = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuFileNew = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuFileOpen = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuFileSave = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuFileSaveAs = new System.Windows.Forms.ToolStripMenuItem();
            this.closeProjectToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuFileSep1 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuFileNewFlowChart = new System.Windows.Forms.ToolStripMenuItem();
            this.standardFlowChartToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.relayLadderChartToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuFileOpenFlowChart = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuFileSep2 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuFileProperties = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuFileConnectionSettings = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuFileSep3 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuFilePreferences = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuFileSep5 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuFileMRU = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuFileExit = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuEdit = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuView = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuViewChartExplorer = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator10 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuViewMessages = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuViewDataItems = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuShowMainToolBar = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuAutoHideBlockToolbar = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuController = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuMonitor = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuNanoSep1 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuRun = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuStop = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuNanoSep2 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuDownload = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuDownloadAndGo = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuNanoSep3 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuLockUnlock = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuSetPassword = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuSetDateTime = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuNanoSep4 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuNanoVerifyProgram = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuSimulator = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuNanoSep5 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuNanoMemoryModule = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuMemoryModuleDownload = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuMemoryModuleUpload = new System.Windows.Forms.ToolStripMenuItem();
            this.clearProjectToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuNanoSep6 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuNanoConfiguration = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuWindow = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuWindowCascade = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuWindowArrangeVertical = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuWindowArrangeHorizontal = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuWindowSep1 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuWindowCloseAll = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuHelp = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuHelpSearch = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuHelpIndex = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuHelpContents = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator11 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuHelpCheckForUpdates = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuHelpSep1 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuHelpAbout = new System.Windows.Forms.ToolStripMenuItem();
            this.tsBlocksNano = new Utilities.ClickThroughToolStrip();
            this.tsbtnCompare = new System.Windows.Forms.ToolStripButton();
            this.tsbtnControl = new System.Windows.Forms.ToolStripButton();
            this.tsbtnDecision = new System.Windows.Forms.ToolStripButton();
            this.tsbtnMath = new System.Windows.Forms.ToolStripButton();
            this.tsbtnMessage = new System.Windows.Forms.ToolStripButton();
            this.tsbtnMove = new System.Windows.Forms.ToolStripButton();
            this.tsbtnWait = new System.Windows.Forms.ToolStripButton();
            this.tbSep1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbtnNote = new System.Windows.Forms.ToolStripButton();
            this.tbSep2 = new System.Windows.Forms.ToolStripSeparator();
            this.StatusBarImageList = new System.Windows.Forms.ImageList(this.components);
            this.BlockToolBarImages_Small = new System.Windows.Forms.ImageList(this.components);
            this.BlockToolBarImages_Large = new System.Windows.Forms.ImageList(this.components);
            this.tsMain = new Utilities.ClickThroughToolStrip();
            this.tsbtnSaveProject = new System.Windows.Forms.ToolStripButton();
            this.tsbtnOpenProject = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbtnCut = new System.Windows.Forms.ToolStripButton();
            this.tsbtnCopy = new System.Windows.Forms.ToolStripButton();
            this.tsbtnPaste = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbtnUnDo = new System.Windows.Forms.ToolStripButton();
            this.tsbtnReDo = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator9 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbtnConfigure = new System.Windows.Forms.ToolStripButton();
            this.tsbtnChartExplorer = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbtnDataItemEditor = new System.Windows.Forms.ToolStripButton();
            this.tsbtnMessageEditor = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbtnVerify = new System.Windows.Forms.ToolStripButton();
            this.tsbtnMonitor = new System.Windows.Forms.ToolStripButton();
            this.tsbtnRun = new System.Windows.Forms.ToolStripButton();
            this.tsbtnStop = new System.Windows.Forms.ToolStripButton();
            this.tsbtnDownloadAndGo = new System.Windows.Forms.ToolStripButton();
            this.btnSimulatorSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.tsbtnSimulator = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.tscboZoom = new System.Windows.Forms.ToolStripComboBox();
            this.tsbtnZoomIn = new System.Windows.Forms.ToolStripButton();
            this.tsbtnZoomOut = new System.Windows.Forms.ToolStripButton();
            this.MainToolBarImageListNN = new System.Windows.Forms.ImageList(this.components);
            this.tsLadder = new Utilities.ClickThroughToolStrip();
            this.tsbtnRung = new System.Windows.Forms.ToolStripButton();
            this.tsbtnContactDecision = new System.Windows.Forms.ToolStripButton();
            this.tsbtnContactCompare = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbtnCoilControl = new System.Windows.Forms.ToolStripButton();
            this.tsbtnCoilMath = new System.Windows.Forms.ToolStripButton();
            this.tsbtnCoilMessage = new System.Windows.Forms.ToolStripButton();
            this.tsbtnCoilMove = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbtnContactNoOp = new System.Windows.Forms.ToolStripButton();
            this.tsbtnLDVertBar = new System.Windows.Forms.ToolStripButton();
            this.tsbtnLDViewBlocks = new System.Windows.Forms.ToolStripButton();
            this.ldeButtons32x32 = new System.Windows.Forms.ImageList(this.components);
            this.ldeButtons48x48 = new System.Windows.Forms.ImageList(this.components);
            this.StatusBar.SuspendLayout();
            this.MainMenu.SuspendLayout();
            this.tsBlocksNano.SuspendLayout();
            this.tsMain.SuspendLayout();
            this.tsLadder.SuspendLayout();
            this.SuspendLayout();
            // 
            // StatusBar
            // 
            this.StatusBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.General,
            this.CurrentCell,
            this.CapsLockStatus,
            this.NanoConnectionStatus,
            this.NanoRunStatus,
            this.NanoLockStatus,
            this.NumLockStatus});
            resources.ApplyResources(this.StatusBar, "StatusBar");
            this.StatusBar.Name = "StatusBar";
            this.StatusBar.ShowItemToolTips = true;
            // 
            // General
            // 
            this.General.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.All;
            this.General.BorderStyle = System.Windows.Forms.Border3DStyle.RaisedOuter;
            this.General.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.General.Name = "General";
            resources.ApplyResources(this.General, "General");
            this.General.Spring = true;
            // 
            // CurrentCell
            // 
            this.CurrentCell.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.All;
            this.CurrentCell.BorderStyle = System.Windows.Forms.Border3DStyle.RaisedOuter;
            this.CurrentCell.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.CurrentCell.Name = "CurrentCell";
            resources.ApplyResources(this.CurrentCell, "CurrentCell");
            // 
            // CapsLockStatus
            // 
            resources.ApplyResources(this.CapsLockStatus, "CapsLockStatus");
            this.CapsLockStatus.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.All;
            this.CapsLockStatus.BorderStyle = System.Windows.Forms.Border3DStyle.RaisedOuter;
            this.CapsLockStatus.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.CapsLockStatus.Name = "CapsLockStatus";
            // 
            // NanoConnectionStatus
            // 
            resources.ApplyResources(this.NanoConnectionStatus, "NanoConnectionStatus");
            this.NanoConnectionStatus.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.All;
            this.NanoConnectionStatus.BorderStyle = System.Windows.Forms.Border3DStyle.RaisedOuter;
            this.NanoConnectionStatus.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.NanoConnectionStatus.Name = "NanoConnectionStatus";
            // 
            // NanoRunStatus
            // 
            resources.ApplyResources(this.NanoRunStatus, "NanoRunStatus");
            this.NanoRunStatus.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.All;
            this.NanoRunStatus.BorderStyle = System.Windows.Forms.Border3DStyle.RaisedOuter;
            this.NanoRunStatus.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.NanoRunStatus.Name = "NanoRunStatus";
            this.NanoRunStatus.Tag = "        ";
            // 
            // NanoLockStatus
            // 
            resources.ApplyResources(this.NanoLockStatus, "NanoLockStatus");
            this.NanoLockStatus.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.All;
            this.NanoLockStatus.BorderStyle = System.Windows.Forms.Border3DStyle.RaisedOuter;
            this.NanoLockStatus.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.NanoLockStatus.Name = "NanoLockStatus";
            // 
            // NumLockStatus
            // 
            resources.ApplyResources(this.NumLockStatus, "NumLockStatus");
            this.NumLockStatus.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.All;
            this.NumLockStatus.BorderStyle = System.Windows.Forms.Border3DStyle.RaisedOuter;
            this.NumLockStatus.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.NumLockStatus.Name = "NumLockStatus";
            // 
            // MainMenu
            // 
            this.MainMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuFile,
            this.mnuEdit,
            this.mnuView,
            this.mnuController,
            this.mnuWindow,
            this.mnuHelp});
            resources.ApplyResources(this.MainMenu, "MainMenu");
            this.MainMenu.MdiWindowListItem = this.mnuWindow;
            this.MainMenu.Name = "MainMenu";
            // 
            // mnuFile
            // 
            this.mnuFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuFileNew,
            this.mnuFileOpen,
            this.mnuFileSave,
            this.mnuFileSaveAs,
            this.closeProjectToolStripMenuItem,
            this.mnuFileSep1,
            this.mnuFileNewFlowChart,
            this.mnuFileOpenFlowChart,
            this.mnuFileSep2,
            this.mnuFileProperties,
            this.mnuFileConnectionSettings,
            this.mnuFileSep3,
            this.mnuFilePreferences,
            this.mnuFileSep5,
            this.mnuFileMRU,
            this.toolStripSeparator5,
            this.mnuFileExit});
            this.mnuFile.Name = "mnuFile";
            resources.ApplyResources(this.mnuFile, "mnuFile");
            this.mnuFile.DropDownOpening += new System.EventHandler(this.mnuFileDropDownOpening);
            // 
            // mnuFileNew
            // 
            this.mnuFileNew.Name = "mnuFileNew";
            resources.ApplyResources(this.mnuFileNew, "mnuFileNew");
            this.mnuFileNew.Click += new System.EventHandler(this.mnuFileNewProject_Click);
            // 
            // mnuFileOpen
            // 
            resources.ApplyResources(this.mnuFileOpen, "mnuFileOpen");
            this.mnuFileOpen.Name = "mnuFileOpen";
            this.mnuFileOpen.Click += new System.EventHandler(this.mnuFileOpenProject_Click);
            // 
            // mnuFileSave
            // 
            resources.ApplyResources(this.mnuFileSave, "mnuFileSave");
            this.mnuFileSave.Name = "mnuFileSave";
            this.mnuFileSave.Click += new System.EventHandler(this.mnuFileSaveProject_Click);
            // 
            // mnuFileSaveAs
            // 
            this.mnuFileSaveAs.Name = "mnuFileSaveAs";
            resources.ApplyResources(this.mnuFileSaveAs, "mnuFileSaveAs");
            this.mnuFileSaveAs.Click += new System.EventHandler(this.mnuFileSaveProjectAs_Click);
            // 
            // closeProjectToolStripMenuItem
            // 
            this.closeProjectToolStripMenuItem.Name = "closeProjectToolStripMenuItem";
            resources.ApplyResources(this.closeProjectToolStripMenuItem, "closeProjectToolStripMenuItem");
            this.closeProjectToolStripMenuItem.Click += new System.EventHandler(this.mnuFileCloseProject_Click);
            // 
            // mnuFileSep1
            // 
            this.mnuFileSep1.Name = "mnuFileSep1";
            resources.ApplyResources(this.mnuFileSep1, "mnuFileSep1");
            // 
            // mnuFileNewFlowChart
            // 
            this.mnuFileNewFlowChart.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.standardFlowChartToolStripMenuItem,
            this.relayLadderChartToolStripMenuItem});
            this.mnuFileNewFlowChart.Name = "mnuFileNewFlowChart";
            resources.ApplyResources(this.mnuFileNewFlowChart, "mnuFileNewFlowChart");
            // 
            // standardFlowChartToolStripMenuItem
            // 
            resources.ApplyResources(this.standardFlowChartToolStripMenuItem, "standardFlowChartToolStripMenuItem");
            this.standardFlowChartToolStripMenuItem.Name = "standardFlowChartToolStripMenuItem";
            this.standardFlowChartToolStripMenuItem.Click += new System.EventHandler(this.mnuFileNewFlowChart_Click);
            // 
            // relayLadderChartToolStripMenuItem
            // 
            resources.ApplyResources(this.relayLadderChartToolStripMenuItem, "relayLadderChartToolStripMenuItem");
            this.relayLadderChartToolStripMenuItem.Name = "relayLadderChartToolStripMenuItem";
            this.relayLadderChartToolStripMenuItem.Click += new System.EventHandler(this.mnuFileNewLaderChart_Click);
            // 
            // mnuFileOpenFlowChart
            // 
            this.mnuFileOpenFlowChart.Name = "mnuFileOpenFlowChart";
            resources.ApplyResources(this.mnuFileOpenFlowChart, "mnuFileOpenFlowChart");
            this.mnuFileOpenFlowChart.DropDownOpening += new System.EventHandler(this.mnuFileOpenFlowChart_DropDownOpening);
            // 
            // mnuFileSep2
            // 
            this.mnuFileSep2.Name = "mnuFileSep2";
            resources.ApplyResources(this.mnuFileSep2, "mnuFileSep2");
            // 
            // mnuFileProperties
            // 
            this.mnuFileProperties.Name = "mnuFileProperties";
            resources.ApplyResources(this.mnuFileProperties, "mnuFileProperties");
            this.mnuFileProperties.Click += new System.EventHandler(this.mnuFileProperties_Click);
            // 
            // mnuFileConnectionSettings
            // 
            this.mnuFileConnectionSettings.Name = "mnuFileConnectionSettings";
            resources.ApplyResources(this.mnuFileConnectionSettings, "mnuFileConnectionSettings");
            this.mnuFileConnectionSettings.Click += new System.EventHandler(this.mnuFileConnectionSettings_Click);
            // 
            // mnuFileSep3
            // 
            this.mnuFileSep3.Name = "mnuFileSep3";
            resources.ApplyResources(this.mnuFileSep3, "mnuFileSep3");
            // 
            // mnuFilePreferences
            // 
            this.mnuFilePreferences.Name = "mnuFilePreferences";
            resources.ApplyResources(this.mnuFilePreferences, "mnuFilePreferences");
            this.mnuFilePreferences.Click += new System.EventHandler(this.mnuFilePreferences_Click);
            // 
            // mnuFileSep5
            // 
            this.mnuFileSep5.Name = "mnuFileSep5";
            resources.ApplyResources(this.mnuFileSep5, "mnuFileSep5");
            // 
            // mnuFileMRU
            // 
            this.mnuFileMRU.Name = "mnuFileMRU";
            resources.ApplyResources(this.mnuFileMRU, "mnuFileMRU");
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            resources.ApplyResources(this.toolStripSeparator5, "toolStripSeparator5");
            // 
            // mnuFileExit
            // 
            this.mnuFileExit.Name = "mnuFileExit";
            resources.ApplyResources(this.mnuFileExit, "mnuFileExit");
            this.mnuFileExit.Click += new System.EventHandler(this.mnuFileExit_Click);
            // 
            // mnuEdit
            // 
            this.mnuEdit.Name = "mnuEdit";
            resources.ApplyResources(this.mnuEdit, "mnuEdit");
            this.mnuEdit.DropDownOpening += new System.EventHandler(this.mnuEdit_DropDownOpening);
            // 
            // mnuView
            // 
            this.mnuView.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuViewChartExplorer,
            this.toolStripSeparator10,
            this.mnuViewMessages,
            this.mnuViewDataItems,
            this.toolStripMenuItem4,
            this.mnuShowMainToolBar,
            this.mnuAutoHideBlockToolbar});
            this.mnuView.Name = "mnuView";
            resources.ApplyResources(this.mnuView, "mnuView");
            this.mnuView.DropDownOpening += new System.EventHandler(this.mnuView_DropDownOpening);
            // 
            // mnuViewChartExplorer
            // 
            this.mnuViewChartExplorer.Name = "mnuViewChartExplorer";
            resources.ApplyResources(this.mnuViewChartExplorer, "mnuViewChartExplorer");
            this.mnuViewChartExplorer.Click += new System.EventHandler(this.mnuViewChartExplorer_Click);
            // 
            // toolStripSeparator10
            // 
            this.toolStripSeparator10.Name = "toolStripSeparator10";
            resources.ApplyResources(this.toolStripSeparator10, "toolStripSeparator10");
            // 
            // mnuViewMessages
            // 
            this.mnuViewMessages.Name = "mnuViewMessages";
            resources.ApplyResources(this.mnuViewMessages, "mnuViewMessages");
            this.mnuViewMessages.Click += new System.EventHandler(this.mnuViewMessages_Click);
            // 
            // mnuViewDataItems
            // 
            this.mnuViewDataItems.Name = "mnuViewDataItems";
            resources.ApplyResources(this.mnuViewDataItems, "mnuViewDataItems");
            this.mnuViewDataItems.Click += new System.EventHandler(this.mnuViewDataItems_Click);
            // 
            // toolStripMenuItem4
            // 
            this.toolStripMenuItem4.Name = "toolStripMenuItem4";
            resources.ApplyResources(this.toolStripMenuItem4, "toolStripMenuItem4");
            // 
            // mnuShowMainToolBar
            // 
            this.mnuShowMainToolBar.Checked = true;
            this.mnuShowMainToolBar.CheckState = System.Windows.Forms.CheckState.Checked;
            this.mnuShowMainToolBar.Name = "mnuShowMainToolBar";
            resources.ApplyResources(this.mnuShowMainToolBar, "mnuShowMainToolBar");
            this.mnuShowMainToolBar.Click += new System.EventHandler(this.mnuViewShowMainToolbar_Click);
            // 
            // mnuAutoHideBlockToolbar
            // 
            this.mnuAutoHideBlockToolbar.Checked = true;
            this.mnuAutoHideBlockToolbar.CheckState = System.Windows.Forms.CheckState.Checked;
            this.mnuAutoHideBlockToolbar.Name = "mnuAutoHideBlockToolbar";
            resources.ApplyResources(this.mnuAutoHideBlockToolbar, "mnuAutoHideBlockToolbar");
            this.mnuAutoHideBlockToolbar.Click += new System.EventHandler(this.mnuViewAutoHideBlockToolbar_Click);
            // 
            // mnuController
            // 
            this.mnuController.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuMonitor,
            this.mnuNanoSep1,
            this.mnuRun,
            this.mnuStop,
            this.mnuNanoSep2,
            this.mnuDownload,
            this.mnuDownloadAndGo,
            this.mnuNanoSep3,
            this.mnuLockUnlock,
            this.mnuSetPassword,
            this.mnuSetDateTime,
            this.mnuNanoSep4,
            this.mnuNanoVerifyProgram,
            this.mnuSimulator,
            this.mnuNanoSep5,
            this.mnuNanoMemoryModule,
            this.mnuNanoSep6,
            this.mnuNanoConfiguration});
            this.mnuController.Name = "mnuController";
            resources.ApplyResources(this.mnuController, "mnuController");
            // 
            // mnuMonitor
            // 
            this.mnuMonitor.Name = "mnuMonitor";
            resources.ApplyResources(this.mnuMonitor, "mnuMonitor");
            this.mnuMonitor.Click += new System.EventHandler(this.mnuMonitor_Click);
            // 
            // mnuNanoSep1
            // 
            this.mnuNanoSep1.Name = "mnuNanoSep1";
            resources.ApplyResources(this.mnuNanoSep1, "mnuNanoSep1");
            // 
            // mnuRun
            // 
            this.mnuRun.Name = "mnuRun";
            resources.ApplyResources(this.mnuRun, "mnuRun");
            this.mnuRun.Click += new System.EventHandler(this.mnuRun_Click);
            // 
            // mnuStop
            // 
            this.mnuStop.Name = "mnuStop";
            resources.ApplyResources(this.mnuStop, "mnuStop");
            this.mnuStop.Click += new System.EventHandler(this.mnuStop_Click);
            // 
            // mnuNanoSep2
            // 
            this.mnuNanoSep2.Name = "mnuNanoSep2";
            resources.ApplyResources(this.mnuNanoSep2, "mnuNanoSep2");
            // 
            // mnuDownload
            // 
            this.mnuDownload.Name = "mnuDownload";
            resources.ApplyResources(this.mnuDownload, "mnuDownload");
            this.mnuDownload.Click += new System.EventHandler(this.mnuDownload_Click);
            // 
            // mnuDownloadAndGo
            // 
            this.mnuDownloadAndGo.Name = "mnuDownloadAndGo";
            resources.ApplyResources(this.mnuDownloadAndGo, "mnuDownloadAndGo");
            this.mnuDownloadAndGo.Click += new System.EventHandler(this.mnuDownloadAndGo_Click);
            // 
            // mnuNanoSep3
            // 
            this.mnuNanoSep3.Name = "mnuNanoSep3";
            resources.ApplyResources(this.mnuNanoSep3, "mnuNanoSep3");
            // 
            // mnuLockUnlock
            // 
            this.mnuLockUnlock.Name = "mnuLockUnlock";
            resources.ApplyResources(this.mnuLockUnlock, "mnuLockUnlock");
            this.mnuLockUnlock.Click += new System.EventHandler(this.mnuLockUnlock_Click);
            // 
            // mnuSetPassword
            // 
            this.mnuSetPassword.Name = "mnuSetPassword";
            resources.ApplyResources(this.mnuSetPassword, "mnuSetPassword");
            this.mnuSetPassword.Click += new System.EventHandler(this.mnuSetPassword_Click);
            // 
            // mnuSetDateTime
            // 
            this.mnuSetDateTime.Name = "mnuSetDateTime";
            resources.ApplyResources(this.mnuSetDateTime, "mnuSetDateTime");
            this.mnuSetDateTime.Click += new System.EventHandler(this.mnuSetDateTime_Click);
            // 
            // mnuNanoSep4
            // 
            this.mnuNanoSep4.Name = "mnuNanoSep4";
            resources.ApplyResources(this.mnuNanoSep4, "mnuNanoSep4");
            // 
            // mnuNanoVerifyProgram
            // 
            this.mnuNanoVerifyProgram.Name = "mnuNanoVerifyProgram";
            resources.ApplyResources(this.mnuNanoVerifyProgram, "mnuNanoVerifyProgram");
            this.mnuNanoVerifyProgram.Click += new System.EventHandler(this.mnuNanoVerifyProgram_Click);
            // 
            // mnuSimulator
            // 
            this.mnuSimulator.Name = "mnuSimulator";
            resources.ApplyResources(this.mnuSimulator, "mnuSimulator");
            this.mnuSimulator.Click += new System.EventHandler(this.mnuNanoSimulator_Click);
            // 
            // mnuNanoSep5
            // 
            this.mnuNanoSep5.Name = "mnuNanoSep5";
            resources.ApplyResources(this.mnuNanoSep5, "mnuNanoSep5");
            // 
            // mnuNanoMemoryModule
            // 
            this.mnuNanoMemoryModule.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuMemoryModuleDownload,
            this.mnuMemoryModuleUpload,
            this.clearProjectToolStripMenuItem});
            this.mnuNanoMemoryModule.Name = "mnuNanoMemoryModule";
            resources.ApplyResources(this.mnuNanoMemoryModule, "mnuNanoMemoryModule");
            // 
            // mnuMemoryModuleDownload
            // 
            this.mnuMemoryModuleDownload.Name = "mnuMemoryModuleDownload";
            resources.ApplyResources(this.mnuMemoryModuleDownload, "mnuMemoryModuleDownload");
            this.mnuMemoryModuleDownload.Click += new System.EventHandler(this.mnuMemoryModuleDownload_Click);
            // 
            // mnuMemoryModuleUpload
            // 
            this.mnuMemoryModuleUpload.Name = "mnuMemoryModuleUpload";
            resources.ApplyResources(this.mnuMemoryModuleUpload, "mnuMemoryModuleUpload");
            this.mnuMemoryModuleUpload.Click += new System.EventHandler(this.mnuMemoryModuleUpload_Click);
            // 
            // clearProjectToolStripMenuItem
            // 
            this.clearProjectToolStripMenuItem.Name = "clearProjectToolStripMenuItem";
            resources.ApplyResources(this.clearProjectToolStripMenuItem, "clearProjectToolStripMenuItem");
            this.clearProjectToolStripMenuItem.Click += new System.EventHandler(this.mnuMemoryModuleClear_Click);
            // 
            // mnuNanoSep6
            // 
            this.mnuNanoSep6.Name = "mnuNanoSep6";
            resources.ApplyResources(this.mnuNanoSep6, "mnuNanoSep6");
            // 
            // mnuNanoConfiguration
            // 
            this.mnuNanoConfiguration.Name = "mnuNanoConfiguration";
            resources.ApplyResources(this.mnuNanoConfiguration, "mnuNanoConfiguration");
            this.mnuNanoConfiguration.Click += new System.EventHandler(this.mnuNanoConfiguration_Click);
            // 
            // mnuWindow
            // 
            this.mnuWindow.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuWindowCascade,
            this.mnuWindowArrangeVertical,
            this.mnuWindowArrangeHorizontal,
            this.mnuWindowSep1,
            this.mnuWindowCloseAll});
            this.mnuWindow.Name = "mnuWindow";
            resources.ApplyResources(this.mnuWindow, "mnuWindow");
            // 
            // mnuWindowCascade
            // 
            this.mnuWindowCascade.Name = "mnuWindowCascade";
            resources.ApplyResources(this.mnuWindowCascade, "mnuWindowCascade");
            this.mnuWindowCascade.Click += new System.EventHandler(this.mnuWindowCascade_Click);
            // 
            // mnuWindowArrangeVertical
            // 
            this.mnuWindowArrangeVertical.Name = "mnuWindowArrangeVertical";
            resources.ApplyResources(this.mnuWindowArrangeVertical, "mnuWindowArrangeVertical");
            this.mnuWindowArrangeVertical.Click += new System.EventHandler(this.mnuWindowArrangeVertical_Click);
            // 
            // mnuWindowArrangeHorizontal
            // 
            this.mnuWindowArrangeHorizontal.Name = "mnuWindowArrangeHorizontal";
            resources.ApplyResources(this.mnuWindowArrangeHorizontal, "mnuWindowArrangeHorizontal");
            this.mnuWindowArrangeHorizontal.Click += new System.EventHandler(this.mnuWindowArrangeHorizontal_Click);
            // 
            // mnuWindowSep1
            // 
            this.mnuWindowSep1.Name = "mnuWindowSep1";
            resources.ApplyResources(this.mnuWindowSep1, "mnuWindowSep1");
            // 
            // mnuWindowCloseAll
            // 
            this.mnuWindowCloseAll.Name = "mnuWindowCloseAll";
            resources.ApplyResources(this.mnuWindowCloseAll, "mnuWindowCloseAll");
            this.mnuWindowCloseAll.Click += new System.EventHandler(this.mnuWindowCloseAll_Click);
            // 
            // mnuHelp
            // 
            this.mnuHelp.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuHelpSearch,
            this.mnuHelpIndex,
            this.mnuHelpContents,
            this.toolStripSeparator11,
            this.mnuHelpCheckForUpdates,
            this.mnuHelpSep1,
            this.mnuHelpAbout});
            this.mnuHelp.Name = "mnuHelp";
            resources.ApplyResources(this.mnuHelp, "mnuHelp");
            // 
            // mnuHelpSearch
            // 
            this.mnuHelpSearch.Name = "mnuHelpSearch";
            resources.ApplyResources(this.mnuHelpSearch, "mnuHelpSearch");
            this.mnuHelpSearch.Click += new System.EventHandler(this.mnuHelpSearch_Click);
            // 
            // mnuHelpIndex
            // 
            this.mnuHelpIndex.Name = "mnuHelpIndex";
            resources.ApplyResources(this.mnuHelpIndex, "mnuHelpIndex");
            this.mnuHelpIndex.Click += new System.EventHandler(this.mnuHelpIndex_Click);
            // 
            // mnuHelpContents
            // 
            this.mnuHelpContents.Name = "mnuHelpContents";
            resources.ApplyResources(this.mnuHelpContents, "mnuHelpContents");
            this.mnuHelpContents.Click += new System.EventHandler(this.mnuHelpContents_Click);
            // 
            // toolStripSeparator11
            // 
            this.toolStripSeparator11.Name = "toolStripSeparator11";
            resources.ApplyResources(this.toolStripSeparator11, "toolStripSeparator11");
            // 
            // mnuHelpCheckForUpdates
            // 
            this.mnuHelpCheckForUpdates.Name = "mnuHelpCheckForUpdates";
            resources.ApplyResources(this.mnuHelpCheckForUpdates, "mnuHelpCheckForUpdates");
            this.mnuHelpCheckForUpdates.Click += new System.EventHandler(this.mnuHelpCheckForUpdates_Click);
            // 
            // mnuHelpSep1
            // 
            this.mnuHelpSep1.Name = "mnuHelpSep1";
            resources.ApplyResources(this.mnuHelpSep1, "mnuHelpSep1");
            // 
            // mnuHelpAbout
            // 
            this.mnuHelpAbout.Name = "mnuHelpAbout";
            resources.ApplyResources(this.mnuHelpAbout, "mnuHelpAbout");
            this.mnuHelpAbout.Click += new System.EventHandler(this.mnuHelpAbout_Click);
            // 
            // tsBlocksNano
            // 
            resources.ApplyResources(this.tsBlocksNano, "tsBlocksNano");
            this.tsBlocksNano.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.tsBlocksNano.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbtnCompare,
            this.tsbtnControl,
            this.tsbtnDecision,
            this.tsbtnMath,
            this.tsbtnMessage,
            this.tsbtnMove,
            this.tsbtnWait,
            this.tbSep1,
            this.tsbtnNote,
            this.tbSep2});
            this.tsBlocksNano.Name = "tsBlocksNano";
            // 
            // tsbtnCompare
            // 
            this.tsbtnCompare.CheckOnClick = true;
            resources.ApplyResources(this.tsbtnCompare, "tsbtnCompare");
            this.tsbtnCompare.Name = "tsbtnCompare";
            this.tsbtnCompare.MouseUp += new System.Windows.Forms.MouseEventHandler(this.tsBlockInLine_MouseUp);
            this.tsbtnCompare.MouseDown += new System.Windows.Forms.MouseEventHandler(this.tsBlockInLine_MouseDown);
            this.tsbtnCompare.MouseLeave += new System.EventHandler(this.tsBlockInLine_MouseLeave);
            this.tsbtnCompare.Click += new System.EventHandler(this.tsBlockInLine_Click);
            // 
            // tsbtnControl
            // 
            this.tsbtnControl.CheckOnClick = true;
            resources.ApplyResources(this.tsbtnControl, "tsbtnControl");
            this.tsbtnControl.Name = "tsbtnControl";
            this.tsbtnControl.MouseUp += new System.Windows.Forms.MouseEventHandler(this.tsBlockInLine_MouseUp);
            this.tsbtnControl.MouseDown += new System.Windows.Forms.MouseEventHandler(this.tsBlockInLine_MouseDown);
            this.tsbtnControl.MouseLeave += new System.EventHandler(this.tsBlockInLine_MouseLeave);
            this.tsbtnControl.Click += new System.EventHandler(this.tsBlockInLine_Click);
            // 
            // tsbtnDecision
            // 
            this.tsbtnDecision.CheckOnClick = true;
            resources.ApplyResources(this.tsbtnDecision, "tsbtnDecision");
            this.tsbtnDecision.Name = "tsbtnDecision";
            this.tsbtnDecision.MouseUp += new System.Windows.Forms.MouseEventHandler(this.tsBlockInLine_MouseUp);
            this.tsbtnDecision.MouseDown += new System.Windows.Forms.MouseEventHandler(this.tsBlockInLine_MouseDown);
            this.tsbtnDecision.MouseLeave += new System.EventHandler(this.tsBlockInLine_MouseLeave);
            this.tsbtnDecision.Click += new System.EventHandler(this.tsBlockInLine_Click);
            // 
            // tsbtnMath
            // 
            this.tsbtnMath.CheckOnClick = true;
            resources.ApplyResources(this.tsbtnMath, "tsbtnMath");
            this.tsbtnMath.Name = "tsbtnMath";
            this.tsbtnMath.MouseUp += new System.Windows.Forms.MouseEventHandler(this.tsBlockInLine_MouseUp);
            this.tsbtnMath.MouseDown += new System.Windows.Forms.MouseEventHandler(this.tsBlockInLine_MouseDown);
            this.tsbtnMath.MouseLeave += new System.EventHandler(this.tsBlockInLine_MouseLeave);
            this.tsbtnMath.Click += new System.EventHandler(this.tsBlockInLine_Click);
            // 
            // tsbtnMessage
            // 
            this.tsbtnMessage.CheckOnClick = true;
            resources.ApplyResources(this.tsbtnMessage, "tsbtnMessage");
            this.tsbtnMessage.Name = "tsbtnMessage";
            this.tsbtnMessage.MouseUp += new System.Windows.Forms.MouseEventHandler(this.tsBlockInLine_MouseUp);
            this.tsbtnMessage.MouseDown += new System.Windows.Forms.MouseEventHandler(this.tsBlockInLine_MouseDown);
            this.tsbtnMessage.MouseLeave += new System.EventHandler(this.tsBlockInLine_MouseLeave);
            this.tsbtnMessage.Click += new System.EventHandler(this.tsBlockInLine_Click);
            // 
            // tsbtnMove
            // 
            this.tsbtnMove.CheckOnClick = true;
            resources.ApplyResources(this.tsbtnMove, "tsbtnMove");
            this.tsbtnMove.Name = "tsbtnMove";
            this.tsbtnMove.MouseUp += new System.Windows.Forms.MouseEventHandler(this.tsBlockInLine_MouseUp);
            this.tsbtnMove.MouseDown += new System.Windows.Forms.MouseEventHandler(this.tsBlockInLine_MouseDown);
            this.tsbtnMove.MouseLeave += new System.EventHandler(this.tsBlockInLine_MouseLeave);
            this.tsbtnMove.Click += new System.EventHandler(this.tsBlockInLine_Click);
            // 
            // tsbtnWait
            // 
            this.tsbtnWait.CheckOnClick = true;
            resources.ApplyResources(this.tsbtnWait, "tsbtnWait");
            this.tsbtnWait.Name = "tsbtnWait";
            this.tsbtnWait.MouseUp += new System.Windows.Forms.MouseEventHandler(this.tsBlockInLine_MouseUp);
            this.tsbtnWait.MouseDown += new System.Windows.Forms.MouseEventHandler(this.tsBlockInLine_MouseDown);
            this.tsbtnWait.MouseLeave += new System.EventHandler(this.tsBlockInLine_MouseLeave);
            this.tsbtnWait.Click += new System.EventHandler(this.tsBlockInLine_Click);
            // 
            // tbSep1
            // 
            this.tbSep1.Name = "tbSep1";
            resources.ApplyResources(this.tbSep1, "tbSep1");
            // 
            // tsbtnNote
            // 
            this.tsbtnNote.CheckOnClick = true;
            resources.ApplyResources(this.tsbtnNote, "tsbtnNote");
            this.tsbtnNote.Name = "tsbtnNote";
            this.tsbtnNote.MouseUp += new System.Windows.Forms.MouseEventHandler(this.tsBlockInLine_MouseUp);
            this.tsbtnNote.MouseDown += new System.Windows.Forms.MouseEventHandler(this.tsBlockInLine_MouseDown);
            this.tsbtnNote.MouseLeave += new System.EventHandler(this.tsBlockInLine_MouseLeave);
            this.tsbtnNote.Click += new System.EventHandler(this.tsBlockInLine_Click);
            // 
            // tbSep2
            // 
            this.tbSep2.Name = "tbSep2";
            resources.ApplyResources(this.tbSep2, "tbSep2");
            // 
            // StatusBarImageList
            // 
            this.StatusBarImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("StatusBarImageList.ImageStream")));
            this.StatusBarImageList.TransparentColor = System.Drawing.Color.Transparent;
            this.StatusBarImageList.Images.SetKeyName(0, "StatusBar_Connected.ico");
            this.StatusBarImageList.Images.SetKeyName(1, "StatusBar_UnConnected.ico");
            this.StatusBarImageList.Images.SetKeyName(2, "StatusBar_RunStop.ico");
            this.StatusBarImageList.Images.SetKeyName(3, "StatusBar_Stopped.ico");
            this.StatusBarImageList.Images.SetKeyName(4, "StatusBar_Running.ico");
            this.StatusBarImageList.Images.SetKeyName(5, "StatusBar_LockUnLock.ico");
            this.StatusBarImageList.Images.SetKeyName(6, "StatusBar_UnLocked.ico");
            this.StatusBarImageList.Images.SetKeyName(7, "StatusBar_Locked.ico");
            // 
            // BlockToolBarImages_Small
            // 
            this.BlockToolBarImages_Small.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("BlockToolBarImages_Small.ImageStream")));
            this.BlockToolBarImages_Small.TransparentColor = System.Drawing.Color.Transparent;
            this.BlockToolBarImages_Small.Images.SetKeyName(0, "compare_32.ico");
            this.BlockToolBarImages_Small.Images.SetKeyName(1, "control_32.ico");
            this.BlockToolBarImages_Small.Images.SetKeyName(2, "decision_32.ico");
            this.BlockToolBarImages_Small.Images.SetKeyName(3, "math_32.ico");
            this.BlockToolBarImages_Small.Images.SetKeyName(4, "message_32.ico");
            this.BlockToolBarImages_Small.Images.SetKeyName(5, "move_32.ico");
            this.BlockToolBarImages_Small.Images.SetKeyName(6, "wait_32.ico");
            this.BlockToolBarImages_Small.Images.SetKeyName(7, "note_32.ico");
            this.BlockToolBarImages_Small.Images.SetKeyName(8, "zoom in_32.ico");
            this.BlockToolBarImages_Small.Images.SetKeyName(9, "zoom out_32.ico");
            // 
            // BlockToolBarImages_Large
            // 
            this.BlockToolBarImages_Large.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("BlockToolBarImages_Large.ImageStream")));
            this.BlockToolBarImages_Large.TransparentColor = System.Drawing.Color.Transparent;
            this.BlockToolBarImages_Large.Images.SetKeyName(0, "compare_48.ico");
            this.BlockToolBarImages_Large.Images.SetKeyName(1, "control_48.ico");
            this.BlockToolBarImages_Large.Images.SetKeyName(2, "decision_48.ico");
            this.BlockToolBarImages_Large.Images.SetKeyName(3, "math_48.ico");
            this.BlockToolBarImages_Large.Images.SetKeyName(4, "message_48.ico");
            this.BlockToolBarImages_Large.Images.SetKeyName(5, "move_48.ico");
            this.BlockToolBarImages_Large.Images.SetKeyName(6, "wait_48.ico");
            this.BlockToolBarImages_Large.Images.SetKeyName(7, "note_48.ico");
            this.BlockToolBarImages_Large.Images.SetKeyName(8, "zoom in_48.ico");
            this.BlockToolBarImages_Large.Images.SetKeyName(9, "zoom out_48.ico");
            // 
            // tsMain
            // 
            this.tsMain.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.tsMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbtnSaveProject,
            this.tsbtnOpenProject,
            this.toolStripSeparator3,
            this.tsbtnCut,
            this.tsbtnCopy,
            this.tsbtnPaste,
            this.toolStripSeparator8,
            this.tsbtnUnDo,
            this.tsbtnReDo,
            this.toolStripSeparator9,
            this.tsbtnConfigure,
            this.tsbtnChartExplorer,
            this.toolStripSeparator1,
            this.tsbtnDataItemEditor,
            this.tsbtnMessageEditor,
            this.tsbtnVerify,
            this.toolStripSeparator2,
            this.tsbtnMonitor,
            this.tsbtnRun,
            this.tsbtnStop,
            this.tsbtnDownloadAndGo,
            this.btnSimulatorSeparator,
            this.tsbtnSimulator,
            this.toolStripSeparator4,
            this.tscboZoom,
            this.tsbtnZoomIn,
            this.tsbtnZoomOut});
            resources.ApplyResources(this.tsMain, "tsMain");
            this.tsMain.Name = "tsMain";
            // 
            // tsbtnSaveProject
            // 
            this.tsbtnSaveProject.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tsbtnSaveProject, "tsbtnSaveProject");
            this.tsbtnSaveProject.Name = "tsbtnSaveProject";
            this.tsbtnSaveProject.Click += new System.EventHandler(this.btnSaveProject_Click);
            // 
            // tsbtnOpenProject
            // 
            this.tsbtnOpenProject.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tsbtnOpenProject, "tsbtnOpenProject");
            this.tsbtnOpenProject.Name = "tsbtnOpenProject";
            this.tsbtnOpenProject.Click += new System.EventHandler(this.btnOpenProject_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            // 
            // tsbtnCut
            // 
            this.tsbtnCut.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tsbtnCut, "tsbtnCut");
            this.tsbtnCut.Name = "tsbtnCut";
            this.tsbtnCut.Click += new System.EventHandler(this.btnCut_Click);
            // 
            // tsbtnCopy
            // 
            this.tsbtnCopy.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tsbtnCopy, "tsbtnCopy");
            this.tsbtnCopy.Name = "tsbtnCopy";
            this.tsbtnCopy.Click += new System.EventHandler(this.btnCopy_Click);
            // 
            // tsbtnPaste
            // 
            this.tsbtnPaste.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tsbtnPaste, "tsbtnPaste");
            this.tsbtnPaste.Name = "tsbtnPaste";
            this.tsbtnPaste.Click += new System.EventHandler(this.btnPaste_Click);
            // 
            // toolStripSeparator8
            // 
            this.toolStripSeparator8.Name = "toolStripSeparator8";
            resources.ApplyResources(this.toolStripSeparator8, "toolStripSeparator8");
            // 
            // tsbtnUnDo
            // 
            this.tsbtnUnDo.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tsbtnUnDo, "tsbtnUnDo");
            this.tsbtnUnDo.Name = "tsbtnUnDo";
            this.tsbtnUnDo.Click += new System.EventHandler(this.btnUnDo_Click);
            // 
            // tsbtnReDo
            // 
            this.tsbtnReDo.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tsbtnReDo, "tsbtnReDo");
            this.tsbtnReDo.Name = "tsbtnReDo";
            this.tsbtnReDo.Click += new System.EventHandler(this.btnReDo_Click);
            // 
            // toolStripSeparator9
            // 
            this.toolStripSeparator9.Name = "toolStripSeparator9";
            resources.ApplyResources(this.toolStripSeparator9, "toolStripSeparator9");
            // 
            // tsbtnConfigure
            // 
            this.tsbtnConfigure.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tsbtnConfigure, "tsbtnConfigure");
            this.tsbtnConfigure.Name = "tsbtnConfigure";
            this.tsbtnConfigure.Click += new System.EventHandler(this.btnConfigureProject_Click);
            // 
            // tsbtnChartExplorer
            // 
            this.tsbtnChartExplorer.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tsbtnChartExplorer, "tsbtnChartExplorer");
            this.tsbtnChartExplorer.Name = "tsbtnChartExplorer";
            this.tsbtnChartExplorer.Click += new System.EventHandler(this.btnChartExplorer_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // tsbtnDataItemEditor
            // 
            this.tsbtnDataItemEditor.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tsbtnDataItemEditor, "tsbtnDataItemEditor");
            this.tsbtnDataItemEditor.Name = "tsbtnDataItemEditor";
            this.tsbtnDataItemEditor.Click += new System.EventHandler(this.btnDataItemEditor_Click);
            // 
            // tsbtnMessageEditor
            // 
            this.tsbtnMessageEditor.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tsbtnMessageEditor, "tsbtnMessageEditor");
            this.tsbtnMessageEditor.Name = "tsbtnMessageEditor";
            this.tsbtnMessageEditor.Click += new System.EventHandler(this.btnMessageEditor_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // tsbtnVerify
            // 
            this.tsbtnVerify.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tsbtnVerify, "tsbtnVerify");
            this.tsbtnVerify.Name = "tsbtnVerify";
            this.tsbtnVerify.Click += new System.EventHandler(this.btnVerifyProject_Click);
            // 
            // tsbtnMonitor
            // 
            this.tsbtnMonitor.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tsbtnMonitor, "tsbtnMonitor");
            this.tsbtnMonitor.Name = "tsbtnMonitor";
            this.tsbtnMonitor.Click += new System.EventHandler(this.btnMonitor_Click);
            // 
            // tsbtnRun
            // 
            this.tsbtnRun.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tsbtnRun, "tsbtnRun");
            this.tsbtnRun.Name = "tsbtnRun";
            this.tsbtnRun.Click += new System.EventHandler(this.btnRun_Click);
            // 
            // tsbtnStop
            // 
            this.tsbtnStop.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tsbtnStop, "tsbtnStop");
            this.tsbtnStop.Name = "tsbtnStop";
            this.tsbtnStop.Click += new System.EventHandler(this.btnStop_Click);
            // 
            // tsbtnDownloadAndGo
            // 
            this.tsbtnDownloadAndGo.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tsbtnDownloadAndGo, "tsbtnDownloadAndGo");
            this.tsbtnDownloadAndGo.Name = "tsbtnDownloadAndGo";
            this.tsbtnDownloadAndGo.Click += new System.EventHandler(this.btnDownloadAndGo_Click);
            // 
            // btnSimulatorSeparator
            // 
            this.btnSimulatorSeparator.Name = "btnSimulatorSeparator";
            resources.ApplyResources(this.btnSimulatorSeparator, "btnSimulatorSeparator");
            // 
            // tsbtnSimulator
            // 
            this.tsbtnSimulator.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tsbtnSimulator, "tsbtnSimulator");
            this.tsbtnSimulator.Name = "tsbtnSimulator";
            this.tsbtnSimulator.Click += new System.EventHandler(this.btnSimulator_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            resources.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");
            // 
            // tscboZoom
            // 
            this.tscboZoom.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.tscboZoom.Name = "tscboZoom";
            resources.ApplyResources(this.tscboZoom, "tscboZoom");
            // 
            // tsbtnZoomIn
            // 
            this.tsbtnZoomIn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tsbtnZoomIn, "tsbtnZoomIn");
            this.tsbtnZoomIn.Name = "tsbtnZoomIn";
            this.tsbtnZoomIn.Click += new System.EventHandler(this.btnZoomIn_Click);
            // 
            // tsbtnZoomOut
            // 
            this.tsbtnZoomOut.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tsbtnZoomOut, "tsbtnZoomOut");
            this.tsbtnZoomOut.Name = "tsbtnZoomOut";
            this.tsbtnZoomOut.Click += new System.EventHandler(this.btnZoomOut_Click);
            // 
            // MainToolBarImageListNN
            // 
            this.MainToolBarImageListNN.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("MainToolBarImageListNN.ImageStream")));
            this.MainToolBarImageListNN.TransparentColor = System.Drawing.Color.Magenta;
            this.MainToolBarImageListNN.Images.SetKeyName(0, "ToolBar_riOpen,24x24.ico");
            this.MainToolBarImageListNN.Images.SetKeyName(1, "ToolBar_riSave,24x24.ico");
            this.MainToolBarImageListNN.Images.SetKeyName(2, "ToolBar_riCut,24x24.ico");
            this.MainToolBarImageListNN.Images.SetKeyName(3, "ToolBar_riCopy,24x24.ico");
            this.MainToolBarImageListNN.Images.SetKeyName(4, "ToolBar_riPaste,24x24.ico");
            this.MainToolBarImageListNN.Images.SetKeyName(5, "ToolBar_riUndo,24x24.ico");
            this.MainToolBarImageListNN.Images.SetKeyName(6, "ToolBar_riRedo,24x24.ico");
            this.MainToolBarImageListNN.Images.SetKeyName(7, "chartexplorer,24x24-5.bmp");
            this.MainToolBarImageListNN.Images.SetKeyName(8, "ToolBar_DIE,24x24.ico");
            this.MainToolBarImageListNN.Images.SetKeyName(9, "ToolBar_ME,24x24.ico");
            this.MainToolBarImageListNN.Images.SetKeyName(10, "ToolBar_pcxMonitor,24x24.ico");
            this.MainToolBarImageListNN.Images.SetKeyName(11, "ToolBar_pcxMonitor,24x24.ico");
            this.MainToolBarImageListNN.Images.SetKeyName(12, "ToolBar_pcxGo,24x24.ico");
            this.MainToolBarImageListNN.Images.SetKeyName(13, "ToolBar_pcxStop,24x24.ico");
            this.MainToolBarImageListNN.Images.SetKeyName(14, "ToolBar_pcxLoadAndGo,24x24.ico");
            this.MainToolBarImageListNN.Images.SetKeyName(15, "ToolBar_pcxSimulate,24x24.ico");
            this.MainToolBarImageListNN.Images.SetKeyName(16, "ToolBar_riZoomIn,24x24.ico");
            this.MainToolBarImageListNN.Images.SetKeyName(17, "ToolBar_riZoomOut,24x24.ico");
            this.MainToolBarImageListNN.Images.SetKeyName(18, "ToolBar_Verify, 24x24.ico");
            this.MainToolBarImageListNN.Images.SetKeyName(19, "ToolBar_Config, 24x24.ico");
            // 
            // tsLadder
            // 
            this.tsLadder.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.tsLadder.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbtnRung,
            this.tsbtnContactDecision,
            this.tsbtnContactCompare,
            this.toolStripSeparator6,
            this.tsbtnCoilControl,
            this.tsbtnCoilMath,
            this.tsbtnCoilMessage,
            this.tsbtnCoilMove,
            this.toolStripSeparator7,
            this.tsbtnContactNoOp,
            this.tsbtnLDVertBar,
            this.tsbtnLDViewBlocks});
            resources.ApplyResources(this.tsLadder, "tsLadder");
            this.tsLadder.Name = "tsLadder";
            this.tsLadder.MouseMove += new System.Windows.Forms.MouseEventHandler(this.tsLadder_MouseMove);
            // 
            // tsbtnRung
            // 
            this.tsbtnRung.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            resources.ApplyResources(this.tsbtnRung, "tsbtnRung");
            this.tsbtnRung.Name = "tsbtnRung";
            this.tsbtnRung.MouseUp += new System.Windows.Forms.MouseEventHandler(this.tsLadderInLine_MouseUp);
            this.tsbtnRung.MouseDown += new System.Windows.Forms.MouseEventHandler(this.tsLadderInLine_MouseDown);
            this.tsbtnRung.MouseLeave += new System.EventHandler(this.tsLadderInLine_MouseLeave);
            this.tsbtnRung.Click += new System.EventHandler(this.tsLadderInLine_Click);
            // 
            // tsbtnContactDecision
            // 
            this.tsbtnContactDecision.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            resources.ApplyResources(this.tsbtnContactDecision, "tsbtnContactDecision");
            this.tsbtnContactDecision.Name = "tsbtnContactDecision";
            this.tsbtnContactDecision.MouseUp += new System.Windows.Forms.MouseEventHandler(this.tsLadderInLine_MouseUp);
            this.tsbtnContactDecision.MouseDown += new System.Windows.Forms.MouseEventHandler(this.tsLadderInLine_MouseDown);
            this.tsbtnContactDecision.MouseLeave += new System.EventHandler(this.tsLadderInLine_MouseLeave);
            this.tsbtnContactDecision.Click += new System.EventHandler(this.tsLadderInLine_Click);
            // 
            // tsbtnContactCompare
            // 
            this.tsbtnContactCompare.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            resources.ApplyResources(this.tsbtnContactCompare, "tsbtnContactCompare");
            this.tsbtnContactCompare.Name = "tsbtnContactCompare";
            this.tsbtnContactCompare.MouseUp += new System.Windows.Forms.MouseEventHandler(this.tsLadderInLine_MouseUp);
            this.tsbtnContactCompare.MouseDown += new System.Windows.Forms.MouseEventHandler(this.tsLadderInLine_MouseDown);
            this.tsbtnContactCompare.MouseLeave += new System.EventHandler(this.tsLadderInLine_MouseLeave);
            this.tsbtnContactCompare.Click += new System.EventHandler(this.tsLadderInLine_Click);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            resources.ApplyResources(this.toolStripSeparator6, "toolStripSeparator6");
            // 
            // tsbtnCoilControl
            // 
            this.tsbtnCoilControl.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            resources.ApplyResources(this.tsbtnCoilControl, "tsbtnCoilControl");
            this.tsbtnCoilControl.Name = "tsbtnCoilControl";
            this.tsbtnCoilControl.MouseUp += new System.Windows.Forms.MouseEventHandler(this.tsLadderInLine_MouseUp);
            this.tsbtnCoilControl.MouseDown += new System.Windows.Forms.MouseEventHandler(this.tsLadderInLine_MouseDown);
            this.tsbtnCoilControl.MouseLeave += new System.EventHandler(this.tsLadderInLine_MouseLeave);
            this.tsbtnCoilControl.Click += new System.EventHandler(this.tsLadderInLine_Click);
            // 
            // tsbtnCoilMath
            // 
            this.tsbtnCoilMath.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            resources.ApplyResources(this.tsbtnCoilMath, "tsbtnCoilMath");
            this.tsbtnCoilMath.Name = "tsbtnCoilMath";
            this.tsbtnCoilMath.MouseUp += new System.Windows.Forms.MouseEventHandler(this.tsLadderInLine_MouseUp);
            this.tsbtnCoilMath.MouseDown += new System.Windows.Forms.MouseEventHandler(this.tsLadderInLine_MouseDown);
            this.tsbtnCoilMath.MouseLeave += new System.EventHandler(this.tsLadderInLine_MouseLeave);
            this.tsbtnCoilMath.Click += new System.EventHandler(this.tsLadderInLine_Click);
            // 
            // tsbtnCoilMessage
            // 
            this.tsbtnCoilMessage.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            resources.ApplyResources(this.tsbtnCoilMessage, "tsbtnCoilMessage");
            this.tsbtnCoilMessage.Name = "tsbtnCoilMessage";
            this.tsbtnCoilMessage.MouseUp += new System.Windows.Forms.MouseEventHandler(this.tsLadderInLine_MouseUp);
            this.tsbtnCoilMessage.MouseDown += new System.Windows.Forms.MouseEventHandler(this.tsLadderInLine_MouseDown);
            this.tsbtnCoilMessage.MouseLeave += new System.EventHandler(this.tsLadderInLine_MouseLeave);
            this.tsbtnCoilMessage.Click += new System.EventHandler(this.tsLadderInLine_Click);
            // 
            // tsbtnCoilMove
            // 
            this.tsbtnCoilMove.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            resources.ApplyResources(this.tsbtnCoilMove, "tsbtnCoilMove");
            this.tsbtnCoilMove.Name = "tsbtnCoilMove";
            this.tsbtnCoilMove.MouseUp += new System.Windows.Forms.MouseEventHandler(this.tsLadderInLine_MouseUp);
            this.tsbtnCoilMove.MouseDown += new System.Windows.Forms.MouseEventHandler(this.tsLadderInLine_MouseDown);
            this.tsbtnCoilMove.MouseLeave += new System.EventHandler(this.tsLadderInLine_MouseLeave);
            this.tsbtnCoilMove.Click += new System.EventHandler(this.tsLadderInLine_Click);
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            resources.ApplyResources(this.toolStripSeparator7, "toolStripSeparator7");
            // 
            // tsbtnContactNoOp
            // 
            this.tsbtnContactNoOp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            resources.ApplyResources(this.tsbtnContactNoOp, "tsbtnContactNoOp");
            this.tsbtnContactNoOp.Name = "tsbtnContactNoOp";
            this.tsbtnContactNoOp.MouseUp += new System.Windows.Forms.MouseEventHandler(this.tsLadderInLine_MouseUp);
            this.tsbtnContactNoOp.MouseDown += new System.Windows.Forms.MouseEventHandler(this.tsLadderInLine_MouseDown);
            this.tsbtnContactNoOp.MouseLeave += new System.EventHandler(this.tsLadderInLine_MouseLeave);
            this.tsbtnContactNoOp.Click += new System.EventHandler(this.tsLadderInLine_Click);
            // 
            // tsbtnLDVertBar
            // 
            this.tsbtnLDVertBar.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            resources.ApplyResources(this.tsbtnLDVertBar, "tsbtnLDVertBar");
            this.tsbtnLDVertBar.Name = "tsbtnLDVertBar";
            // 
            // tsbtnLDViewBlocks
            // 
            resources.ApplyResources(this.tsbtnLDViewBlocks, "tsbtnLDViewBlocks");
            this.tsbtnLDViewBlocks.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tsbtnLDViewBlocks.Name = "tsbtnLDViewBlocks";
            this.tsbtnLDViewBlocks.Click += new System.EventHandler(this.tsbtnViewBlockOrRungs_Click);
            // 
            // ldeButtons32x32
            // 
            this.ldeButtons32x32.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ldeButtons32x32.ImageStream")));
            this.ldeButtons32x32.TransparentColor = System.Drawing.Color.Transparent;
            this.ldeButtons32x32.Images.SetKeyName(0, "ldeNewRung,32x32.ico");
            this.ldeButtons32x32.Images.SetKeyName(1, "ldeContactNO,32x32.ico");
            this.ldeButtons32x32.Images.SetKeyName(2, "ldeCompare,32x32.ico");
            this.ldeButtons32x32.Images.SetKeyName(3, "ldeCoil,32x32.ico");
            this.ldeButtons32x32.Images.SetKeyName(4, "ldeMath,32x32.bmp");
            this.ldeButtons32x32.Images.SetKeyName(5, "ldeMessage,32x32.ico");
            this.ldeButtons32x32.Images.SetKeyName(6, "ldeMove,32x32.ico");
            this.ldeButtons32x32.Images.SetKeyName(7, "ldeContactVert,32x32.ico");
            this.ldeButtons32x32.Images.SetKeyName(8, "ldeContactHorz,32x32.ico");
            this.ldeButtons32x32.Images.SetKeyName(9, "ldeContactNC,32x32.ico");
            // 
            // ldeButtons48x48
            // 
            this.ldeButtons48x48.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ldeButtons48x48.ImageStream")));
            this.ldeButtons48x48.TransparentColor = System.Drawing.Color.Transparent;
            this.ldeButtons48x48.Images.SetKeyName(0, "ldeNewRung,48x48.ico");
            this.ldeButtons48x48.Images.SetKeyName(1, "ldeContactNO,48x48.ico");
            this.ldeButtons48x48.Images.SetKeyName(2, "ldeCompare,48x48.ico");
            this.ldeButtons48x48.Images.SetKeyName(3, "ldeCoil,48x48.ico");
            this.ldeButtons48x48.Images.SetKeyName(4, "ldeMath,48x48.bmp");
            this.ldeButtons48x48.Images.SetKeyName(5, "ldeMessage,48x48.ico");
            this.ldeButtons48x48.Images.SetKeyName(6, "ldeMove,48x48.ico");
            this.ldeButtons48x48.Images.SetKeyName(7, "ldeContactVert,48x48.ico");
            this.ldeButtons48x48.Images.SetKeyName(8, "ldeContactHorz,48x48.ico");
            this.ldeButtons48x48.Images.SetKeyName(9, "ldeContactNC,48x48.ico");
            // 
            // FrmMain
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tsLadder);
            this.Controls.Add(this.StatusBar);
            this.Controls.Add(this.tsBlocksNano);
            this.Controls.Add(this.tsMain);
            this.Controls.Add(this.MainMenu);
            this.IsMdiContainer = true;
            this.KeyPreview = true;
            this.MainMenuStrip = this.MainMenu;
            this.Name = "FrmMain";
            this.Load += new System.EventHandler(this.FrmMain_Load);
            this.SizeChanged += new System.EventHandler(this.FrmMain_SizeChanged);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FrmMain_FormClosed);
            this.MdiChildActivate += new System.EventHandler(this.FrmMain_MdiChildActivate);
            this.Move += new System.EventHandler(this.FrmMain_Move);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FrmMain_FormClosing);
            this.Resize += new System.EventHandler(this.FrmMain_Resize);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.FrmMain_HelpRequested);
            this.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.FrmMain_PreviewKeyDown);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FrmMain_KeyDown);
            this.ResizeEnd += new System.EventHandler(this.FrmMain_ResizeEnd);
            this.StatusBar.ResumeLayout(false);
            this.StatusBar.PerformLayout();
            this.MainMenu.ResumeLayout(false);
            this.MainMenu.PerformLayout();
            this.tsBlocksNano.ResumeLayout(false);
            this.tsBlocksNano.PerformLayout();
            this.tsMain.ResumeLayout(false);
            this.tsMain.PerformLayout();
            this.tsLadder.ResumeLayout(false);
            this.tsLadder.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
