namespace RenbeTo.NanoNavigator
{
  partial class DlgPreferences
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
      if( disposing && ( components != null ) )
      {
        components.Dispose();
      }
      base.Dispose( disposing );
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( DlgPreferences ) );
      this.MainTab = new System.Windows.Forms.TabControl();
      this.GeneralTab = new System.Windows.Forms.TabPage();
      this.grpMessageGrp = new System.Windows.Forms.GroupBox();
      this.MessageColorsGrid = new System.Windows.Forms.DataGridView();
      this.cboMessageFont = new System.Windows.Forms.ComboBox();
      this.lblMessageFont = new System.Windows.Forms.Label();
      this.grpFlowChartExplorer = new System.Windows.Forms.GroupBox();
      this.btnFlowChartTreeBackColor = new System.Windows.Forms.Button();
      this.pbxFlowChartTreeBackColor = new System.Windows.Forms.PictureBox();
      this.btnFlowChartTreeFontColor = new System.Windows.Forms.Button();
      this.pbxFlowChartTreeFontColor = new System.Windows.Forms.PictureBox();
      this.lblFlowChartTreeFontColor = new System.Windows.Forms.Label();
      this.lblFlowChartTreeBackColor = new System.Windows.Forms.Label();
      this.btnFlowChartTreeFont = new System.Windows.Forms.Button();
      this.txtFlowChartTreeFont = new System.Windows.Forms.TextBox();
      this.lblFlowChartTreeFont = new System.Windows.Forms.Label();
      this.grpToolbar = new System.Windows.Forms.GroupBox();
      this.grpToolbarIcons = new System.Windows.Forms.GroupBox();
      this.rbToolbarIconsLarge = new System.Windows.Forms.RadioButton();
      this.rbToolbarIconsSmall = new System.Windows.Forms.RadioButton();
      this.chkToolbarLabels = new System.Windows.Forms.CheckBox();
      this.DesignerTab = new System.Windows.Forms.TabPage();
      this.grpRulers = new System.Windows.Forms.GroupBox();
      this.grpRulerOptions = new System.Windows.Forms.GroupBox();
      this.lblRulerLines = new System.Windows.Forms.Label();
      this.btnRulerLinesEdit = new System.Windows.Forms.Button();
      this.btnRulerFont = new System.Windows.Forms.Button();
      this.pbxRulerLines = new System.Windows.Forms.PictureBox();
      this.txtRulerFont = new System.Windows.Forms.TextBox();
      this.lblRulerFont = new System.Windows.Forms.Label();
      this.btnRulerTextColor = new System.Windows.Forms.Button();
      this.pbxRulerTextColor = new System.Windows.Forms.PictureBox();
      this.lblRulerTextColor = new System.Windows.Forms.Label();
      this.btnRulerBackColor = new System.Windows.Forms.Button();
      this.pbxRulerBackColor = new System.Windows.Forms.PictureBox();
      this.lblRulerBackColor = new System.Windows.Forms.Label();
      this.chkRulers = new System.Windows.Forms.CheckBox();
      this.grpGeneral = new System.Windows.Forms.GroupBox();
      this.grpCrossOver = new System.Windows.Forms.GroupBox();
      this.rbCrossingDiveUnder = new System.Windows.Forms.RadioButton();
      this.rbCrossingHopOver = new System.Windows.Forms.RadioButton();
      this.rbCrossingNone = new System.Windows.Forms.RadioButton();
      this.chkAutoZoom = new System.Windows.Forms.CheckBox();
      this.chkShowAnchors = new System.Windows.Forms.CheckBox();
      this.chkGridLines = new System.Windows.Forms.CheckBox();
      this.DesignerColorsTab = new System.Windows.Forms.TabPage();
      this.DesignerColorsGrid = new System.Windows.Forms.DataGridView();
      this.BlockColorsTab = new System.Windows.Forms.TabPage();
      this.BlockColorsGrid = new System.Windows.Forms.DataGridView();
      this.splitter1 = new System.Windows.Forms.Splitter();
      this.BlockColorsGrp = new System.Windows.Forms.GroupBox();
      this.btnEditMessageThumbnailFont = new System.Windows.Forms.Button();
      this.txtMessageThumbnailFont = new System.Windows.Forms.TextBox();
      this.lblMessageThumbnailFont = new System.Windows.Forms.Label();
      this.btnEditBlockInsideText = new System.Windows.Forms.Button();
      this.btnEditOutsideBlockText = new System.Windows.Forms.Button();
      this.txtBlockOutsideTextFont = new System.Windows.Forms.TextBox();
      this.txtBlockInsideTextFont = new System.Windows.Forms.TextBox();
      this.lblBlockOutsideText = new System.Windows.Forms.Label();
      this.lblBlockInsideText = new System.Windows.Forms.Label();
      this.btnEditBlockNumber = new System.Windows.Forms.Button();
      this.txtBlockNumberFont = new System.Windows.Forms.TextBox();
      this.lblBlockNumber = new System.Windows.Forms.Label();
      this.btnEditBlockText = new System.Windows.Forms.Button();
      this.txtBlockTextFont = new System.Windows.Forms.TextBox();
      this.lblBlockText = new System.Windows.Forms.Label();
      this.chkFillBlocks = new System.Windows.Forms.CheckBox();
      this.DataItemEditorTab = new System.Windows.Forms.TabPage();
      this.DIColorsGrid = new System.Windows.Forms.DataGridView();
      this.splitter2 = new System.Windows.Forms.Splitter();
      this.grpDIFonts = new System.Windows.Forms.GroupBox();
      this.btnDIGridHeaderFont = new System.Windows.Forms.Button();
      this.txtDIGridHeaderFont = new System.Windows.Forms.TextBox();
      this.lblDIGridHeaderFont = new System.Windows.Forms.Label();
      this.btnDIGridFont = new System.Windows.Forms.Button();
      this.txtDIGridFont = new System.Windows.Forms.TextBox();
      this.lblDIGridFont = new System.Windows.Forms.Label();
      this.btnDIHeaderFont = new System.Windows.Forms.Button();
      this.txtDIHeaderFont = new System.Windows.Forms.TextBox();
      this.lblDIHeaderFont = new System.Windows.Forms.Label();
      this.DebugTab = new System.Windows.Forms.TabPage();
      this.DbgColorsGrid = new System.Windows.Forms.DataGridView();
      this.groupBox2 = new System.Windows.Forms.GroupBox();
      this.btnDbgGridFont = new System.Windows.Forms.Button();
      this.txtDbgGridFont = new System.Windows.Forms.TextBox();
      this.lblDbgGrid = new System.Windows.Forms.Label();
      this.btnDbgHeaderFont = new System.Windows.Forms.Button();
      this.txtDbgHeaderFont = new System.Windows.Forms.TextBox();
      this.lblDbgHdr = new System.Windows.Forms.Label();
      this.btnOK = new System.Windows.Forms.Button();
      this.btnCancel = new System.Windows.Forms.Button();
      this.MainTab.SuspendLayout();
      this.GeneralTab.SuspendLayout();
      this.grpMessageGrp.SuspendLayout();
      ( (  System.ComponentModel.ISupportInitialize )( this.MessageColorsGrid ) ).BeginInit();
      this.grpFlowChartExplorer.SuspendLayout();
      ( (  System.ComponentModel.ISupportInitialize )( this.pbxFlowChartTreeBackColor ) ).BeginInit();
      ( (  System.ComponentModel.ISupportInitialize )( this.pbxFlowChartTreeFontColor ) ).BeginInit();
      this.grpToolbar.SuspendLayout();
      this.grpToolbarIcons.SuspendLayout();
      this.DesignerTab.SuspendLayout();
      this.grpRulers.SuspendLayout();
      this.grpRulerOptions.SuspendLayout();
      ( (  System.ComponentModel.ISupportInitialize )( this.pbxRulerLines ) ).BeginInit();
      ( (  System.ComponentModel.ISupportInitialize )( this.pbxRulerTextColor ) ).BeginInit();
      ( (  System.ComponentModel.ISupportInitialize )( this.pbxRulerBackColor ) ).BeginInit();
      this.grpGeneral.SuspendLayout();
      this.grpCrossOver.SuspendLayout();
      this.DesignerColorsTab.SuspendLayout();
      ( (  System.ComponentModel.ISupportInitialize )( this.DesignerColorsGrid ) ).BeginInit();
      this.BlockColorsTab.SuspendLayout();
      ( (  System.ComponentModel.ISupportInitialize )( this.BlockColorsGrid ) ).BeginInit();
      this.BlockColorsGrp.SuspendLayout();
      this.DataItemEditorTab.SuspendLayout();
      ( (  System.ComponentModel.ISupportInitialize )( this.DIColorsGrid ) ).BeginInit();
      this.grpDIFonts.SuspendLayout();
      this.DebugTab.SuspendLayout();
      ( (  System.ComponentModel.ISupportInitialize )( this.DbgColorsGrid ) ).BeginInit();
      this.groupBox2.SuspendLayout();
      this.SuspendLayout();
      // 
      // MainTab
      // 
      resources.ApplyResources( this.MainTab, "MainTab" );
      this.MainTab.BackgroundImage = null;
      this.MainTab.Controls.Add( this.GeneralTab );
      this.MainTab.Controls.Add( this.DesignerTab );
      this.MainTab.Controls.Add( this.DesignerColorsTab );
      this.MainTab.Controls.Add( this.BlockColorsTab );
      this.MainTab.Controls.Add( this.DataItemEditorTab );
      this.MainTab.Controls.Add( this.DebugTab );
      this.MainTab.Font = null;
      this.MainTab.Name = "MainTab";
      this.MainTab.SelectedIndex = 0;
      // 
      // GeneralTab
      // 
      resources.ApplyResources( this.GeneralTab, "GeneralTab" );
      this.GeneralTab.BackgroundImage = null;
      this.GeneralTab.Controls.Add( this.grpMessageGrp );
      this.GeneralTab.Controls.Add( this.grpFlowChartExplorer );
      this.GeneralTab.Controls.Add( this.grpToolbar );
      this.GeneralTab.Font = null;
      this.GeneralTab.Name = "GeneralTab";
      this.GeneralTab.UseVisualStyleBackColor = true;
      // 
      // grpMessageGrp
      // 
      resources.ApplyResources( this.grpMessageGrp, "grpMessageGrp" );
      this.grpMessageGrp.BackgroundImage = null;
      this.grpMessageGrp.Controls.Add( this.MessageColorsGrid );
      this.grpMessageGrp.Controls.Add( this.cboMessageFont );
      this.grpMessageGrp.Controls.Add( this.lblMessageFont );
      this.grpMessageGrp.Font = null;
      this.grpMessageGrp.Name = "grpMessageGrp";
      this.grpMessageGrp.TabStop = false;
      // 
      // MessageColorsGrid
      // 
      resources.ApplyResources( this.MessageColorsGrid, "MessageColorsGrid" );
      this.MessageColorsGrid.BackgroundImage = null;
      this.MessageColorsGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
      this.MessageColorsGrid.Font = null;
      this.MessageColorsGrid.Name = "MessageColorsGrid";
      this.MessageColorsGrid.RowTemplate.Height = 24;
      // 
      // cboMessageFont
      // 
      resources.ApplyResources( this.cboMessageFont, "cboMessageFont" );
      this.cboMessageFont.BackgroundImage = null;
      this.cboMessageFont.Font = null;
      this.cboMessageFont.FormattingEnabled = true;
      this.cboMessageFont.Name = "cboMessageFont";
      this.cboMessageFont.SelectedIndexChanged += new System.EventHandler( this.cboMessageFont_SelectedIndexChanged );
      // 
      // lblMessageFont
      // 
      resources.ApplyResources( this.lblMessageFont, "lblMessageFont" );
      this.lblMessageFont.Font = null;
      this.lblMessageFont.Name = "lblMessageFont";
      // 
      // grpFlowChartExplorer
      // 
      resources.ApplyResources( this.grpFlowChartExplorer, "grpFlowChartExplorer" );
      this.grpFlowChartExplorer.BackgroundImage = null;
      this.grpFlowChartExplorer.Controls.Add( this.btnFlowChartTreeBackColor );
      this.grpFlowChartExplorer.Controls.Add( this.pbxFlowChartTreeBackColor );
      this.grpFlowChartExplorer.Controls.Add( this.btnFlowChartTreeFontColor );
      this.grpFlowChartExplorer.Controls.Add( this.pbxFlowChartTreeFontColor );
      this.grpFlowChartExplorer.Controls.Add( this.lblFlowChartTreeFontColor );
      this.grpFlowChartExplorer.Controls.Add( this.lblFlowChartTreeBackColor );
      this.grpFlowChartExplorer.Controls.Add( this.btnFlowChartTreeFont );
      this.grpFlowChartExplorer.Controls.Add( this.txtFlowChartTreeFont );
      this.grpFlowChartExplorer.Controls.Add( this.lblFlowChartTreeFont );
      this.grpFlowChartExplorer.Font = null;
      this.grpFlowChartExplorer.Name = "grpFlowChartExplorer";
      this.grpFlowChartExplorer.TabStop = false;
      // 
      // btnFlowChartTreeBackColor
      // 
      resources.ApplyResources( this.btnFlowChartTreeBackColor, "btnFlowChartTreeBackColor" );
      this.btnFlowChartTreeBackColor.BackgroundImage = null;
      this.btnFlowChartTreeBackColor.Font = null;
      this.btnFlowChartTreeBackColor.Name = "btnFlowChartTreeBackColor";
      this.btnFlowChartTreeBackColor.UseVisualStyleBackColor = true;
      this.btnFlowChartTreeBackColor.Click += new System.EventHandler( this.btnFlowChartTreeBackColor_Click );
      // 
      // pbxFlowChartTreeBackColor
      // 
      resources.ApplyResources( this.pbxFlowChartTreeBackColor, "pbxFlowChartTreeBackColor" );
      this.pbxFlowChartTreeBackColor.BackgroundImage = null;
      this.pbxFlowChartTreeBackColor.Font = null;
      this.pbxFlowChartTreeBackColor.ImageLocation = null;
      this.pbxFlowChartTreeBackColor.Name = "pbxFlowChartTreeBackColor";
      this.pbxFlowChartTreeBackColor.TabStop = false;
      // 
      // btnFlowChartTreeFontColor
      // 
      resources.ApplyResources( this.btnFlowChartTreeFontColor, "btnFlowChartTreeFontColor" );
      this.btnFlowChartTreeFontColor.BackgroundImage = null;
      this.btnFlowChartTreeFontColor.Font = null;
      this.btnFlowChartTreeFontColor.Name = "btnFlowChartTreeFontColor";
      this.btnFlowChartTreeFontColor.UseVisualStyleBackColor = true;
      this.btnFlowChartTreeFontColor.Click += new System.EventHandler( this.btnFlowChartTreeFontColor_Click );
      // 
      // pbxFlowChartTreeFontColor
      // 
      resources.ApplyResources( this.pbxFlowChartTreeFontColor, "pbxFlowChartTreeFontColor" );
      this.pbxFlowChartTreeFontColor.BackgroundImage = null;
      this.pbxFlowChartTreeFontColor.Font = null;
      this.pbxFlowChartTreeFontColor.ImageLocation = null;
      this.pbxFlowChartTreeFontColor.Name = "pbxFlowChartTreeFontColor";
      this.pbxFlowChartTreeFontColor.TabStop = false;
      // 
      // lblFlowChartTreeFontColor
      // 
      resources.ApplyResources( this.lblFlowChartTreeFontColor, "lblFlowChartTreeFontColor" );
      this.lblFlowChartTreeFontColor.Font = null;
      this.lblFlowChartTreeFontColor.Name = "lblFlowChartTreeFontColor";
      // 
      // lblFlowChartTreeBackColor
      // 
      resources.ApplyResources( this.lblFlowChartTreeBackColor, "lblFlowChartTreeBackColor" );
      this.lblFlowChartTreeBackColor.Font = null;
      this.lblFlowChartTreeBackColor.Name = "lblFlowChartTreeBackColor";
      // 
      // btnFlowChartTreeFont
      // 
      resources.ApplyResources( this.btnFlowChartTreeFont, "btnFlowChartTreeFont" );
      this.btnFlowChartTreeFont.BackgroundImage = null;
      this.btnFlowChartTreeFont.Font = null;
      this.btnFlowChartTreeFont.Name = "btnFlowChartTreeFont";
      this.btnFlowChartTreeFont.UseVisualStyleBackColor = true;
      this.btnFlowChartTreeFont.Click += new System.EventHandler( this.btnFlowChartTreeFont_Click );
      // 
      // txtFlowChartTreeFont
      // 
      resources.ApplyResources( this.txtFlowChartTreeFont, "txtFlowChartTreeFont" );
      this.txtFlowChartTreeFont.BackgroundImage = null;
      this.txtFlowChartTreeFont.Font = null;
      this.txtFlowChartTreeFont.Name = "txtFlowChartTreeFont";
      this.txtFlowChartTreeFont.ReadOnly = true;
      // 
      // lblFlowChartTreeFont
      // 
      resources.ApplyResources( this.lblFlowChartTreeFont, "lblFlowChartTreeFont" );
      this.lblFlowChartTreeFont.Font = null;
      this.lblFlowChartTreeFont.Name = "lblFlowChartTreeFont";
      // 
      // grpToolbar
      // 
      resources.ApplyResources( this.grpToolbar, "grpToolbar" );
      this.grpToolbar.BackgroundImage = null;
      this.grpToolbar.Controls.Add( this.grpToolbarIcons );
      this.grpToolbar.Controls.Add( this.chkToolbarLabels );
      this.grpToolbar.Font = null;
      this.grpToolbar.Name = "grpToolbar";
      this.grpToolbar.TabStop = false;
      // 
      // grpToolbarIcons
      // 
      resources.ApplyResources( this.grpToolbarIcons, "grpToolbarIcons" );
      this.grpToolbarIcons.BackgroundImage = null;
      this.grpToolbarIcons.Controls.Add( this.rbToolbarIconsLarge );
      this.grpToolbarIcons.Controls.Add( this.rbToolbarIconsSmall );
      this.grpToolbarIcons.Font = null;
      this.grpToolbarIcons.Name = "grpToolbarIcons";
      this.grpToolbarIcons.TabStop = false;
      // 
      // rbToolbarIconsLarge
      // 
      resources.ApplyResources( this.rbToolbarIconsLarge, "rbToolbarIconsLarge" );
      this.rbToolbarIconsLarge.BackgroundImage = null;
      this.rbToolbarIconsLarge.Font = null;
      this.rbToolbarIconsLarge.Name = "rbToolbarIconsLarge";
      this.rbToolbarIconsLarge.TabStop = true;
      this.rbToolbarIconsLarge.UseVisualStyleBackColor = true;
      this.rbToolbarIconsLarge.Click += new System.EventHandler( this.rbToolbarIconsLarge_Click );
      // 
      // rbToolbarIconsSmall
      // 
      resources.ApplyResources( this.rbToolbarIconsSmall, "rbToolbarIconsSmall" );
      this.rbToolbarIconsSmall.BackgroundImage = null;
      this.rbToolbarIconsSmall.Font = null;
      this.rbToolbarIconsSmall.Name = "rbToolbarIconsSmall";
      this.rbToolbarIconsSmall.TabStop = true;
      this.rbToolbarIconsSmall.UseVisualStyleBackColor = true;
      this.rbToolbarIconsSmall.Click += new System.EventHandler( this.rbToolbarIconsSmall_Click );
      // 
      // chkToolbarLabels
      // 
      resources.ApplyResources( this.chkToolbarLabels, "chkToolbarLabels" );
      this.chkToolbarLabels.BackgroundImage = null;
      this.chkToolbarLabels.Font = null;
      this.chkToolbarLabels.Name = "chkToolbarLabels";
      this.chkToolbarLabels.UseVisualStyleBackColor = true;
      this.chkToolbarLabels.Click += new System.EventHandler( this.chkToolbarLabels_Click );
      // 
      // DesignerTab
      // 
      resources.ApplyResources( this.DesignerTab, "DesignerTab" );
      this.DesignerTab.BackgroundImage = null;
      this.DesignerTab.Controls.Add( this.grpRulers );
      this.DesignerTab.Controls.Add( this.grpGeneral );
      this.DesignerTab.Font = null;
      this.DesignerTab.Name = "DesignerTab";
      this.DesignerTab.UseVisualStyleBackColor = true;
      // 
      // grpRulers
      // 
      resources.ApplyResources( this.grpRulers, "grpRulers" );
      this.grpRulers.BackgroundImage = null;
      this.grpRulers.Controls.Add( this.grpRulerOptions );
      this.grpRulers.Controls.Add( this.chkRulers );
      this.grpRulers.Font = null;
      this.grpRulers.Name = "grpRulers";
      this.grpRulers.TabStop = false;
      // 
      // grpRulerOptions
      // 
      resources.ApplyResources( this.grpRulerOptions, "grpRulerOptions" );
      this.grpRulerOptions.BackgroundImage = null;
      this.grpRulerOptions.Controls.Add( this.lblRulerLines );
      this.grpRulerOptions.Controls.Add( this.btnRulerLinesEdit );
      this.grpRulerOptions.Controls.Add( this.btnRulerFont );
      this.grpRulerOptions.Controls.Add( this.pbxRulerLines );
      this.grpRulerOptions.Controls.Add( this.txtRulerFont );
      this.grpRulerOptions.Controls.Add( this.lblRulerFont );
      this.grpRulerOptions.Controls.Add( this.btnRulerTextColor );
      this.grpRulerOptions.Controls.Add( this.pbxRulerTextColor );
      this.grpRulerOptions.Controls.Add( this.lblRulerTextColor );
      this.grpRulerOptions.Controls.Add( this.btnRulerBackColor );
      this.grpRulerOptions.Controls.Add( this.pbxRulerBackColor );
      this.grpRulerOptions.Controls.Add( this.lblRulerBackColor );
      this.grpRulerOptions.Font = null;
      this.grpRulerOptions.Name = "grpRulerOptions";
      this.grpRulerOptions.TabStop = false;
      // 
      // lblRulerLines
      // 
      resources.ApplyResources( this.lblRulerLines, "lblRulerLines" );
      this.lblRulerLines.Font = null;
      this.lblRulerLines.Name = "lblRulerLines";
      // 
      // btnRulerLinesEdit
      // 
      resources.ApplyResources( this.btnRulerLinesEdit, "btnRulerLinesEdit" );
      this.btnRulerLinesEdit.BackgroundImage = null;
      this.btnRulerLinesEdit.Font = null;
      this.btnRulerLinesEdit.Name = "btnRulerLinesEdit";
      this.btnRulerLinesEdit.UseVisualStyleBackColor = true;
      this.btnRulerLinesEdit.Click += new System.EventHandler( this.btnRulerLinesEdit_Click );
      // 
      // btnRulerFont
      // 
      resources.ApplyResources( this.btnRulerFont, "btnRulerFont" );
      this.btnRulerFont.BackgroundImage = null;
      this.btnRulerFont.Font = null;
      this.btnRulerFont.Name = "btnRulerFont";
      this.btnRulerFont.UseVisualStyleBackColor = true;
      this.btnRulerFont.Click += new System.EventHandler( this.btnRulerFont_Click );
      // 
      // pbxRulerLines
      // 
      resources.ApplyResources( this.pbxRulerLines, "pbxRulerLines" );
      this.pbxRulerLines.BackColor = System.Drawing.Color.FromArgb( ( (int)( ( (byte)( 224 ) ) ) ), ( (int)( ( (byte)( 224 ) ) ) ), ( (int)( ( (byte)( 224 ) ) ) ) );
      this.pbxRulerLines.BackgroundImage = null;
      this.pbxRulerLines.Font = null;
      this.pbxRulerLines.ImageLocation = null;
      this.pbxRulerLines.Name = "pbxRulerLines";
      this.pbxRulerLines.TabStop = false;
      // 
      // txtRulerFont
      // 
      resources.ApplyResources( this.txtRulerFont, "txtRulerFont" );
      this.txtRulerFont.BackgroundImage = null;
      this.txtRulerFont.Font = null;
      this.txtRulerFont.Name = "txtRulerFont";
      this.txtRulerFont.ReadOnly = true;
      // 
      // lblRulerFont
      // 
      resources.ApplyResources( this.lblRulerFont, "lblRulerFont" );
      this.lblRulerFont.Font = null;
      this.lblRulerFont.Name = "lblRulerFont";
      // 
      // btnRulerTextColor
      // 
      resources.ApplyResources( this.btnRulerTextColor, "btnRulerTextColor" );
      this.btnRulerTextColor.BackgroundImage = null;
      this.btnRulerTextColor.Font = null;
      this.btnRulerTextColor.Name = "btnRulerTextColor";
      this.btnRulerTextColor.UseVisualStyleBackColor = true;
      this.btnRulerTextColor.Click += new System.EventHandler( this.btnRulerTextColor_Click );
      // 
      // pbxRulerTextColor
      // 
      resources.ApplyResources( this.pbxRulerTextColor, "pbxRulerTextColor" );
      this.pbxRulerTextColor.BackColor = System.Drawing.Color.FromArgb( ( (int)( ( (byte)( 224 ) ) ) ), ( (int)( ( (byte)( 224 ) ) ) ), ( (int)( ( (byte)( 224 ) ) ) ) );
      this.pbxRulerTextColor.BackgroundImage = null;
      this.pbxRulerTextColor.Font = null;
      this.pbxRulerTextColor.ImageLocation = null;
      this.pbxRulerTextColor.Name = "pbxRulerTextColor";
      this.pbxRulerTextColor.TabStop = false;
      // 
      // lblRulerTextColor
      // 
      resources.ApplyResources( this.lblRulerTextColor, "lblRulerTextColor" );
      this.lblRulerTextColor.Font = null;
      this.lblRulerTextColor.Name = "lblRulerTextColor";
      // 
      // btnRulerBackColor
      // 
      resources.ApplyResources( this.btnRulerBackColor, "btnRulerBackColor" );
      this.btnRulerBackColor.BackgroundImage = null;
      this.btnRulerBackColor.Font = null;
      this.btnRulerBackColor.Name = "btnRulerBackColor";
      this.btnRulerBackColor.UseVisualStyleBackColor = true;
      this.btnRulerBackColor.Click += new System.EventHandler( this.btnRulerBackColor_Click );
      // 
      // pbxRulerBackColor
      // 
      resources.ApplyResources( this.pbxRulerBackColor, "pbxRulerBackColor" );
      this.pbxRulerBackColor.BackColor = System.Drawing.Color.FromArgb( ( (int)( ( (byte)( 224 ) ) ) ), ( (int)( ( (byte)( 224 ) ) ) ), ( (int)( ( (byte)( 224 ) ) ) ) );
      this.pbxRulerBackColor.BackgroundImage = null;
      this.pbxRulerBackColor.Font = null;
      this.pbxRulerBackColor.ImageLocation = null;
      this.pbxRulerBackColor.Name = "pbxRulerBackColor";
      this.pbxRulerBackColor.TabStop = false;
      // 
      // lblRulerBackColor
      // 
      resources.ApplyResources( this.lblRulerBackColor, "lblRulerBackColor" );
      this.lblRulerBackColor.Font = null;
      this.lblRulerBackColor.Name = "lblRulerBackColor";
      // 
      // chkRulers
      // 
      resources.ApplyResources( this.chkRulers, "chkRulers" );
      this.chkRulers.BackgroundImage = null;
      this.chkRulers.Font = null;
      this.chkRulers.Name = "chkRulers";
      this.chkRulers.UseVisualStyleBackColor = true;
      this.chkRulers.CheckedChanged += new System.EventHandler( this.chkRulers_CheckedChanged );
      // 
      // grpGeneral
      // 
      resources.ApplyResources( this.grpGeneral, "grpGeneral" );
      this.grpGeneral.BackgroundImage = null;
      this.grpGeneral.Controls.Add( this.grpCrossOver );
      this.grpGeneral.Controls.Add( this.chkAutoZoom );
      this.grpGeneral.Controls.Add( this.chkShowAnchors );
      this.grpGeneral.Controls.Add( this.chkGridLines );
      this.grpGeneral.Font = null;
      this.grpGeneral.Name = "grpGeneral";
      this.grpGeneral.TabStop = false;
      // 
      // grpCrossOver
      // 
      resources.ApplyResources( this.grpCrossOver, "grpCrossOver" );
      this.grpCrossOver.BackgroundImage = null;
      this.grpCrossOver.Controls.Add( this.rbCrossingDiveUnder );
      this.grpCrossOver.Controls.Add( this.rbCrossingHopOver );
      this.grpCrossOver.Controls.Add( this.rbCrossingNone );
      this.grpCrossOver.Font = null;
      this.grpCrossOver.Name = "grpCrossOver";
      this.grpCrossOver.TabStop = false;
      // 
      // rbCrossingDiveUnder
      // 
      resources.ApplyResources( this.rbCrossingDiveUnder, "rbCrossingDiveUnder" );
      this.rbCrossingDiveUnder.BackgroundImage = null;
      this.rbCrossingDiveUnder.Font = null;
      this.rbCrossingDiveUnder.Name = "rbCrossingDiveUnder";
      this.rbCrossingDiveUnder.TabStop = true;
      this.rbCrossingDiveUnder.UseVisualStyleBackColor = true;
      this.rbCrossingDiveUnder.Click += new System.EventHandler( this.rbCrossingDiveUnder_Click );
      // 
      // rbCrossingHopOver
      // 
      resources.ApplyResources( this.rbCrossingHopOver, "rbCrossingHopOver" );
      this.rbCrossingHopOver.BackgroundImage = null;
      this.rbCrossingHopOver.Font = null;
      this.rbCrossingHopOver.Name = "rbCrossingHopOver";
      this.rbCrossingHopOver.TabStop = true;
      this.rbCrossingHopOver.UseVisualStyleBackColor = true;
      this.rbCrossingHopOver.Click += new System.EventHandler( this.rbCrossingHopOver_Click );
      // 
      // rbCrossingNone
      // 
      resources.ApplyResources( this.rbCrossingNone, "rbCrossingNone" );
      this.rbCrossingNone.BackgroundImage = null;
      this.rbCrossingNone.Font = null;
      this.rbCrossingNone.Name = "rbCrossingNone";
      this.rbCrossingNone.TabStop = true;
      this.rbCrossingNone.UseVisualStyleBackColor = true;
      this.rbCrossingNone.Click += new System.EventHandler( this.rbCrossingNone_Click );
      // 
      // chkAutoZoom
      // 
      resources.ApplyResources( this.chkAutoZoom, "chkAutoZoom" );
      this.chkAutoZoom.BackgroundImage = null;
      this.chkAutoZoom.Font = null;
      this.chkAutoZoom.Name = "chkAutoZoom";
      this.chkAutoZoom.UseVisualStyleBackColor = true;
      this.chkAutoZoom.CheckedChanged += new System.EventHandler( this.chkAutoZoom_CheckedChanged );
      // 
      // chkShowAnchors
      // 
      resources.ApplyResources( this.chkShowAnchors, "chkShowAnchors" );
      this.chkShowAnchors.BackgroundImage = null;
      this.chkShowAnchors.Font = null;
      this.chkShowAnchors.Name = "chkShowAnchors";
      this.chkShowAnchors.UseVisualStyleBackColor = true;
      this.chkShowAnchors.CheckedChanged += new System.EventHandler( this.chkShowAnchors_CheckedChanged );
      // 
      // chkGridLines
      // 
      resources.ApplyResources( this.chkGridLines, "chkGridLines" );
      this.chkGridLines.BackgroundImage = null;
      this.chkGridLines.Font = null;
      this.chkGridLines.Name = "chkGridLines";
      this.chkGridLines.UseVisualStyleBackColor = true;
      this.chkGridLines.CheckedChanged += new System.EventHandler( this.chkGridLines_CheckedChanged );
      // 
      // DesignerColorsTab
      // 
      resources.ApplyResources( this.DesignerColorsTab, "DesignerColorsTab" );
      this.DesignerColorsTab.BackgroundImage = null;
      this.DesignerColorsTab.Controls.Add( this.DesignerColorsGrid );
      this.DesignerColorsTab.Font = null;
      this.DesignerColorsTab.Name = "DesignerColorsTab";
      this.DesignerColorsTab.UseVisualStyleBackColor = true;
      // 
      // DesignerColorsGrid
      // 
      resources.ApplyResources( this.DesignerColorsGrid, "DesignerColorsGrid" );
      this.DesignerColorsGrid.BackgroundImage = null;
      this.DesignerColorsGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
      this.DesignerColorsGrid.Font = null;
      this.DesignerColorsGrid.Name = "DesignerColorsGrid";
      this.DesignerColorsGrid.RowTemplate.Height = 24;
      // 
      // BlockColorsTab
      // 
      resources.ApplyResources( this.BlockColorsTab, "BlockColorsTab" );
      this.BlockColorsTab.BackgroundImage = null;
      this.BlockColorsTab.Controls.Add( this.BlockColorsGrid );
      this.BlockColorsTab.Controls.Add( this.splitter1 );
      this.BlockColorsTab.Controls.Add( this.BlockColorsGrp );
      this.BlockColorsTab.Font = null;
      this.BlockColorsTab.Name = "BlockColorsTab";
      this.BlockColorsTab.UseVisualStyleBackColor = true;
      // 
      // BlockColorsGrid
      // 
      resources.ApplyResources( this.BlockColorsGrid, "BlockColorsGrid" );
      this.BlockColorsGrid.BackgroundImage = null;
      this.BlockColorsGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
      this.BlockColorsGrid.Font = null;
      this.BlockColorsGrid.Name = "BlockColorsGrid";
      this.BlockColorsGrid.RowTemplate.Height = 24;
      // 
      // splitter1
      // 
      resources.ApplyResources( this.splitter1, "splitter1" );
      this.splitter1.BackgroundImage = null;
      this.splitter1.Font = null;
      this.splitter1.Name = "splitter1";
      this.splitter1.TabStop = false;
      // 
      // BlockColorsGrp
      // 
      resources.ApplyResources( this.BlockColorsGrp, "BlockColorsGrp" );
      this.BlockColorsGrp.BackgroundImage = null;
      this.BlockColorsGrp.Controls.Add( this.btnEditMessageThumbnailFont );
      this.BlockColorsGrp.Controls.Add( this.txtMessageThumbnailFont );
      this.BlockColorsGrp.Controls.Add( this.lblMessageThumbnailFont );
      this.BlockColorsGrp.Controls.Add( this.btnEditBlockInsideText );
      this.BlockColorsGrp.Controls.Add( this.btnEditOutsideBlockText );
      this.BlockColorsGrp.Controls.Add( this.txtBlockOutsideTextFont );
      this.BlockColorsGrp.Controls.Add( this.txtBlockInsideTextFont );
      this.BlockColorsGrp.Controls.Add( this.lblBlockOutsideText );
      this.BlockColorsGrp.Controls.Add( this.lblBlockInsideText );
      this.BlockColorsGrp.Controls.Add( this.btnEditBlockNumber );
      this.BlockColorsGrp.Controls.Add( this.txtBlockNumberFont );
      this.BlockColorsGrp.Controls.Add( this.lblBlockNumber );
      this.BlockColorsGrp.Controls.Add( this.btnEditBlockText );
      this.BlockColorsGrp.Controls.Add( this.txtBlockTextFont );
      this.BlockColorsGrp.Controls.Add( this.lblBlockText );
      this.BlockColorsGrp.Controls.Add( this.chkFillBlocks );
      this.BlockColorsGrp.Font = null;
      this.BlockColorsGrp.Name = "BlockColorsGrp";
      this.BlockColorsGrp.TabStop = false;
      // 
      // btnEditMessageThumbnailFont
      // 
      resources.ApplyResources( this.btnEditMessageThumbnailFont, "btnEditMessageThumbnailFont" );
      this.btnEditMessageThumbnailFont.BackgroundImage = null;
      this.btnEditMessageThumbnailFont.Font = null;
      this.btnEditMessageThumbnailFont.Name = "btnEditMessageThumbnailFont";
      this.btnEditMessageThumbnailFont.UseVisualStyleBackColor = true;
      this.btnEditMessageThumbnailFont.Click += new System.EventHandler( this.btnEditMessageThumbnailFont_Click );
      // 
      // txtMessageThumbnailFont
      // 
      resources.ApplyResources( this.txtMessageThumbnailFont, "txtMessageThumbnailFont" );
      this.txtMessageThumbnailFont.BackgroundImage = null;
      this.txtMessageThumbnailFont.Font = null;
      this.txtMessageThumbnailFont.Name = "txtMessageThumbnailFont";
      this.txtMessageThumbnailFont.ReadOnly = true;
      // 
      // lblMessageThumbnailFont
      // 
      resources.ApplyResources( this.lblMessageThumbnailFont, "lblMessageThumbnailFont" );
      this.lblMessageThumbnailFont.Font = null;
      this.lblMessageThumbnailFont.Name = "lblMessageThumbnailFont";
      // 
      // btnEditBlockInsideText
      // 
      resources.ApplyResources( this.btnEditBlockInsideText, "btnEditBlockInsideText" );
      this.btnEditBlockInsideText.BackgroundImage = null;
      this.btnEditBlockInsideText.Font = null;
      this.btnEditBlockInsideText.Name = "btnEditBlockInsideText";
      this.btnEditBlockInsideText.UseVisualStyleBackColor = true;
      this.btnEditBlockInsideText.Click += new System.EventHandler( this.btnEditBlockInsideText_Click );
      // 
      // btnEditOutsideBlockText
      // 
      resources.ApplyResources( this.btnEditOutsideBlockText, "btnEditOutsideBlockText" );
      this.btnEditOutsideBlockText.BackgroundImage = null;
      this.btnEditOutsideBlockText.Font = null;
      this.btnEditOutsideBlockText.Name = "btnEditOutsideBlockText";
      this.btnEditOutsideBlockText.UseVisualStyleBackColor = true;
      this.btnEditOutsideBlockText.Click += new System.EventHandler( this.btnEditOutsideBlockText_Click );
      // 
      // txtBlockOutsideTextFont
      // 
      resources.ApplyResources( this.txtBlockOutsideTextFont, "txtBlockOutsideTextFont" );
      this.txtBlockOutsideTextFont.BackgroundImage = null;
      this.txtBlockOutsideTextFont.Font = null;
      this.txtBlockOutsideTextFont.Name = "txtBlockOutsideTextFont";
      this.txtBlockOutsideTextFont.ReadOnly = true;
      // 
      // txtBlockInsideTextFont
      // 
      resources.ApplyResources( this.txtBlockInsideTextFont, "txtBlockInsideTextFont" );
      this.txtBlockInsideTextFont.BackgroundImage = null;
      this.txtBlockInsideTextFont.Font = null;
      this.txtBlockInsideTextFont.Name = "txtBlockInsideTextFont";
      this.txtBlockInsideTextFont.ReadOnly = true;
      // 
      // lblBlockOutsideText
      // 
      resources.ApplyResources( this.lblBlockOutsideText, "lblBlockOutsideText" );
      this.lblBlockOutsideText.Font = null;
      this.lblBlockOutsideText.Name = "lblBlockOutsideText";
      // 
      // lblBlockInsideText
      // 
      resources.ApplyResources( this.lblBlockInsideText, "lblBlockInsideText" );
      this.lblBlockInsideText.Font = null;
      this.lblBlockInsideText.Name = "lblBlockInsideText";
      // 
      // btnEditBlockNumber
      // 
      resources.ApplyResources( this.btnEditBlockNumber, "btnEditBlockNumber" );
      this.btnEditBlockNumber.BackgroundImage = null;
      this.btnEditBlockNumber.Font = null;
      this.btnEditBlockNumber.Name = "btnEditBlockNumber";
      this.btnEditBlockNumber.UseVisualStyleBackColor = true;
      this.btnEditBlockNumber.Click += new System.EventHandler( this.btnEditBlockNumber_Click );
      // 
      // txtBlockNumberFont
      // 
      resources.ApplyResources( this.txtBlockNumberFont, "txtBlockNumberFont" );
      this.txtBlockNumberFont.BackgroundImage = null;
      this.txtBlockNumberFont.Font = null;
      this.txtBlockNumberFont.Name = "txtBlockNumberFont";
      this.txtBlockNumberFont.ReadOnly = true;
      // 
      // lblBlockNumber
      // 
      resources.ApplyResources( this.lblBlockNumber, "lblBlockNumber" );
      this.lblBlockNumber.Font = null;
      this.lblBlockNumber.Name = "lblBlockNumber";
      // 
      // btnEditBlockText
      // 
      resources.ApplyResources( this.btnEditBlockText, "btnEditBlockText" );
      this.btnEditBlockText.BackgroundImage = null;
      this.btnEditBlockText.Font = null;
      this.btnEditBlockText.Name = "btnEditBlockText";
      this.btnEditBlockText.UseVisualStyleBackColor = true;
      this.btnEditBlockText.Click += new System.EventHandler( this.btnEditBlockText_Click );
      // 
      // txtBlockTextFont
      // 
      resources.ApplyResources( this.txtBlockTextFont, "txtBlockTextFont" );
      this.txtBlockTextFont.BackgroundImage = null;
      this.txtBlockTextFont.Font = null;
      this.txtBlockTextFont.Name = "txtBlockTextFont";
      this.txtBlockTextFont.ReadOnly = true;
      // 
      // lblBlockText
      // 
      resources.ApplyResources( this.lblBlockText, "lblBlockText" );
      this.lblBlockText.Font = null;
      this.lblBlockText.Name = "lblBlockText";
      // 
      // chkFillBlocks
      // 
      resources.ApplyResources( this.chkFillBlocks, "chkFillBlocks" );
      this.chkFillBlocks.BackgroundImage = null;
      this.chkFillBlocks.Font = null;
      this.chkFillBlocks.Name = "chkFillBlocks";
      this.chkFillBlocks.UseVisualStyleBackColor = true;
      this.chkFillBlocks.CheckedChanged += new System.EventHandler( this.chkFillBlocks_CheckedChanged );
      // 
      // DataItemEditorTab
      // 
      resources.ApplyResources( this.DataItemEditorTab, "DataItemEditorTab" );
      this.DataItemEditorTab.BackgroundImage = null;
      this.DataItemEditorTab.Controls.Add( this.DIColorsGrid );
      this.DataItemEditorTab.Controls.Add( this.splitter2 );
      this.DataItemEditorTab.Controls.Add( this.grpDIFonts );
      this.DataItemEditorTab.Font = null;
      this.DataItemEditorTab.Name = "DataItemEditorTab";
      this.DataItemEditorTab.UseVisualStyleBackColor = true;
      // 
      // DIColorsGrid
      // 
      resources.ApplyResources( this.DIColorsGrid, "DIColorsGrid" );
      this.DIColorsGrid.BackgroundImage = null;
      this.DIColorsGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
      this.DIColorsGrid.Font = null;
      this.DIColorsGrid.Name = "DIColorsGrid";
      this.DIColorsGrid.RowTemplate.Height = 24;
      // 
      // splitter2
      // 
      resources.ApplyResources( this.splitter2, "splitter2" );
      this.splitter2.BackgroundImage = null;
      this.splitter2.Font = null;
      this.splitter2.Name = "splitter2";
      this.splitter2.TabStop = false;
      // 
      // grpDIFonts
      // 
      resources.ApplyResources( this.grpDIFonts, "grpDIFonts" );
      this.grpDIFonts.BackgroundImage = null;
      this.grpDIFonts.Controls.Add( this.btnDIGridHeaderFont );
      this.grpDIFonts.Controls.Add( this.txtDIGridHeaderFont );
      this.grpDIFonts.Controls.Add( this.lblDIGridHeaderFont );
      this.grpDIFonts.Controls.Add( this.btnDIGridFont );
      this.grpDIFonts.Controls.Add( this.txtDIGridFont );
      this.grpDIFonts.Controls.Add( this.lblDIGridFont );
      this.grpDIFonts.Controls.Add( this.btnDIHeaderFont );
      this.grpDIFonts.Controls.Add( this.txtDIHeaderFont );
      this.grpDIFonts.Controls.Add( this.lblDIHeaderFont );
      this.grpDIFonts.Font = null;
      this.grpDIFonts.Name = "grpDIFonts";
      this.grpDIFonts.TabStop = false;
      // 
      // btnDIGridHeaderFont
      // 
      resources.ApplyResources( this.btnDIGridHeaderFont, "btnDIGridHeaderFont" );
      this.btnDIGridHeaderFont.BackgroundImage = null;
      this.btnDIGridHeaderFont.Font = null;
      this.btnDIGridHeaderFont.Name = "btnDIGridHeaderFont";
      this.btnDIGridHeaderFont.UseVisualStyleBackColor = true;
      this.btnDIGridHeaderFont.Click += new System.EventHandler( this.btnDIGridHeaderFont_Click );
      // 
      // txtDIGridHeaderFont
      // 
      resources.ApplyResources( this.txtDIGridHeaderFont, "txtDIGridHeaderFont" );
      this.txtDIGridHeaderFont.BackgroundImage = null;
      this.txtDIGridHeaderFont.Font = null;
      this.txtDIGridHeaderFont.Name = "txtDIGridHeaderFont";
      this.txtDIGridHeaderFont.ReadOnly = true;
      // 
      // lblDIGridHeaderFont
      // 
      resources.ApplyResources( this.lblDIGridHeaderFont, "lblDIGridHeaderFont" );
      this.lblDIGridHeaderFont.Font = null;
      this.lblDIGridHeaderFont.Name = "lblDIGridHeaderFont";
      // 
      // btnDIGridFont
      // 
      resources.ApplyResources( this.btnDIGridFont, "btnDIGridFont" );
      this.btnDIGridFont.BackgroundImage = null;
      this.btnDIGridFont.Font = null;
      this.btnDIGridFont.Name = "btnDIGridFont";
      this.btnDIGridFont.UseVisualStyleBackColor = true;
      this.btnDIGridFont.Click += new System.EventHandler( this.btnDIGridFont_Click );
      // 
      // txtDIGridFont
      // 
      resources.ApplyResources( this.txtDIGridFont, "txtDIGridFont" );
      this.txtDIGridFont.BackgroundImage = null;
      this.txtDIGridFont.Font = null;
      this.txtDIGridFont.Name = "txtDIGridFont";
      this.txtDIGridFont.ReadOnly = true;
      // 
      // lblDIGridFont
      // 
      resources.ApplyResources( this.lblDIGridFont, "lblDIGridFont" );
      this.lblDIGridFont.Font = null;
      this.lblDIGridFont.Name = "lblDIGridFont";
      // 
      // btnDIHeaderFont
      // 
      resources.ApplyResources( this.btnDIHeaderFont, "btnDIHeaderFont" );
      this.btnDIHeaderFont.BackgroundImage = null;
      this.btnDIHeaderFont.Font = null;
      this.btnDIHeaderFont.Name = "btnDIHeaderFont";
      this.btnDIHeaderFont.UseVisualStyleBackColor = true;
      this.btnDIHeaderFont.Click += new System.EventHandler( this.btnDIHeaderFont_Click );
      // 
      // txtDIHeaderFont
      // 
      resources.ApplyResources( this.txtDIHeaderFont, "txtDIHeaderFont" );
      this.txtDIHeaderFont.BackgroundImage = null;
      this.txtDIHeaderFont.Font = null;
      this.txtDIHeaderFont.Name = "txtDIHeaderFont";
      this.txtDIHeaderFont.ReadOnly = true;
      // 
      // lblDIHeaderFont
      // 
      resources.ApplyResources( this.lblDIHeaderFont, "lblDIHeaderFont" );
      this.lblDIHeaderFont.Font = null;
      this.lblDIHeaderFont.Name = "lblDIHeaderFont";
      // 
      // DebugTab
      // 
      resources.ApplyResources( this.DebugTab, "DebugTab" );
      this.DebugTab.BackgroundImage = null;
      this.DebugTab.Controls.Add( this.DbgColorsGrid );
      this.DebugTab.Controls.Add( this.groupBox2 );
      this.DebugTab.Font = null;
      this.DebugTab.Name = "DebugTab";
      this.DebugTab.UseVisualStyleBackColor = true;
      // 
      // DbgColorsGrid
      // 
      resources.ApplyResources( this.DbgColorsGrid, "DbgColorsGrid" );
      this.DbgColorsGrid.BackgroundImage = null;
      this.DbgColorsGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
      this.DbgColorsGrid.Font = null;
      this.DbgColorsGrid.Name = "DbgColorsGrid";
      this.DbgColorsGrid.RowTemplate.Height = 24;
      // 
      // groupBox2
      // 
      resources.ApplyResources( this.groupBox2, "groupBox2" );
      this.groupBox2.BackgroundImage = null;
      this.groupBox2.Controls.Add( this.btnDbgGridFont );
      this.groupBox2.Controls.Add( this.txtDbgGridFont );
      this.groupBox2.Controls.Add( this.lblDbgGrid );
      this.groupBox2.Controls.Add( this.btnDbgHeaderFont );
      this.groupBox2.Controls.Add( this.txtDbgHeaderFont );
      this.groupBox2.Controls.Add( this.lblDbgHdr );
      this.groupBox2.Font = null;
      this.groupBox2.Name = "groupBox2";
      this.groupBox2.TabStop = false;
      // 
      // btnDbgGridFont
      // 
      resources.ApplyResources( this.btnDbgGridFont, "btnDbgGridFont" );
      this.btnDbgGridFont.BackgroundImage = null;
      this.btnDbgGridFont.Font = null;
      this.btnDbgGridFont.Name = "btnDbgGridFont";
      this.btnDbgGridFont.UseVisualStyleBackColor = true;
      this.btnDbgGridFont.Click += new System.EventHandler( this.btnDbgGridFont_Click );
      // 
      // txtDbgGridFont
      // 
      resources.ApplyResources( this.txtDbgGridFont, "txtDbgGridFont" );
      this.txtDbgGridFont.BackgroundImage = null;
      this.txtDbgGridFont.Font = null;
      this.txtDbgGridFont.Name = "txtDbgGridFont";
      this.txtDbgGridFont.ReadOnly = true;
      // 
      // lblDbgGrid
      // 
      resources.ApplyResources( this.lblDbgGrid, "lblDbgGrid" );
      this.lblDbgGrid.Font = null;
      this.lblDbgGrid.Name = "lblDbgGrid";
      // 
      // btnDbgHeaderFont
      // 
      resources.ApplyResources( this.btnDbgHeaderFont, "btnDbgHeaderFont" );
      this.btnDbgHeaderFont.BackgroundImage = null;
      this.btnDbgHeaderFont.Font = null;
      this.btnDbgHeaderFont.Name = "btnDbgHeaderFont";
      this.btnDbgHeaderFont.UseVisualStyleBackColor = true;
      this.btnDbgHeaderFont.Click += new System.EventHandler( this.btnDbgHeaderFont_Click );
      // 
      // txtDbgHeaderFont
      // 
      resources.ApplyResources( this.txtDbgHeaderFont, "txtDbgHeaderFont" );
      this.txtDbgHeaderFont.BackgroundImage = null;
      this.txtDbgHeaderFont.Font = null;
      this.txtDbgHeaderFont.Name = "txtDbgHeaderFont";
      this.txtDbgHeaderFont.ReadOnly = true;
      // 
      // lblDbgHdr
      // 
      resources.ApplyResources( this.lblDbgHdr, "lblDbgHdr" );
      this.lblDbgHdr.Font = null;
      this.lblDbgHdr.Name = "lblDbgHdr";
      // 
      // btnOK
      // 
      resources.ApplyResources( this.btnOK, "btnOK" );
      this.btnOK.BackgroundImage = null;
      this.btnOK.Name = "btnOK";
      this.btnOK.UseVisualStyleBackColor = true;
      this.btnOK.Click += new System.EventHandler( this.btnOK_Click );
      // 
      // btnCancel
      // 
      resources.ApplyResources( this.btnCancel, "btnCancel" );
      this.btnCancel.BackgroundImage = null;
      this.btnCancel.Name = "btnCancel";
      this.btnCancel.UseVisualStyleBackColor = true;
      this.btnCancel.Click += new System.EventHandler( this.btnCancel_Click );
      // 
      // DlgPreferences
      // 
      resources.ApplyResources( this, "$this" );
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.BackgroundImage = null;
      this.Controls.Add( this.btnCancel );
      this.Controls.Add( this.btnOK );
      this.Controls.Add( this.MainTab );
      this.Font = null;
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.HelpButton = true;
      this.Icon = null;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "DlgPreferences";
      this.ShowInTaskbar = false;
      this.Load += new System.EventHandler( this.DlgPreferences_Load );
      this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler( this.DlgPreferences_HelpButtonClicked );
      this.FormClosing += new System.Windows.Forms.FormClosingEventHandler( this.DlgPreferences_FormClosing );
      this.HelpRequested += new System.Windows.Forms.HelpEventHandler( this.DlgPreferences_HelpRequested );
      this.MainTab.ResumeLayout( false );
      this.GeneralTab.ResumeLayout( false );
      this.grpMessageGrp.ResumeLayout( false );
      this.grpMessageGrp.PerformLayout();
      ( (  System.ComponentModel.ISupportInitialize )( this.MessageColorsGrid ) ).EndInit();
      this.grpFlowChartExplorer.ResumeLayout( false );
      this.grpFlowChartExplorer.PerformLayout();
      ( (  System.ComponentModel.ISupportInitialize )( this.pbxFlowChartTreeBackColor ) ).EndInit();
      ( (  System.ComponentModel.ISupportInitialize )( this.pbxFlowChartTreeFontColor ) ).EndInit();
      this.grpToolbar.ResumeLayout( false );
      this.grpToolbar.PerformLayout();
      this.grpToolbarIcons.ResumeLayout( false );
      this.grpToolbarIcons.PerformLayout();
      this.DesignerTab.ResumeLayout( false );
      this.grpRulers.ResumeLayout( false );
      this.grpRulers.PerformLayout();
      this.grpRulerOptions.ResumeLayout( false );
      this.grpRulerOptions.PerformLayout();
      ( (  System.ComponentModel.ISupportInitialize )( this.pbxRulerLines ) ).EndInit();
      ( (  System.ComponentModel.ISupportInitialize )( this.pbxRulerTextColor ) ).EndInit();
      ( (  System.ComponentModel.ISupportInitialize )( this.pbxRulerBackColor ) ).EndInit();
      this.grpGeneral.ResumeLayout( false );
      this.grpGeneral.PerformLayout();
      this.grpCrossOver.ResumeLayout( false );
      this.grpCrossOver.PerformLayout();
      this.DesignerColorsTab.ResumeLayout( false );
      ( (  System.ComponentModel.ISupportInitialize )( this.DesignerColorsGrid ) ).EndInit();
      this.BlockColorsTab.ResumeLayout( false );
      ( (  System.ComponentModel.ISupportInitialize )( this.BlockColorsGrid ) ).EndInit();
      this.BlockColorsGrp.ResumeLayout( false );
      this.BlockColorsGrp.PerformLayout();
      this.DataItemEditorTab.ResumeLayout( false );
      ( (  System.ComponentModel.ISupportInitialize )( this.DIColorsGrid ) ).EndInit();
      this.grpDIFonts.ResumeLayout( false );
      this.grpDIFonts.PerformLayout();
      this.DebugTab.ResumeLayout( false );
      ( (  System.ComponentModel.ISupportInitialize )( this.DbgColorsGrid ) ).EndInit();
      this.groupBox2.ResumeLayout( false );
      this.groupBox2.PerformLayout();
      this.ResumeLayout( false );

    }

    #endregion

    private System.Windows.Forms.TabControl MainTab;
    private System.Windows.Forms.TabPage DesignerTab;
    private System.Windows.Forms.TabPage DesignerColorsTab;
    private System.Windows.Forms.Button btnOK;
    private System.Windows.Forms.Button btnCancel;
    private System.Windows.Forms.GroupBox grpGeneral;
    private System.Windows.Forms.CheckBox chkShowAnchors;
    private System.Windows.Forms.CheckBox chkGridLines;
    private System.Windows.Forms.GroupBox grpCrossOver;
    private System.Windows.Forms.RadioButton rbCrossingDiveUnder;
    private System.Windows.Forms.RadioButton rbCrossingHopOver;
    private System.Windows.Forms.RadioButton rbCrossingNone;
    private System.Windows.Forms.CheckBox chkAutoZoom;
    private System.Windows.Forms.TabPage BlockColorsTab;
    private System.Windows.Forms.GroupBox grpRulers;
    private System.Windows.Forms.GroupBox grpRulerOptions;
    private System.Windows.Forms.CheckBox chkRulers;
    private System.Windows.Forms.Button btnRulerBackColor;
    private System.Windows.Forms.PictureBox pbxRulerBackColor;
    private System.Windows.Forms.Label lblRulerBackColor;
    private System.Windows.Forms.Button btnRulerFont;
    private System.Windows.Forms.TextBox txtRulerFont;
    private System.Windows.Forms.Label lblRulerFont;
    private System.Windows.Forms.Button btnRulerTextColor;
    private System.Windows.Forms.PictureBox pbxRulerTextColor;
    private System.Windows.Forms.Label lblRulerTextColor;
    private System.Windows.Forms.DataGridView DesignerColorsGrid;
    private System.Windows.Forms.DataGridView BlockColorsGrid;
    private System.Windows.Forms.GroupBox BlockColorsGrp;
    private System.Windows.Forms.CheckBox chkFillBlocks;
    private System.Windows.Forms.Button btnEditBlockText;
    private System.Windows.Forms.TextBox txtBlockTextFont;
    private System.Windows.Forms.Label lblBlockText;
    private System.Windows.Forms.Button btnEditBlockNumber;
    private System.Windows.Forms.TextBox txtBlockNumberFont;
    private System.Windows.Forms.Label lblBlockNumber;
    private System.Windows.Forms.TabPage DataItemEditorTab;
    private System.Windows.Forms.TabPage GeneralTab;
    private System.Windows.Forms.GroupBox grpToolbar;
    private System.Windows.Forms.CheckBox chkToolbarLabels;
    private System.Windows.Forms.Splitter splitter1;
    private System.Windows.Forms.GroupBox grpToolbarIcons;
    private System.Windows.Forms.RadioButton rbToolbarIconsLarge;
    private System.Windows.Forms.RadioButton rbToolbarIconsSmall;
    private System.Windows.Forms.GroupBox grpFlowChartExplorer;
    private System.Windows.Forms.Label lblFlowChartTreeFontColor;
    private System.Windows.Forms.Label lblFlowChartTreeBackColor;
    private System.Windows.Forms.Button btnFlowChartTreeFont;
    private System.Windows.Forms.TextBox txtFlowChartTreeFont;
    private System.Windows.Forms.Label lblFlowChartTreeFont;
    private System.Windows.Forms.Button btnFlowChartTreeFontColor;
    private System.Windows.Forms.PictureBox pbxFlowChartTreeFontColor;
    private System.Windows.Forms.Button btnFlowChartTreeBackColor;
    private System.Windows.Forms.PictureBox pbxFlowChartTreeBackColor;
    private System.Windows.Forms.Label lblRulerLines;
    private System.Windows.Forms.Button btnRulerLinesEdit;
    private System.Windows.Forms.PictureBox pbxRulerLines;
    private System.Windows.Forms.GroupBox grpDIFonts;
    private System.Windows.Forms.DataGridView DIColorsGrid;
    private System.Windows.Forms.Splitter splitter2;
    private System.Windows.Forms.Button btnDIGridFont;
    private System.Windows.Forms.TextBox txtDIGridFont;
    private System.Windows.Forms.Label lblDIGridFont;
    private System.Windows.Forms.Button btnDIHeaderFont;
    private System.Windows.Forms.TextBox txtDIHeaderFont;
    private System.Windows.Forms.Label lblDIHeaderFont;
    private System.Windows.Forms.Button btnDIGridHeaderFont;
    private System.Windows.Forms.TextBox txtDIGridHeaderFont;
    private System.Windows.Forms.Label lblDIGridHeaderFont;
    private System.Windows.Forms.TextBox txtBlockOutsideTextFont;
    private System.Windows.Forms.TextBox txtBlockInsideTextFont;
    private System.Windows.Forms.Label lblBlockOutsideText;
    private System.Windows.Forms.Label lblBlockInsideText;
    private System.Windows.Forms.Button btnEditBlockInsideText;
    private System.Windows.Forms.Button btnEditOutsideBlockText;
    private System.Windows.Forms.GroupBox grpMessageGrp;
    private System.Windows.Forms.DataGridView MessageColorsGrid;
    private System.Windows.Forms.ComboBox cboMessageFont;
    private System.Windows.Forms.Label lblMessageFont;
    private System.Windows.Forms.TabPage DebugTab;
    private System.Windows.Forms.GroupBox groupBox2;
    private System.Windows.Forms.Button btnDbgGridFont;
    private System.Windows.Forms.TextBox txtDbgGridFont;
    private System.Windows.Forms.Label lblDbgGrid;
    private System.Windows.Forms.Button btnDbgHeaderFont;
    private System.Windows.Forms.TextBox txtDbgHeaderFont;
    private System.Windows.Forms.Label lblDbgHdr;
    private System.Windows.Forms.DataGridView DbgColorsGrid;
    private System.Windows.Forms.Button btnEditMessageThumbnailFont;
    private System.Windows.Forms.TextBox txtMessageThumbnailFont;
    private System.Windows.Forms.Label lblMessageThumbnailFont;
  }
}
