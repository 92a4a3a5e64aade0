using System;
using System.Data;
using NanoProject.Blocks;

namespace NanoProject
{
   /// <summary>
   /// This is the table that hold all of the data item cross reference.  One item 
   /// for each data item in use.
   /// </summary>
   public class XRefTable : DataTable, IDisposable
   {
      #region Subtypes

      /// <summary>
      /// Column positions, in the order the constructor adds them; AddBlockXRefItem and the sorts
      /// index by these numbers.
      /// </summary>
      public enum Cols 
      { 
         DI_ID, 
         BlkID, 
         FC_ID, 
         MsgID, 
         Desc, 
         BlkType, 
         DI_Type, 
         DI_Index 
      };      
      #endregion

      #region Constructor
      public XRefTable()
      {
         this.Columns.Add("DataItem_ID", typeof(Int64));
         this.Columns.Add("Block_ID", typeof(Int64));
         this.Columns.Add("Flowchart_ID", typeof(Int64));
         this.Columns.Add("Message_ID", typeof(Int64));
         this.Columns.Add("Description", typeof(String));
         this.Columns.Add("Block_Type", typeof(Int64));
         this.Columns.Add("DI_Type", typeof(Int32));
         this.Columns.Add("DI_Index", typeof(Int32));
      }
     #endregion

      public void RemoveAll()
      {
         this.Clear();
         // AcceptChanges drops the cleared rows so no pending deletes remain.
         this.AcceptChanges();
      }

      public void AddBlockXRefItem(DataItem dataItem, BlockBase block, long flowchartID, string description)
      {
         DataRow row = this.NewRow();
         row[0] = dataItem.ID;
         row[1] = block.DAL_ID;
         row[2] = flowchartID;
         // Block rows use a message ID of 0. Message rows set flowchart ID and block type to 0 and
         // put the location in the Block_ID column.
         row[3] = 0L;
         row[4] = description;
         row[5] = (int)block.Type;
         row[6] = (int)dataItem.Type;
         row[7] = dataItem.LogicalIndex;
         this.Rows.Add(row);
      }

      public void RemoveBlockXRefItems(FlowChart chart, BlockBase block)
      {
         DataRow[] toDelete = Select(String.Format("Flowchart_ID={0} AND Block_ID={1}", chart.DAL_ID, block.DAL_ID));

         foreach (DataRow row in toDelete)
         {
            // Delete only marks each row as deleted, so the rows stay in Rows until AcceptChanges.
            row.Delete();
         }
      }

      public void RemoveBlockXRefItems(BlockBase block)
      {
         DataRow[] toDelete = Select(String.Format("Flowchart_ID={0} AND Block_ID={1}", block.FlowChart.DAL_ID, block.DAL_ID));

         foreach (DataRow row in toDelete)
         {
            row.Delete();
         }
      }

      public void AddMessageXRefItem(DataItem dataItem, long messageID, int location, string description)
      {
         DataRow row = this.NewRow();
         row[0] = dataItem.ID;
         row[1] = location;
         row[2] = 0L;
         row[3] = messageID;
         row[4] = description;
         row[5] = 0L;
         row[6] = (int)dataItem.Type;
         row[7] = dataItem.LogicalIndex;
         this.Rows.Add(row);
      }

      public DataRow[] GetReferences(DataItem di)
      {
         return Select("DataItem_ID=" + di.ID);
      }

      /// <summary>
      /// This method works like a call stack, returning the most recent
      /// index to be looked for addition.  
      /// </summary>
      /// <param name="diType">The datatype, something like DIAIN. DISubTypes are not supported</param>
      /// <returns>The highest index of the supplied datatype</returns>
      public ushort GetHighestReferencedIndex(DITypes diType)
      {
         string filter = string.Format("DI_Type = {0}", (int)diType);
         // Sorts on the column named by the enum, so the enum name has to match the column name.
         string sort = string.Format("{0}", Cols.DI_Index);

         DataRow[] results = this.Select(filter, sort);

         if (results.Length == 0)
         {
            // MaxValue means no references were found, so callers must not treat it as an index.
            return ushort.MaxValue;
         }
         else
         {
            // If there is a reference, return the last one in the list.
            return Convert.ToUInt16(results[results.Length - 1][(int)Cols.DI_Index]);
         }
      }
   }
}
