using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

using NanoProject.Blocks;
using NanoProject.UI.Commands;
using NanoProject.UI.LogicEditor;
using NanoProject.UI.PasteBuffer;
using NanoProject.UI.Resources;
using NanoProject.UI.UndoRedo;
using Utilities;

namespace NanoProject.UI
{
	public sealed partial class FrmLadderDiagramEditor : FrmLogicEditorBase
	{
		private LDE_Draw       _Draw;
		private Selections     _Selection;
		private Boolean        _BlockPaintMode;
		private Boolean        _PriorBlockMagnifier;
		private List<BlockBase> _DebugBlockList;

		#region Designer-generated

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ToolStripMenuItem mnuFile;
		private System.Windows.Forms.ToolStripMenuItem mnuView;
		private System.Windows.Forms.Panel ColSelectorPnl;
		private System.Windows.Forms.Panel RowSelectorPnl;
		private System.Windows.Forms.ImageList RowColSelectorImages;
		private System.Windows.Forms.ImageList BlockContextMenuImages;

		private System.Windows.Forms.ToolStripMenuItem mnuEdit;
		private System.Windows.Forms.ToolStripMenuItem mnuEditGoto;
		private System.Windows.Forms.ToolStripMenuItem mnuViewZoom;
		private System.Windows.Forms.ToolStripMenuItem mnuViewZoom200;
		private System.Windows.Forms.ToolStripMenuItem mnuViewZoom175;
		private System.Windows.Forms.ToolStripMenuItem mnuViewZoom150;
		private System.Windows.Forms.ToolStripMenuItem mnuViewZoom125;
		private System.Windows.Forms.ToolStripMenuItem mnuViewZoom100;
		private System.Windows.Forms.ToolStripMenuItem mnuViewZoom75;
		private System.Windows.Forms.ToolStripMenuItem mnuViewZoom50;
		private System.Windows.Forms.ToolStripMenuItem mnuViewZoom25;
		private System.Windows.Forms.ToolStripMenuItem mnuEditUnDo;
		private System.Windows.Forms.ToolStripMenuItem mnuEditReDo;
		private System.Windows.Forms.ImageList CellContextMenuImages;

		private System.Windows.Forms.ToolStripMenuItem mnuFileSave;
		private System.Windows.Forms.ToolStripSeparator mnuEditSep1;
		private System.Windows.Forms.ToolStripMenuItem mnuEditCut;
		private System.Windows.Forms.ToolStripMenuItem mnuEditCopy;
		private System.Windows.Forms.ToolStripMenuItem mnuEditPaste;
		private System.Windows.Forms.ToolStripMenuItem mnuEditDelete;
		private System.Windows.Forms.ToolStripSeparator mnuEditSep2;
		private System.Windows.Forms.ToolStripSeparator mnuViewSep1;
		private System.Windows.Forms.ToolStripMenuItem mnuFileClose;
		private System.Windows.Forms.ToolStripMenuItem mnuFilePrint;
		private System.Windows.Forms.ToolStripMenuItem mnuFilePrintPreview;
		private System.Windows.Forms.ToolStripMenuItem mnuFileSaveAs;
		private System.Windows.Forms.ToolStripMenuItem mnuViewBlockMagnifier;
		private System.Windows.Forms.ToolStripMenuItem mnuViewRefresh;
		private System.Windows.Forms.ToolStripMenuItem mnuViewZoom20;
		private System.Windows.Forms.ToolStripMenuItem mnuViewZoom15;
		private System.Windows.Forms.ToolStripMenuItem mnuViewZoom10;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem3;
		public CustomControls.ChartContainer LadderChartContainer;
		private System.Windows.Forms.ToolStripMenuItem mnuViewBlocksOrRungs;

		private ClickThroughMenuStrip MenuMain;

		#endregion

		#region Virtual Properties

		/// <summary>
		/// Command the Ladder Diagram Editor to UnDo the last chart modification operation.
		/// </summary>
		public override Boolean Command_UnDo()
		{
			// The description is read from the top of the stack before UnDo pops it, so the trace
			// names the operation being reversed.
			Tracer.TraceEditEvent(TraceEventType.Verbose, EditEventID.UnDoEvent, string.Format("Undo of {0} in '{1}'!", _Recorder.UnDoStack.Peek().Description, _Flowchart.Name));
			Tracer.IndentEditEventsTrace();
			Cursor.Current = Cursors.WaitCursor;

			_Recorder.UnDo();
			// The menu items follow the stack sizes after the operation, so an empty undo or redo
			// stack disables its item.
			EditMenuItemEnable((_Recorder.UnDoStack.Count > 0), EditMenuItems.UnDo);
			EditMenuItemEnable((_Recorder.ReDoStack.Count > 0), EditMenuItems.ReDo);
			ResetAllVerticals();
			ValidateEditorState(_Errors);

			Tracer.UnIndentEditEventsTrace();
			Invalidate(RedrawModes.ViewPort);
			OnStatusChanged(Resources.Resources.Status_Ready);
			Cursor.Current = Cursors.Default;
			_CursorType = CursorTypes.Default;
			return (true);
		}

		/// <summary>
		/// Command the Ladder Diagram Editor to ReDo the last chart modification operation
		/// (which was the last operation UnDone).
		/// </summary>
		public override Boolean Command_ReDo()
		{
			// As with undo, the description is read before ReDo moves the entry off the redo
			// stack.
			Tracer.TraceEditEvent(TraceEventType.Verbose, EditEventID.ReDoEvent, string.Format("Redo of {0} in '{1}'!", _Recorder.ReDoStack.Peek().Description, _Flowchart.Name));
			Tracer.IndentEditEventsTrace();

			Cursor.Current = Cursors.WaitCursor;
			OnStatusChanged(string.Format("Reversing {0}", _Recorder.ReDoStack.Peek().Description));

			_Recorder.ReDo();
			EditMenuItemEnable((_Recorder.UnDoStack.Count > 0), EditMenuItems.UnDo);
			EditMenuItemEnable((_Recorder.ReDoStack.Count > 0), EditMenuItems.ReDo);
			ResetAllVerticals();
			ValidateEditorState(_Errors);

			Tracer.UnIndentEditEventsTrace();
			Invalidate(RedrawModes.ViewPort);
			OnStatusChanged(Resources.Resources.Status_Ready);
			Cursor.Current = Cursors.Default;
			_CursorType = CursorTypes.Default;
			return (true);
		}

		/// <summary>
		/// This method updates the text of the cell and the mnemonic expression for its block.
		/// </summary>
		/// <param name="cellLocation">Cell Location</param>
		/// <param name="postExpression">Block Expression</param>
		/// <remarks>
		/// This method acts on the chart model and then redraws the affected row.
		/// </remarks>
		public override Boolean Command_BlockEdit(BlockAddress cellLocation, String postExpression)
		{
			BlockBase block = _Cells[cellLocation].Block;

			_Recorder.Start(RecorderOperationTypes.Edit, String.Format(Resources.Resources.UnDo_Item_BlockType, FCEUtil.LadderElementName(block.Type)));
			// The block is recorded as a change before its expression is replaced, so undo
			// restores the old expression.
			_Recorder.RecordBlockStep(RecorderStepActions.Change, block);
			block.ExpressionStr = postExpression;
			_Recorder.Stop();
			// Text and cross-references are rebuilt after recording stops; they come from the new
			// expression and are not undo steps.
			block.UpdateBlockText();
			block.UpdateXRef();
			Layout_CellText(_Cells[cellLocation]);
			RedrawCell(cellLocation);
			return (true);
		}

		/// <summary>
		/// This method inserts a row into the flowchart
		/// </summary>
		public override Boolean Command_RowInsert(Int32 insertRow)
		{
			// Create a RECORDER step...
			_Recorder.Start(RecorderOperationTypes.Insert, "InsertRow");
			_Recorder.RecordRowStep(RecorderStepActions.Insert, insertRow);
			LDE_RowInsert(insertRow);
			_Recorder.Stop();
			// Inserting a row shifts cells below it, so the old selection and any drag no longer
			// match the chart and are discarded.
			_Selection.SelRectP.Defined = false;
			_Mouse.DragMode = ObjectDragModes.None;
			_Selection = new Selections();
			_Selection.AffectedCells = new RedrawCellList(this);
			// Cut and Copy are disabled because the selection is now empty.
			EditMenuItemEnable(false, EditMenuItems.Cut | EditMenuItems.Copy);
			ValidateEditorState(_Errors);
			ResetAllVerticals();
			Invalidate(RedrawModes.All);
			return (true);
		}

		/// <summary>
		/// This method deletes the row under the mouse from the flowchart.
		/// </summary>
		public override Boolean Command_RowDelete(Int32 deleteRow)
		{
			// Create a RECORDER step...
			_Recorder.Start(RecorderOperationTypes.Delete, "DeleteRow");
			_Recorder.RecordRowStep(RecorderStepActions.Delete, _Mouse.Row);
			LDE_RowDelete(_Mouse.Row);
			_Recorder.Stop();
			ResetAllVerticals();
			ValidateEditorState(_Errors);
			Invalidate(RedrawModes.All);
			return (true);
		}

		/// <summary>
		/// This method adds a new rung containing a RungEnd block to the Ladder Diagram, possibly inserting a new
		/// row into the chart to accommodate the rung at or below the given row.
		/// </summary>
		/// <param name="dropRow">Row at or above which the new rung should be inserted</param>
		public override Boolean Command_RungInsert(Int32 dropRow)
		{
			_Recorder.Start(RecorderOperationTypes.DropRung, "Rung");
			// The last argument records whether the target row already held content, which decides
			// if rows must be inserted for the rung on undo or redo.
			_Recorder.RecordRungStep(RecorderStepActions.Insert, dropRow, 1, !IsRowEmpty(dropRow));
			LDE_InsertRung(dropRow);
			_Recorder.Stop();
			ResetAllVerticals();
			ValidateEditorState(_Errors);
			ResetDrawingMode();
			Invalidate(RedrawModes.All);
			return (true);
		}

		/// <summary>
		/// This method deletes the rung containing the selected cell, including all of the blocks and connections in it.
		/// </summary>
		/// <param name="deleteRow">The row containing the block whose rung is to be deleted.</param>
		public override Boolean Command_RungDelete(Int32 deleteRow)
		{
			return Command_RungDelete(deleteRow, RecorderOperationTypes.DeleteRung);
		}

		private Boolean Command_RungDelete(Int32 deleteRow, RecorderOperationTypes recorderOpType)
		{
			Rung delRung = _Flowchart.GetRung(deleteRow);
			Int32 rungSize = delRung.Height;
			// Start from the rung's first row whichever row was clicked, so the whole rung is
			// removed.
			deleteRow = delRung.FirstRow;
			_Recorder.Start(recorderOpType, Resources.Resources.UnDo_Item_Rung);

			// Record all block connections in case we need to restore them...
			List<BlockConnPair> blockConns = _Flowchart.FindAllSources(delRung.FirstContact);
			foreach (BlockConnPair blockConn in blockConns)
				_Recorder.RecordConnectionStep(RecorderStepActions.Change, blockConn.Block, blockConn.Connection);

			// First record all connections in the blocks being deleted. They get set to null during DeleteBlocks()...
			foreach (BlockBase block in delRung.Blocks)
			{
				// The RungEnd block is left out here and below; the rung itself is recorded
				// separately with RecordRungStep.
				if (block.Type != BlockTypes.RungEnd)
					foreach (Connection conn in block.Connections)
						_Recorder.RecordConnectionStep(RecorderStepActions.Change, block, conn);
			}

			// Now record each block being deleted...
			foreach (BlockBase blockToDelete in delRung.Blocks)
			{
				if (blockToDelete.Type != BlockTypes.RungEnd)
					_Recorder.RecordBlockStep(RecorderStepActions.Delete, blockToDelete);
			}

			// Record the rung being deleted...
			_Recorder.RecordRungStep(RecorderStepActions.Remove, delRung);

			// Finally record each row being deleted...
			for (Int32 i = 0; i < rungSize; i++)
				_Recorder.RecordRowStep(RecorderStepActions.Delete, delRung.FirstRow);

			// Recording stops before the chart is changed, so every step above captures the rung
			// as it was before removal.
			_Recorder.Stop();
			LDE_RemoveRung(delRung);
			// Delete extra rows, if any, associated with this rung...
			for (Int32 i = 0; i < rungSize; i++)
				LDE_RowDelete(delRung.FirstRow);
			ResetAllVerticals();
			ValidateEditorState(_Errors);
			ResetDrawingMode();
			Invalidate(RedrawModes.All);
			return (true);
		}

        /// <summary>
        /// This method is executed after the user has dropped any non-rung block into the rung diagram.
        /// This method conducts both the dropping of the block after a drag/drop operation and the deletion
		/// of the block after a right click/delete block operation.
        /// This method acts on the chart model and then redraws any affected rows and cells.
        /// </summary>
        /// <param name="blockType">Type of block to be dropped or null</param>
        /// <param name="cellLocation">Location where to drop the block</param>
		/// <param name="connectionDirection">When replacing a block, the direction of the connection from the right (or none)</param>
        /// <param name="dropAsDelete">Drop element as a delete (block type is not used)</param>
        public override Boolean Command_RungElementDrop(BlockTypes blockType, BlockAddress cellLocation, Directions connectionDirection, bool dropAsDelete)
		{
			BlockBase replaceBlock = null;
			if (_Cells.ContainsBlock(cellLocation))
			{
				replaceBlock = _Cells[cellLocation].Block;
			}
			// The undo entry is labelled after the block being removed for a delete, or after the
			// new type for a drop.
			if (dropAsDelete && replaceBlock != null)
			{
				_Recorder.Start(RecorderOperationTypes.DeleteElement, FCEUtil.LadderElementName((replaceBlock).Type));
			}
			else
			{
				_Recorder.Start(RecorderOperationTypes.DropElement, FCEUtil.LadderElementName(blockType));
			}
			// Execute the drop/delete action...
			// If beyond last row (or near enough), add 2 new rows to the chart
			if ((cellLocation.Row >= LadderChartContainer.NumberOfRows - 2))
			{
				// BUT, we can't go beyond any product maximum rows...
				if (!_Cells.ExpandArray(Math.Min(LadderChartContainer.NumberOfRows + 2, App.Product.MaxNumberRows), LadderChartContainer.NumberOfCols))
				{
					// ExpandArray returns false when no growth is possible within the product
					// limit, and the drop is stopped with an exception.
					throw (new Exception("FrmLadderLogicEditor.Block_Create: Internal Error - Tried to expand flowchart beyond product rows limit."));
				}
				// The row count is stored back on the flowchart so it matches the expanded cell
				// array.
				_Flowchart.OriginalRowCount = LadderChartContainer.NumberOfRows;
			}
			// Get the rung for this cell location...
			Rung blockRung = _Flowchart.GetRung(cellLocation.Row);
			// If the new block is located in the blank space at the end of the rung, but not at the beginning, then use the prior rung...
			if (blockRung == null)
			{
				blockRung = _Flowchart.GetPriorRung(cellLocation.Row);
			}
			switch (blockType)
			{
				case BlockTypes.Control:
				case BlockTypes.Message:
				case BlockTypes.Move:
				case BlockTypes.Math:
					LDE_DropCoil(cellLocation, blockType, blockRung);
					break;
				// An Empty drop on an occupied cell replaces the block, which clears it. On an
				// empty cell it is handled like a contact drop.
				case BlockTypes.NoOp:
					if (_Cells.ContainsBlock(cellLocation))
					{
						LDE_ReplaceContactOrCoil(cellLocation, BlockTypes.NoOp);
					}
					else
					{
						DropContactInDirection(cellLocation, blockType, blockRung, connectionDirection);
					}
					break;
				case BlockTypes.Decision:
				case BlockTypes.Compare:
					DropContactInDirection(cellLocation, blockType, blockRung, connectionDirection);
					break;
				case BlockTypes.Note:
					break;
				case BlockTypes.Enable:
					break;
				case BlockTypes.RungEnd:
					break;
			}
			_Recorder.Stop();
			ValidateEditorState(_Errors);
			Layout_CellText(_Cells[cellLocation]);
			ResetAllVerticals();
			ResetDrawingMode();
			Invalidate(RedrawModes.All);
			return (true);
		}

		/// <summary>
		/// Drops a contact relative to the given cell according to the direction of its connection.
		/// </summary>
		private void DropContactInDirection(BlockAddress cellLocation, BlockTypes blockType, Rung blockRung, Directions connectionDirection)
		{
			switch (connectionDirection)
			{
				case Directions.None:
					LDE_ReplaceContactOrCoil(cellLocation, blockType);
					break;
				case Directions.Up:
					LDE_DropContactBelow(cellLocation, blockType, blockRung);
					break;
				case Directions.Left:
					LDE_DropContactToRight(cellLocation, blockType, blockRung);
					break;
			}
		}

		/// <summary>
		/// This method deletes an input contact, which can fork and for which the user may
		/// select which fork is deleted.  If the user deletes a normal contact, we delete
		/// just that contact and none of its forks.  If the user selects a no op contact,
		/// and there is only one source for it, we delete the entire subrung upward of the 
		/// no op.  If the subrung has a fork, we delete only the no op contact and leave
		/// the forks intact.
		/// </summary>
		/// <param name="blockAddress">Cell containing block to delete</param>
        public override Boolean Command_RungElementDelete(BlockAddress blockAddress)
		{
			BlockBase targetBlock = _Cells[blockAddress].Block;
			Rung blockRung = _Flowchart.GetRung(blockAddress.Row);
			_Recorder.Start(RecorderOperationTypes.DeleteElement, FCEUtil.LadderElementName((targetBlock).Type));
			if (targetBlock is ContactBlock)
			{
				// A normal contact that is the only contact on its upward subrung takes the whole
				// subrung with it, column by column along the block's row.
				SubRung delSubRung = GetUpwardSubRung(targetBlock);
				if (!(targetBlock is NoOpBlock) && GetContactCount(delSubRung) == 1)
				{
					for (Int32 col = delSubRung.FirstCol; col <= delSubRung.LastCol; col++)
					{
						targetBlock = _Cells[blockAddress.Row, col].Block;
						LDE_DeleteContactOrCoil(targetBlock);
						// The verticals are reset after each delete so the next column's block is
						// read from an updated chart.
						ResetAllVerticals();
					}
				}
				else
				{
					LDE_DeleteContactOrCoil(targetBlock);
				}
			}
			else if (targetBlock is CoilBlock)
			{
				LDE_DeleteContactOrCoil(targetBlock);
			}
			_Recorder.Stop();
			ValidateEditorState(_Errors);
			ResetAllVerticals();
			Invalidate(RedrawModes.All);
			return (true);
		}

        /// <summary>
		/// This method is executed after the user has dropped any non-rung block onto an
		/// existing block with a right-click/replace operation
        /// This method acts on the chart model and then redraws any affected rows and cells.
        /// </summary>
        /// <param name="newBlockType">Type of block to be used as a replacement</param>
        /// <param name="cellLocation">Location containing the existing block</param>
		public override Boolean Command_RungElementReplace(BlockTypes newBlockType, BlockAddress cellLocation)
        {
            Cell targetCell = _Cells[cellLocation];
            BlockBase block = targetCell.Block;
			_Recorder.Start(RecorderOperationTypes.DropElement, FCEUtil.LadderElementName(newBlockType));
			LDE_ReplaceContactOrCoil(cellLocation, newBlockType);
			_Recorder.Stop();
			ValidateEditorState(_Errors);
			ResetAllVerticals();
			ResetDrawingMode();
			Invalidate(RedrawModes.All);
			return (true);
        }

        /// <summary>
        /// This method cuts a rung from a flowchart, saving it in the paste buffer for later pasting.
        /// </summary>
        /// <remarks>
        /// This is a compound metacommand.
        /// </remarks>
        public override Boolean Command_RungCut(Int32 cutRow)
        {
            Rung rung = _Flowchart.GetRung(cutRow);
            // Put a copy of the rung into the paste buffer...
            CCP_SerializeRung(rung);
            // ...then delete it from the flowchart...
            Command_RungDelete(cutRow, RecorderOperationTypes.Cut);
			return (true);
        }

        /// <summary>
        /// This method copies a rung from a flowchart, saving it in the paste buffer for later pasting.
        /// </summary>
        public override Boolean Command_RungCopy(Int32 copyRow)
        {
            Rung rung = _Flowchart.GetRung(copyRow);
            // Put a copy of the rung into the paste buffer...
            CCP_SerializeRung(rung);
			return (true);
        }

        /// <summary>
        /// This method deserializes a paste buffer to produce a rung to be pasted to the flowchart, spliting the rung
        /// as necessary in order to accommodate the insertion of the paste flow chart.
        /// </summary>
        /// <remarks>
		/// This is a compound metacommand.
        /// </remarks>
        /// <param name="pasteRow">Row to which to paste the rung</param>
        public override Boolean Command_RungPaste(Int32 pasteRow)
        {
            // Only the first paste buffer item is used. The row menu enables Paste only when that
            // item is a RungPasteItem.
            RungPasteItem rungItem = _PasteBuffer[0] as RungPasteItem;
            CCP_PasteRung(pasteRow, rungItem);
			return (true);
        }

		#endregion

		#region Recorder callbacks

		public override void Recorder_RowInsert(Int32 row)
		{
			LDE_RowInsert(row);
			ValidateEditorState(_Errors);
			ResetAllVerticals();
			Invalidate(RedrawModes.All);
		}

		public override void Recorder_RowDelete(Int32 row)
		{
			LDE_RowDelete(row);
			ValidateEditorState(_Errors);
			ResetAllVerticals();
			Invalidate(RedrawModes.All);
		}

		public override void Recorder_RungDelete(Int32 row, Boolean deleteRows)
		{
			Rung delRung = _Flowchart.GetRung(row);
			Int32 rungSize = delRung.Height;
			LDE_RemoveRung(delRung);
			if (deleteRows)
			{
				for (Int32 i = 0; i < rungSize; i++)
					LDE_RowDelete(delRung.FirstRow);
			}
			ValidateEditorState(_Errors);
			ResetAllVerticals();
			Invalidate(RedrawModes.All);
		}

		public override void Recorder_RungInsert(Int32 row)
		{
			LDE_InsertRung(row);
			ValidateEditorState(_Errors);
			ResetAllVerticals();
			Invalidate(RedrawModes.All);
		}

		/// <summary>
		/// Creates a new rung ending at a new RungEnd block, shortening the rung that
		/// currently holds the given row (or the last rung).
		/// </summary>
		public override void Recorder_RungCreate(Int32 newRungRow, Int32 newRungHeight)
		{
			Rung priorRung = _Flowchart.GetRung(newRungRow);
			if (priorRung == null)
			{
				// A row past every rung has no rung of its own, so the last rung is the one that
				// gets shortened.
				priorRung = _Flowchart.LastRung;
			}
			// Shorten the prior rung only when the new rung starts below its first row. For
			// newRungRow 10 and a prior rung starting at row 6, the prior rung ends at row 9. When
			// both start on the same row, the prior rung is left unchanged.
			if (newRungRow > priorRung.FirstRow)
			{
				priorRung.LastRow = newRungRow - 1;
			}
			RungEndBlock rungEnd = new RungEndBlock(_Flowchart, newRungRow, newRungHeight);
			_Flowchart.AddBlock(rungEnd, false);
			// The new RungEnd takes over the prior rung's Next link, so the rung chain stays in
			// order with the new rung placed after the prior one.
			BlockBase nextBlock = priorRung.RungEnd.FindConnection(ConnectionTypes.Out).DestBlock;
			rungEnd.UpdateConnection(ConnectionTypes.Out, nextBlock);
			Rung newRung = new Rung(rungEnd);
			_Flowchart.AddRung(newRung);
		}

		public override void Recorder_RungRemove(Int32 row)
		{
			Rung delRung = _Flowchart.GetRung(row);
			LDE_RemoveRung(delRung);
			ValidateEditorState(_Errors);
			ResetAllVerticals();
			Invalidate(RedrawModes.All);
		}

		public override void Recorder_CollapseLastRung(Int32 row)
		{
			CollapseLastRung();
		}

		#endregion

		#region Control events

		#region Panel Selector painting

		private void RowSelectorPnl_Paint(Object sender, PaintEventArgs e)
		{
			if (_DrawingCache.RulerFillBrush == null) { return; }
			Tracer.PaintTrace.TraceEvent(TraceEventType.Verbose, 60, "Row Selector Paint");
			Graphics g = e.Graphics;
			Single rowY = 0;
			Single rowSizeY = (DrawingMetrics.CellSize.Height * LadderChartContainer.Zoom.sy);
			StringFormat format = new StringFormat();
			format.LineAlignment = StringAlignment.Center;
			format.Alignment = StringAlignment.Center;
			for (Int32 row = LadderChartContainer.TopRow; row <= LadderChartContainer.BottomRow; row++)
			{
				// Rows are placed relative to the scrolled top row. The transform is shifted and
				// then shifted back so each rectangle can be drawn at the origin.
				rowY = (Int32)((row - LadderChartContainer.VerticalScrollBar.RowValue) * rowSizeY);
			    g.TranslateTransform(0, rowY);
				Rectangle rowRect = new Rectangle(0, 0, RowSelectorPnl.Width, Convert.ToInt32(rowSizeY));
			    g.FillRectangle(_DrawingCache.RulerFillBrush, rowRect);
			    g.DrawRectangle(_DrawingCache.RulerEdgePen, rowRect);
                // Labels are offset by Limits.FirstRow, so the displayed number can differ from
                // the internal row index.
                g.DrawString(Convert.ToString(row + Limits.FirstRow), _DrawingCache.RulerFont, _DrawingCache.RulerTextBrush, rowRect, format);
				g.TranslateTransform(0, -rowY);
			}
		}

		private void ColSelectorPnl_Paint(Object sender, PaintEventArgs e)
		{
			if (_DrawingCache.RulerFillBrush == null || _NoPaint) { return; }
			Tracer.PaintTrace.TraceEvent(TraceEventType.Verbose, 50, "Column Selector Paint");
			Graphics g = e.Graphics;
			// first, paint the box in the upper left corner behind the row selector panel...
			g.FillRectangle(_DrawingCache.RulerFillBrush, new Rectangle(0, 0, 20, 20));
			g.DrawRectangle(_DrawingCache.RulerEdgePen, new Rectangle(1, 1, 18, 18));
			// now paint the column headers...
			Single colX = 0;
			Single colSizeX = (DrawingMetrics.CellSize.Width * LadderChartContainer.Zoom.sx);
			StringFormat format = new StringFormat();
			format.LineAlignment = StringAlignment.Center;
			format.Alignment = StringAlignment.Center;
			for (Int32 col = LadderChartContainer.LeftCol; col < LadderChartContainer.RightCol + 1; col++)
			{
				colX = (Int32)((col - LadderChartContainer.HorizontalScrollBar.ColumnValue) * colSizeX) + 21;
			    g.TranslateTransform(colX, 0);
				Rectangle colRect = new Rectangle(0, 0, Convert.ToInt32(colSizeX), ColSelectorPnl.Height);
			    g.FillRectangle(_DrawingCache.RulerFillBrush, colRect);
			    g.DrawRectangle(_DrawingCache.RulerEdgePen, colRect);
				// ColumnNames.Items is indexed by column, so it needs an entry for every column up
				// to RightCol.
				g.DrawString(ColumnNames.Items[col], _DrawingCache.RulerFont, _DrawingCache.RulerTextBrush, colRect, format);
				g.TranslateTransform(-colX, 0);
			}
		}

		#endregion

		private void HorizontalScrollEvent(Object sender, EventArgs e)
		{
			Tracer.PaintTrace.TraceEvent(TraceEventType.Verbose, 40, "Horizontal Scroll to " + LadderChartContainer.HorizontalScrollBar.ColumnValue.ToString());
			if (_RowColSelectorVisible) 
			{
				ColSelectorPnl.Invalidate(); 
			}
			Invalidate(RedrawModes.ViewPort);
		}

		private void VerticalScrollEvent(Object sender, EventArgs e)
		{
			Tracer.PaintTrace.TraceEvent(TraceEventType.Verbose, 40, "Vertical Scroll to " + LadderChartContainer.VerticalScrollBar.RowValue.ToString());
			if (_RowColSelectorVisible) 
			{
				RowSelectorPnl.Invalidate(); 
			}
			Invalidate(RedrawModes.ViewPort);
		}

		private void RowSelectorPnl_MouseDown(Object sender, MouseEventArgs e)
		{
			// Clicking a ruler of an inactive editor activates it first, so later commands act on
			// this editor.
			if (this._IHost.IsActiveEditor(this) == false)
			{
				this.Activate();
			}
		}

		private void RowSelectorPnl_MouseClick(Object sender, MouseEventArgs e)
		{
			// since the debug chart doesn't allow outside actions
			// including rung selection by row number, just return
			// if the chart shown is the debug chart...
			if (_GridMode == GridModes.Debug || _BlockPaintMode)
			{
				return;
			}
			Single rowY = 0;
			Single rowSizeY = (DrawingMetrics.CellSize.Height * LadderChartContainer.Zoom.sy);
			for (Int32 row = LadderChartContainer.TopRow; row < LadderChartContainer.BottomRow + 1; row++)
			{
				rowY = (Int32)((row - LadderChartContainer.VerticalScrollBar.RowValue) * rowSizeY);
				RectangleF rowRect = new RectangleF(0, rowY, RowSelectorPnl.Width, rowSizeY);
				// Rectangle.Ceiling rounds the fractional row bounds up to whole pixels for the
				// hit test at zoom levels that are not whole numbers.
				if (Rectangle.Ceiling(rowRect).Contains(e.Location))
				{
					_Mouse.Row = row;
					break;
				}
			}
			Tracer.PaintTrace.TraceEvent(TraceEventType.Verbose, 50, "Mouse Click on Row Selector Panel @ Row " + _Mouse.Row.ToString());

			// A left click on the row selector panel takes no further action...
			if (e.Button == MouseButtons.Left)
			{
				return;
			}
			// If the mouse was right-clicked on the row selector panel, then
			// construct and display a pop-up menu for the row...
			if (e.Button == MouseButtons.Right)
			{
				Rung lastRung = _Flowchart.LastRung;
				Boolean isRowEmpty = IsRowEmpty(_Mouse.Row);
				// Cut and Delete Rung need more than one rung, so the chart always keeps at least
				// one. Row 0 is excluded from every rung action.
				_RowSelectorPopUpMenu.Items[RowPopUpMenuItems.CutRung.ToString()].Enabled = (_Mouse.Row > 0) && (_Mouse.Row <= lastRung.LastRow) && (_Flowchart.Rungs.Count > 1) && (!isRowEmpty);
				_RowSelectorPopUpMenu.Items[RowPopUpMenuItems.CopyRung.ToString()].Enabled = (_Mouse.Row > 0) && (_Mouse.Row <= lastRung.LastRow) && (!isRowEmpty);
				_RowSelectorPopUpMenu.Items[RowPopUpMenuItems.PasteRung.ToString()].Enabled = (_Mouse.Row > 0) && (_PasteBuffer.Count > 0) && (_PasteBuffer[0] is RungPasteItem);
				_RowSelectorPopUpMenu.Items[RowPopUpMenuItems.InsertRung.ToString()].Enabled = (_Mouse.Row > 0);
				_RowSelectorPopUpMenu.Items[RowPopUpMenuItems.DeleteRung.ToString()].Enabled = (_Mouse.Row > 0) && (_Mouse.Row <= lastRung.LastRow) && (_Flowchart.Rungs.Count > 1) && (!isRowEmpty);
				// Insert Before starts at row 2 and Insert After stops one row above the last rung
				// row, so rows are only added inside the rung area.
				_RowSelectorPopUpMenu.Items[RowPopUpMenuItems.InsertRowBefore.ToString()].Enabled = (_Mouse.Row > 1) && (_Mouse.Row <= lastRung.LastRow);
				_RowSelectorPopUpMenu.Items[RowPopUpMenuItems.InsertRowAfter.ToString()].Enabled = (_Mouse.Row > 0) && (_Mouse.Row <= lastRung.LastRow - 1);
				_RowSelectorPopUpMenu.Items[RowPopUpMenuItems.DeleteRow.ToString()].Enabled = IsRowDeleteOK(_Mouse.Row);
				Point p = this.PointToScreen(new Point(e.X, e.Y));
                // The menu opens just to the right of the row ruler at the click height.
                _RowSelectorPopUpMenu.Show(p.X + RowSelectorPnl.Width - 5, p.Y);
			}
		}

		private void ColSelectorPnl_MouseClick(Object sender, MouseEventArgs e)
		{
			// since the debug chart doesn't allow outside actions
			// including rung selection by column number, just return
			// if the chart shown is the debug chart...
			if (_GridMode == GridModes.Debug)
			{
				return;
			}
			Single colX = 0;
			Single colSizeX = (DrawingMetrics.CellSize.Width * LadderChartContainer.Zoom.sx);
			for (Int32 col = 0; col < LadderChartContainer.RightCol + 1; col++)
			{
				colX = (Int32)((col - LadderChartContainer.HorizontalScrollBar.ColumnValue) * colSizeX) + 21;
				RectangleF colRect = new RectangleF(colX, 0, colSizeX, ColSelectorPnl.Height);
				if (Rectangle.Ceiling(colRect).Contains(e.Location))
				{
					_Mouse.Col = col;
					break;
				}
			}
			Tracer.PaintTrace.TraceEvent(TraceEventType.Verbose, 50, "Mouse Click, Column Selector Panel X=" + e.X + ", Column Selected=" + _Mouse.Col);

			// If the mouse was single or double-clicked on the column selector panel, then
			// select all the elements in the column
			if (e.Button == MouseButtons.Left)
			{
				// Without Control held, a new column click replaces the current selection; with
				// Control held, it adds to it.
				if (!_KeyDown[_Key.Control] && this.Selection_ItemsSelected)
				{
					Selection_Clear();
				}
				// if the click took place in the row selector area, then select EVERYTHING...
				if (e.X < 22)
				{
					for (Int32 row = 0; row < LadderChartContainer.NumberOfRows; row++)
					{
						for (Int32 col2 = 0; col2 < LadderChartContainer.NumberOfCols; col2++)
						{
							Selection_AddCell(new BlockAddress(row, col2));
							if (!_Selection.Rows.Contains(row)) 
							{ 
								_Selection.Rows.Add(row); 
							}
							if (!_Selection.Columns.Contains(col2)) 
							{ 
								_Selection.Columns.Add(col2); 
							}
						}
					}
					Invalidate(RedrawModes.ViewPort);
				} // otherwise select the clicked column
				else
				{
					// A column already selected is not added again.
					if (!_Selection.Columns.Contains(_Mouse.Col))
					{
						Selection_AddColumn(_Mouse.Col);
					}
					_Selection.AffectedCells.Redraw();
				}
				return;
			}
		}

		private void mnuRowDeleteContents(Object sender, EventArgs e)
		{
			Selection_Delete(EditOpTypes.Delete, false, true);
			// The undo history is erased after the contents are deleted, so that deletion and
			// earlier edits cannot be undone.
			_Recorder.EraseAll();
		}

        private void mnuRowDelete(Object sender, EventArgs e)
        {
			DeleteRowParameter p = new DeleteRowParameter(this, this._Mouse.Row);
			DeleteRowCommand c = new DeleteRowCommand(p);
			// Row insert and delete go through the command service instead of calling the editor
			// directly.
			_CommandService.Execute(c);
        }

        private void mnuRowInsertBefore(Object sender, EventArgs e)
        {
            // Insertion is refused once the chart holds the product's maximum number of rows.
            if (LadderChartContainer.NumberOfRows == App.Product.MaxNumberRows)
            {
                MessageBox.Show(string.Format(Resources.Resources.Error_Insert_TooManyRows, App.Product.MaxNumberRows), Resources.Resources.MsgBox_ActionIncomplete, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
			InsertRowParameter p = new InsertRowParameter(this, this._Mouse.Row);
			InsertRowCommand c = new InsertRowCommand(p);
			_CommandService.Execute(c);
        }

		#endregion

    }
}
