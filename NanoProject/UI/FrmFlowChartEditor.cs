/*
 * Builds a flowchart editor form. It adds File, Edit and View menus to the form's handlers, with
 * eleven zoom items whose Tag holds the percentage as a string, plus row and column selector
 * panels, three image lists and the chart container. On load, the editor subscribes to data item
 * descriptor changes, sets its preference prefix and replaces several menu captions; on close it
 * unsubscribes. A repair pass compares each block's top-anchored connections with the connectors
 * in _FCEConnectors and rewrites the destination anchor where a connector path matches. The
 * painting helpers share _DrawingCache: the fill colour is chosen by block type, and message
 * blocks are drawn as a glyph-grid thumbnail whose border temporarily narrows the shared edge pen.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Text;
using System.Windows.Forms;
using NanoProject;
using NanoProject.Blocks;

using NanoProject.UI.Resources;
using NanoProject.UI.LogicEditor;

using Utilities;

#endregion

namespace NanoProject.UI
{
    public sealed partial class FrmFlowChartEditor : LogicEditor.FrmLogicEditorBase
    {
        #region Component Designer Managed Disposal Code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // With disposing false, as on the finalizer path, only the base disposal runs and the
            // component container is left alone.
            if( disposing && ( components != null ) )
            {
                components.Dispose();
            }
            // The base call runs in both branches so the form's own resources are released whether
            // or not components exist.
            base.Dispose( disposing );
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmFlowChartEditor));
            this.MenuMain = new Utilities.ClickThroughMenuStrip();
            this.mnuFile = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuFileSave = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuFileSaveAs = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuFileClose = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuFilePrint = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuFilePrintPreview = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuEdit = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuEditUnDo = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuEditReDo = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuEditSep1 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuEditCut = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuEditCopy = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuEditPaste = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuEditDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuEditSep2 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuEditGoto = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuView = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuViewSep1 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuViewZoom = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuViewZoom200 = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuViewZoom175 = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuViewZoom150 = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuViewZoom125 = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuViewZoom100 = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuViewZoom75 = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuViewZoom50 = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuViewZoom25 = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuViewZoom20 = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuViewZoom15 = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuViewZoom10 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuViewComments = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuViewNotes = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuViewBlockMagnifier = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuViewRefresh = new System.Windows.Forms.ToolStripMenuItem();
            this.ColSelectorPnl = new System.Windows.Forms.Panel();
            this.RowSelectorPnl = new System.Windows.Forms.Panel();
            this.RowColSelectorImages = new System.Windows.Forms.ImageList(this.components);
            this.BlockContextMenuImages = new System.Windows.Forms.ImageList(this.components);
            this.CellContextMenuImages = new System.Windows.Forms.ImageList(this.components);
            this.FlowChartContainer = new NanoProject.UI.CustomControls.ChartContainer();
            this.MenuMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // MenuMain
            // 
            this.MenuMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuFile,
            this.mnuEdit,
            this.mnuView});
            resources.ApplyResources(this.MenuMain, "MenuMain");
            this.MenuMain.Name = "MenuMain";
            // 
            // mnuFile
            // 
            this.mnuFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuFileSave,
            this.mnuFileSaveAs,
            this.mnuFileClose,
            this.mnuFilePrint,
            this.mnuFilePrintPreview});
            this.mnuFile.MergeAction = System.Windows.Forms.MergeAction.MatchOnly;
            this.mnuFile.Name = "mnuFile";
            resources.ApplyResources(this.mnuFile, "mnuFile");
            // 
            // mnuFileSave
            // 
            this.mnuFileSave.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.mnuFileSave.MergeIndex = 8;
            this.mnuFileSave.Name = "mnuFileSave";
            resources.ApplyResources(this.mnuFileSave, "mnuFileSave");
            this.mnuFileSave.Click += new System.EventHandler(this.mnuFileSave_Click);
            // 
            // mnuFileSaveAs
            // 
            this.mnuFileSaveAs.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.mnuFileSaveAs.MergeIndex = 9;
            this.mnuFileSaveAs.Name = "mnuFileSaveAs";
            resources.ApplyResources(this.mnuFileSaveAs, "mnuFileSaveAs");
            this.mnuFileSaveAs.Click += new System.EventHandler(this.mnuFileSaveAs_Click);
            // 
            // mnuFileClose
            // 
            this.mnuFileClose.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.mnuFileClose.MergeIndex = 10;
            this.mnuFileClose.Name = "mnuFileClose";
            resources.ApplyResources(this.mnuFileClose, "mnuFileClose");
            this.mnuFileClose.Click += new System.EventHandler(this.mnuClose_Click);
            // 
            // mnuFilePrint
            // 
            this.mnuFilePrint.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.mnuFilePrint.MergeIndex = 11;
            this.mnuFilePrint.Name = "mnuFilePrint";
            resources.ApplyResources(this.mnuFilePrint, "mnuFilePrint");
            this.mnuFilePrint.Click += new System.EventHandler(this.mnuFilePrint_Click);
            // 
            // mnuFilePrintPreview
            // 
            this.mnuFilePrintPreview.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.mnuFilePrintPreview.MergeIndex = 12;
            this.mnuFilePrintPreview.Name = "mnuFilePrintPreview";
            resources.ApplyResources(this.mnuFilePrintPreview, "mnuFilePrintPreview");
            this.mnuFilePrintPreview.Click += new System.EventHandler(this.mnuFilePrintPreview_Click);
            // 
            // mnuEdit
            // 
            this.mnuEdit.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuEditUnDo,
            this.mnuEditReDo,
            this.mnuEditSep1,
            this.mnuEditCut,
            this.mnuEditCopy,
            this.mnuEditPaste,
            this.mnuEditDelete,
            this.mnuEditSep2,
            this.mnuEditGoto});
            this.mnuEdit.MergeAction = System.Windows.Forms.MergeAction.MatchOnly;
            this.mnuEdit.Name = "mnuEdit";
            resources.ApplyResources(this.mnuEdit, "mnuEdit");
            this.mnuEdit.DropDownOpening += new System.EventHandler(this.mnuEdit_DropDownOpening);
            // 
            // mnuEditUnDo
            // 
            this.mnuEditUnDo.Name = "mnuEditUnDo";
            resources.ApplyResources(this.mnuEditUnDo, "mnuEditUnDo");
            this.mnuEditUnDo.Click += new System.EventHandler(this.mnuEditUnDo_Click);
            // 
            // mnuEditReDo
            // 
            this.mnuEditReDo.Name = "mnuEditReDo";
            resources.ApplyResources(this.mnuEditReDo, "mnuEditReDo");
            this.mnuEditReDo.Click += new System.EventHandler(this.mnuEditReDo_Click);
            // 
            // mnuEditSep1
            // 
            this.mnuEditSep1.Name = "mnuEditSep1";
            resources.ApplyResources(this.mnuEditSep1, "mnuEditSep1");
            // 
            // mnuEditCut
            // 
            this.mnuEditCut.Name = "mnuEditCut";
            resources.ApplyResources(this.mnuEditCut, "mnuEditCut");
            this.mnuEditCut.Click += new System.EventHandler(this.mnuEditCut_Click);
            // 
            // mnuEditCopy
            // 
            this.mnuEditCopy.Name = "mnuEditCopy";
            resources.ApplyResources(this.mnuEditCopy, "mnuEditCopy");
            this.mnuEditCopy.Click += new System.EventHandler(this.mnuEditCopy_Click);
            // 
            // mnuEditPaste
            // 
            this.mnuEditPaste.Name = "mnuEditPaste";
            resources.ApplyResources(this.mnuEditPaste, "mnuEditPaste");
            this.mnuEditPaste.Click += new System.EventHandler(this.mnuEditPaste_Click);
            // 
            // mnuEditDelete
            // 
            this.mnuEditDelete.Name = "mnuEditDelete";
            resources.ApplyResources(this.mnuEditDelete, "mnuEditDelete");
            this.mnuEditDelete.Click += new System.EventHandler(this.mnuEditDelete_Click);
            // 
            // mnuEditSep2
            // 
            this.mnuEditSep2.Name = "mnuEditSep2";
            resources.ApplyResources(this.mnuEditSep2, "mnuEditSep2");
            // 
            // mnuEditGoto
            // 
            this.mnuEditGoto.Name = "mnuEditGoto";
            resources.ApplyResources(this.mnuEditGoto, "mnuEditGoto");
            this.mnuEditGoto.Click += new System.EventHandler(this.mnuEditGoto_Click);
            // 
            // mnuView
            // 
            this.mnuView.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuViewSep1,
            this.mnuViewZoom,
            this.toolStripMenuItem1,
            this.mnuViewComments,
            this.mnuViewNotes,
            this.toolStripMenuItem2,
            this.mnuViewBlockMagnifier,
            this.toolStripMenuItem3,
            this.mnuViewRefresh});
            this.mnuView.MergeAction = System.Windows.Forms.MergeAction.MatchOnly;
            this.mnuView.Name = "mnuView";
            resources.ApplyResources(this.mnuView, "mnuView");
            // 
            // mnuViewSep1
            // 
            this.mnuViewSep1.Name = "mnuViewSep1";
            resources.ApplyResources(this.mnuViewSep1, "mnuViewSep1");
            // 
            // mnuViewZoom
            // 
            this.mnuViewZoom.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuViewZoom200,
            this.mnuViewZoom175,
            this.mnuViewZoom150,
            this.mnuViewZoom125,
            this.mnuViewZoom100,
            this.mnuViewZoom75,
            this.mnuViewZoom50,
            this.mnuViewZoom25,
            this.mnuViewZoom20,
            this.mnuViewZoom15,
            this.mnuViewZoom10});
            this.mnuViewZoom.Name = "mnuViewZoom";
            resources.ApplyResources(this.mnuViewZoom, "mnuViewZoom");
            // 
            // mnuViewZoom200
            // 
            this.mnuViewZoom200.CheckOnClick = true;
            this.mnuViewZoom200.Name = "mnuViewZoom200";
            resources.ApplyResources(this.mnuViewZoom200, "mnuViewZoom200");
            this.mnuViewZoom200.Tag = "200";
            this.mnuViewZoom200.Click += new System.EventHandler(this.mnuViewZoom_Click);
            // 
            // mnuViewZoom175
            // 
            this.mnuViewZoom175.CheckOnClick = true;
            this.mnuViewZoom175.Name = "mnuViewZoom175";
            resources.ApplyResources(this.mnuViewZoom175, "mnuViewZoom175");
            this.mnuViewZoom175.Tag = "175";
            this.mnuViewZoom175.Click += new System.EventHandler(this.mnuViewZoom_Click);
            // 
            // mnuViewZoom150
            // 
            this.mnuViewZoom150.CheckOnClick = true;
            this.mnuViewZoom150.Name = "mnuViewZoom150";
            resources.ApplyResources(this.mnuViewZoom150, "mnuViewZoom150");
            this.mnuViewZoom150.Tag = "150";
            this.mnuViewZoom150.Click += new System.EventHandler(this.mnuViewZoom_Click);
            // 
            // mnuViewZoom125
            // 
            this.mnuViewZoom125.CheckOnClick = true;
            this.mnuViewZoom125.Name = "mnuViewZoom125";
            resources.ApplyResources(this.mnuViewZoom125, "mnuViewZoom125");
            this.mnuViewZoom125.Tag = "125";
            this.mnuViewZoom125.Click += new System.EventHandler(this.mnuViewZoom_Click);
            // 
            // mnuViewZoom100
            // 
            this.mnuViewZoom100.CheckOnClick = true;
            this.mnuViewZoom100.Name = "mnuViewZoom100";
            resources.ApplyResources(this.mnuViewZoom100, "mnuViewZoom100");
            this.mnuViewZoom100.Tag = "100";
            this.mnuViewZoom100.Click += new System.EventHandler(this.mnuViewZoom_Click);
            // 
            // mnuViewZoom75
            // 
            this.mnuViewZoom75.CheckOnClick = true;
            this.mnuViewZoom75.Name = "mnuViewZoom75";
            resources.ApplyResources(this.mnuViewZoom75, "mnuViewZoom75");
            this.mnuViewZoom75.Tag = "75";
            this.mnuViewZoom75.Click += new System.EventHandler(this.mnuViewZoom_Click);
            // 
            // mnuViewZoom50
            // 
            this.mnuViewZoom50.CheckOnClick = true;
            this.mnuViewZoom50.Name = "mnuViewZoom50";
            resources.ApplyResources(this.mnuViewZoom50, "mnuViewZoom50");
            this.mnuViewZoom50.Tag = "50";
            this.mnuViewZoom50.Click += new System.EventHandler(this.mnuViewZoom_Click);
            // 
            // mnuViewZoom25
            // 
            this.mnuViewZoom25.CheckOnClick = true;
            this.mnuViewZoom25.Name = "mnuViewZoom25";
            resources.ApplyResources(this.mnuViewZoom25, "mnuViewZoom25");
            this.mnuViewZoom25.Tag = "25";
            this.mnuViewZoom25.Click += new System.EventHandler(this.mnuViewZoom_Click);
            // 
            // mnuViewZoom20
            // 
            this.mnuViewZoom20.Name = "mnuViewZoom20";
            resources.ApplyResources(this.mnuViewZoom20, "mnuViewZoom20");
            this.mnuViewZoom20.Tag = "20";
            this.mnuViewZoom20.Click += new System.EventHandler(this.mnuViewZoom_Click);
            // 
            // mnuViewZoom15
            // 
            this.mnuViewZoom15.Name = "mnuViewZoom15";
            resources.ApplyResources(this.mnuViewZoom15, "mnuViewZoom15");
            this.mnuViewZoom15.Tag = "15";
            this.mnuViewZoom15.Click += new System.EventHandler(this.mnuViewZoom_Click);
            // 
            // mnuViewZoom10
            // 
            this.mnuViewZoom10.Name = "mnuViewZoom10";
            resources.ApplyResources(this.mnuViewZoom10, "mnuViewZoom10");
            this.mnuViewZoom10.Tag = "10";
            this.mnuViewZoom10.Click += new System.EventHandler(this.mnuViewZoom_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            resources.ApplyResources(this.toolStripMenuItem1, "toolStripMenuItem1");
            // 
            // mnuViewComments
            // 
            this.mnuViewComments.CheckOnClick = true;
            this.mnuViewComments.Name = "mnuViewComments";
            resources.ApplyResources(this.mnuViewComments, "mnuViewComments");
            this.mnuViewComments.Click += new System.EventHandler(this.mnuViewComments_Click);
            // 
            // mnuViewNotes
            // 
            this.mnuViewNotes.Name = "mnuViewNotes";
            resources.ApplyResources(this.mnuViewNotes, "mnuViewNotes");
            this.mnuViewNotes.Click += new System.EventHandler(this.mnuViewNotes_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            resources.ApplyResources(this.toolStripMenuItem2, "toolStripMenuItem2");
            // 
            // mnuViewBlockMagnifier
            // 
            this.mnuViewBlockMagnifier.Name = "mnuViewBlockMagnifier";
            resources.ApplyResources(this.mnuViewBlockMagnifier, "mnuViewBlockMagnifier");
            this.mnuViewBlockMagnifier.Click += new System.EventHandler(this.mnuViewBlockMagnifier_Click);
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            resources.ApplyResources(this.toolStripMenuItem3, "toolStripMenuItem3");
            // 
            // mnuViewRefresh
            // 
            this.mnuViewRefresh.Name = "mnuViewRefresh";
            resources.ApplyResources(this.mnuViewRefresh, "mnuViewRefresh");
            this.mnuViewRefresh.Click += new System.EventHandler(this.mnuViewRefresh_Click);
            // 
            // ColSelectorPnl
            // 
            this.ColSelectorPnl.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.ColSelectorPnl, "ColSelectorPnl");
            this.ColSelectorPnl.Name = "ColSelectorPnl";
            this.ColSelectorPnl.Paint += new System.Windows.Forms.PaintEventHandler(this.ColSelectorPnl_Paint);
            this.ColSelectorPnl.MouseClick += new System.Windows.Forms.MouseEventHandler(this.ColSelectorPnl_MouseClick);
            // 
            // RowSelectorPnl
            // 
            this.RowSelectorPnl.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.RowSelectorPnl, "RowSelectorPnl");
            this.RowSelectorPnl.Name = "RowSelectorPnl";
            this.RowSelectorPnl.Paint += new System.Windows.Forms.PaintEventHandler(this.RowSelectorPnl_Paint);
            this.RowSelectorPnl.MouseClick += new System.Windows.Forms.MouseEventHandler(this.RowSelectorPnl_MouseClick);
            this.RowSelectorPnl.MouseDown += new System.Windows.Forms.MouseEventHandler(this.RowSelectorPnl_MouseDown);
            // 
            // RowColSelectorImages
            // 
            this.RowColSelectorImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("RowColSelectorImages.ImageStream")));
            this.RowColSelectorImages.TransparentColor = System.Drawing.Color.Transparent;
            this.RowColSelectorImages.Images.SetKeyName(0, "row-insert-above.gif");
            this.RowColSelectorImages.Images.SetKeyName(1, "row-insert-below.gif");
            this.RowColSelectorImages.Images.SetKeyName(2, "row-delete.gif");
            this.RowColSelectorImages.Images.SetKeyName(3, "row-delete-contents.gif");
            this.RowColSelectorImages.Images.SetKeyName(4, "col-insert-before.gif");
            this.RowColSelectorImages.Images.SetKeyName(5, "col-insert-after.gif");
            this.RowColSelectorImages.Images.SetKeyName(6, "col-delete.gif");
            // 
            // BlockContextMenuImages
            // 
            this.BlockContextMenuImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("BlockContextMenuImages.ImageStream")));
            this.BlockContextMenuImages.TransparentColor = System.Drawing.Color.Transparent;
            this.BlockContextMenuImages.Images.SetKeyName(0, "properties.gif");
            // 
            // CellContextMenuImages
            // 
            this.CellContextMenuImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("CellContextMenuImages.ImageStream")));
            this.CellContextMenuImages.TransparentColor = System.Drawing.Color.Transparent;
            this.CellContextMenuImages.Images.SetKeyName(0, "SelectWithTransparent.jpg");
            this.CellContextMenuImages.Images.SetKeyName(1, "connect.bmp");
            // 
            // FlowChartContainer
            // 
            resources.ApplyResources(this.FlowChartContainer, "FlowChartContainer");
            this.FlowChartContainer.Name = "FlowChartContainer";
            // 
            // FrmFlowChartEditor
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.FlowChartContainer);
            this.Controls.Add(this.RowSelectorPnl);
            this.Controls.Add(this.ColSelectorPnl);
            this.Controls.Add(this.MenuMain);
            this.Name = "FrmFlowChartEditor";
            this.Load += new System.EventHandler(this.FCE_Load);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FCE_FormClosed);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FCE_FormClosing);
            this.ResizeEnd += new System.EventHandler(this.FCE_ResizeEnd);
            this.MenuMain.ResumeLayout(false);
            this.MenuMain.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
        #endregion

        #region Temporary Patch Code

        /// <summary>
        /// Walks every block, every connection and every connector, so the cost grows with their
        /// product. Each connector is used as its segment list. An empty list would fail at index
        /// 0. More than one connector can match the same connection, and each match causes its own
        /// rewrite and message box.
        /// </summary>
        private void TemporaryPatchToCleanUpConnectionConnectorLinkagesOnOpen()
        {
            // One builder collects a line per repair across the whole scan.
            StringBuilder MessageFillerForPatch = new StringBuilder();
            List<Segment> ConnectorSegments;

            foreach ( BlockBase Block in _Flowchart.Blocks )
            {
                // Deleted blocks are only traced here. Their connections are still checked below.
                if ( Block.Deleted == true )
                {
                    // Verbose trace only; a deleted block still goes through the connection loop
                    // below.
                    Tracer.TraceEditEvent( TraceEventType.Verbose, EditEventID.BlockIsDeleted, string.Format( "The block at {0} is marked as deleted.", Block.Address.ToString() ) );
                }
                foreach ( Connection Connection in Block.Connections )
                {
                    // Connections with no destination block have nothing to compare against and
                    // are skipped.
                    if ( Connection.DestBlock != null )
                    {
                        // Only connections that currently target the top-middle anchor are
                        // checked.
                        if ( Connection.DestAnchor == Anchors.BlockTop )
                        {
                            // Every connector is tried, so the work per connection is proportional
                            // to the number of connectors.
                            foreach ( KeyValuePair<int, FCEConnector> PathPair in _FCEConnectors )
                            {
                                ConnectorSegments = PathPair.Value;
                                // A connector matches a connection when its first segment starts
                                // at this block's address and source anchor, and its last segment
                                // ends at the destination block. The connection is then rewritten
                                // to use the anchor where the connector actually ends.
                                if ( ConnectorSegments[0].Start.Address == Block.Address &&
                                     ConnectorSegments[0].Start.Anchor == Connection.SourceAnchor &&
                                     ConnectorSegments[ConnectorSegments.Count - 1].End.Address == Connection.DestBlock.Address )
                                {
                                    // Example: the connection leaves block A from its right side
                                    // and targets B's top. A connector starts at A's right side
                                    // and ends at B's left anchor. The connection is rebuilt with
                                    // B's left anchor while keeping its type, destination and
                                    // source anchor. The end anchor is not compared with BlockTop,
                                    // so a connector that already ends at the top still counts as
                                    // a match and is reported.
                                    Block.UpdateConnection( Connection.Type, Connection.DestBlock, Connection.SourceAnchor, ConnectorSegments[ConnectorSegments.Count - 1].End.Anchor );

                                    // Any source anchor other than the right side is reported as a
                                    // bottom connection.
                                    if ( Connection.SourceAnchor == Anchors.BlockRightSide )
                                    {
                                        // The row is shown offset by Limits.FirstRow, and the
                                        // column is shown by its name from ColumnNames.
                                        MessageFillerForPatch.Append( string.Format( "The block @ {0}{1} was found to have a broken right side connection/connector linkage and was repaired", ColumnNames.Items[Block.Address.Col], Block.Address.Row + Limits.FirstRow ) );
                                    }
                                    else
                                    {
                                        // Example: a block at column 0, row 3 is reported with the
                                        // name ColumnNames.Items[0] followed by 3 +
                                        // Limits.FirstRow.
                                        MessageFillerForPatch.Append( string.Format( "The block @ {0}{1} was found to have a broken bottom connection/connector linkage and was repaired", ColumnNames.Items[Block.Address.Col], Block.Address.Row + Limits.FirstRow ) );
                                    }
                                    // The newline keeps each repair on its own line in the
                                    // accumulated report.
                                    MessageFillerForPatch.Append( Environment.NewLine );
                                    // The builder is never cleared, so each box shows every repair
                                    // found so far, not only the latest one.
                                    MessageBox.Show( MessageFillerForPatch.ToString(), "Beta Advisory", MessageBoxButtons.OK, MessageBoxIcon.Error );
                                }
                            }
                        }
                    }
                }
            }
        }

        #endregion
        #region Private Methods - NanoProject.UI.IProductEditor Implementation

        /// <summary>
        /// Load hook for this editor. The subscription made here is paired with the removal in
        /// Product_Closed.
        /// </summary>
        private void Product_Load()
        {
            // Changes to data item descriptors are delivered to CallBack_DataItemDescriptorChanged
            // for as long as the subscription lasts.
            _Project.RegisterDICallBackSubscriber( new DataItemDescriptorCallBack( CallBack_DataItemDescriptorChanged ) );

            // This sets the prefix under which this editor's preferences are stored.
            _PreferencesPrefix = "Nano.FlowChart";
            // These captions overwrite the text that InitializeComponent applied from the form
            // resources, so the shared menu entries read as flowchart commands.
            mnuFileSave.Text = Resources.Resources.MenuFileText_FCE_FileSave; 
            mnuFileSaveAs.Text = Resources.Resources.MenuFileText_FCE_FileSaveAs;
            mnuFileClose.Text = Resources.Resources.MenuFileText_FCE_FileClose;
            mnuFilePrint.Text = Resources.Resources.MenuFileText_FCE_FilePrint;
            mnuViewNotes.Text = Resources.Resources.MenuViewText_FCE_ViewNotes;
        }

        /// <summary>
        /// Close hook. It undoes the subscription from Product_Load so the project stops calling
        /// into a closed form.
        /// </summary>
        private void Product_Closed()
        {
            // Removal passes a new delegate for the same method. This relies on delegate equality
            // matching the one registered in Product_Load.
            _Project.RemoveDICallBackSubscriber( new DataItemDescriptorCallBack( CallBack_DataItemDescriptorChanged ) );
        }

        /// <summary>
        /// Only sets the colour of the shared fill brush; nothing is drawn here. The caller fills
        /// with _DrawingCache.BlockFillBrush afterwards, so this must run before each fill.
        /// </summary>
        private void Product_BlockFillColor( Cell targetCell )
        {
            // The match is on the runtime type name, so a renamed or derived block class gets no
            // case. The brush then keeps whatever colour it last held.
            switch ( targetCell.Block.GetType().Name )
            {
                case "ControlBlock":
                    _DrawingCache.BlockFillBrush.Color = _DrawingCache.ControlBlockFill;
                    break;
                case "CompareBlock":
                    _DrawingCache.BlockFillBrush.Color = _DrawingCache.CompareBlockFill;
                    break;
                case "DecisionBlock":
                    _DrawingCache.BlockFillBrush.Color = _DrawingCache.DecisionBlockFill;
                    break;
                case "MathBlock":
                    _DrawingCache.BlockFillBrush.Color = _DrawingCache.MathBlockFill;
                    break;
                case "MessageBlock":
                    _DrawingCache.BlockFillBrush.Color = _DrawingCache.MessageBlockFill;
                    break;
                // EnableBlock gets a fill colour here, although Product_CreateBlock has no case
                // that creates one.
                case "EnableBlock":
                    _DrawingCache.BlockFillBrush.Color = _DrawingCache.EnableBlockFill;
                    break;
                case "MoveBlock":
                    _DrawingCache.BlockFillBrush.Color = _DrawingCache.MoveBlockFill;
                    break;
                case "WaitBlock":
                    _DrawingCache.BlockFillBrush.Color = _DrawingCache.WaitBlockFill;
                    break;
            }
        }

        /// <summary>
        /// This only builds a new block bound to the current flowchart. Any type without a case,
        /// including EnableType, throws.
        /// </summary>
        private BlockBase Product_CreateBlock( BlockTypes BlockType )
        {
            // Each new block is given the current _Flowchart as its owner.
            switch ( BlockType )
            {
                case BlockTypes.Control:
                    return new ControlBlock( _Flowchart );
                case BlockTypes.Compare:
                    return new CompareBlock( _Flowchart );
                case BlockTypes.Decision:
                    return new DecisionBlock( _Flowchart );
                case BlockTypes.Math:
                    return new MathBlock( _Flowchart );
                case BlockTypes.Message:
                    return new MessageBlock( _Flowchart );
                case BlockTypes.Move:
                    return new MoveBlock( _Flowchart );
                case BlockTypes.Wait:
                    return new WaitBlock( _Flowchart );
                default:
                    // Block types without a case end here with a general Exception rather than a
                    // null return.
                    throw new Exception( "FlowChartNano:Product_CreateBlock Unknown block type passed" );
            }
        }

        /// <summary>
        /// Draws a block's inside text. Entry 0 is always drawn. A message block with more entries
        /// also gets a glyph-grid thumbnail of the selected message, a border around it, and any
        /// extra lines after the grid.
        /// </summary>
        private void Product_MessageBlockPaint( Graphics g, Cell targetCell )
        {
            // Entry 0 is drawn unconditionally, so InsideText must hold at least one entry.
            g.DrawString( targetCell.InsideText[0].Text, _DrawingCache.BlockInsideTextFont, _DrawingCache.BlockTextBrush, targetCell.InsideText[0].Address );
            // A single entry means there is no message thumbnail to draw. Past this point the code
            // assumes at least 81 entries, since indices 1 to 80 are read.
            if ( targetCell.InsideText.Count > 1 )
            {
                // The operand's logical index selects the message from the project list. The cast
                // assumes this cell holds a MessageBlock.
                int MessageIndex = ( targetCell.Block as MessageBlock ).Expression.Operand.LogicalIndex;
                // The logical index goes straight into the project's message list; an index
                // outside it throws.
                Message msg = _Project.Messages[MessageIndex];

                // A scale factor of exactly 2 selects the large glyph size and font. Any other
                // value uses the normal size, while the glyph counts below still divide by the
                // actual factor.
                SizeF ThumbnailGlyphSize = ( msg.ScaleFactor == 2f ) ? _DrawingCache.MessageThumbnailLargeCharSize : _DrawingCache.MessageThumbnailNormalCharSize;
                Font BoxFont = ( msg.ScaleFactor == 2f ) ? _DrawingCache.BlockMessageLargeTextFont : _DrawingCache.BlockMessageTextFont;
                // This sets how much of the 20-by-4 character grid is visible. At scale 1 all 20
                // columns and 4 rows are shown. At scale 2 only 10 columns and 2 rows are drawn,
                // so the thumbnail shows the top-left quarter of the message.
                int ThumbnailGlyphsX = ( int )( 20 / msg.ScaleFactor );
                // The int casts truncate, so a non-integer scale such as 1.5 gives 13 columns and
                // 2 rows, drawn with the normal glyph size.
                int ThumbnailGlyphsY = ( int )( 4 / msg.ScaleFactor );

                for ( int CharNum = 1; CharNum < 81; CharNum++ ) // Tricky here, we skip the char 0 becasue its an almost invisible CR and we use it to draw the Comment
                {
                    // Text entries 1 to 80 form a 20-wide grid. For example, entry 23 maps to row
                    // (22 / 20) = 1 and glyph (22 % 20) = 2.
                    int Row = ( CharNum - 1 ) / 20;
                    int Glyph = ( CharNum - 1 ) % 20;

                    // Grid entries outside the visible columns and rows are neither drawn nor
                    // checked.
                    if ( Row < ThumbnailGlyphsY && Glyph < ThumbnailGlyphsX )
                    {
                        // Entries that start with "&" are symbol tokens drawn as images. The
                        // "&amp;" entry is the exception: it is a literal ampersand and is drawn
                        // as text.
                        if ( !targetCell.InsideText[CharNum].Text.StartsWith( "&" ) || targetCell.InsideText[CharNum].Text == "&amp;" )
                        {
                            string GlyphBuffer = string.Empty;
                            if ( targetCell.InsideText[CharNum].Text == "&amp;" )
                            {
                                GlyphBuffer = "&";
                            }
                            else
                            {
                                GlyphBuffer = targetCell.InsideText[CharNum].Text;
                            }

                            // Each glyph is drawn at the address already stored on its entry, so
                            // placement is decided when the cell is laid out, not here.
                            g.DrawString( GlyphBuffer, BoxFont, _DrawingCache.BlockTextBrush, targetCell.InsideText[CharNum].Address );
                        }
                        else
                        {
                            Bitmap b = null;

                            // Any other "&" token leaves b null, and the Bitmap constructor below
                            // then throws.
                            switch ( targetCell.InsideText[CharNum].Text )
                            {
                                case "&UpD;":
                                    b = Resources.Resources_Invariant.Diamond_Up.ToBitmap();
                                    break;
                                case "&DnD;":
                                    b = Resources.Resources_Invariant.Diamond_Down.ToBitmap();
                                    break;
                                case "&LfD;":
                                    b = Resources.Resources_Invariant.Diamond_Left.ToBitmap();
                                    break;
                                case "&RtD;":
                                    b = Resources.Resources_Invariant.Diamond_Right.ToBitmap();
                                    break;
                                case "&ok;":
                                    b = Resources.Resources_Invariant.oK.ToBitmap();
                                    break;
                            }

                            // The icon is rescaled to the ceiling of the glyph size so that it
                            // fills one character cell in the thumbnail grid.
                            using ( b )
                            using ( Bitmap c = new Bitmap( b, Size.Ceiling( ThumbnailGlyphSize ) ) )
                            {
                                // Both bitmaps are disposed after this draw, so each symbol glyph
                                // is converted and resized again on every paint.
                                g.DrawImage( c, targetCell.InsideText[CharNum].Address );
                            }
                        }
                    }
                }

                // The Border
                float WidthSave = _DrawingCache.BlockEdgePen.Width;
                // The shared pen is set to a thin width just for this border. Its previous width
                // is restored right after, so that later block edges keep their normal weight.
                _DrawingCache.BlockEdgePen.Width = 1.0f;
                // The border is anchored at entry 1, the first grid glyph. It is sized to the
                // visible glyph count times the ceiling cell size, plus padding of 4 wide and 5
                // high, and it starts 2 pixels above.
                g.DrawRectangle( _DrawingCache.BlockEdgePen, new Rectangle( Point.Ceiling( targetCell.InsideText[1].Address ).X, Point.Ceiling( targetCell.InsideText[1].Address ).Y - 2, ( Size.Ceiling( ThumbnailGlyphSize ).Width * ThumbnailGlyphsX ) + 4, ( Size.Ceiling( ThumbnailGlyphSize ).Height * ThumbnailGlyphsY ) + 5 ) );
                // Restoring the width right after the rectangle keeps the pen change local to this
                // border.
                _DrawingCache.BlockEdgePen.Width = WidthSave;

                // Entries from 81 onward are extra text drawn after the grid in the inside font.
                for ( int i = 81; i < targetCell.InsideText.Count; i++ )
                {
                    // These lines use the inside-text font regardless of the message scale factor.
                    g.DrawString( targetCell.InsideText[i].Text, _DrawingCache.BlockInsideTextFont, _DrawingCache.BlockTextBrush, targetCell.InsideText[i].Address );
                }
            }
        }

        #endregion
    }
}
