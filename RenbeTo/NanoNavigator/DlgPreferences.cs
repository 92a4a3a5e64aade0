/*
 * Edits the project and user preferences in a tabbed dialog. Load copies each stored value into
 * the controls: check boxes, radio buttons, read-only font preview boxes, colour swatches and five
 * three-column colour grids. btnOK writes them back through UpdatePreferencesIMDB. Setup must run
 * before the form is shown, because Load and every handler use the preference set, project and
 * host it stores. The code shares one project preference object and moves it between key groups by
 * assigning Prefix, so each key name only makes sense under the prefix last set. Edit handlers
 * only raise change flags, and nothing is stored until OK, where a second dialog chooses how to
 * save.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Text;
using System.ComponentModel;
using System.IO;
using Utilities;
using RenbeTo.ColorPicker;
using RenbeTo.NanoNavigator.Resources;

namespace RenbeTo.NanoNavigator
{
  internal sealed partial class DlgPreferences : Form
  {
    /// <summary>
    /// Outcome the caller reads through Result. It is Cancel from Setup, or when OK finds nothing
    /// to save or the save choice is ChangeNothing. It is OK after a save or reset, and Abort when
    /// btnCancel is pressed. Closing from the title bar keeps whatever value it already holds.
    /// </summary>
    private DialogResult _Result;
    /// <summary>
    /// Copy of the project preferences' changes flag as it stood when Setup ran, taken before Load
    /// clears that flag at the end of filling the controls.
    /// </summary>
    private Boolean _CachedChangesMade;
    /// <summary>
    /// Main window. It is the parent for font dialogs and help, the source of IsOnline in Load, and
    /// the receiver of the status text after a project update.
    /// </summary>
    private FrmMain _Host;
    /// <summary>
    /// Project whose Preferences content is replaced when the user saves, resets, or when Load
    /// finds preference errors.
    /// </summary>
    private NanoProject.IProject _Project;
    /// <summary>
    /// Project preference set taken from the manager in Setup. Every Item, GetColor, Font and
    /// Update call resolves its key under the Prefix last assigned, so each block in Load and
    /// UpdatePreferencesIMDB sets Prefix before touching keys.
    /// </summary>
    private Preferences _Preferences;
    /// <summary>
    /// The single colour picker that is open at a time. Each edit button disposes the previous
    /// picker before creating a new one. The colour-changed handlers read _OCP.Color, so this field
    /// must always refer to the picker that raised the event.
    /// </summary>
    private OfficeColorPicker _OCP;

    public DlgPreferences()
    {
      // Builds the controls from the designer part. No preference is read until Setup and Load
      // have run.
      InitializeComponent();
    }

    /// <summary>
    /// Must be called before the dialog is shown. It stores the project and host and fetches the
    /// project preference set that Load reads from. Result starts as Cancel, so a dialog dismissed
    /// without OK or Cancel reports Cancel.
    /// </summary>
    public void Setup( NanoProject.IProject Project, FrmMain Host )
    {
      _Project = Project;
      _Preferences = App.PrefMgr[ PrefType.Project ];
      _CachedChangesMade = _Preferences.ChangesMade;
      _Host = Host;
      _Result = DialogResult.Cancel;
    }

    /// <summary>
    /// Outcome for the caller after the dialog closes; _Result describes the possible values.
    /// </summary>
    public DialogResult Result
    {
      get { return _Result; }
    }

    /// <summary>
    /// Fills every tab from stored preferences, one prefix group at a time. Assigning Checked,
    /// SelectedItem and similar values here fires the controls' change handlers, which set the
    /// change flags. That is why both flags are cleared near the end of this method.
    /// </summary>
    private void DlgPreferences_Load( object sender, EventArgs e )
    {
      // The user preference set holds dialog-level settings under the "User" prefix: the last open
      // tab and the toolbar options.
      App.PrefMgr[ PrefType.User ].Prefix = "User";
        
      // Reopens the tab that was selected when the dialog last closed; FormClosing stores the
      // index under the same "Prefs" key.
      MainTab.SelectedIndex = Convert.ToInt32( App.PrefMgr[ PrefType.User ].Item( "Prefs" ) );
      
      // Stored flags use "1" for on, and any other value leaves the box unchecked.
      chkToolbarLabels.Checked = App.PrefMgr[ PrefType.User ].Item( "ToolBarLabels" ) == "1";

      // "1" selects large icons and "2" small ones. Any other value leaves both radio buttons as
      // the designer set them. UpdatePreferencesIMDB writes back "1" when large is checked and "2"
      // otherwise.
      switch ( App.PrefMgr[ PrefType.User ].Item( "ToolBarIcons" ) )
      {
        case "1":
          {
            rbToolbarIconsLarge.Checked = true;
            rbToolbarIconsSmall.Checked = false;
            break;
          }

        case "2":
          {
            rbToolbarIconsLarge.Checked = false;
            rbToolbarIconsSmall.Checked = true;
            break;
          }
      }

      // ================================================================
      // set up the Default Flow Chart Treeview (Explorer) fonts
      // ================================================================
      App.PrefMgr[ PrefType.Project ].Errors.ResetErrors();

      // The error list of the project preferences was just cleared. Anything reported by the reads
      // from here to the end of Load is therefore checked once, near the bottom of this method.
      _Preferences.Prefix = "Nano.FlowChartExplorer";

      // The picture boxes act as colour swatches. Their BackColor is the value that gets saved
      // later; no other copy of these colours is kept.
      pbxFlowChartTreeFontColor.BackColor = _Preferences.GetColor( "TreeFontColor" );
      pbxFlowChartTreeBackColor.BackColor = _Preferences.GetColor( "BackColor" );

      // The font text box is drawn in the tree's font, text colour and back colour, so it previews
      // how the explorer tree will look.
      FontProperties( _Preferences.Font( "TreeFont" ), txtFlowChartTreeFont, pbxFlowChartTreeFontColor.BackColor, pbxFlowChartTreeBackColor.BackColor );

      // ================================================================
      // set up the Message Editor fonts
      // ================================================================
      _Preferences.Prefix = "Nano.MessageEditor";
      
      // Lists every installed font family by name. The message editor stores only a family name,
      // not a size or style.
      InstalledFontCollection IFC = new InstalledFontCollection();

      foreach ( FontFamily ff in IFC.Families )
      {
        cboMessageFont.Items.Add( ff.Name );
      }

      // Sorting is switched on after the names are added, so the list appears in alphabetical
      // order.
      cboMessageFont.Sorted = true;
      // Selects the stored family name. If that name is not among the installed families, the box
      // is left without a selection.
      cboMessageFont.SelectedItem = _Preferences.Item( "Font" );

      // messages grid
      MessageColorsGrid.AllowUserToAddRows = false;
      // Rows are fixed. The grid is a list of colour settings, one per row, with a single cell
      // selected at a time and no column reordering, because the code addresses columns by index.
      MessageColorsGrid.AllowUserToDeleteRows = false;
      MessageColorsGrid.RowHeadersVisible = false;
      MessageColorsGrid.SelectionMode = DataGridViewSelectionMode.CellSelect;
      MessageColorsGrid.MultiSelect = false;
      MessageColorsGrid.AllowUserToOrderColumns = false;

      // Column 0 holds the read-only caption of the setting.
      DataGridViewTextBoxColumn tbc_Desc = new DataGridViewTextBoxColumn();
      tbc_Desc.ReadOnly = true;
      tbc_Desc.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
      tbc_Desc.ToolTipText = String.Empty;

      // Column 1 holds a small colour swatch that is stretched to fill the remaining width.
      DataGridViewImageColumn tbc_Image = new DataGridViewImageColumn();
      tbc_Image.ImageLayout = DataGridViewImageCellLayout.Stretch;
      tbc_Image.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
      tbc_Image.ToolTipText = String.Empty;

      // Column 2 holds the Edit button. The CellContentClick handler reacts only to this column
      // index, so the column order must stay description, image, button.
      DataGridViewButtonColumn bc_Edit = new DataGridViewButtonColumn();
      bc_Edit.Text = Nano_Resources.Preferences_EditCaption;
      bc_Edit.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
      bc_Edit.ToolTipText = String.Empty;

      MessageColorsGrid.Columns.AddRange( new DataGridViewColumn[] { tbc_Desc, tbc_Image, bc_Edit } );
      // Attached here rather than in the designer because the columns only exist after AddRange.
      MessageColorsGrid.CellContentClick += new DataGridViewCellEventHandler( MessageColorsGrid_CellContentClick );

      // fill the datagrid
      MessageColorsGrid.Rows.Add( new Object[] { Nano_Resources.Preferences_MessageBackColorEmpty, GridImage( _Preferences.GetColor( "BackColorEmpty" ) ), Nano_Resources.Preferences_EditCaption } );
      // The swatch image can't be read back as a colour, so the Color itself is kept in the swatch
      // cell's Tag. The picker opens on that Tag, and UpdatePreferencesIMDB saves Rows[0]'s Tag
      // back to BackColorEmpty. Adding, removing or reordering rows here must be mirrored there.
      MessageColorsGrid.Rows[ 0 ].Cells[ 1 ].Tag = _Preferences.GetColor( "BackColorEmpty" );

      MessageColorsGrid.Rows.Add( new Object[] { Nano_Resources.Preferences_MessageBackColorRegular, GridImage( _Preferences.GetColor( "BackColorRegular" ) ), Nano_Resources.Preferences_EditCaption } );
      MessageColorsGrid.Rows[ 1 ].Cells[ 1 ].Tag = _Preferences.GetColor( "BackColorRegular" );

      MessageColorsGrid.Rows.Add( new Object[] { Nano_Resources.Preferences_MessageBackColorSelected, GridImage( _Preferences.GetColor( "BackColorSelected" ) ), Nano_Resources.Preferences_EditCaption } );
      MessageColorsGrid.Rows[ 2 ].Cells[ 1 ].Tag = _Preferences.GetColor( "BackColorSelected" );

      MessageColorsGrid.Rows.Add( new Object[] { Nano_Resources.Preferences_MessageBackColorDataEntry, GridImage( _Preferences.GetColor( "BackColorDataEntry" ) ), Nano_Resources.Preferences_EditCaption } );
      MessageColorsGrid.Rows[ 3 ].Cells[ 1 ].Tag = _Preferences.GetColor( "BackColorDataEntry" );

      MessageColorsGrid.Rows.Add( new Object[] { Nano_Resources.Preferences_MessageBackColorDataDisplay, GridImage( _Preferences.GetColor( "BackColorDisplayItem" ) ), Nano_Resources.Preferences_EditCaption } );
      MessageColorsGrid.Rows[ 4 ].Cells[ 1 ].Tag = _Preferences.GetColor( "BackColorDisplayItem" );

      MessageColorsGrid.Rows.Add( new Object[] { Nano_Resources.Preferences_Message_RegularCharacters, GridImage( _Preferences.GetColor( "ForeColorRegular" ) ), Nano_Resources.Preferences_EditCaption } );
      MessageColorsGrid.Rows[ 5 ].Cells[ 1 ].Tag = _Preferences.GetColor( "ForeColorRegular" );

      MessageColorsGrid.Rows.Add( new Object[] { Nano_Resources.Preferences_Message_ReturnDICharacters, GridImage( _Preferences.GetColor( "ForeColorDataEntry" ) ), Nano_Resources.Preferences_EditCaption } );
      MessageColorsGrid.Rows[ 6 ].Cells[ 1 ].Tag = _Preferences.GetColor( "ForeColorDataEntry" );

      MessageColorsGrid.Rows.Add( new Object[] { Nano_Resources.Preferences_Message_DisplayDICharacters, GridImage( _Preferences.GetColor( "ForeColorDisplayItem" ) ), Nano_Resources.Preferences_EditCaption } );
      MessageColorsGrid.Rows[ 7 ].Cells[ 1 ].Tag = _Preferences.GetColor( "ForeColorDisplayItem" );

      // ================================================================
      // set up the Designer General options fonts
      // ================================================================
      _Preferences.Prefix = "Nano.FlowChart";
      
      // The three designer switches use the same "1" for on convention as the toolbar labels.
      chkShowAnchors.Checked = ( _Preferences.Item( "ConnectorAnchors" ) == "1" ) ? true : false;
      chkAutoZoom.Checked = ( _Preferences.Item( "AutoZoom" ) == "1" ) ? true : false;
      chkGridLines.Checked = ( _Preferences.Item( "GridLines" ) == "1" ) ? true : false;

      // The CrossOver codes are "0" for none, "1" for dive under and "2" for hop over. An unknown
      // value leaves all three buttons as the designer set them.
      switch ( _Preferences.Item( "CrossOver" ) )
      {
        case "0":
          {
            rbCrossingNone.Checked = true;
            rbCrossingDiveUnder.Checked = false;
            rbCrossingHopOver.Checked = false;
            break;
          }

        case "1":
          {
            rbCrossingNone.Checked = false;
            rbCrossingDiveUnder.Checked = true;
            rbCrossingHopOver.Checked = false;
            break;
          }

        case "2":
          {
            rbCrossingNone.Checked = false;
            rbCrossingDiveUnder.Checked = false;
            rbCrossingHopOver.Checked = true;
            break;
          }
      }

      // The rulers check box is stored under the RowColSelectors key, still under Nano.FlowChart.
      chkRulers.Checked = ( _Preferences.Item( "RowColSelectors" ) == "1" ) ? true : false;

      // Ruler colours and the ruler font sit one prefix level below Nano.FlowChart.
      _Preferences.Prefix = "Nano.FlowChart.Ruler";

      pbxRulerBackColor.BackColor = _Preferences.GetColor( "BackColor" );
      pbxRulerTextColor.BackColor = _Preferences.GetColor( "FontColor" );
      pbxRulerLines.BackColor = _Preferences.GetColor( "BorderColor" );

      // Previewed in the ruler's text and back colours, the same way as the explorer tree font.
      FontProperties( _Preferences.Font( "Font" ), txtRulerFont, pbxRulerTextColor.BackColor, pbxRulerBackColor.BackColor );

      // The ruler option labels and buttons follow the rulers check box, and
      // chkRulers_CheckedChanged repeats this when the box changes. Only labels and buttons are
      // switched; the swatches and the font box keep their state.
      lblRulerBackColor.Enabled = chkRulers.Checked;
      btnRulerBackColor.Enabled = chkRulers.Checked;
      lblRulerTextColor.Enabled = chkRulers.Checked;
      btnRulerTextColor.Enabled = chkRulers.Checked;
      lblRulerLines.Enabled = chkRulers.Checked;
      btnRulerLinesEdit.Enabled = chkRulers.Checked;
      lblRulerFont.Enabled = chkRulers.Checked;
      btnRulerFont.Enabled = chkRulers.Checked;

      // ================================================================
      // set up the Designer Colors grid values
      // ================================================================
      DesignerColorsGrid.AllowUserToAddRows = false;
      // Same fixed-row, three-column layout as the message grid, with its own column objects,
      // because a column can belong to only one grid.
      DesignerColorsGrid.AllowUserToDeleteRows = false;
      DesignerColorsGrid.RowHeadersVisible = false;
      DesignerColorsGrid.SelectionMode = DataGridViewSelectionMode.CellSelect;
      DesignerColorsGrid.MultiSelect = false;
      DesignerColorsGrid.AllowUserToOrderColumns = false;

      DataGridViewTextBoxColumn tbc_Desc2 = new DataGridViewTextBoxColumn();
      tbc_Desc2.ReadOnly = true;
      tbc_Desc2.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
      tbc_Desc2.ToolTipText = String.Empty;

      DataGridViewImageColumn tbc_Image2 = new DataGridViewImageColumn();
      tbc_Image2.ImageLayout = DataGridViewImageCellLayout.Stretch;
      tbc_Image2.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
      tbc_Image2.ToolTipText = String.Empty;

      DataGridViewButtonColumn bc_Edit2 = new DataGridViewButtonColumn();
      bc_Edit2.Text = Nano_Resources.Preferences_EditCaption;
      bc_Edit2.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
      bc_Edit2.ToolTipText = String.Empty;

      DesignerColorsGrid.Columns.AddRange( new DataGridViewColumn[] { tbc_Desc2, tbc_Image2, bc_Edit2 } );
      DesignerColorsGrid.CellContentClick += new DataGridViewCellEventHandler( DesignerColorsGrid_CellContentClick );

      // Designer colours are read under Nano.FlowChart. The ruler prefix set above would resolve
      // these names to the wrong keys.
      _Preferences.Prefix = "Nano.FlowChart";

      DesignerColorsGrid.Rows.Add( new Object[] { Nano_Resources.Preferences_DesignerSurface, GridImage( _Preferences.GetColor( "BackColor" ) ), Nano_Resources.Preferences_EditCaption } );
      // Rows 0 to 9 map to fixed keys. UpdatePreferencesIMDB writes them back by the same row
      // indexes under the same prefix.
      DesignerColorsGrid.Rows[ 0 ].Cells[ 1 ].Tag = _Preferences.GetColor( "BackColor" );

      DesignerColorsGrid.Rows.Add( new Object[] { Nano_Resources.Preferences_DesignerSurface_Selected, GridImage( _Preferences.GetColor( "BackColorSelected" ) ), Nano_Resources.Preferences_EditCaption } );
      DesignerColorsGrid.Rows[ 1 ].Cells[ 1 ].Tag = _Preferences.GetColor( "BackColorSelected" );

      DesignerColorsGrid.Rows.Add( new Object[] { Nano_Resources.Preferences_MouseHotSpotIn, GridImage( _Preferences.GetColor( "HotSpotInColor" ) ), Nano_Resources.Preferences_EditCaption } );
      DesignerColorsGrid.Rows[ 2 ].Cells[ 1 ].Tag = _Preferences.GetColor( "HotSpotInColor" );

      DesignerColorsGrid.Rows.Add( new Object[] { Nano_Resources.Preferences_MouseHotSpotOut, GridImage( _Preferences.GetColor( "HotSpotOutColor" ) ), Nano_Resources.Preferences_EditCaption } );
      DesignerColorsGrid.Rows[ 3 ].Cells[ 1 ].Tag = _Preferences.GetColor( "HotSpotOutColor" );

      DesignerColorsGrid.Rows.Add( new Object[] { Nano_Resources.Preferences_GridLines, GridImage( _Preferences.GetColor( "GridLinesColor" ) ), Nano_Resources.Preferences_EditCaption } );
      DesignerColorsGrid.Rows[ 4 ].Cells[ 1 ].Tag = _Preferences.GetColor( "GridLinesColor" );

      DesignerColorsGrid.Rows.Add( new Object[] { Nano_Resources.Preferences_SegmentAnchor, GridImage( _Preferences.GetColor( "SegmentAnchorColor" ) ), Nano_Resources.Preferences_EditCaption } );
      DesignerColorsGrid.Rows[ 5 ].Cells[ 1 ].Tag = _Preferences.GetColor( "SegmentAnchorColor" );

      DesignerColorsGrid.Rows.Add( new Object[] { Nano_Resources.Preferences_Connector, GridImage( _Preferences.GetColor( "ConnectingLinesColor" ) ), Nano_Resources.Preferences_EditCaption } );
      DesignerColorsGrid.Rows[ 6 ].Cells[ 1 ].Tag = _Preferences.GetColor( "ConnectingLinesColor" );

      DesignerColorsGrid.Rows.Add( new Object[] { Nano_Resources.Preferences_SelectedConnector, GridImage( _Preferences.GetColor( "ConnectingLinesSelectedColor" ) ), Nano_Resources.Preferences_EditCaption } );
      DesignerColorsGrid.Rows[ 7 ].Cells[ 1 ].Tag = _Preferences.GetColor( "ConnectingLinesSelectedColor" );

      DesignerColorsGrid.Rows.Add( new Object[] { Nano_Resources.Preferences_InProcessLine, GridImage( _Preferences.GetColor( "InProcessLineColor" ) ), Nano_Resources.Preferences_EditCaption } );
      DesignerColorsGrid.Rows[ 8 ].Cells[ 1 ].Tag = _Preferences.GetColor( "InProcessLineColor" );

      DesignerColorsGrid.Rows.Add( new Object[] { Nano_Resources.Preferences_InProcessMouseLine, GridImage( _Preferences.GetColor( "InProcessMouseLineColor" ) ), Nano_Resources.Preferences_EditCaption } );
      DesignerColorsGrid.Rows[ 9 ].Cells[ 1 ].Tag = _Preferences.GetColor( "InProcessMouseLineColor" );

      // Lets the grid size itself to fit its ten rows.
      DesignerColorsGrid.AutoSize = true;

      // ================================================================
      // set up the Flow Chart Block Editor fonts
      // ================================================================
      _Preferences.Prefix = "Nano.FlowChart";

      // The block fill switch, the block fonts and the first four block colours all use
      // Nano.FlowChart keys.
      chkFillBlocks.Checked = ( _Preferences.Item( "ColorBlocks" ) == "1" ) ? true : false;

      // Passing Color.Empty for both colours tells FontProperties to leave the text box colours
      // alone, so only the font and the description change.
      FontProperties( _Preferences.Font( "BlockTitleFont" ), txtBlockTextFont, Color.Empty, Color.Empty );
      FontProperties( _Preferences.Font( "BlockInsideTextFont" ), txtBlockInsideTextFont, Color.Empty, Color.Empty );
      FontProperties( _Preferences.Font( "BlockMessageFont" ), txtMessageThumbnailFont, Color.Empty, Color.Empty );
      FontProperties( _Preferences.Font( "BlockOutsideTextFont" ), txtBlockOutsideTextFont, Color.Empty, Color.Empty );
      FontProperties( _Preferences.Font( "BlockNumberFont" ), txtBlockNumberFont, Color.Empty, Color.Empty );

      // ================================================================
      // set up the Flow Chart Block Editor color grids
      // ================================================================
      BlockColorsGrid.AllowUserToAddRows = false;
      // Same grid setup as the other colour grids; the Edit column is again index 2.
      BlockColorsGrid.AllowUserToDeleteRows = false;
      BlockColorsGrid.RowHeadersVisible = false;
      BlockColorsGrid.SelectionMode = DataGridViewSelectionMode.CellSelect;
      BlockColorsGrid.MultiSelect = false;
      BlockColorsGrid.AllowUserToOrderColumns = false;

      DataGridViewTextBoxColumn tbc_Desc3 = new DataGridViewTextBoxColumn();
      tbc_Desc3.ReadOnly = true;
      tbc_Desc3.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
      tbc_Desc3.ToolTipText = String.Empty;

      DataGridViewImageColumn tbc_Image3 = new DataGridViewImageColumn();
      tbc_Image3.ImageLayout = DataGridViewImageCellLayout.Stretch;
      tbc_Image3.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
      tbc_Image3.ToolTipText = String.Empty;

      DataGridViewButtonColumn bc_Edit3 = new DataGridViewButtonColumn();
      bc_Edit3.Text = Nano_Resources.Preferences_EditCaption;
      bc_Edit3.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
      bc_Edit3.ToolTipText = String.Empty;

      BlockColorsGrid.Columns.AddRange( new DataGridViewColumn[] { tbc_Desc3, tbc_Image3, bc_Edit3 } );
      BlockColorsGrid.CellContentClick += new DataGridViewCellEventHandler( BlockColorsGrid_CellContentClick );

      BlockColorsGrid.Rows.Add( new Object[] { Nano_Resources.Preferences_BlockBorder, GridImage( _Preferences.GetColor( "BlockBorder" ) ), Nano_Resources.Preferences_EditCaption } );
      // Rows 0 to 3 come from Nano.FlowChart and rows 4 to 11 from Nano.FlowChart.Blocks. Saving
      // switches prefix at the same row boundary, so both sides must move together if rows are
      // added.
      BlockColorsGrid.Rows[ 0 ].Cells[ 1 ].Tag = _Preferences.GetColor( "BlockBorder" );

      BlockColorsGrid.Rows.Add( new Object[] { Nano_Resources.Preferences_BlockText, GridImage( _Preferences.GetColor( "BlockTextColor" ) ), Nano_Resources.Preferences_EditCaption } );
      BlockColorsGrid.Rows[ 1 ].Cells[ 1 ].Tag = _Preferences.GetColor( "BlockTextColor" );

      BlockColorsGrid.Rows.Add( new Object[] { Nano_Resources.Preferences_BlockSelected, GridImage( _Preferences.GetColor( "BlockSelectedColor" ) ), Nano_Resources.Preferences_EditCaption } );
      BlockColorsGrid.Rows[ 2 ].Cells[ 1 ].Tag = _Preferences.GetColor( "BlockSelectedColor" );

      BlockColorsGrid.Rows.Add( new Object[] { Nano_Resources.Preferences_BlockSelectedText, GridImage( _Preferences.GetColor( "BlockSelectedTextColor" ) ), Nano_Resources.Preferences_EditCaption } );
      BlockColorsGrid.Rows[ 3 ].Cells[ 1 ].Tag = _Preferences.GetColor( "BlockSelectedTextColor" );

      // Fill colours for each block kind use keys of the form Kind.FillColor under this prefix.
      _Preferences.Prefix = "Nano.FlowChart.Blocks";

      BlockColorsGrid.Rows.Add( new Object[] { Nano_Resources.Preferences_EnableBlock, GridImage( _Preferences.GetColor( "Enable.FillColor" ) ), Nano_Resources.Preferences_EditCaption } );
      BlockColorsGrid.Rows[ 4 ].Cells[ 1 ].Tag = _Preferences.GetColor( "Enable.FillColor" );

      BlockColorsGrid.Rows.Add( new Object[] { Nano_Resources.Preferences_CompareBlock, GridImage( _Preferences.GetColor( "Compare.FillColor" ) ), Nano_Resources.Preferences_EditCaption } );
      BlockColorsGrid.Rows[ 5 ].Cells[ 1 ].Tag = _Preferences.GetColor( "Compare.FillColor" );

      BlockColorsGrid.Rows.Add( new Object[] { Nano_Resources.Preferences_DecisionBlock, GridImage( _Preferences.GetColor( "Decision.FillColor" ) ), Nano_Resources.Preferences_EditCaption } );
      BlockColorsGrid.Rows[ 6 ].Cells[ 1 ].Tag = _Preferences.GetColor( "Decision.FillColor" );

      BlockColorsGrid.Rows.Add( new Object[] { Nano_Resources.Preferences_ControlBlock, GridImage( _Preferences.GetColor( "Control.FillColor" ) ), Nano_Resources.Preferences_EditCaption } );
      BlockColorsGrid.Rows[ 7 ].Cells[ 1 ].Tag = _Preferences.GetColor( "Control.FillColor" );

      BlockColorsGrid.Rows.Add( new Object[] { Nano_Resources.Preferences_MoveBlock, GridImage( _Preferences.GetColor( "Move.FillColor" ) ), Nano_Resources.Preferences_EditCaption } );
      BlockColorsGrid.Rows[ 8 ].Cells[ 1 ].Tag = _Preferences.GetColor( "Move.FillColor" );

      BlockColorsGrid.Rows.Add( new Object[] { Nano_Resources.Preferences_MathBlock, GridImage( _Preferences.GetColor( "Math.FillColor" ) ), Nano_Resources.Preferences_EditCaption } );
      BlockColorsGrid.Rows[ 9 ].Cells[ 1 ].Tag = _Preferences.GetColor( "Math.FillColor" );

      BlockColorsGrid.Rows.Add( new Object[] { Nano_Resources.Preferences_MessageBlock, GridImage( _Preferences.GetColor( "Display.FillColor" ) ), Nano_Resources.Preferences_EditCaption } );
      BlockColorsGrid.Rows[ 10 ].Cells[ 1 ].Tag = _Preferences.GetColor( "Display.FillColor" );

      BlockColorsGrid.Rows.Add( new Object[] { Nano_Resources.Preferences_WaitBlock, GridImage( _Preferences.GetColor( "Wait.FillColor" ) ), Nano_Resources.Preferences_EditCaption } );
      BlockColorsGrid.Rows[ 11 ].Cells[ 1 ].Tag = _Preferences.GetColor( "Wait.FillColor" );

      BlockColorsGrid.AutoSize = true;


      // ================================================================
      // set up the Data Item Fonts fonts
      // ================================================================
      _Preferences.Prefix = "Nano.DataItemEditor";

      // The three data item editor fonts are previewed without colours.
      FontProperties( _Preferences.Font( "HeaderFont" ), txtDIHeaderFont, Color.Empty, Color.Empty );
      FontProperties( _Preferences.Font( "GridFont" ), txtDIGridFont, Color.Empty, Color.Empty );
      FontProperties( _Preferences.Font( "GridHeaderFont" ), txtDIGridHeaderFont, Color.Empty, Color.Empty );

      // ================================================================
      // set up the data item editor color grids
      // ================================================================
      DIColorsGrid.AllowUserToAddRows = false;
      // Same grid setup as the other colour grids.
      DIColorsGrid.AllowUserToDeleteRows = false;
      DIColorsGrid.RowHeadersVisible = false;
      DIColorsGrid.SelectionMode = DataGridViewSelectionMode.CellSelect;
      DIColorsGrid.MultiSelect = false;
      DIColorsGrid.AllowUserToOrderColumns = false;

      DataGridViewTextBoxColumn tbc_Desc4 = new DataGridViewTextBoxColumn();
      tbc_Desc4.ReadOnly = true;
      tbc_Desc4.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
      tbc_Desc4.ToolTipText = String.Empty;

      DataGridViewImageColumn tbc_Image4 = new DataGridViewImageColumn();
      tbc_Image4.ImageLayout = DataGridViewImageCellLayout.Stretch;
      tbc_Image4.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
      tbc_Image4.ToolTipText = String.Empty;

      DataGridViewButtonColumn bc_Edit4 = new DataGridViewButtonColumn();
      bc_Edit4.Text = Nano_Resources.Preferences_EditCaption;
      bc_Edit4.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
      bc_Edit4.ToolTipText = String.Empty;

      DIColorsGrid.Columns.AddRange( new DataGridViewColumn[] { tbc_Desc4, tbc_Image4, bc_Edit4 } );
      DIColorsGrid.CellContentClick += new DataGridViewCellEventHandler( DIColorsGrid_CellContentClick );

      DIColorsGrid.Rows.Add( new Object[] { Nano_Resources.Preferences_DIBackColor, GridImage( _Preferences.GetColor( "BackColor" ) ), Nano_Resources.Preferences_EditCaption } );
      // Six rows, indexes 0 to 5, all under Nano.DataItemEditor, matched one for one in
      // UpdatePreferencesIMDB.
      DIColorsGrid.Rows[ 0 ].Cells[ 1 ].Tag = _Preferences.GetColor( "BackColor" );

      DIColorsGrid.Rows.Add( new Object[] { Nano_Resources.Preferences_DIGridBackColor, GridImage( _Preferences.GetColor( "GridBackColor" ) ), Nano_Resources.Preferences_EditCaption } );
      DIColorsGrid.Rows[ 1 ].Cells[ 1 ].Tag = _Preferences.GetColor( "GridBackColor" );

      DIColorsGrid.Rows.Add( new Object[] { Nano_Resources.Preferences_DIHeaderFontColor, GridImage( _Preferences.GetColor( "HeaderFontColor" ) ), Nano_Resources.Preferences_EditCaption } );
      DIColorsGrid.Rows[ 2 ].Cells[ 1 ].Tag = _Preferences.GetColor( "HeaderFontColor" );

      DIColorsGrid.Rows.Add( new Object[] { Nano_Resources.Preferences_DIGridFontColor, GridImage( _Preferences.GetColor( "GridFontColor" ) ), Nano_Resources.Preferences_EditCaption } );
      DIColorsGrid.Rows[ 3 ].Cells[ 1 ].Tag = _Preferences.GetColor( "GridFontColor" );

      DIColorsGrid.Rows.Add( new Object[] { Nano_Resources.Preferences_DIGridHeaderFontColor, GridImage( _Preferences.GetColor( "GridHeaderFontColor" ) ), Nano_Resources.Preferences_EditCaption } );
      DIColorsGrid.Rows[ 4 ].Cells[ 1 ].Tag = _Preferences.GetColor( "GridHeaderFontColor" );

      DIColorsGrid.Rows.Add( new Object[] { Nano_Resources.Preferences_DIGridHeaderBackColor, GridImage( _Preferences.GetColor( "GridHeaderBackColor" ) ), Nano_Resources.Preferences_EditCaption } );
      DIColorsGrid.Rows[ 5 ].Cells[ 1 ].Tag = _Preferences.GetColor( "GridHeaderBackColor" );

      DIColorsGrid.AutoSize = true;

      // ================================================================
      // set up the Debug window editor fonts
      // ================================================================
      _Preferences.Prefix = "Nano.DebugWindow";

      // The debug window has two fonts, and both are previewed without colours.
      FontProperties( _Preferences.Font( "GridHeaderFont" ), txtDbgHeaderFont, Color.Empty, Color.Empty );
      FontProperties( _Preferences.Font( "GridFont" ), txtDbgGridFont, Color.Empty, Color.Empty );

      // Same grid setup as the other colour grids.
      DbgColorsGrid.AllowUserToAddRows = false;
      DbgColorsGrid.AllowUserToDeleteRows = false;
      DbgColorsGrid.RowHeadersVisible = false;
      DbgColorsGrid.SelectionMode = DataGridViewSelectionMode.CellSelect;
      DbgColorsGrid.MultiSelect = false;
      DbgColorsGrid.AllowUserToOrderColumns = false;

      DataGridViewTextBoxColumn tbc_Desc5 = new DataGridViewTextBoxColumn();
      tbc_Desc5.ReadOnly = true;
      tbc_Desc5.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
      tbc_Desc5.ToolTipText = String.Empty;

      DataGridViewImageColumn tbc_Image5 = new DataGridViewImageColumn();
      tbc_Image5.ImageLayout = DataGridViewImageCellLayout.Stretch;
      tbc_Image5.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
      tbc_Image5.ToolTipText = String.Empty;

      DataGridViewButtonColumn bc_Edit5 = new DataGridViewButtonColumn();
      bc_Edit5.Text = Nano_Resources.Preferences_EditCaption;
      bc_Edit5.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
      bc_Edit5.ToolTipText = String.Empty;

      DbgColorsGrid.Columns.AddRange( new DataGridViewColumn[] { tbc_Desc5, tbc_Image5, bc_Edit5 } );
      DbgColorsGrid.CellContentClick += new DataGridViewCellEventHandler( DbgColorsGrid_CellContentClick );

      DbgColorsGrid.Rows.Add( new Object[] { Nano_Resources.Preferences_DIGridFontColor, GridImage( _Preferences.GetColor( "GridFontColor" ) ), Nano_Resources.Preferences_EditCaption } );
      // Rows 0 to 4 come from Nano.DebugWindow, rows 5 to 7 from the EzTrac block prefix, and row
      // 8 from Nano.FlowChart. The save code walks the same three prefixes in the same order.
      DbgColorsGrid.Rows[ 0 ].Cells[ 1 ].Tag = _Preferences.GetColor( "GridFontColor" );

      DbgColorsGrid.Rows.Add( new Object[] { Nano_Resources.Preferences_DIGridBackColor, GridImage( _Preferences.GetColor( "GridBackColor" ) ), Nano_Resources.Preferences_EditCaption } );
      DbgColorsGrid.Rows[ 1 ].Cells[ 1 ].Tag = _Preferences.GetColor( "GridBackColor" );

      DbgColorsGrid.Rows.Add( new Object[] { Nano_Resources.Preferences_DIHeaderFontColor, GridImage( _Preferences.GetColor( "GridHeaderFontColor" ) ), Nano_Resources.Preferences_EditCaption } );
      DbgColorsGrid.Rows[ 2 ].Cells[ 1 ].Tag = _Preferences.GetColor( "GridHeaderFontColor" );

      DbgColorsGrid.Rows.Add( new Object[] { Nano_Resources.Preferences_DIGridHeaderBackColor, GridImage( _Preferences.GetColor( "GridHeaderBackColor" ) ), Nano_Resources.Preferences_EditCaption } );
      DbgColorsGrid.Rows[ 3 ].Cells[ 1 ].Tag = _Preferences.GetColor( "GridHeaderBackColor" );

      DbgColorsGrid.Rows.Add( new Object[] { Nano_Resources.Preferences_ForcedDataItem, GridImage( _Preferences.GetColor( "ForcedColor" ) ), Nano_Resources.Preferences_EditCaption } );
      DbgColorsGrid.Rows[ 4 ].Cells[ 1 ].Tag = _Preferences.GetColor( "ForcedColor" );

      // The EzTrac fill colours sit under their own block prefix.
      _Preferences.Prefix = "Nano.FlowChart.Blocks.EzTrac";

      DbgColorsGrid.Rows.Add( new Object[] { Nano_Resources.Preferences_BlockEzTracAlways, GridImage( _Preferences.GetColor( "AlwaysFillColor" ) ), Nano_Resources.Preferences_EditCaption } );
      DbgColorsGrid.Rows[ 5 ].Cells[ 1 ].Tag = _Preferences.GetColor( "AlwaysFillColor" );

      DbgColorsGrid.Rows.Add( new Object[] { Nano_Resources.Preferences_BlockEzTracSomeTimes, GridImage( _Preferences.GetColor( "SomeTimesFillColor" ) ), Nano_Resources.Preferences_EditCaption } );
      DbgColorsGrid.Rows[ 6 ].Cells[ 1 ].Tag = _Preferences.GetColor( "SomeTimesFillColor" );

      DbgColorsGrid.Rows.Add( new Object[] { Nano_Resources.Preferences_BlockEzTracNever, GridImage( _Preferences.GetColor( "NeverFillColor" ) ), Nano_Resources.Preferences_EditCaption } );
      DbgColorsGrid.Rows[ 7 ].Cells[ 1 ].Tag = _Preferences.GetColor( "NeverFillColor" );

      // Sets the prefix through the manager's Project entry, the same entry Setup took
      // _Preferences from. The following BackColorEzTrac read therefore resolves under
      // Nano.FlowChart.
      App.PrefMgr[ PrefType.Project ].Prefix = "Nano.FlowChart";

      DbgColorsGrid.Rows.Add( new Object[] { Nano_Resources.Preferences_BlockEzTracActiveBlock, GridImage( _Preferences.GetColor( "BackColorEzTrac" ) ), Nano_Resources.Preferences_EditCaption } );
      DbgColorsGrid.Rows[ 8 ].Cells[ 1 ].Tag = _Preferences.GetColor( "BackColorEzTrac" );

      // Lets the grid size itself to fit its nine rows.
      DbgColorsGrid.AutoSize = true;

      // ------------------------------------------------------------
      // process any erroneous preferences.  usually
      // this is the result of missed upgrade updates
      // ------------------------------------------------------------
      if ( _Preferences.Errors.HasErrors )
      {
        // Shows the problems collected since the error list was reset. It then replaces the
        // project's preferences with the default project file from the preferences folder, reloads
        // the shared set from that content, and closes with OK so the caller picks up the reset
        // values.
        MessageBox.Show( Nano_Resources.Preferences_Error + Environment.NewLine + Environment.NewLine + _Preferences.Errors.ToFormattedList(), Nano_Resources.MsgBox_Preferences, MessageBoxButtons.OK, MessageBoxIcon.Warning );

        _Project.Preferences = _Preferences.GetPreferencesContent( App.PreferencesPath, App.DefaultProjectPreferencesFile );
        _Preferences.Load( _Project.Preferences );
        _Result = DialogResult.OK;
        // Close is requested here; the remaining steps of Load still run before the form actually
        // closes.
        this.Close();
      }

      // ------------------------------------------------------------
      // clear the changes flag after the form is loaded
      // ------------------------------------------------------------
      _Preferences.ChangesMade = false;
      // Both flags are cleared once filling is done, because the assignments above fire handlers
      // that set them. Without this step, OK would always see a change even when the user touched
      // nothing.
      App.PrefMgr[ PrefType.User ].ChangesMade = false;

      // ------------------------------------------------------------
      // disable controls that are not needed during runtime
      // ------------------------------------------------------------
      if ( _Host.IsOnline )
      {
        // While the host is online, every direct child of the form is disabled, then MainTab and
        // Cancel are re-enabled. Controls inside the tab pages are not touched, so settings can
        // still be viewed and changed. OK stays disabled, so nothing can be committed, and Cancel
        // is relabelled as a close button.
        foreach ( Control c in this.Controls )
        {
          c.Enabled = false;
        }

        MainTab.Enabled = true;
        btnCancel.Enabled = true;
        btnCancel.Text = Nano_Resources.Close;
      }
    }

    /// <summary>
    /// Runs on every close path, whether OK, Cancel, the title bar, or the close in Load, and
    /// records the current tab for the next Load. The prefix is reassigned so the key resolves
    /// under User whatever was set on the user set last.
    /// </summary>
    private void DlgPreferences_FormClosing( object sender, FormClosingEventArgs e )
    {
      App.PrefMgr[ PrefType.User ].Prefix = "User";
      
      App.PrefMgr[ PrefType.User ].UpdateDataElement( "Prefs", Convert.ToString( MainTab.SelectedIndex ) );
    }

    /// <summary>
    /// Sets only the project flag, although the label setting itself is kept in the user
    /// preferences by UpdatePreferencesIMDB. Either flag is enough for OK to go on to the save
    /// choice.
    /// </summary>
    private void chkToolbarLabels_Click( object sender, EventArgs e )
    {
      _Preferences.ChangesMade = true;
    }

    /// <summary>
    /// Sets both radio buttons explicitly and raises the user set's flag; the project flag is not
    /// touched here.
    /// </summary>
    private void rbToolbarIconsLarge_Click( object sender, EventArgs e )
    {
      rbToolbarIconsLarge.Checked = true;
      rbToolbarIconsSmall.Checked = false;
      App.PrefMgr[ PrefType.User ].ChangesMade = true;
    }

    /// <summary>
    /// Mirror of the large-icon handler, except that it raises both the project and the user flags.
    /// </summary>
    private void rbToolbarIconsSmall_Click( object sender, EventArgs e )
    {
      rbToolbarIconsSmall.Checked = true;
      rbToolbarIconsLarge.Checked = false;
      _Preferences.ChangesMade = true;
      App.PrefMgr[ PrefType.User ].ChangesMade = true;
    }

    /// <summary>
    /// Opens a font dialog through the host, seeded with the current preview font. The Font the
    /// dialog holds afterwards is previewed in the tree colours. The text box Font is the only
    /// place the chosen font is kept; UpdatePreferencesIMDB saves txtFlowChartTreeFont.Font.
    /// </summary>
    private void btnFlowChartTreeFont_Click( object sender, EventArgs e )
    {
      using ( FontDialog fd = new FontDialog() )
      {
        fd.Font = txtFlowChartTreeFont.Font;
        // The colour part of the font dialog is hidden because the tree's font colour has its own
        // swatch and picker.
        fd.ShowColor = false;
        _Host.ShowModalDialog( fd );
        FontProperties( fd.Font, txtFlowChartTreeFont, pbxFlowChartTreeFontColor.BackColor, pbxFlowChartTreeBackColor.BackColor );
        _Preferences.ChangesMade = true;
      }
    }

    /// <summary>
    /// Replaces any open picker, starts the new one on the current swatch colour, and shows it at
    /// the button's position. The button's Location is relative to its group box, so the group's
    /// Location is added to get the offset passed to Show.
    /// </summary>
    private void btnFlowChartTreeFontColor_Click( object sender, EventArgs e )
    {
      if ( _OCP != null )
      {
        _OCP.Dispose();
      }

      _OCP = new OfficeColorPicker( pbxFlowChartTreeFontColor.BackColor );
      _OCP.SelectedColorChanged += OCP_FlowChartTreeFontColor_ColorChanged;
      _OCP.Show( this, new Point( btnFlowChartTreeFontColor.Location.X + grpFlowChartExplorer.Location.X, btnFlowChartTreeFontColor.Location.Y + grpFlowChartExplorer.Location.Y ) );
    }

    private void OCP_FlowChartTreeFontColor_ColorChanged( object sender, EventArgs e )
    {
      // Takes the colour from the picker in _OCP, updates the swatch, and redraws the font preview
      // in the new text colour over the current back colour.
      pbxFlowChartTreeFontColor.BackColor = _OCP.Color;
      FontProperties( txtFlowChartTreeFont.Font, txtFlowChartTreeFont, pbxFlowChartTreeFontColor.BackColor, pbxFlowChartTreeBackColor.BackColor );
      _Preferences.ChangesMade = true;
    }

    /// <summary>
    /// Same picker pattern as the font colour button, but it edits the tree's back colour swatch.
    /// </summary>
    private void btnFlowChartTreeBackColor_Click( object sender, EventArgs e )
    {
      if ( _OCP != null )
      {
        _OCP.Dispose();
      }

      _OCP = new OfficeColorPicker( pbxFlowChartTreeBackColor.BackColor );
      _OCP.SelectedColorChanged += OCP_FlowChartTreeBackColor_ColorChanged;
      _OCP.Show( this, new Point( btnFlowChartTreeBackColor.Location.X + grpFlowChartExplorer.Location.X, btnFlowChartTreeFontColor.Location.Y + grpFlowChartExplorer.Location.Y ) );
    }

    private void OCP_FlowChartTreeBackColor_ColorChanged( object sender, EventArgs e )
    {
      // Besides updating the swatch, the preview box is redrawn, so its background shows the new
      // tree back colour.
      pbxFlowChartTreeBackColor.BackColor = _OCP.Color;
      _Preferences.ChangesMade = true;
      FontProperties( txtFlowChartTreeFont.Font, txtFlowChartTreeFont, pbxFlowChartTreeFontColor.BackColor, pbxFlowChartTreeBackColor.BackColor );
    }

    /// <summary>
    /// Only raises the flag; the selected family name is read when saving.
    /// </summary>
    private void cboMessageFont_SelectedIndexChanged( object sender, EventArgs e )
    {
      _Preferences.ChangesMade = true;
    }

    /// <summary>
    /// Only clicks on the Edit button column, index 2, open a picker. The picker starts on the
    /// colour stored in that row's swatch Tag, so every row must have a Color in its Tag.
    /// </summary>
    private void MessageColorsGrid_CellContentClick( object sender, DataGridViewCellEventArgs e )
    {
      if ( e.ColumnIndex == 2 )
      {
        if ( _OCP != null )
        {
          _OCP.Dispose();
        }

        _OCP = new OfficeColorPicker( (Color)( MessageColorsGrid.Rows[ e.RowIndex ].Cells[ 1 ].Tag ) );

        _OCP.SelectedColorChanged += OCP_MessageGrid_SelectedColorChanged;
        // Places the picker to the right of the caption and swatch, moved down by one content
        // height per row. For example, with a caption 120 wide, a swatch 200 wide, a content
        // height of 22 and row 3, the point is (320, 22 × 4 = 88).
        _OCP.Show( this, new Point( MessageColorsGrid.Rows[ e.RowIndex ].Cells[ 0 ].ContentBounds.Width + MessageColorsGrid.Rows[ e.RowIndex ].Cells[ 1 ].ContentBounds.Width, MessageColorsGrid.CurrentCell.GetContentBounds( e.RowIndex ).Height * ( e.RowIndex + 1 ) ) );
      }
    }

    private void OCP_MessageGrid_SelectedColorChanged( object sender, EventArgs e )
    {
      // Applies to the row of the current cell, which is the Edit button just clicked. The swatch
      // image is regenerated, and the Tag is updated because the Tag is what gets saved.
      MessageColorsGrid.CurrentCell.OwningRow.Cells[ 1 ].Value = GridImage( _OCP.Color );
      MessageColorsGrid.CurrentCell.OwningRow.Cells[ 1 ].Tag = _OCP.Color;
      _Preferences.ChangesMade = true;
    }

    /// <summary>
    /// Raises the project changes flag, like the other check box handlers.
    /// </summary>
    private void chkAutoRenumber_CheckedChanged( object sender, EventArgs e )
    {
      _Preferences.ChangesMade = true;
    }

    /// <summary>
    /// Clears all three crossing options before checking the chosen one. This keeps exactly one
    /// option on when UpdatePreferencesIMDB turns them into "0", "1" or "2".
    /// </summary>
    private void rbCrossingNone_Click( object sender, EventArgs e )
    {
      ResetCrossingOptions();
      rbCrossingNone.Checked = true;
      _Preferences.ChangesMade = true;
    }

    /// <summary>
    /// Same pattern as the none option, selecting hop over.
    /// </summary>
    private void rbCrossingHopOver_Click( object sender, EventArgs e )
    {
      ResetCrossingOptions();
      rbCrossingHopOver.Checked = true;
      _Preferences.ChangesMade = true;
    }

    /// <summary>
    /// Same pattern as the none option, selecting dive under.
    /// </summary>
    private void rbCrossingDiveUnder_Click( object sender, EventArgs e )
    {
      ResetCrossingOptions();
      rbCrossingDiveUnder.Checked = true;
      _Preferences.ChangesMade = true;
    }

    /// <summary>
    /// Helper shared by the three crossing handlers; it unchecks every option so the caller can
    /// check one.
    /// </summary>
    private void ResetCrossingOptions()
    {
      rbCrossingNone.Checked = false;
      rbCrossingHopOver.Checked = false;
      rbCrossingDiveUnder.Checked = false;
    }

    /// <summary>
    /// The ruler buttons sit two group boxes deep. Both group offsets are added to the button's own
    /// Location to position the picker.
    /// </summary>
    private void btnRulerBackColor_Click( object sender, EventArgs e )
    {
      if ( _OCP != null )
      {
        _OCP.Dispose();
      }

      _OCP = new OfficeColorPicker( pbxRulerBackColor.BackColor );
      _OCP.SelectedColorChanged += OCP_RulerBackColor_ColorChanged;
      _OCP.Show( this, new Point( btnRulerBackColor.Location.X + grpRulerOptions.Location.X + grpRulers.Location.X, btnRulerBackColor.Location.Y + grpRulerOptions.Location.Y + grpRulers.Location.Y ) );
    }

    private void OCP_RulerBackColor_ColorChanged( object sender, EventArgs e )
    {
      // Updates the back colour swatch and redraws the ruler font preview over the new background.
      pbxRulerBackColor.BackColor = _OCP.Color;
      _Preferences.ChangesMade = true;
      FontProperties( txtRulerFont.Font, txtRulerFont, pbxRulerTextColor.BackColor, pbxRulerBackColor.BackColor );
    }

    private void btnRulerTextColor_Click( object sender, EventArgs e )
    {
      if ( _OCP != null )
      {
        _OCP.Dispose();
      }

      // Same pattern as the back colour, editing the ruler text colour swatch.
      _OCP = new OfficeColorPicker( pbxRulerTextColor.BackColor );
      _OCP.SelectedColorChanged += OCP_RulerTextColor_ColorChanged;
      _OCP.Show( this, new Point( btnRulerTextColor.Location.X + grpRulerOptions.Location.X + grpRulers.Location.X, btnRulerTextColor.Location.Y + grpRulerOptions.Location.Y + grpRulers.Location.Y ) );
    }

    private void OCP_RulerTextColor_ColorChanged( object sender, EventArgs e )
    {
      // The preview text is redrawn in the new ruler text colour.
      pbxRulerTextColor.BackColor = _OCP.Color;
      _Preferences.ChangesMade = true;
      FontProperties( txtRulerFont.Font, txtRulerFont, pbxRulerTextColor.BackColor, pbxRulerBackColor.BackColor );
    }

    /// <summary>
    /// The ruler line colour has a swatch but no text preview, so its handler only updates the
    /// swatch and the flag.
    /// </summary>
    private void btnRulerLinesEdit_Click( object sender, EventArgs e )
    {
      if ( _OCP != null )
      {
        _OCP.Dispose();
      }

      _OCP = new OfficeColorPicker( pbxRulerLines.BackColor );
      _OCP.SelectedColorChanged += OCP_RulerLines_ColorChanged;
      _OCP.Show( this, new Point( btnRulerLinesEdit.Location.X + grpRulerOptions.Location.X + grpRulers.Location.X, btnRulerLinesEdit.Location.Y + grpRulerOptions.Location.Y + grpRulers.Location.Y ) );
    }

    private void OCP_RulerLines_ColorChanged( object sender, EventArgs e )
    {
      pbxRulerLines.BackColor = _OCP.Color;
      _Preferences.ChangesMade = true;
    }

    /// <summary>
    /// Same font dialog pattern as the tree font. The result is previewed in the ruler's text and
    /// back colours and saved from txtRulerFont.Font.
    /// </summary>
    private void btnRulerFont_Click( object sender, EventArgs e )
    {
      using ( FontDialog fd = new FontDialog() )
      {
        fd.Font = txtRulerFont.Font;
        fd.ShowColor = false;
        _Host.ShowModalDialog( fd );
        FontProperties( fd.Font, txtRulerFont, pbxRulerTextColor.BackColor, pbxRulerBackColor.BackColor );
        _Preferences.ChangesMade = true;
      }
    }

    /// <summary>
    /// The three designer check boxes only raise the project flag; their Checked values are read
    /// when saving.
    /// </summary>
    private void chkGridLines_CheckedChanged( object sender, EventArgs e )
    {
      _Preferences.ChangesMade = true;
    }

    private void chkShowAnchors_CheckedChanged( object sender, EventArgs e )
    {
      _Preferences.ChangesMade = true;
    }

    private void chkAutoZoom_CheckedChanged( object sender, EventArgs e )
    {
      _Preferences.ChangesMade = true;
    }

    /// <summary>
    /// Raises the project changes flag, like the other check box handlers.
    /// </summary>
    private void chkHotSpots_CheckedChanged( object sender, EventArgs e )
    {
      _Preferences.ChangesMade = true;
    }

    /// <summary>
    /// Keeps the ruler option labels and buttons in step with the check box, matching the state
    /// Load set, and raises the flag.
    /// </summary>
    private void chkRulers_CheckedChanged( object sender, EventArgs e )
    {
      lblRulerBackColor.Enabled = chkRulers.Checked;
      btnRulerBackColor.Enabled = chkRulers.Checked;
      lblRulerTextColor.Enabled = chkRulers.Checked;
      btnRulerTextColor.Enabled = chkRulers.Checked;
      lblRulerLines.Enabled = chkRulers.Checked;
      btnRulerLinesEdit.Enabled = chkRulers.Checked;
      lblRulerFont.Enabled = chkRulers.Checked;
      btnRulerFont.Enabled = chkRulers.Checked;

      _Preferences.ChangesMade = true;
    }

    /// <summary>
    /// Same Edit-column picker pattern as the message grid, applied to the designer colour rows.
    /// </summary>
    private void DesignerColorsGrid_CellContentClick( object sender, DataGridViewCellEventArgs e )
    {
      if ( e.ColumnIndex == 2 )
      {
        if ( _OCP != null )
        {
          _OCP.Dispose();
        }

        _OCP = new OfficeColorPicker( (Color)( DesignerColorsGrid.Rows[ e.RowIndex ].Cells[ 1 ].Tag ) );

        _OCP.SelectedColorChanged += OCP_DesignerGrid_SelectedColorChanged;
        // Uses the same position formula as the message grid: caption width plus swatch width
        // across, and content height times (row index plus one) down.
        _OCP.Show( this, new Point( DesignerColorsGrid.Rows[ e.RowIndex ].Cells[ 0 ].ContentBounds.Width + DesignerColorsGrid.Rows[ e.RowIndex ].Cells[ 1 ].ContentBounds.Width, DesignerColorsGrid.CurrentCell.GetContentBounds( e.RowIndex ).Height * ( e.RowIndex + 1 ) ) );
      }
    }

    private void OCP_DesignerGrid_SelectedColorChanged( object sender, EventArgs e )
    {
      // Updates the clicked row's swatch image and its Tag; the Tag holds the value that is saved.
      DesignerColorsGrid.CurrentCell.OwningRow.Cells[ 1 ].Value = GridImage( _OCP.Color );
      DesignerColorsGrid.CurrentCell.OwningRow.Cells[ 1 ].Tag = _OCP.Color;
      _Preferences.ChangesMade = true;
    }

    /// <summary>
    /// Raises the project flag; the ColorBlocks value is written from Checked on save.
    /// </summary>
    private void chkFillBlocks_CheckedChanged( object sender, EventArgs e )
    {
      _Preferences.ChangesMade = true;
    }

    /// <summary>
    /// The five block font buttons share one pattern. A font dialog is seeded from the preview box,
    /// the result is previewed without colours, and the project flag is raised.
    /// </summary>
    private void btnEditBlockText_Click( object sender, EventArgs e )
    {
      using ( FontDialog fd = new FontDialog() )
      {
        fd.Font = txtBlockTextFont.Font;
        fd.ShowColor = false;
        _Host.ShowModalDialog( fd );
        FontProperties( fd.Font, txtBlockTextFont, Color.Empty, Color.Empty );
        _Preferences.ChangesMade = true;
      }
    }

    /// <summary>
    /// Block inside-text font, saved as BlockInsideTextFont.
    /// </summary>
    private void btnEditBlockInsideText_Click( object sender, EventArgs e )
    {
      using ( FontDialog fd = new FontDialog() )
      {
        fd.Font = txtBlockInsideTextFont.Font;
        fd.ShowColor = false;
        _Host.ShowModalDialog( fd );
        FontProperties( fd.Font, txtBlockInsideTextFont, Color.Empty, Color.Empty );
        _Preferences.ChangesMade = true;
      }
    }

    /// <summary>
    /// Message thumbnail font, saved under the BlockMessageFont key.
    /// </summary>
    private void btnEditMessageThumbnailFont_Click( object sender, EventArgs e )
    {
      using ( FontDialog fd = new FontDialog() )
      {
        fd.Font = txtMessageThumbnailFont.Font;
        fd.ShowColor = false;
        _Host.ShowModalDialog( fd );
        FontProperties( fd.Font, txtMessageThumbnailFont, Color.Empty, Color.Empty );
        _Preferences.ChangesMade = true;
      }
    }

    /// <summary>
    /// Block outside-text font, saved as BlockOutsideTextFont.
    /// </summary>
    private void btnEditOutsideBlockText_Click( object sender, EventArgs e )
    {
      using ( FontDialog fd = new FontDialog() )
      {
        fd.Font = txtBlockOutsideTextFont.Font;
        fd.ShowColor = false;
        _Host.ShowModalDialog( fd );
        FontProperties( fd.Font, txtBlockOutsideTextFont, Color.Empty, Color.Empty );
        _Preferences.ChangesMade = true;
      }
    }

    /// <summary>
    /// Block number font, saved as BlockNumberFont.
    /// </summary>
    private void btnEditBlockNumber_Click( object sender, EventArgs e )
    {
      using ( FontDialog fd = new FontDialog() )
      {
        fd.Font = txtBlockNumberFont.Font;
        fd.ShowColor = false;
        _Host.ShowModalDialog( fd );
        FontProperties( fd.Font, txtBlockNumberFont, Color.Empty, Color.Empty );
        _Preferences.ChangesMade = true;
      }
    }

    /// <summary>
    /// Same Edit-column picker pattern for the twelve block colour rows.
    /// </summary>
    private void BlockColorsGrid_CellContentClick( object sender, DataGridViewCellEventArgs e )
    {
      if ( e.ColumnIndex == 2 )
      {
        if ( _OCP != null )
        {
          _OCP.Dispose();
        }

        _OCP = new OfficeColorPicker( (Color)( BlockColorsGrid.Rows[ e.RowIndex ].Cells[ 1 ].Tag ) );

        _OCP.SelectedColorChanged += OCP_BlockColorsGrid_SelectedColorChanged;
        _OCP.Show( this, new Point( BlockColorsGrid.Rows[ e.RowIndex ].Cells[ 0 ].ContentBounds.Width + BlockColorsGrid.Rows[ e.RowIndex ].Cells[ 1 ].ContentBounds.Width, BlockColorsGrid.CurrentCell.GetContentBounds( e.RowIndex ).Height * ( e.RowIndex + 1 ) ) );
      }
    }

    private void OCP_BlockColorsGrid_SelectedColorChanged( object sender, EventArgs e )
    {
      // Updates the clicked row. The Tag is what UpdatePreferencesIMDB writes under either the
      // Nano.FlowChart or the Blocks prefix, depending on the row index.
      BlockColorsGrid.CurrentCell.OwningRow.Cells[ 1 ].Value = GridImage( _OCP.Color );
      BlockColorsGrid.CurrentCell.OwningRow.Cells[ 1 ].Tag = _OCP.Color;
      _Preferences.ChangesMade = true;
    }

    /// <summary>
    /// The three data item editor font buttons follow the block font pattern.
    /// </summary>
    private void btnDIHeaderFont_Click( object sender, EventArgs e )
    {
      using ( FontDialog fd = new FontDialog() )
      {
        fd.Font = txtDIHeaderFont.Font;
        fd.ShowColor = false;
        _Host.ShowModalDialog( fd );
        FontProperties( fd.Font, txtDIHeaderFont, Color.Empty, Color.Empty );
        _Preferences.ChangesMade = true;
      }
    }

    private void btnDIGridFont_Click( object sender, EventArgs e )
    {
      using ( FontDialog fd = new FontDialog() )
      {
        fd.Font = txtDIGridFont.Font;
        fd.ShowColor = false;
        _Host.ShowModalDialog( fd );
        FontProperties( fd.Font, txtDIGridFont, Color.Empty, Color.Empty );
        _Preferences.ChangesMade = true;
      }
    }

    private void btnDIGridHeaderFont_Click( object sender, EventArgs e )
    {
      using ( FontDialog fd = new FontDialog() )
      {
        fd.Font = txtDIGridHeaderFont.Font;
        fd.ShowColor = false;
        _Host.ShowModalDialog( fd );
        FontProperties( fd.Font, txtDIGridHeaderFont, Color.Empty, Color.Empty );
        _Preferences.ChangesMade = true;
      }
    }

    /// <summary>
    /// Same Edit-column picker pattern for the six data item editor colour rows.
    /// </summary>
    private void DIColorsGrid_CellContentClick( object sender, DataGridViewCellEventArgs e )
    {
      if ( e.ColumnIndex == 2 )
      {
        if ( _OCP != null )
        {
          _OCP.Dispose();
        }

        _OCP = new OfficeColorPicker( (Color)( DIColorsGrid.Rows[ e.RowIndex ].Cells[ 1 ].Tag ) );

        _OCP.SelectedColorChanged += OCP_DIColorsGrid_SelectedColorChanged;
        _OCP.Show( this, new Point( DIColorsGrid.Rows[ e.RowIndex ].Cells[ 0 ].ContentBounds.Width + DIColorsGrid.Rows[ e.RowIndex ].Cells[ 1 ].ContentBounds.Width, DIColorsGrid.CurrentCell.GetContentBounds( e.RowIndex ).Height * ( e.RowIndex + 1 ) ) );
      }
    }

    private void OCP_DIColorsGrid_SelectedColorChanged( object sender, EventArgs e )
    {
      // Updates the clicked row's swatch image and its saved Tag.
      DIColorsGrid.CurrentCell.OwningRow.Cells[ 1 ].Value = GridImage( _OCP.Color );
      DIColorsGrid.CurrentCell.OwningRow.Cells[ 1 ].Tag = _OCP.Color;
      _Preferences.ChangesMade = true;
    }

    /// <summary>
    /// The two debug window font buttons follow the block font pattern.
    /// </summary>
    private void btnDbgHeaderFont_Click( object sender, EventArgs e )
    {
      using ( FontDialog fd = new FontDialog() )
      {
        fd.Font = txtDbgHeaderFont.Font;
        fd.ShowColor = false;
        _Host.ShowModalDialog( fd );
        FontProperties( fd.Font, txtDbgHeaderFont, Color.Empty, Color.Empty );
        _Preferences.ChangesMade = true;
      }
    }

    private void btnDbgGridFont_Click( object sender, EventArgs e )
    {
      using ( FontDialog fd = new FontDialog() )
      {
        fd.Font = txtDbgGridFont.Font;
        fd.ShowColor = false;
        _Host.ShowModalDialog( fd );
        FontProperties( fd.Font, txtDbgGridFont, Color.Empty, Color.Empty );
        _Preferences.ChangesMade = true;
      }
    }

    /// <summary>
    /// Same Edit-column picker pattern for the nine debug colour rows.
    /// </summary>
    private void DbgColorsGrid_CellContentClick( object sender, DataGridViewCellEventArgs e )
    {
      if ( e.ColumnIndex == 2 )
      {
        if ( _OCP != null )
        {
          _OCP.Dispose();
        }

        _OCP = new OfficeColorPicker( (Color)( DbgColorsGrid.Rows[ e.RowIndex ].Cells[ 1 ].Tag ) );

        _OCP.SelectedColorChanged += OCP_DbgColorsGrid_SelectedColorChanged;
        _OCP.Show( this, new Point( DbgColorsGrid.Rows[ e.RowIndex ].Cells[ 0 ].ContentBounds.Width + DbgColorsGrid.Rows[ e.RowIndex ].Cells[ 1 ].ContentBounds.Width, DbgColorsGrid.CurrentCell.GetContentBounds( e.RowIndex ).Height * ( e.RowIndex + 1 ) ) );
      }
    }

    private void OCP_DbgColorsGrid_SelectedColorChanged( object sender, EventArgs e )
    {
      // Updates the clicked row's swatch image and its saved Tag.
      DbgColorsGrid.CurrentCell.OwningRow.Cells[ 1 ].Value = GridImage( _OCP.Color );
      DbgColorsGrid.CurrentCell.OwningRow.Cells[ 1 ].Tag = _OCP.Color;
      _Preferences.ChangesMade = true;
    }

    /// <summary>
    /// If neither flag is raised, the dialog closes with Cancel and nothing is written. Otherwise
    /// DlgPreferencesSave asks what to do. Cancelling it keeps this dialog open, ChangeNothing
    /// closes with Cancel, and every other action is carried out below.
    /// </summary>
    private void btnOK_Click( object sender, EventArgs e )
    {
      if ( !( _Preferences.ChangesMade || App.PrefMgr[ PrefType.User ].ChangesMade ) )
      {
        _Result = DialogResult.Cancel;
        this.Close();
        return;
      }

      // Holds the chosen action after the save dialog has been disposed.
      PreferencesSaveActions Action = PreferencesSaveActions.ChangeNothing;

      using ( DlgPreferencesSave dlg = new DlgPreferencesSave() )
      {
        dlg.ShowDialog( this );

        // Returning here leaves the preferences dialog open, with all edits still in the controls.
        if ( dlg.Result == DialogResult.Cancel )
        {
          return;
        }

        if ( dlg.Action == PreferencesSaveActions.ChangeNothing )
        {
          _Result = DialogResult.Cancel;
          this.Close();
          return;
        }

        Action = dlg.Action;
      }

      // Each case ends by reaching default, which sets Result to OK and closes the dialog. The
      // exception is a failed template copy, which breaks out and leaves the dialog open.
      switch ( Action )
      {
        case PreferencesSaveActions.UpdateProject:
          {
            // Copies the control values into the in-memory preferences first.
            // GetPreferencesContent then serialises them into the project, and the user set is
            // saved straight away and its flag cleared.
            UpdatePreferencesIMDB();

            _Project.Preferences = _Preferences.GetPreferencesContent();
            App.PrefMgr[ PrefType.User ].Save();
            App.PrefMgr[ PrefType.User ].ChangesMade = false;
            _Host.Status = "Project Preferences Updated.";

            goto default;
          }

        case PreferencesSaveActions.UpdateProjectAndDefault:
          {
            // Writes the edits, then saves the same set as the default template with the
            // project-information and debug window positions zeroed, so the template does not
            // carry this project's window layout. The real positions are restored before the
            // project content is taken.
            UpdatePreferencesIMDB();

            _Preferences.Prefix = "Nano.ProjectInformation.Position";
            // The current positions are held in local Size and Point values across the zeroing and
            // the SaveAs.
            Size PIs = new Size( Convert.ToInt32( _Preferences.Item( "Width" ) ), Convert.ToInt32( _Preferences.Item( "Height" ) ) );
            Point PIl = new Point( Convert.ToInt32( _Preferences.Item( "Left" ) ), Convert.ToInt32( _Preferences.Item( "Top" ) ) );

            _Preferences.UpdateDataElement( "Width", "0" );
            _Preferences.UpdateDataElement( "Height", "0" );
            _Preferences.UpdateDataElement( "Top", "0" );
            _Preferences.UpdateDataElement( "Left", "0" );

            _Preferences.Prefix = "Nano.DebugWindow.Position";
            Size DBGs = new Size( Convert.ToInt32( _Preferences.Item( "Width" ) ), Convert.ToInt32( _Preferences.Item( "Height" ) ) );
            Point DBGl = new Point( Convert.ToInt32( _Preferences.Item( "Left" ) ), Convert.ToInt32( _Preferences.Item( "Top" ) ) );

            _Preferences.UpdateDataElement( "Width", "0" );
            _Preferences.UpdateDataElement( "Height", "0" );
            _Preferences.UpdateDataElement( "Top", "0" );
            _Preferences.UpdateDataElement( "Left", "0" );

            // Writes the template to the default project preferences file in the preferences
            // folder, while the four values in both position groups are zero.
            _Preferences.SaveAs( Path.Combine(App.PreferencesPath, App.DefaultProjectPreferencesFile) );

            // Puts the original positions back; without this, the project would also be saved with
            // zero sizes and offsets.
            _Preferences.Prefix = "Nano.ProjectInformation.Position";
            _Preferences.UpdateDataElement( "Width", Convert.ToString( PIs.Width ) );
            _Preferences.UpdateDataElement( "Height", Convert.ToString( PIs.Height ) );
            _Preferences.UpdateDataElement( "Left", Convert.ToString( PIl.X ) );
            _Preferences.UpdateDataElement( "Top", Convert.ToString( PIl.Y ) );

            _Preferences.Prefix = "Nano.DebugWindow.Position";
            _Preferences.UpdateDataElement( "Width", Convert.ToString( DBGs.Width ) );
            _Preferences.UpdateDataElement( "Height", Convert.ToString( DBGs.Height ) );
            _Preferences.UpdateDataElement( "Left", Convert.ToString( DBGl.X ) );
            _Preferences.UpdateDataElement( "Top", Convert.ToString( DBGl.Y ) );

            App.PrefMgr[ PrefType.User ].Save();
            App.PrefMgr[ PrefType.User ].ChangesMade = false;

            // The project content is taken only after the positions are restored.
            _Project.Preferences = _Preferences.GetPreferencesContent();
            goto default;
          }

        case PreferencesSaveActions.ResetProject:
          {
            // Replaces the project's preferences with the default project file from the
            // preferences folder and reloads the shared set from it. The edits made in this dialog
            // are discarded.
            _Project.Preferences = _Preferences.GetPreferencesContent( App.PreferencesPath, App.DefaultProjectPreferencesFile );
            _Preferences.Load( _Project.Preferences );

            goto default;
          }

        case PreferencesSaveActions.ResetProjectTemplate:
          {
            // First restores the template itself. The default project file in the application
            // folder is copied over the one in the preferences folder, and then the ResetProject
            // steps run.
            try
            {
              String Out = String.Empty;

              using ( StreamReader sr = new StreamReader( Path.Combine(App.AppPath, App.DefaultProjectPreferencesFile) ) )
              {
                Out = sr.ReadToEnd();
                sr.Close();
              }

              // Passing false overwrites the target file instead of appending to it.
              using ( StreamWriter sw = new StreamWriter( Path.Combine(App.PreferencesPath, App.DefaultProjectPreferencesFile), false ) )
              {
                sw.Write( Out );
                sw.Flush();
                sw.Close();
              }
            }

            catch ( Exception x )
            {
              // The message names the source, the target and the exception text. Break skips the
              // reset and leaves the dialog open with Result unchanged.
              MessageBox.Show( String.Format( Nano_Resources.Preferences_ResetPreferencesCopyError, Path.Combine(App.AppPath, App.DefaultProjectPreferencesFile), Path.Combine(App.PreferencesPath, App.DefaultProjectPreferencesFile), x.Message ), Nano_Resources.MsgBox_Preferences, MessageBoxButtons.OK, MessageBoxIcon.Error );
              break;
            }

            // Continues with the ResetProject steps, now reading the freshly copied template.
            goto case PreferencesSaveActions.ResetProject;
          }

        case PreferencesSaveActions.ChangeNothing:

        default:
          {
            // Shared ending for every action: Result becomes OK and the dialog closes.
            _Result = DialogResult.OK;
            this.Close();
            break;
          }
      }
    }

    /// <summary>
    /// Copies every control into the preference sets under the same prefixes and keys that Load
    /// read them from. Grid rows are read by fixed index from the swatch Tags, so the row order in
    /// Load is part of this method's contract. Nothing reaches storage here; the callers serialise
    /// or save afterwards.
    /// </summary>
    private void UpdatePreferencesIMDB()
    {

      App.PrefMgr[ PrefType.User ].Prefix = "User";
      App.PrefMgr[ PrefType.User ].UpdateDataElement( "ToolBarLabels", chkToolbarLabels.Checked ? "1" : "0" );
      // Small icons are stored as "2" whenever the large option isn't checked.
      App.PrefMgr[ PrefType.User ].UpdateDataElement( "ToolBarIcons", rbToolbarIconsLarge.Checked ? "1" : "2" );

      String Value = String.Empty;

      _Preferences.Prefix = "Nano.FlowChartExplorer";
      // Fonts come from the preview text boxes and colours from the swatch BackColors.
      _Preferences.UpdateFontElement( "TreeFont", txtFlowChartTreeFont.Font );
      _Preferences.UpdateColorElement( "TreeFontColor", pbxFlowChartTreeFontColor.BackColor );
      _Preferences.UpdateColorElement( "BackColor", pbxFlowChartTreeBackColor.BackColor );

      _Preferences.Prefix = "Nano.MessageEditor";
      // Stores the family name selected in the combo box.
      _Preferences.UpdateDataElement( "Font", (String)cboMessageFont.SelectedItem );
      _Preferences.UpdateColorElement( "BackColorEmpty", (Color)MessageColorsGrid.Rows[ 0 ].Cells[ 1 ].Tag );
      _Preferences.UpdateColorElement( "BackColorRegular", (Color)MessageColorsGrid.Rows[ 1 ].Cells[ 1 ].Tag );
      _Preferences.UpdateColorElement( "BackColorSelected", (Color)MessageColorsGrid.Rows[ 2 ].Cells[ 1 ].Tag );
      _Preferences.UpdateColorElement( "BackColorDataEntry", (Color)MessageColorsGrid.Rows[ 3 ].Cells[ 1 ].Tag );
      _Preferences.UpdateColorElement( "BackColorDisplayItem", (Color)MessageColorsGrid.Rows[ 4 ].Cells[ 1 ].Tag );
      _Preferences.UpdateColorElement( "ForeColorRegular", (Color)MessageColorsGrid.Rows[ 5 ].Cells[ 1 ].Tag );
      _Preferences.UpdateColorElement( "ForeColorDataEntry", (Color)MessageColorsGrid.Rows[ 6 ].Cells[ 1 ].Tag );
      _Preferences.UpdateColorElement( "ForeColorDisplayItem", (Color)MessageColorsGrid.Rows[ 7 ].Cells[ 1 ].Tag );

      _Preferences.Prefix = "Nano.FlowChart";
      _Preferences.UpdateDataElement( "ConnectorAnchors", chkShowAnchors.Checked ? "1" : "0" );
      _Preferences.UpdateDataElement( "AutoZoom", chkAutoZoom.Checked ? "1" : "0" );
      _Preferences.UpdateDataElement( "GridLines", chkGridLines.Checked ? "1" : "0" );

      // These three checks turn the crossing radio buttons into the codes Load accepts: none "0",
      // dive under "1", hop over "2".
      if ( rbCrossingNone.Checked )
      {
        Value = "0";
      }

      if ( rbCrossingDiveUnder.Checked )
      {
        Value = "1";
      }

      if ( rbCrossingHopOver.Checked )
      {
        Value = "2";
      }

      _Preferences.UpdateDataElement( "CrossOver", Value );
      // The rulers switch goes back under RowColSelectors, the key Load read it from.
      _Preferences.UpdateDataElement( "RowColSelectors", chkRulers.Checked ? "1" : "0" );

      _Preferences.Prefix = "Nano.FlowChart.Ruler";
      _Preferences.UpdateColorElement( "BackColor", pbxRulerBackColor.BackColor );
      _Preferences.UpdateColorElement( "FontColor", pbxRulerTextColor.BackColor );
      _Preferences.UpdateColorElement( "BorderColor", pbxRulerLines.BackColor );
      _Preferences.UpdateFontElement( "Font", txtRulerFont.Font );

      // Back to Nano.FlowChart for the designer colours, the block fill switch, the block fonts
      // and rows 0 to 3 of the block grid.
      _Preferences.Prefix = "Nano.FlowChart";
      _Preferences.UpdateColorElement( "BackColor", (Color)DesignerColorsGrid.Rows[ 0 ].Cells[ 1 ].Tag );
      _Preferences.UpdateColorElement( "BackColorSelected", (Color)DesignerColorsGrid.Rows[ 1 ].Cells[ 1 ].Tag );
      _Preferences.UpdateColorElement( "HotSpotInColor", (Color)DesignerColorsGrid.Rows[ 2 ].Cells[ 1 ].Tag );
      _Preferences.UpdateColorElement( "HotSpotOutColor", (Color)DesignerColorsGrid.Rows[ 3 ].Cells[ 1 ].Tag );
      _Preferences.UpdateColorElement( "GridLinesColor", (Color)DesignerColorsGrid.Rows[ 4 ].Cells[ 1 ].Tag );
      _Preferences.UpdateColorElement( "SegmentAnchorColor", (Color)DesignerColorsGrid.Rows[ 5 ].Cells[ 1 ].Tag );
      _Preferences.UpdateColorElement( "ConnectingLinesColor", (Color)DesignerColorsGrid.Rows[ 6 ].Cells[ 1 ].Tag );
      _Preferences.UpdateColorElement( "ConnectingLinesSelectedColor", (Color)DesignerColorsGrid.Rows[ 7 ].Cells[ 1 ].Tag );
      _Preferences.UpdateColorElement( "InProcessLineColor", (Color)DesignerColorsGrid.Rows[ 8 ].Cells[ 1 ].Tag );
      _Preferences.UpdateColorElement( "InProcessMouseLineColor", (Color)DesignerColorsGrid.Rows[ 9 ].Cells[ 1 ].Tag );

      Value = chkFillBlocks.Checked ? "1" : "0";
      _Preferences.UpdateDataElement( "ColorBlocks", Value );
      _Preferences.UpdateFontElement( "BlockTitleFont", txtBlockTextFont.Font );
      _Preferences.UpdateFontElement( "BlockInsideTextFont", txtBlockInsideTextFont.Font );
      _Preferences.UpdateFontElement( "BlockMessageFont", txtMessageThumbnailFont.Font );
      _Preferences.UpdateFontElement( "BlockOutsideTextFont", txtBlockOutsideTextFont.Font );
      _Preferences.UpdateFontElement( "BlockNumberFont", txtBlockNumberFont.Font );
      _Preferences.UpdateColorElement( "BlockBorder", (Color)BlockColorsGrid.Rows[ 0 ].Cells[ 1 ].Tag );
      _Preferences.UpdateColorElement( "BlockTextColor", (Color)BlockColorsGrid.Rows[ 1 ].Cells[ 1 ].Tag );
      _Preferences.UpdateColorElement( "BlockSelectedColor", (Color)BlockColorsGrid.Rows[ 2 ].Cells[ 1 ].Tag );
      _Preferences.UpdateColorElement( "BlockSelectedTextColor", (Color)BlockColorsGrid.Rows[ 3 ].Cells[ 1 ].Tag );

      // Rows 4 to 11 of the block grid are the per-kind fill colours under the Blocks prefix.
      _Preferences.Prefix = "Nano.FlowChart.Blocks";
      _Preferences.UpdateColorElement( "Enable.FillColor", (Color)BlockColorsGrid.Rows[ 4 ].Cells[ 1 ].Tag );
      _Preferences.UpdateColorElement( "Compare.FillColor", (Color)BlockColorsGrid.Rows[ 5 ].Cells[ 1 ].Tag );
      _Preferences.UpdateColorElement( "Decision.FillColor", (Color)BlockColorsGrid.Rows[ 6 ].Cells[ 1 ].Tag );
      _Preferences.UpdateColorElement( "Control.FillColor", (Color)BlockColorsGrid.Rows[ 7 ].Cells[ 1 ].Tag );
      _Preferences.UpdateColorElement( "Move.FillColor", (Color)BlockColorsGrid.Rows[ 8 ].Cells[ 1 ].Tag );
      _Preferences.UpdateColorElement( "Math.FillColor", (Color)BlockColorsGrid.Rows[ 9 ].Cells[ 1 ].Tag );
      _Preferences.UpdateColorElement( "Display.FillColor", (Color)BlockColorsGrid.Rows[ 10 ].Cells[ 1 ].Tag );
      _Preferences.UpdateColorElement( "Wait.FillColor", (Color)BlockColorsGrid.Rows[ 11 ].Cells[ 1 ].Tag );

      // Data item editor fonts and the six colour rows, indexes 0 to 5.
      _Preferences.Prefix = "Nano.DataItemEditor";
      _Preferences.UpdateFontElement( "HeaderFont", txtDIHeaderFont.Font );
      _Preferences.UpdateFontElement( "GridFont", txtDIGridFont.Font );
      _Preferences.UpdateFontElement( "GridHeaderFont", txtDIGridHeaderFont.Font );

      _Preferences.UpdateColorElement( "BackColor", (Color)DIColorsGrid.Rows[ 0 ].Cells[ 1 ].Tag );
      _Preferences.UpdateColorElement( "GridBackColor", (Color)DIColorsGrid.Rows[ 1 ].Cells[ 1 ].Tag );
      _Preferences.UpdateColorElement( "HeaderFontColor", (Color)DIColorsGrid.Rows[ 2 ].Cells[ 1 ].Tag );
      _Preferences.UpdateColorElement( "GridFontColor", (Color)DIColorsGrid.Rows[ 3 ].Cells[ 1 ].Tag );
      _Preferences.UpdateColorElement( "GridHeaderFontColor", (Color)DIColorsGrid.Rows[ 4 ].Cells[ 1 ].Tag );
      _Preferences.UpdateColorElement( "GridHeaderBackColor", (Color)DIColorsGrid.Rows[ 5 ].Cells[ 1 ].Tag );

      // Debug fonts and debug grid rows 0 to 4.
      _Preferences.Prefix = "Nano.DebugWindow";
      _Preferences.UpdateFontElement( "GridHeaderFont", txtDbgHeaderFont.Font );
      _Preferences.UpdateFontElement( "GridFont", txtDbgGridFont.Font );
      
      _Preferences.UpdateColorElement( "GridFontColor", (Color)DbgColorsGrid.Rows[ 0 ].Cells[ 1 ].Tag );
      _Preferences.UpdateColorElement( "GridBackColor", (Color)DbgColorsGrid.Rows[ 1 ].Cells[ 1 ].Tag );
      _Preferences.UpdateColorElement( "GridHeaderFontColor", (Color)DbgColorsGrid.Rows[ 2 ].Cells[ 1 ].Tag );
      _Preferences.UpdateColorElement( "GridHeaderBackColor", (Color)DbgColorsGrid.Rows[ 3 ].Cells[ 1 ].Tag );
      _Preferences.UpdateColorElement( "ForcedColor", (Color)DbgColorsGrid.Rows[ 4 ].Cells[ 1 ].Tag );

      // Debug grid rows 5 to 7 are the EzTrac fill colours.
      _Preferences.Prefix = "Nano.FlowChart.Blocks.EzTrac";
      _Preferences.UpdateColorElement( "AlwaysFillColor", (Color)DbgColorsGrid.Rows[ 5 ].Cells[ 1 ].Tag );
      _Preferences.UpdateColorElement( "SomeTimesFillColor", (Color)DbgColorsGrid.Rows[ 6 ].Cells[ 1 ].Tag );
      _Preferences.UpdateColorElement( "NeverFillColor", (Color)DbgColorsGrid.Rows[ 7 ].Cells[ 1 ].Tag );

      // Switches the shared project set back to Nano.FlowChart through the manager, matching the
      // prefix used when row 8 was read.
      App.PrefMgr[ PrefType.Project ].Prefix = "Nano.FlowChart";
      _Preferences.UpdateColorElement( "BackColorEzTrac", (Color)DbgColorsGrid.Rows[ 8 ].Cells[ 1 ].Tag );

    }

    /// <summary>
    /// Closes with Abort and writes nothing to the preference sets; only FormClosing's tab index is
    /// recorded.
    /// </summary>
    private void btnCancel_Click( object sender, EventArgs e )
    {
      _Result = DialogResult.Abort;
      this.Close();
    }

    /// <summary>
    /// Shows a one-line description of the font in the given text box and sets the box's font to
    /// that font. For example, Arial at 9.75 points in bold: Math.Round gives 10, so the text is
    /// the name, 10, the point suffix, a space and then the bold suffix. Math.Round without a mode
    /// rounds halves to even, so 10.5 shows as 10.
    /// </summary>
    private void FontProperties( Font TargetFont, TextBox FontPropertyTextBox, Color ForeColor, Color BackColor )
    {
      String Text = TargetFont.Name + " " + Convert.ToString( Math.Round( TargetFont.Size, 0 ) ) + Nano_Resources.Preferences_FontPoint + " ";

      // Style suffixes are added in the order bold, italic, underline, strikeout, with no
      // separator inserted by this code.
      if ( TargetFont.Bold )
      {
        Text = Text + Nano_Resources.Preferences_FontBold;
      }

      if ( TargetFont.Italic )
      {
        Text = Text + Nano_Resources.Preferences_FontItalic;
      }

      if ( TargetFont.Underline )
      {
        Text = Text + Nano_Resources.Preferences_FontUnderLine;
      }

      if ( TargetFont.Strikeout )
      {
        Text = Text + Nano_Resources.Preferences_FontStrikeThrough;
      }

      FontPropertyTextBox.Font = TargetFont;
      FontPropertyTextBox.Text = Text;
      // Color.Empty means keep the current colour, so callers without a colour preview pass it for
      // both parameters.
      if ( ForeColor != Color.Empty )
      {
        FontPropertyTextBox.ForeColor = ForeColor;
      }

      if ( BackColor != Color.Empty )
      {
        FontPropertyTextBox.BackColor = BackColor;
      }
    }

    private Bitmap GridImage( Color TargetColor )
    {
      // A 5 by 5 solid bitmap; the image column's Stretch layout scales it to fill the cell. The
      // graphics and brush are disposed here, and the bitmap is returned to the caller.
      Bitmap bmp = new Bitmap( 5, 5 );
      Graphics g = Graphics.FromImage( bmp );
      SolidBrush br = new SolidBrush( TargetColor );
      g.FillRectangle( br, new Rectangle( 0, 0, 5, 5 ) );
      br.Dispose();
      g.Dispose();
      return bmp;
    }

    /// <summary>
    /// The title-bar help button and HelpRequested (for example F1) both open the preferences topic
    /// of the product help file, with the host as parent.
    /// </summary>
    void DlgPreferences_HelpButtonClicked( object sender, CancelEventArgs e )
    {
      Help.ShowHelp( _Host, ProductHelp.HelpFile, HelpNavigator.TopicId, ProductHelp.Keywords[ HelpID.Dialog_Preferences ] );
    }

    void DlgPreferences_HelpRequested( object sender, HelpEventArgs hlpevent )
    {
      // Same topic lookup as the help button handler.
      Help.ShowHelp( _Host, ProductHelp.HelpFile, HelpNavigator.TopicId, ProductHelp.Keywords[ HelpID.Dialog_Preferences ] );
    }
  }
}
