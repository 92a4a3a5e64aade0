/*
 * Applies project preferences to the ladder diagram editor's drawing cache and option flags, and
 * handles block editing, connector deletion and text relayout after data changes. SetPreferences
 * reads colors, fonts and flags through one shared Preferences object whose Prefix is switched
 * between sub-sections, so every key depends on the prefix set before it. Menu handlers act on the
 * cell at the current _Mouse row and column in the _Cells grid. Block_Edit edits a deep copy of
 * that cell's block in a type-specific dialog and applies the result through _CommandService. The
 * data-change callbacks find affected blocks through the project's XRef table, relayout them with
 * Layout_CellText and redraw them together through a RedrawCellList.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;

using Utilities;
using NanoProject;
using NanoProject.Blocks;
using NanoProject.DAL;
using NanoProject.UI.CustomControls;
using NanoProject.UI.BlockEditDialogs;
using NanoProject.UI.Commands;
using NanoProject.UI.LogicEditor;

namespace NanoProject.UI
{
    public sealed partial class FrmLadderDiagramEditor: FrmLogicEditorBase
	{
		// ****************************************************************************
		// SetPreferences
		//
		// ****************************************************************************
		public override void SetPreferences()
		{
			// Point size for the ladder tag name font below, smaller than the 20-point data item
			// font.
			const float SMALL_SCREEN_ELEMENT_TEXT_FONT_SIZE = 14;

			// Every lookup below goes through this one preference set, and GetColor, Font and Item
			// resolve keys against the current Prefix, so each Prefix assignment must come before
			// the keys it qualifies.
			Preferences pref = App.PrefMgr[PrefType.Project];


			// Base prefix for general designer keys such as BackColor and HotSpotInColor; it is
			// switched to Blocks, EzTrac and Ruler sub-prefixes further down and restored at the
			// end.
			pref.Prefix = "Nano.FlowChart";
			// Add the errors that exist and are unique so far to the global collection
			pref.Errors.Clear();	// Clear first  - in case the form gets constructed twice

			// Designer Preferences: Load the values for the color reference objects
			//
			_DrawingCache.DesignerDebugBreakpointBrush = null;
			_DrawingCache.DesignerDebugStoppedBrush = null;
			_DrawingCache.DoLoopLineBrush = null;

			// Block and Connector Drawing Cache Values - from Preference Manager
			//
			if (_DrawingCache.DesignerBrush != null) _DrawingCache.DesignerBrush.Dispose();
			// Each cached Pen, Brush or Font holds an unmanaged GDI handle, so the old one is
			// disposed before it is replaced when this method runs again; the canvas back color
			// comes from the same key as the brush so both agree.
			_DrawingCache.DesignerBrush = new SolidBrush(pref.GetColor("BackColor"));
			LadderChartContainer.FlowChart.BackColor = pref.GetColor("BackColor");

			if (_DrawingCache.DesignerSelectedBrush != null) _DrawingCache.DesignerSelectedBrush.Dispose();
			// Alpha 50 of 255 makes the selection color about 20 percent opaque, so it is blended
			// over whatever lies beneath it.
			Color sc = System.Drawing.Color.FromArgb(50, pref.GetColor("BackColorSelected"));
			_DrawingCache.DesignerSelectedBrush = new SolidBrush(sc);


			// One color feeds both the fill brush and a 2-pixel pen for incoming hot spots; the
			// outgoing pair below follows the same pattern.
			Color c = pref.GetColor("HotSpotInColor");
			if (_DrawingCache.HotSpotInBrush != null) _DrawingCache.HotSpotInBrush.Dispose();
			_DrawingCache.HotSpotInBrush = new SolidBrush(c);
			if (_DrawingCache.HotSpotInPen != null) _DrawingCache.HotSpotInPen.Dispose();
			_DrawingCache.HotSpotInPen = new Pen(c, 2f);

			c = pref.GetColor("HotSpotOutColor");
			if (_DrawingCache.HotSpotOutBrush != null) _DrawingCache.HotSpotOutBrush.Dispose();
			_DrawingCache.HotSpotOutBrush = new SolidBrush(c);
			if (_DrawingCache.HotSpotOutPen != null) _DrawingCache.HotSpotOutPen.Dispose();
			_DrawingCache.HotSpotOutPen = new Pen(c, 2f);

			if (_DrawingCache.BlockEdgePen != null) _DrawingCache.BlockEdgePen.Dispose();
            _DrawingCache.BlockEdgePen = new Pen(pref.GetColor("BlockBorder"), 3f);
			// Round joins keep the 3-pixel block border from showing sharp corners where its lines
			// meet.
			_DrawingCache.BlockEdgePen.LineJoin = LineJoin.Round;
			if (_DrawingCache.GridPen != null) _DrawingCache.GridPen.Dispose();
			_DrawingCache.GridPen = new Pen(pref.GetColor("GridLinesColor"), 1f);
			if (_DrawingCache.SegmentAnchorPen != null) _DrawingCache.SegmentAnchorPen.Dispose();
            // Alpha 127 draws segment anchors at roughly half opacity.
            c = Color.FromArgb(127, pref.GetColor("SegmentAnchorColor"));
            _DrawingCache.SegmentAnchorPen = new Pen(c, 1f);


			if (_DrawingCache.LinePen != null) _DrawingCache.LinePen.Dispose();
            _DrawingCache.LinePen = new Pen(pref.GetColor("ConnectingLinesColor"), 3f);
			_DrawingCache.LinePen.LineJoin = LineJoin.Round;

			// The arrow pen reuses the connecting line color at alpha 150 and a 1-pixel width.
			c = Color.FromArgb(150, pref.GetColor("ConnectingLinesColor"));
			_DrawingCache.ArrowPen =new Pen(c, 1f);

			if (_DrawingCache.LineBrush != null) _DrawingCache.LineBrush.Dispose();
            _DrawingCache.LineBrush = new SolidBrush(pref.GetColor("ConnectingLinesColor"));


			if (_DrawingCache.LinePenSelected != null) _DrawingCache.LinePenSelected.Dispose();
            _DrawingCache.LinePenSelected = new Pen(pref.GetColor("ConnectingLinesSelectedColor"), 3f);
			_DrawingCache.LinePenSelected.LineJoin = LineJoin.Round;

			if (_DrawingCache.InProcessLinePen != null) _DrawingCache.InProcessLinePen.Dispose();
            _DrawingCache.InProcessLinePen = new Pen(pref.GetColor("InProcessLineColor"), 3f);

			if (_DrawingCache.InProcessMouseLinePen != null) _DrawingCache.InProcessMouseLinePen.Dispose();
            _DrawingCache.InProcessMouseLinePen = new Pen(pref.GetColor("InProcessMouseLineColor"), 3f);

			if (_DrawingCache.DoLoopLinePen != null) _DrawingCache.DoLoopLinePen.Dispose();
            _DrawingCache.DoLoopLinePen = new Pen(pref.GetColor("BlockBorder"), 3f);
			// Do-loop lines share the block border color and width and differ from it only by the
			// dash-dot-dot pattern.
			_DrawingCache.DoLoopLinePen.DashStyle = DashStyle.DashDotDot;

			if (_DrawingCache.BlockHandlesBrush != null) _DrawingCache.BlockHandlesBrush.Dispose();
			// Must follow the rebuild of BlockEdgePen, since the handle color is copied from the
			// new edge pen.
			_DrawingCache.BlockHandlesBrush = new SolidBrush(_DrawingCache.BlockEdgePen.Color);

			if (_DrawingCache.BlockTextBrush != null) _DrawingCache.BlockTextBrush.Dispose();
            _DrawingCache.BlockTextBrush = new SolidBrush(pref.GetColor("BlockTextColor"));
			// BlockText mirrors the brush color so code that needs a Color rather than a Brush
			// gets the same value.
			_DrawingCache.BlockText = _DrawingCache.BlockTextBrush.Color;
            _DrawingCache.BlockSelectedText = pref.GetColor("BlockSelectedTextColor");
			if (_DrawingCache.BlockFillBrush != null) _DrawingCache.BlockFillBrush.Dispose();
            // The general block fill is fixed white rather than read from preferences; per-type
            // fills are read later under the Blocks prefix.
            _DrawingCache.BlockFillBrush = new SolidBrush(Color.White);

            _DrawingCache.BlockTitleDescFont = pref.Font("BlockTitleFont");
			// Using SizeInPoints with the default point unit gives the italic font the same size
			// as the title font.
			_DrawingCache.BlockDescItalicFont = new Font(_DrawingCache.BlockTitleDescFont.FontFamily, _DrawingCache.BlockTitleDescFont.SizeInPoints, FontStyle.Italic);


			_DrawingCache.BlockInsideTextFont = pref.Font("BlockInsideTextFont");
			_DrawingCache.BlockOutsideTextFont = pref.Font("BlockOutsideTextFont");
			_DrawingCache.BlockNumberFont = pref.Font("BlockNumberFont");

			_DrawingCache.SelectedBlockFill = pref.GetColor("BlockSelectedColor");


			// Ladder element fonts and colors are fixed values, not preferences: bold Arial at 20
			// points for data items and at the 14-point constant for tag names.
			_DrawingCache.LDE_DataItemFont = new Font("Arial", 20, FontStyle.Bold);
			float sFont = SMALL_SCREEN_ELEMENT_TEXT_FONT_SIZE;
			_DrawingCache.LDE_TagNameFont = new Font("Arial", sFont, FontStyle.Bold);

			_DrawingCache.LDE_ColorNormal = Color.Black;
			_DrawingCache.LDE_ColorSelected = Color.Red;
			_DrawingCache.LDE_ColorElementOn = Color.Green;
			_DrawingCache.LDE_ColorElementOff = Color.Red;
			_DrawingCache.LDE_ColorElementUnknown = Color.LightGray;
			_DrawingCache.LDE_ColorEasyTracOn = System.Drawing.Color.Green;
			_DrawingCache.LDE_ColorEasyTracOff = Color.LightGray;

			// Pen widths in pixels: 3 for normal ladder lines, 10 for emphasized states such as
			// selected, on, off, unknown and EasyTrac.
			_DrawingCache.LDE_PenWidthNormal = 3;
			_DrawingCache.LDE_PenWidthEmphasis = 10;

			if (_DrawingCache.LDE_PenNormal != null) _DrawingCache.LDE_PenNormal.Dispose();
			_DrawingCache.LDE_PenNormal = new Pen(_DrawingCache.LDE_ColorNormal, _DrawingCache.LDE_PenWidthNormal);
			if (_DrawingCache.LDE_PenSelected != null) _DrawingCache.LDE_PenSelected.Dispose();
			_DrawingCache.LDE_PenSelected = new Pen(_DrawingCache.LDE_ColorSelected, _DrawingCache.LDE_PenWidthEmphasis);

			if (_DrawingCache.LDE_PenEasyTracOn != null) _DrawingCache.LDE_PenEasyTracOn.Dispose();
			_DrawingCache.LDE_PenEasyTracOn = new Pen(_DrawingCache.LDE_ColorEasyTracOn, _DrawingCache.LDE_PenWidthEmphasis);
			if (_DrawingCache.LDE_PenEasyTracOff != null) _DrawingCache.LDE_PenEasyTracOff.Dispose();
			_DrawingCache.LDE_PenEasyTracOff = new Pen(_DrawingCache.LDE_ColorEasyTracOff, _DrawingCache.LDE_PenWidthEmphasis);

			// LDE_LinePen is the same object as LDE_PenNormal, not a separate pen, so it has to be
			// reassigned after LDE_PenNormal is recreated or it would still refer to the disposed
			// pen.
			_DrawingCache.LDE_LinePen = _DrawingCache.LDE_PenNormal;

			if (_DrawingCache.LDE_PenElementOn != null) _DrawingCache.LDE_PenElementOn.Dispose();
			_DrawingCache.LDE_PenElementOn = new Pen(_DrawingCache.LDE_ColorElementOn, _DrawingCache.LDE_PenWidthEmphasis);
			if (_DrawingCache.LDE_PenElementOff != null) _DrawingCache.LDE_PenElementOff.Dispose();
			_DrawingCache.LDE_PenElementOff = new Pen(_DrawingCache.LDE_ColorElementOff, _DrawingCache.LDE_PenWidthEmphasis);
			if (_DrawingCache.LDE_PenElementUnknown != null) _DrawingCache.LDE_PenElementUnknown.Dispose();
			_DrawingCache.LDE_PenElementUnknown = new Pen(_DrawingCache.LDE_ColorElementUnknown, _DrawingCache.LDE_PenWidthEmphasis);

			// Likewise LDE_ElementPen starts out as the very same object as the off-state pen.
			_DrawingCache.LDE_ElementPen = _DrawingCache.LDE_PenElementOff;

			// Block Message Font - We want to reduce the font size from the default so the message will
			// look smaller when printed out
			//
			float fs;
            SizeF sz;

			_DrawingCache.BlockMessageTextFont = pref.Font("BlockMessageFont");
			FontFamily ff = _DrawingCache.BlockMessageTextFont.FontFamily;
			FontStyle fst = _DrawingCache.BlockMessageTextFont.Style;

			// Usable text width is the block width minus the border on both sides; for example a
			// 200-pixel block with the 3-pixel edge pen leaves 194.
			float maxWidth = DrawingMetrics.BlockRect.Width - (_DrawingCache.BlockEdgePen.Width * 2);
			// Average character size is measured against the canvas handle at the current zoom
			// factors, so the font size chosen below depends on the zoom at the time preferences
			// are applied.
			sz = FCEUtil.AverageCharacterSize(this._DrawingCache.BlockMessageTextFont, LadderChartContainer.FlowChart.Handle,
                LadderChartContainer.Zoom.sx, LadderChartContainer.Zoom.sy);
			fs = _DrawingCache.BlockMessageTextFont.Size;
             // Shrinks the message font in 0.1-point steps until the rounded-up average character
             // width lets 20 characters fit; with 194 pixels the limit is 9.7, so the loop stops
             // once the ceiling width is 9 or less. Each discarded font is disposed before its
             // replacement is created.
             while (Size.Ceiling(sz).Width > (maxWidth / 20)) {
                    _DrawingCache.BlockMessageTextFont.Dispose();
                    fs -= (float)0.1;
                    _DrawingCache.BlockMessageTextFont = new Font(ff, fs, fst);
			        sz = FCEUtil.AverageCharacterSize(this._DrawingCache.BlockMessageTextFont, LadderChartContainer.FlowChart.Handle,
                        LadderChartContainer.Zoom.sx, LadderChartContainer.Zoom.sy);
                }
			
			// Cached for message thumbnails is the size measured for the last font tried; if the
			// preference font already fit, it is that font's size unchanged.
			_DrawingCache.MessageThumbnailNormalCharSize = sz;

			// Block Drawing Metrics - from Preference Manager They aren't really "metrics" but they are "settings".
			pref.Prefix = "Nano.FlowChart.Blocks";

			// Per-type fill colors are read under the Blocks prefix, so a key such as
			// Control.FillColor resolves beneath Nano.FlowChart.Blocks; Message blocks take the
			// Display key.
			_DrawingCache.ControlBlockFill = pref.GetColor("Control.FillColor");
			_DrawingCache.CompareBlockFill = pref.GetColor("Compare.FillColor");
			_DrawingCache.DecisionBlockFill = pref.GetColor("Decision.FillColor");
			_DrawingCache.MessageBlockFill = pref.GetColor("Display.FillColor");
			_DrawingCache.EnableBlockFill = pref.GetColor("Enable.FillColor");
			_DrawingCache.MoveBlockFill = pref.GetColor("Move.FillColor");
			_DrawingCache.WaitBlockFill = pref.GetColor("Wait.FillColor");


			// Back to the base prefix for BackColorEzTrac, which gets the same alpha of 50 as the
			// selection brush.
			pref.Prefix = "Nano.FlowChart";
			if (this._DrawingCache.DesignerEzTracBrush != null) this._DrawingCache.DesignerEzTracBrush.Dispose();
			Color temp = System.Drawing.Color.FromArgb(50, pref.GetColor("BackColorEzTrac"));
			_DrawingCache.DesignerEzTracBrush = new SolidBrush(temp);

			pref.Prefix = "Nano.FlowChart.Blocks.EzTrac";
			_DrawingCache.EasyTracAlwaysBlockFill = pref.GetColor("AlwaysFillColor");
			if (_DrawingCache.EasyTracAlwaysPen != null) _DrawingCache.EasyTracAlwaysPen.Dispose();
			// Each EasyTrac state keeps its fill color plus a 3-pixel pen built from a brush of
			// that color; the sometimes and never states below repeat the pattern under the EzTrac
			// prefix.
			_DrawingCache.EasyTracAlwaysPen = new Pen(new SolidBrush(_DrawingCache.EasyTracAlwaysBlockFill), 3f);

			_DrawingCache.EasyTracSometimesBlockFill = pref.GetColor("SomeTimesFillColor");
			if (_DrawingCache.EasyTracSometimesPen != null) _DrawingCache.EasyTracSometimesPen.Dispose();
			_DrawingCache.EasyTracSometimesPen = new Pen(new SolidBrush(_DrawingCache.EasyTracSometimesBlockFill), 3f);

			_DrawingCache.EasyTracNeverBlockFill = pref.GetColor("NeverFillColor");
			if (_DrawingCache.EasyTracNeverPen != null) _DrawingCache.EasyTracNeverPen.Dispose();
			_DrawingCache.EasyTracNeverPen = new Pen(new SolidBrush(_DrawingCache.EasyTracNeverBlockFill), 3f);

			// Under the Ruler sub-prefix, BackColor is a different key from the designer BackColor
			// read earlier.
			pref.Prefix = "Nano.FlowChart.Ruler";
			if (_DrawingCache.RulerFillBrush != null) _DrawingCache.RulerFillBrush.Dispose();
			_DrawingCache.RulerFillBrush = new SolidBrush(pref.GetColor("BackColor"));

			if (_DrawingCache.RulerTextBrush != null) _DrawingCache.RulerTextBrush.Dispose();
			_DrawingCache.RulerTextBrush = new SolidBrush(pref.GetColor("FontColor"));

			if (_DrawingCache.RulerEdgePen != null) _DrawingCache.RulerEdgePen.Dispose();
			_DrawingCache.RulerEdgePen = new Pen(pref.GetColor("BorderColor"), 2f);

			_DrawingCache.RulerFont = pref.Font("Font");

			// Reset to default prefix so we don't have to have lots of full names
			//
			pref.Prefix = "Nano.FlowChart";

			// Flags are stored as strings and only an exact "1" turns one on, so a missing or any
			// other value leaves it off.
			_AutoZoom = (pref.Item("AutoZoom") == "1");

			_RowColSelectorVisible = (pref.Item("RowColSelectors") == "1");
			// The row and column selector panels are shown or hidden immediately, while the other
			// flags here are only stored in fields.
			RowSelectorPnl.Visible = _RowColSelectorVisible;
			ColSelectorPnl.Visible = _RowColSelectorVisible;

			_GridLinesVisible = (pref.Item("GridLines") == "1");
			_AnchorsVisible = (pref.Item("ConnectorAnchors") == "1");
			_ColorBlocks = (pref.Item("ColorBlocks") == "1");
			_AutoRenumber = (pref.Item("AutoNbr") == "1");
			_DescriptionMode = (pref.Item("TextMode") == "1");

			// CrossOver maps "0", "1" and "2" to None, Break and HopOver; any other value leaves
			// _CrossOverOption as it was.
			switch (pref.Item("CrossOver"))
			{
				case "0":
					_CrossOverOption = CrossOverOptions.None;
					break;
				case "1":
					_CrossOverOption = CrossOverOptions.Break;
					break;
				case "2":
					_CrossOverOption = CrossOverOptions.HopOver;
					break;
			}
		}

		#region Save As Method
		// ******************************************************************************
		// SaveAs
		// 
		// ******************************************************************************
		private void SaveAs()
		{
			// Filled in by the save-as handler; true means the save-as was cancelled.
			bool CancelSaveAs;

			// Save the current flowchart to a diffferent filename
			OnLadderDiagramSavedAs(out CancelSaveAs);

			// Only after a completed save-as is the editor renamed and closed; the close option is
			// set to CloseNoSave before Close so the close that follows is told not to save.
			if (!CancelSaveAs)
			{
				FlowChartRenamed();
				_CloseOption = CloseOptions.CloseNoSave;
				Close(); // Close the source to avoid confusion
			}
		}
		#endregion


		// ******************************************************************************
		// Block_EditExpression
		// 
		// ******************************************************************************
		private void Block_EditExpression(object sender, System.EventArgs e)
		{
			// Menu handlers for the cell under the mouse; the two differ only in the tab they
			// request from Block_Edit.
			Block_Edit(EditDialogTab.Expression);
		}

		// ******************************************************************************
		// Block_EditProperties
		//
		// ******************************************************************************
		private void Block_EditProperties(object sender, System.EventArgs e)
		{
			// Requests the Properties tab; see Block_Edit for which dialog makes use of the
			// request.
			Block_Edit(EditDialogTab.Properties);
		}

		// ******************************************************************************
		// Block_Edit
		//
		// ******************************************************************************
		private void Block_Edit(EditDialogTab initialTab)
		{
			System.Drawing.Rectangle sc;
			Point location;
			BlockBase origBlock;
			BlockBase scratchBlock;
			bool changed = false;

			_PopUpMenu = false;

			sc = Screen.GetBounds(this);
			location = new Point(sc.X + sc.Width / 2, sc.Y + sc.Height / 2);

			// The dialogs edit a deep copy of the block under the mouse, so the original is
			// untouched when a dialog is cancelled, and the edit reaches the original only through
			// the command below.
			origBlock = _Cells[_Mouse.Row, _Mouse.Col].Block;
			scratchBlock = origBlock.DeepCopy();
			// Enable and Decision share the decision dialog. Each case shows its dialog modally
			// through the host and reads HasChanges only when the result is OK, so cancelling
			// leaves changed false. Only the Compare dialog receives initialTab; the others are
			// set up on the Expression tab. Block types with no case open nothing and change
			// nothing.
			switch (origBlock.Type)
			{
				case BlockTypes.Enable:
				case BlockTypes.Decision:
					using (DlgEditDecision editor = new DlgEditDecision())
					{
						editor.Setup(_IHost, _Project, this, scratchBlock, EditDialogTab.Expression);
						_IHost.ShowModalDialog(editor);
						if (editor.Result == DialogResult.OK)
						{
							changed = editor.HasChanges;
						}
						editor.Close();
					}
					break;

				case BlockTypes.Compare:
					using (DlgEditCompare editor = new DlgEditCompare())
					{
						editor.Setup(_IHost, _Project, this, scratchBlock, initialTab);
						_IHost.ShowModalDialog(editor);
						if (editor.Result == DialogResult.OK)
						{
							changed = editor.HasChanges;
						}
						editor.Close();
					}
					break;

				case BlockTypes.Control:
					using (DlgEditControl editor = new DlgEditControl())
					{
						editor.Setup(_IHost, _Project, this, scratchBlock, EditDialogTab.Expression);
						_IHost.ShowModalDialog(editor);
						if (editor.Result == DialogResult.OK)
						{
							changed = editor.HasChanges;
						}
						editor.Close();
					}
					break;

				case BlockTypes.Math:
					using (DlgEditMath editor = new DlgEditMath())
					{
						editor.Setup(_IHost, _Project, this, scratchBlock, EditDialogTab.Expression);
						_IHost.ShowModalDialog(editor);
						if (editor.Result == DialogResult.OK)
						{
							changed = editor.HasChanges;
						}
						editor.Close();
					}
					break;

				case BlockTypes.Message:
					using (DlgEditMessage editor = new DlgEditMessage())
					{
						editor.Setup(_IHost, _Project, this, scratchBlock, EditDialogTab.Expression);
						_IHost.ShowModalDialog(editor);
						if (editor.Result == DialogResult.OK)
						{
							changed = editor.HasChanges;
						}
						editor.Close();
					}
					break;

				case BlockTypes.Move:
					using (DlgEditMove editor = new DlgEditMove())
					{
						editor.Setup(_IHost, _Project, this, scratchBlock, EditDialogTab.Expression);
						_IHost.ShowModalDialog(editor);
						if (editor.Result == DialogResult.OK)
						{
							changed = editor.HasChanges;
						}
						editor.Close();
					}
					break;
			}


			if (changed)
			{
				// The command receives the block type, address and both the original and edited
				// expression strings, so it holds before and after values; only ExpressionStr is
				// carried over from the scratch copy.
				EditBlockParameter param = new EditBlockParameter(this, origBlock.Type, origBlock.Address, origBlock.ExpressionStr, scratchBlock.ExpressionStr);
				EditBlockCommand cmd = new EditBlockCommand(param);
				_CommandService.Execute(cmd);
			}
		}

		// ******************************************************************************
		// Block_EditYesNo
		//
		// ******************************************************************************
		private void Block_EditYesNo(object sender, System.EventArgs e)
		{
			_PopUpMenu = false;

			// Swaps the Yes and No connections of the block under the mouse directly, marks the
			// block changed and redraws only that cell, without going through the command service
			// used by Block_Edit.
			Cell cell = _Cells[_Mouse.Row, _Mouse.Col];
			cell.Block.Connections.SwapYesNo();
			cell.Block.ChangesMade = true;

			this.RedrawCell (new BlockAddress(_Mouse.Row, _Mouse.Col));
		}

		/// <summary>
		/// Finds the connector leaving the given anchor of the given cell and deletes it through
		/// the ordinary selection path: clear the selection, select that connector, delete.
		/// </summary>
		public override void DeleteConnector(BlockAddress sourceAddress, Anchors sourceAnchor)
		{

			// An empty cell at sourceAddress is rejected with an exception before any segment is
			// searched.
			if (_Cells.IsEmpty(sourceAddress))
				throw (new Exception("FrmLadderLogicEditor:DeleteConnector Cell passed is null"));


			int conn = -1;
			// Both the start anchor and the start address must equal the arguments, so a segment
			// whose start lies in another cell is not taken even when its anchor matches; the
			// first match wins. If nothing matches, conn stays -1 and that value is still added to
			// the selection.
			foreach (Segment segment in _Cells[sourceAddress].Segments)
			{
				if (segment.Start.Anchor == sourceAnchor)
				{
					if (segment.Start.Address == sourceAddress)
					{
						conn = segment.ConnectorID;
						break;
					}
				}
			}
			this.Selection_Clear();
			this.Selection_AddConnector(conn);
			// The selection was reduced to this one connector just before, so only it is removed.
			this.Selection_Delete(EditOpTypes.Delete, true, true);

		}

        /// <summary>
        /// Runs when a data item's descriptor changes: finds cross-reference rows for the item,
        /// regenerates text and relayouts every block in the grid whose DAL ID appears in them,
        /// then redraws the affected cells in one batch.
        /// </summary>
        public void CallBack_DataItemDescriptorChanged(DataItemDescriptor DataItem)
        {
            DataRow[] foundRows;

            // The filter is on DataItem_ID alone, so rows for blocks in other flowcharts are
            // returned too; they match no cell in this grid and are passed over.
            foundRows = ((DataTable)_Flowchart.Project.XRef).Select("DataItem_ID=" + Convert.ToString(DataItem.ID));
            // GetUpperBound(0) is the last index, length minus one, so -1 means no references and
            // the method returns without redrawing.
            int lastRow = foundRows.GetUpperBound(0);
            if (lastRow == -1)
                return;

            long blockID;
            RedrawCellList redrawList = new RedrawCellList(this);

            for (int i = 0; i <= lastRow; i++)
            {
                blockID = Convert.ToInt64(foundRows[i]["Block_ID"]);
                // The whole grid is scanned for each referenced block; for example 3 rows on a 10
                // by 8 grid check 240 cells. Null cells and cells without a block are skipped.
                for (int row = 0; row < LadderChartContainer.NumberOfRows; row++)
                {
                    for (int col = 0; col < LadderChartContainer.NumberOfCols; col++)
                    {
                        if (_Cells[row, col] != null && _Cells[row, col].Block != null)
                        {
                            if (_Cells[row, col].Block.DAL_ID == blockID)
                            {
                                // Block text is regenerated from the changed data item before
                                // relayout, and the cell is queued rather than redrawn at once.
                                _Cells[row, col].Block.UpdateBlockText();
                                this.Layout_CellText(_Cells[row, col]);
                                redrawList.Add(new BlockAddress(row, col));
                            }
                        }
                    }
                }
            }

            if (redrawList.Count > 0)
                redrawList.Redraw();
        }

        public override void CallBack_MessageChanged(long MessageID)
        {
            DataRow[] foundRows;

            // Unlike the data item callback, this filter is limited to the current flowchart's DAL
            // ID and matches MessageID against DataItem_ID.
            foundRows = ((DataTable)_Project.XRef).Select(String.Format("FlowChart_ID={0} AND DataItem_ID={1}", _Flowchart.DAL_ID, MessageID));

            RedrawCellList redrawList =new RedrawCellList (this);
            BlockBase block;

            foreach (DataRow dr in foundRows)
            {
                // Each block is found by its DAL ID and its cell relaid out by row and column; the
                // block text itself is not regenerated here.
                block = _Flowchart.BlockReferenceForDalID(Convert.ToInt64(dr["Block_ID"]));
                Layout_CellText(_Cells[block.Row, block.Col]);
                redrawList.Add(block.Address);
            }

            if (redrawList.Count > 0)
                redrawList.Redraw();
        }

        #region Layout Block Text
        /// <summary>
        /// Picks a text layout by block type; _BlockPaintMode selects block-style layouts,
        /// otherwise ladder contact, coil or no-op layouts are used. A cell without a block is left
        /// unchanged.
        /// </summary>
        public override void Layout_CellText(Cell targetCell)
        {
            if (targetCell.Block == null)
                return;

            switch (targetCell.Block.Type)
            {
                // Enable blocks use the one-destination layout in both modes, and their metrics
                // are recomputed from the resulting inside text height, so the layout must run
                // first.
                case BlockTypes.Enable:
                    Layout_OneDestinationBlockText(targetCell);
                    DrawingMetrics.CalculateEnableBlockMetrics(targetCell.InsideText.TextHeight);
                    break;

                case BlockTypes.Compare:
                case BlockTypes.Decision:
                    if (_BlockPaintMode)
                    {
                        Layout_TwoDestinationBlockText(targetCell);
                    }
                    else
                    {
                        // In ladder mode Compare and Decision blocks are laid out as contacts.
                        Layout_ContactText(targetCell);
                    }
                    break;

                case BlockTypes.NoOp:
                    if (_BlockPaintMode)
                    {
                        Layout_TwoDestinationBlockText(targetCell);
                    }
                    else
                    {
                        Layout_NoOpText(targetCell);
                    }
                    break;

                case BlockTypes.Math:
                case BlockTypes.Message:
                case BlockTypes.Move:
                case BlockTypes.Control:
                    if (_BlockPaintMode)
                    {
                        Layout_OneDestinationBlockText(targetCell);
                    }
                    else
                    {
                        // In ladder mode Math, Message, Move and Control blocks are laid out as
                        // coils.
                        Layout_CoilText(targetCell);
                    }
                    break;

                    // These types get no text layout, and any type not named in the switch is
                    // likewise left unchanged.
                    case BlockTypes.Wait:
                    case BlockTypes.Note:
                    case BlockTypes.RungEnd:
                    case BlockTypes.None:
                        break;
            }
        }
        #endregion

        /// <summary>
        /// In ladder mode a NoOp cell shows no text, so both its inside and outside text are
        /// emptied.
        /// </summary>
        private void Layout_NoOpText(Cell targetCell)
        {
            targetCell.InsideText.Clear();
            targetCell.OutsideText.Clear();
        }

	}
}
