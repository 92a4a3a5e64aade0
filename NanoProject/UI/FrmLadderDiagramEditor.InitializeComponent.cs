/*
 * Validates whether cut, copied or moved ladder items can be dropped at their target cells, and
 * builds the editor form's menus, selector panels and image lists. Both checks append localized
 * reasons to a caller's StringBuilder and return true only when that call added nothing, so one
 * builder can gather reasons across many items. The block check walks each cell the block would
 * cover in its single column. The connector check re-runs auto-routing from the block's anchor
 * row.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Drawing.Drawing2D;
using System.Text;
using FCE_Utils = NanoProject.UI.LogicEditor.FCEUtil;
using Segment = NanoProject.UI.LogicEditor.Segment;
using BlockAddress = NanoProject.Blocks.BlockAddress;
using PasteBuffer = NanoProject.UI.PasteBuffer;

namespace NanoProject.UI
{
    public sealed partial class FrmLadderDiagramEditor:NanoProject.UI.LogicEditor.FrmLogicEditorBase
    {
        /// <summary>
        /// Checks Height cells in one column, starting at BlockPasteAddress, against blocks and
        /// connector segments already in _Cells.
        /// </summary>
        bool CCP_TestBlockDropability(EditOpTypes opType,PasteBuffer.BlockPasteItem pasteBlock,
            List<int> connectorExcludeList,StringBuilder sbError)
        {
            // Success is measured against this starting length, not zero, because the builder may
            // already hold earlier reasons.
            int sbOrgLength = sbError.Length;
            for(int rowCtr = 0;rowCtr < pasteBlock.Height;rowCtr++)
            {
                BlockAddress blockAddr = new BlockAddress(
                    pasteBlock.BlockPasteAddress.Row + rowCtr,pasteBlock.BlockPasteAddress.Col);

                if(!_Cells.IsEmpty(blockAddr))
                {
                    // If paste operation and if _Cells is occupied under block
                    // then check that nothing has been put in between block cells

                    if(_Cells.ContainsBlock(blockAddr))
                    {
                        // On Move, a cell held by a block that is itself in the paste buffer is
                        // being vacated, so it is not a conflict.
                        if(opType != EditOpTypes.Move || _PasteBuffer.FindBlockItem(blockAddr,false) == null)
                        {
                            sbError.Append(string.Format(Resources.Resources.CCP_CantDropReason1,
                                ColumnNames.Items[blockAddr.Col],blockAddr.Row + Limits.FirstRow));
                            sbError.Append(Environment.NewLine);
                            // This break leaves the row loop, so further rows are not checked
                            // after a block conflict.
                            break;
                        }
                    }

                    // Check that block doesn't go over connectors or extends them
                    // beyond top or bottom.

                    foreach(Segment segment in _Cells[blockAddr].Segments)
                    {
                        // The exclude list applies only to Move; a null list excludes nothing.
                        if(opType != EditOpTypes.Move 
                            || connectorExcludeList == null 
                            || !connectorExcludeList.Contains(segment.ConnectorID))
                        {
                            if(FCE_Utils.GoesThroughCenter(segment))
                            {
                                sbError.Append(string.Format(Resources.Resources.CCP_CantDropReason2,
                                    ColumnNames.Items[blockAddr.Col],blockAddr.Row + Limits.FirstRow));
                                sbError.Append(Environment.NewLine);
                                // Breaks inside the segment loop leave only that loop, so later
                                // rows are still checked and can add more reasons.
                                break;
                            }

                            // For Height 3, rowCtr runs 0 to 2: a top-row segment is allowed only
                            // at rowCtr 0, and a bottom-row segment only at rowCtr 2.
                            if(pasteBlock.Height > 1)
                            {
                                if(FCE_Utils.InTopRow(segment) && rowCtr > 0)
                                {
                                    sbError.Append(string.Format(Resources.Resources.CCP_CantDropReason3,
                                        ColumnNames.Items[blockAddr.Col],blockAddr.Row + Limits.FirstRow));
                                    sbError.Append(Environment.NewLine);
                                    break;
                                }

                                if(FCE_Utils.InBottomRow(segment) && rowCtr < pasteBlock.Height - 1)
                                {
                                    sbError.Append(string.Format(Resources.Resources.CCP_CantDropReason4,
                                        ColumnNames.Items[blockAddr.Col],blockAddr.Row + Limits.FirstRow));
                                    sbError.Append(Environment.NewLine);
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            return (sbError.Length == sbOrgLength);
        }

        /// <summary>
        /// Returns true without routing unless both endpoint blocks are in the paste buffer, a
        /// route list exists and the line type is not None.
        /// </summary>
        bool CCP_TestForConnectorRoutability(EditOpTypes opType,PasteBuffer.ConnectionPasteItem pasteConnection,
            StringBuilder sbError)
        {
            int sbOrgLength = sbError.Length;
            bool testMove = (opType == EditOpTypes.Move);
            PasteBuffer.BlockPasteItem pasteBlock1 = _PasteBuffer.FindBlockItem(pasteConnection.SourceAddress,false);
            PasteBuffer.BlockPasteItem pasteBlock2 = _PasteBuffer.FindBlockItem(pasteConnection.DestAddress,false);

            if(pasteBlock1 != null && pasteBlock2 != null && pasteConnection.RouteList != null
                && pasteConnection.LineType != LineTypes.None)
            {
                BlockAddress vSourceAddr = new BlockAddress(pasteBlock1.BlockPasteAddress);

                // Bottom anchors start from the block's last row and other anchors from its middle
                // row: for Height 3 that is +2 or +1, and for Height 4 it is +3 or +1.
                if(pasteConnection.SourceAnchor == Anchors.BottomCenter || pasteConnection.SourceAnchor == Anchors.BlockBottom)
                     vSourceAddr.Row += (pasteBlock1.Height - 1); 
                else vSourceAddr.Row += (pasteBlock1.Height - 1) / 2;

                NanoProject.UI.LogicEditor.DetailedRoute detailedRoute = IPL_AutoRoute_DetailedRoute(
                    pasteConnection.RouteList,vSourceAddr,pasteConnection.SourceAnchor,testMove);

                if(detailedRoute.Status == PathStatuses.Blocked)
                {
                    // Move names the block by its current address in _Cells, while Paste uses the
                    // buffered type and the drop address; any other operation appends nothing, so
                    // a blocked route still returns true.
                    switch(opType)
                    {
                        case EditOpTypes.Move:
                            sbError.AppendFormat(Resources.Resources.CCP_CantDropReason5_Move,
                                FCE_Utils.BlockTitle(_Cells[pasteBlock1.BlockAddress].Block.Type),
                                ColumnNames.Items[pasteBlock1.BlockAddress.Col],
                                pasteBlock1.BlockAddress.Row + Limits.FirstRow);
                            sbError.Append(Environment.NewLine);
                        break;

                        case EditOpTypes.Paste:
                            sbError.AppendFormat(Resources.Resources.CCP_CantDropReason5_Paste,
                                FCE_Utils.BlockTitle(pasteBlock1.BlockType),
                                ColumnNames.Items[vSourceAddr.Col],vSourceAddr.Row + Limits.FirstRow);
                            sbError.Append(Environment.NewLine);
                        break;
                    }
                }
            }
            return (sbError.Length == sbOrgLength);
        }

        protected override void Dispose(bool disposing)
        {
            // The components container owns the image lists created with it, so disposing it
            // releases them.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Layout is suspended while the items are built. MatchOnly on the top menus and Insert at
        /// indexes 8 to 12 on the File items control how these menus merge into another menu strip.
        /// Each zoom item stores its percentage in Tag and shares one click handler; the 20, 15 and
        /// 10 items do not set CheckOnClick.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmLadderDiagramEditor));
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
            this.mnuViewBlocksOrRungs = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuViewBlockMagnifier = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuViewRefresh = new System.Windows.Forms.ToolStripMenuItem();
            this.ColSelectorPnl = new System.Windows.Forms.Panel();
            this.RowSelectorPnl = new System.Windows.Forms.Panel();
            this.RowColSelectorImages = new System.Windows.Forms.ImageList(this.components);
            this.BlockContextMenuImages = new System.Windows.Forms.ImageList(this.components);
            this.CellContextMenuImages = new System.Windows.Forms.ImageList(this.components);
            this.LadderChartContainer = new NanoProject.UI.CustomControls.ChartContainer();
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
            this.mnuViewSep1, this.mnuViewZoom,
            this.toolStripMenuItem1,
            this.mnuViewBlocksOrRungs,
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
            // mnuViewBlocksOrRungs
            // 
            this.mnuViewBlocksOrRungs.Name = "mnuViewBlocksOrRungs";
            resources.ApplyResources(this.mnuViewBlocksOrRungs, "mnuViewBlocksOrRungs");
            this.mnuViewBlocksOrRungs.Click += new System.EventHandler(this.mnuViewBlocksOrRungs_Click);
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
            this.RowColSelectorImages.Images.SetKeyName(0, "InsertRung");
            this.RowColSelectorImages.Images.SetKeyName(1, "DeleteRung");
            this.RowColSelectorImages.Images.SetKeyName(2, "InsertRowBefore");
            this.RowColSelectorImages.Images.SetKeyName(3, "InsertRowAfter");
            this.RowColSelectorImages.Images.SetKeyName(4, "DeleteRow");
            this.RowColSelectorImages.Images.SetKeyName(5, "row-delete-contents.gif");
            this.RowColSelectorImages.Images.SetKeyName(6, "col-insert-before.gif");
            this.RowColSelectorImages.Images.SetKeyName(7, "col-insert-after.gif");
            this.RowColSelectorImages.Images.SetKeyName(8, "col-delete.gif");
            // 
            // BlockContextMenuImages
            // 
            this.BlockContextMenuImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("BlockContextMenuImages.ImageStream")));
            this.BlockContextMenuImages.TransparentColor = System.Drawing.Color.Black;
            this.BlockContextMenuImages.Images.SetKeyName(0, "BlockConfiguration.bmp");
            this.BlockContextMenuImages.Images.SetKeyName(1, "Properties.bmp");
            this.BlockContextMenuImages.Images.SetKeyName(2, "Delete.Bmp");
            this.BlockContextMenuImages.Images.SetKeyName(3, "CutHS.bmp");
            this.BlockContextMenuImages.Images.SetKeyName(4, "CopyHS.bmp");
            this.BlockContextMenuImages.Images.SetKeyName(5, "PasteHS.bmp");
            // 
            // CellContextMenuImages
            // 
            this.CellContextMenuImages.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            resources.ApplyResources(this.CellContextMenuImages, "CellContextMenuImages");
            this.CellContextMenuImages.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // LadderChartContainer
            // 
            resources.ApplyResources(this.LadderChartContainer, "LadderChartContainer");
            this.LadderChartContainer.Name = "LadderChartContainer";
            // 
            // FrmLadderDiagramEditor
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.LadderChartContainer);
            this.Controls.Add(this.RowSelectorPnl);
            this.Controls.Add(this.ColSelectorPnl);
            this.Controls.Add(this.MenuMain);
            this.Name = "FrmLadderDiagramEditor";
            this.Load += new System.EventHandler(this.LDE_Load);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.LDE_FormClosed);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.LDE_FormClosing);
            this.ResizeEnd += new System.EventHandler(this.LDE_ResizeEnd);
            this.MenuMain.ResumeLayout(false);
            this.MenuMain.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        public delegate void LadderBlockViewChangedDelegate(bool viewBlocks);
        /// <summary>
        /// The out parameter means every handler must assign cancel before returning.
        /// </summary>
        public delegate void LadderDiagramSavedAsDelegate(out bool cancel);
    }
}
