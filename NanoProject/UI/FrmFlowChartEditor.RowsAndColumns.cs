#region
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using NanoProject.Blocks;
using NanoProject.UI.LogicEditor;
using NanoProject.UI.Resources;
using Utilities;
using FCEDict = System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<NanoProject.UI.LogicEditor.Segment>>;
#endregion

namespace NanoProject.UI
{
  /// <summary>
  /// This is a partial class for the flowchart editor.  It knows how to delete,
  /// rows for example.
  /// </summary>
  public sealed partial class FrmFlowChartEditor:FrmLogicEditorBase
  {
  
    public override void DeleteCellBlock(BlockAddress cellAddress)
    {
      // A tall block occupies one cell per row, and every one of those cells holds a reference to
      // it, so each must be cleared.
      if (_Cells[cellAddress].Block.Height > 1)
      {
        // If the cell that the delete block is over is high, we need to go through all the
        // cells from the top row to the bottom row (inclusive) and set the block references to null
        int height = _Cells[cellAddress].Block.Height;
        int i = 0;
        while (i < height)
        {
          // Set the RootCell and block fields to null.
          _Cells[cellAddress.Row + i, cellAddress.Col].Block = null;
          _Cells[cellAddress.Row + i, cellAddress.Col].RootCell = null;
          // Verify that no more editing marks are on this cell
          if (_Cells[cellAddress.Row + i, cellAddress.Col].Segments.Count == 0)
          {
            // A cell is only dropped when nothing else is drawn in it; a cell that still carries
            // wire segments is kept with just its block removed.
            _Cells[cellAddress.Row + i, cellAddress.Col] = null;
          }
          // Move the address up one so that we can go through the next cell and set it
          i++;
        }
        // Return here so the single-cell clear below is not applied to the top cell a second time.
        return;
      }

      _Cells[cellAddress].Block = null;
    }

    public override void SwapBlockYesNo(BlockAddress cellAddress)
    {
      _Cells[cellAddress].Block.Connections.SwapYesNo();
    }

    private void Drag_DragOutLine()
    {
      foreach (DragObject Obj in _Drag)
      {
        ControlPaint.DrawReversibleFrame(new Rectangle(Obj.Current, Obj.OutLineSz), _DrawingCache.DesignerBrush.Color, FrameStyle.Thick);
      }
    }


    /***********************************************************************
     * 
     * 
     * R O W   D E L E T I O N
     * 
     * 
     * 
     ***********************************************************************/

    private void RowSelectorPnl_Paint(object sender, PaintEventArgs e)
    {
      // Don't draw until everything is initialized
      if (_DrawingCache.RulerFillBrush == null)
        return;

      Tracer.PaintTrace.TraceEvent(TraceEventType.Verbose,60,"Row Selector Paint");
      Graphics g = e.Graphics;
      float y = 0;
      float RowHgt = DrawingMetrics.CellSize.Height * FlowChartContainer.Zoom.sy;
      StringFormat sf = new StringFormat{LineAlignment = StringAlignment.Center,Alignment = StringAlignment.Center};

      for (int i = FlowChartContainer.TopRow;i <= FlowChartContainer.BottomRow;i++)
      {
        // Working in transformed coordinates, NOT world coords as usual!
        y = (int)((i - FlowChartContainer.VerticalScrollBar.RowValue) * RowHgt);
        g.TranslateTransform(0,y);
        // Draw Selector, Rows are always displayed at the left.
        var rectF = new Rectangle(0,0,RowSelectorPnl.Width,Convert.ToInt32(RowHgt));
        g.FillRectangle(_DrawingCache.RulerFillBrush, rectF);
        g.DrawRectangle(_DrawingCache.RulerEdgePen, rectF);
        // Row labels are shown starting from Limits.FirstRow, while the internal index i starts at
        // zero.
        g.DrawString(Convert.ToString(i + Limits.FirstRow),_DrawingCache.RulerFont,_DrawingCache.RulerTextBrush, rectF,sf);
        // Reset to world for next loop
        g.TranslateTransform(0,-y);
      }
    }

    private void ColSelectorPnl_Paint(object sender, PaintEventArgs e)
    {
      // Don't draw until everything is initialized
      if (_DrawingCache.RulerFillBrush == null || _NoPaint)
        return;

      Tracer.PaintTrace.TraceEvent(TraceEventType.Verbose,50,"Column Selector Paint");
      Graphics g = e.Graphics;

      // First, fill in the corner.
      g.FillRectangle(_DrawingCache.RulerFillBrush,new Rectangle(0,0,20,20));
      // The corner box is 20 pixels square, which is why the columns are offset by 21 pixels and a
      // click with X below 22 counts as a corner click.
      g.DrawRectangle(_DrawingCache.RulerEdgePen,new Rectangle(1,1,18,18));

      float x = 0;
      float dx = DrawingMetrics.CellSize.Width * FlowChartContainer.Zoom.sx;
      StringFormat sf = new StringFormat{ LineAlignment = StringAlignment.Center, Alignment = StringAlignment.Center};

      for (int i = FlowChartContainer.LeftCol;i < FlowChartContainer.RightCol + 1;i++)
      {
        // The 21 pixels skip the corner box drawn above.
        x = (int)((i - FlowChartContainer.HorizontalScrollBar.ColumnValue) * dx) + 21;
        g.TranslateTransform(x,0);
        // Draw Selector, Columns are always at top no matter where they may have scrolled to.
        var rectF = new Rectangle(0,0,Convert.ToInt32(dx),ColSelectorPnl.Height);
        g.FillRectangle(_DrawingCache.RulerFillBrush, rectF);
        g.DrawRectangle(_DrawingCache.RulerEdgePen, rectF);
        g.DrawString(ColumnNames.Items[i],_DrawingCache.RulerFont,_DrawingCache.RulerTextBrush, rectF,sf);
        g.TranslateTransform(-x,0);
      }
    }

    private void mnuRowDeleteContents(object sender,System.EventArgs e)
    {
      Selection_Delete(EditOpTypes.Delete, false, true, true);
      // Deleting row contents changes the layout in ways the undo history can no longer follow, so
      // the history is cleared.
      _Recorder.EraseAll();
    }


    private void mnuRowDelete(object sender,System.EventArgs e)
    {
      RowDelete(_Mouse.Row);
    }


    private void mnuRowInsertBefore(object sender,System.EventArgs e)
    {
      RowInsertAt(_Mouse.Row);
      // After a row insert the old selection points at shifted cells, so it is dropped and a new
      // empty one replaces it.
      _Selection.SelRectP.Defined = false;
      _Mouse.DragMode = ObjectDragModes.None;
      _Selection = new Selections{AffectedCells = new RedrawCellList(this)};
      EditMenuItemEnable(false,EditMenuItems.Cut | EditMenuItems.Copy);
      Invalidate(RedrawModes.All);
    }


    private void mnuRowInsertAfter(object sender,System.EventArgs e)
    {
      RowInsertAt(_Mouse.Row + 1);
      _Selection.SelRectP.Defined = false;
      _Mouse.DragMode = ObjectDragModes.None;
      _Selection = new Selections{AffectedCells = new RedrawCellList(this)};
      EditMenuItemEnable(false,EditMenuItems.Cut | EditMenuItems.Copy);
      Invalidate(RedrawModes.All);
    }


    /// <summary>
    /// The row to delete is in the index. Delete the selected row.
    /// </summary>
    /// <param name="deleteRow">The index of the row to delete.</param>
    private void RowDelete(int deleteRow)
    {
      // If the user wants to delete rows, give 'em what they want!  Accept any warning
      // about lots of work to do!
      if ((_IHost.DoNotShowAgainOption & DoNotShowDialogOptions.DeleteRowWarning) == 0)
      {
        if (DialogResult.Cancel == MessageBox.Show(Resources.Resources.DeleteRow_ConfirmDeleteRow,Resources.Resources.MsgBox_DeleteRow,MessageBoxButtons.OKCancel,MessageBoxIcon.Asterisk))
          return;
      }
      // After the first confirmed delete the warning is marked as seen, so it is not shown again.
      _IHost.DoNotShowAgainOption |= DoNotShowDialogOptions.DeleteRowWarning;

      // Erase history when row gone!
      _Recorder.EraseAll();  

      Tracer.TraceEditEvent(TraceEventType.Verbose,
        EditEventID.RowDeleteEvent,
        string.Format("RowDelete(row={1})in flowchart '{0}'!",_Flowchart.Name,deleteRow));
      Tracer.IndentEditEventsTrace();

      // Check for errors! Can't delete a row with a permanent block in it
      int col;
      // Checking every column before changing anything means a refusal leaves the chart untouched.
      for (col = 0;col < FlowChartContainer.NumberOfCols;col++)
      {
        if (_Cells.ContainsBlock(deleteRow,col))
        {
          if (_Cells[deleteRow,col].Block.Type == BlockTypes.Enable)
          {
            Selection_Clear();
            MessageBox.Show(
              string.Format(Resources.Resources.Error_Delete_RowHasPermanentBlock,BlockNames.Items[_Cells[deleteRow,col].Block.Type]),
              Resources.Resources.MsgBox_ActionIncomplete,MessageBoxButtons.OK,MessageBoxIcon.Warning);
            return;
          }
          // Blocks taller than one row cannot be cut in half, so any row holding one is refused.
          if (_Cells[deleteRow,col].Block.Height != 1)
          {
            Selection_Clear();
            MessageBox.Show(
              Resources.Resources.Error_Delete_MulitHighBlock,
              Resources.Resources.MsgBox_ActionIncomplete,MessageBoxButtons.OK,MessageBoxIcon.Warning);
            return;
          }
        }
      }

      // Zero out the selection
      Selection_Clear();

      // Select all blocks that are in the row.
      for (col = 0;col < FlowChartContainer.NumberOfCols;col++)
      {
        if (!_Cells.IsEmpty(deleteRow,col) &&
            (_Cells.ContainsBlock(deleteRow,col) || _Cells.ContainsNote(deleteRow,col)))
          Selection_AddCell(new BlockAddress(deleteRow,col));
      }

      // Everything that is in the row is selected - delete it.
      // Do not bother on Erasing or Redrawing, we will do this process on each individual cell.
      Selection_Delete(EditOpTypes.Delete, false, false, true);

      // Find a complete list of connectors including those trimmed by marking a
      // block or two off at the ends of wires.
      FCEConnectorList wires = new FCEConnectorList();
      for (col = 0;col < FlowChartContainer.NumberOfCols;col++)
      {
        if (_Cells.IsEmpty(deleteRow,col))
          continue;
        // Only horizontal segments mark wires that run through this row; vertical pass-through
        // segments are handled by the shift and rebuild below.
        foreach (Segment seg in _Cells[deleteRow,col].Segments)
        {
          // Make sure the wire is not just a small hanger...
          if (seg.Direction == Directions.Left || seg.Direction == Directions.Right)
          {
            if (!wires.ContainsKey(seg.ConnectorID))
              wires.Add(seg.ConnectorID,_FCEConnectors[seg.ConnectorID]);
          }
        }
      }

      // Remove all those connectors, if any remain.
      Selection_Clear();
      foreach (KeyValuePair<int,FCEConnector> pair in wires)
        Selection_AddConnector(pair.Key);

      Selection_Delete(EditOpTypes.Delete,false,false,true);

      // Identify all effected connectors by listing the connectors where the segment start or
      // end lies in the deletion row.  Work with ConnectorIDs so we don't have to deal
      // with hop-over smashing issues.
      List<int> cIDs = new List<int>();
      // The connector IDs are collected before segments are removed, because removing segments
      // from the cells empties the lists being read.
      for (col = 0;col < FlowChartContainer.NumberOfCols;col++)
      {
        if (!_Cells.IsEmpty(deleteRow,col))
        {
          foreach (Segment sg in _Cells[deleteRow,col].Segments)
          {
            if (sg.End.Address.Row == deleteRow && !cIDs.Contains(sg.ConnectorID))
              cIDs.Add(sg.ConnectorID);
            if (sg.Start.Address.Row == deleteRow && !cIDs.Contains(sg.ConnectorID))
              cIDs.Add(sg.ConnectorID);
          }
        }
      }

      // Remove all segments of those effected cIDs
      int row;
      foreach (int id in cIDs)
      {
        for (row = 0;row < FlowChartContainer.NumberOfRows;row++)
        {
          for (col = 0;col < FlowChartContainer.NumberOfCols;col++)
          {
            if (!_Cells.IsEmpty(row,col) && _Cells[row,col].Segments.Count > 0)
            {
              for (int j = _Cells[row,col].Segments.Count - 1;j >= 0;j--)
              {
                if (_Cells[row,col].Segments[j].ConnectorID == id)
                  _Cells[row,col].Segments.RemoveAt(j);
              }
            }
          }
        }
      }

      // Adjust the connectors so there is nothing at deleteRow and move things up
      // that were below deleteRow
      foreach (int id in cIDs)
      {
        FCEConnector cn = _FCEConnectors[id];
        // Walk backwards so RemoveAt(j) does not shift the indexes still to be visited; segments
        // whose start is on the deleted row are dropped from the connector itself.
        for (int j = cn.Count - 1;j >= 0;j--)
        {
          // Get rid of this segment, it is not needed
          if (cn[j].Start.Address.Row == deleteRow)
            cn.RemoveAt(j);
          else
          {
            // Otherwise, move up, the start and end for all at or below deleteRow
            if (cn[j].Start.Address.Row > deleteRow)
              cn[j].Start.Address.Row = cn[j].Start.Address.Row - 1;
            // An upward segment ending on the deleted row would otherwise point at a row that now
            // holds the row below it, so its end moves up to the row above instead.
            if (cn[j].End.Address.Row > deleteRow)
              cn[j].End.Address.Row = cn[j].End.Address.Row - 1;
            else if (cn[j].End.Address.Row == deleteRow && cn[j].Direction == Directions.Up)
              cn[j].End.Address.Row = cn[j].End.Address.Row - 1;
          }
        }
      }

      // Finally - we can delete the row!
      // Shift up all rows on and under this one.
      int row2;
      // Each row takes the cell object from the row below, so the loop must run top-down from
      // deleteRow; running bottom-up would copy the same cell into every row. The last row has no
      // row below and is set to null.
      for (row2 = deleteRow;row2 < FlowChartContainer.NumberOfRows;row2++)
      {
        for (int col2 = 0;col2 < FlowChartContainer.NumberOfCols;col2++)
        {
          // Clean up the last row with the empty cell value.
          if (row2 == FlowChartContainer.NumberOfRows - 1)
            _Cells[row2,col2] = null;
          else
          {
            _Cells[row2,col2] = _Cells[row2 + 1,col2];
            if (_Cells[row2,col2] != null)
            {
              _Cells[row2,col2].Row = row2;
              if (!_Cells.IsEmpty(row2,col2))
              {
                // Adjust row address of any blocks
                if (_Cells.ContainsBlock(row2,col2) && _Cells[row2,col2].IsRootCell)
                {
                  BlockBase block = _Cells[row2,col2].Block;
                  block.Row = row2;
                }
                foreach (Segment sg in _Cells[row2,col2].Segments)
                {
                  // Only endpoints that sat on the row being pulled up are lowered by one;
                  // endpoints in other rows belong to connectors that were not lifted.
                  if (sg.Start.Address.Row == row2 + 1)
                    sg.Start.Address.Row = sg.Start.Address.Row - 1;
                  if (sg.End.Address.Row == row2 + 1)
                    sg.End.Address.Row = sg.End.Address.Row - 1;
                }
              }
            }
          }
        }
      }

      // Add back in all the wires, they've all been lifted!
      foreach (int id in cIDs)
      {
        // Every segment is re-added to its start cell, and also to its end cell when the two
        // differ, because all segments of these connectors were removed from every cell earlier.
        foreach (Segment seg in _FCEConnectors[id])
        {
          // Add back in the corners.
          Cell cell = _Cells.GetCell(seg.Start.Address);
          // GetCell returning null here means a shifted address fell outside the grid, which the
          // shift itself should never produce, so it is treated as an internal error.
          if (cell == null)
            throw new Exception("FrmFlowChartEditor.RowDelete:  Internal Error - Tried to expand flowchart beyond product limits.");
          cell.Segments.Add(seg);

          // Add corner to end of wire.
          if (seg.Start.Address != seg.End.Address)
          {
            cell = _Cells.GetCell(seg.End.Address);
            if (cell == null)
              throw new Exception("FrmFlowChartEditor.RowDelete:  Internal Error - Tried to expand flowchart beyond product limits.");
            cell.Segments.Add(seg);
          }
        }
      }

      // Sanitize the endpoints
      foreach (int id in cIDs)
      {
        // Start by removing all endpoints
        foreach (Segment sg in _FCEConnectors[id])
        {
          sg.Start.Origin = false;
          sg.Start.End = false;
          sg.End.Origin = false;
          sg.End.End = false;
        }
        // Then add in the missing 'ENDS'.
        _FCEConnectors[id][0].Start.Origin = true;
        _FCEConnectors[id][_FCEConnectors[id].Count - 1].End.End = true;
      }

      // Retrack end points happens here also!
      foreach (FCEConnector fc in wires.Values)
      {
        // These connectors were deleted along with the row and are rerouted from their original
        // first start and last end, so endpoints below the deleted row are moved up one to match
        // the shifted grid.
        if (fc[0].Start.Address.Row > deleteRow)
          fc[0].Start.Address.Row = fc[0].Start.Address.Row - 1;
        if (fc[fc.Count - 1].End.Address.Row > deleteRow)
          fc[fc.Count - 1].End.Address.Row = fc[fc.Count - 1].End.Address.Row - 1;
        IPL_AutoRoute(
          new FlowChartPoint(fc[0].Start.Address,fc[0].Start.Anchor),
          new FlowChartPoint(fc[fc.Count - 1].End.Address,Anchors.BlockTop),
          false,false,true,false);
      }

      // Notes may need work too, they are attached by address
      foreach (Note nt in _Flowchart.Notes.Values)
      {
        // Notes on the deleted row were selected and deleted earlier, so only notes below it need
        // to move up.
        if (nt.Address.Row > deleteRow)
        {
          nt.Address.Row = nt.Address.Row - 1;
          nt.ChangesMade = true;
          Layout_Note(nt);
        }
      }

      // Corners and hop-overs depend on the final wire layout, so they are rebuilt only after
      // every wire is back in place.
      ResetCornersAndHopOvers();
      ValidateFlowchartEditorState(_Errors);
      Tracer.UnIndentEditEventsTrace();
      // The history is erased again because the rerouting and note moves above may have recorded
      // steps that refer to the old row layout.
      _Recorder.EraseAll();  // Erase history when row gone!
      Invalidate(RedrawModes.All);
    }

    #region Selection


    private void RowSelectorPnl_MouseDown(object sender,MouseEventArgs e)
    {
      if (!_IHost.IsActiveEditor(this))
        Activate();
    }


    private void RowSelectorPnl_MouseClick(object sender,MouseEventArgs e)
    {
      // No row or column select in debug mode
      if (_GridMode == GridModes.Debug || _InProcessLine.Count > 0)
        return;

      // Find out which row is under the mouse click.
      float y = 0f;
      float RowHgt = DrawingMetrics.CellSize.Height * FlowChartContainer.Zoom.sy;

      // Need to check each row until we find it.
      for (int i = FlowChartContainer.TopRow;i < FlowChartContainer.BottomRow + 1;i++)
      {
        // Get the world y coord for this row
        y = (int)((i - FlowChartContainer.VerticalScrollBar.RowValue) * RowHgt);
        RectangleF r = new RectangleF(0,y,RowSelectorPnl.Width,RowHgt);

        // Rectangle.Ceiling rounds fractional zoomed sizes up, so clicks on the last partial pixel
        // of a row still hit it.
        if (Rectangle.Ceiling(r).Contains(e.Location))
        {
          _Mouse.Row = i;
          break;
        }
      }

      // The mouse click was scolled back to world coords, so we can find the cell ref.
      Tracer.PaintTrace.TraceEvent(TraceEventType.Verbose,50,
        string.Format("Mouse Click on Row Selector Panel @ Row {0}",
        _Mouse.Row));

      // See if we need to purge the old selections first.
      if (!_KeyDown[_Key.Control] && Selection_ItemsSelected)
        Selection_Clear();
      Selection_AddRow(_Mouse.Row);
      _Selection.AffectedCells.Redraw();
      if (e.Button == MouseButtons.Left)
        return; // nothing more to do!

      // Are we going to delete a row, insert a row
      // or change a label for a row, if multiple rows are selected, then it must be delete
      // Right Button - Pop up edit menu at cursor
      if (e.Button == MouseButtons.Right)
      {
        // Items order is Delete Row, Insert Row, Insert After Row and Delete All Selections
        _RowSelectorPopUpMenu.Items[0].Enabled = FlowChartContainer.NumberOfRows < App.Product.MaxNumberRows && _Mouse.Row > 0;
        _RowSelectorPopUpMenu.Items[1].Enabled = FlowChartContainer.NumberOfRows < App.Product.MaxNumberRows;
        _RowSelectorPopUpMenu.Items[2].Enabled = _Mouse.Row > 0 && _Mouse.Row <= ChartExtent.Row;
        _RowSelectorPopUpMenu.Items[3].Enabled = !_Selection.IsEmpty(_Cells);
        Point p = PointToScreen(new Point(e.X,e.Y));
        _RowSelectorPopUpMenu.Show(p.X + RowSelectorPnl.Width - 5,p.Y);
      }
    }

    private void ColSelectorPnl_MouseClick(object sender,MouseEventArgs e)
    {
      // No row or column select in debug mode
      if (_GridMode == GridModes.Debug)
        return;

      // Find out which column is under the mouse click.
      float x = 0f;
      float ColWidth = DrawingMetrics.CellSize.Width * FlowChartContainer.Zoom.sx;

      // Need to check each column until we find it.
      for (int i = 0;i < FlowChartContainer.RightCol + 1;i++)
      {
        // Get the world x coord for this column
        x = (int)((i - FlowChartContainer.HorizontalScrollBar.ColumnValue) * ColWidth) + 21;
        // x includes the 21 pixel corner offset used when painting, so the hit test matches
        // the drawn columns.
        RectangleF r = new RectangleF(x,0,ColWidth,ColSelectorPnl.Height);

        if (Rectangle.Ceiling(r).Contains(e.Location))
        {
          _Mouse.Col = i;
          break;
        }
      }

      // The mouse click was scolled back to world coords, so we can find the cell ref.
      Tracer.PaintTrace.TraceEvent(TraceEventType.Verbose,50,string.Format("Mouse Click, Column Selector Panel X={0}, Column Selected={1}",e.X,_Mouse.Col));

      // Only allow left button to click & drag
      if (e.Button == MouseButtons.Left)
      {
        // See if we need to purge the old selections first.
        if (!_KeyDown[_Key.Control] && Selection_ItemsSelected)
          Selection_Clear();
        // Clicking the corner selects every cell
        if (e.X < 22)
        {
          // Rows and columns are also recorded in the selection lists, so row or column operations
          // see the whole grid as selected.
          for (int r = 0;r < FlowChartContainer.NumberOfRows;r++)
          {
            for (int c = 0;c < FlowChartContainer.NumberOfCols;c++)
            {
              Selection_AddCell(new BlockAddress(r,c));
              if (!_Selection.Rows.Contains(r))
                _Selection.Rows.Add(r);
              if (!_Selection.Columns.Contains(c))
                _Selection.Columns.Add(c);
            }
          }
          Invalidate(RedrawModes.ViewPort);
          return;
        }
        if (!_Selection.Columns.Contains(_Mouse.Col))
          Selection_AddColumn(_Mouse.Col);
        _Selection.AffectedCells.Redraw();
      }
    }

    #endregion

    #region Scroll Events

    private void HorizontalScrollEvent(Object sender,System.EventArgs e)
    {
      Tracer.PaintTrace.TraceEvent(TraceEventType.Verbose,40,string.Format("Horizontal Scroll to {0}",FlowChartContainer.HorizontalScrollBar.ColumnValue));
      if (_RowColSelectorVisible)
        ColSelectorPnl.Invalidate();
      Invalidate(RedrawModes.ViewPort);
    }

    private void VerticalScrollEvent(Object sender,System.EventArgs e)
    {
      Tracer.PaintTrace.TraceEvent(TraceEventType.Verbose,40,string.Format("Vertical Scroll to {0}",FlowChartContainer.VerticalScrollBar.RowValue));
      if (_RowColSelectorVisible)
        RowSelectorPnl.Invalidate();
      Invalidate(RedrawModes.ViewPort);
    }

    #endregion
  }
}
