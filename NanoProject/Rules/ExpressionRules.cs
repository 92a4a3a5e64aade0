using System;
using System.IO;
using NanoProject.Resources;
using System.Data;
using System.Collections.Generic;

namespace NanoProject.Rules
{
   /// <summary>
   /// Base class that is used to build rules.
   /// </summary>
   public abstract class ExpressionRules : IDisposable
   {
      #region Members

      /// <summary>
      /// Filled by LoadTables; before it runs these stay null and every lookup throws.
      /// </summary>
      protected DataTable _operands;
      protected DataTable _pairExceptions;

      #endregion

      /// <summary>
      /// Constructor.  This should only ever be called by a derived class.
      /// </summary>
      protected ExpressionRules()
      {
      }

      /// <summary>
      /// This method reads in our Operand descriptions and Exceptions descriptions.
      /// </summary>
      protected virtual void LoadTables()
      {
         _operands = new DataTable("Operands");

         // The schema must be read before the data so each column gets its declared type, and the
         // filters compare against the right types.
         using (StringReader schemaReader = new StringReader(Resources.Resources.OperandsSchema))
         {
            _operands.ReadXmlSchema(schemaReader);
         }

         using (StringReader contentsReader = new StringReader(Resources.Resources.Operands))
         {
            _operands.ReadXml(contentsReader);
         }

         _pairExceptions = new DataTable("PairExceptions");

         using (StringReader schemaReader = new StringReader(Resources.Resources.PairExceptionsSchema))
         {
            _pairExceptions.ReadXmlSchema(schemaReader);
         }

         using (StringReader contentsReader = new StringReader(Resources.Resources.PairExceptions))
         {
            _pairExceptions.ReadXml(contentsReader);
         }
      }

      /// <summary>
      /// The math type for a type and subtype used as a source (RValue). Returns null when no row
      /// matches, and the first match when several do.
      /// </summary>
      protected string GetOperandMathType(DITypes diType, DISubTypes diSubType)
      {
         string tableFilter = String.Format("DIType='{0}' AND DISubType='{1}' AND RValue=TRUE", diType.ToString(), diSubType.ToString());

         DataRow[] rows = _operands.Select(tableFilter);

         if (rows.Length > 0)
         {
            return rows[0]["DIMathType"].ToString();
         }
         else
         {
            return null;
         }
      }

      /// <summary>
      /// Same lookup for a destination (LValue).
      /// </summary>
      protected string GetResultMathType(DITypes diType, DISubTypes diSubType)
      {
         string tableFilter = String.Format("DIType='{0}' AND DISubType='{1}' AND LValue=TRUE", diType.ToString(), diSubType.ToString());

         DataRow[] rows = _operands.Select(tableFilter);

         if (rows.Length > 0)
         {
            return rows[0]["DIMathType"].ToString();
         }
         else
         {
            return null;
         }
      }

      /// <summary>
      /// Returns the type name itself when a pair exception row exists, otherwise null; callers
      /// only test for null.
      /// </summary>
      protected string GetPairException(DITypes diType)
      {
         string tableFilter = String.Format("DIType='{0}'", diType.ToString());

         DataRow[] rows = _pairExceptions.Select(tableFilter);

         if (rows.Length > 0)
         {
            return rows[0]["DIType"].ToString();
         }
         else
         {
            return null;
         }
      }

      /// <summary>
      /// Builds combo-box rows of distinct types in ID order. Index counts only the rows added, so
      /// it has no gaps.
      /// </summary>
      protected DataTable ConstructDITypeDataTable(string filter, IProject project)
      {
         // Create a view based on the supplied filter
         DataRow[] dataRows = _operands.Select(filter, "ID ASC");

         // Create the new datatable
         DataTable di_Items = new DataTable();

         // It only has three columns.
         di_Items.Columns.Add("Index", typeof(Int32));
         di_Items.Columns.Add("FormattedValue", typeof(DITypes));
         di_Items.Columns.Add("Display", typeof(string));

         HashSet<string> doneYet = new HashSet<string>();
         int Count = 0;
         string diTypeStr;
         DITypes diType;

         // Add the distinct items to the new DataTable
         foreach (DataRow dataRow in dataRows)
         {
            // Convert the DIType out of the dictionary into a DataType
            diTypeStr = dataRow["DIType"].ToString();

            // Only add this type if we haven't seen it before
            if (!doneYet.Contains(diTypeStr))
            {
               // Throws if the table holds a type name the enum lacks.
               diType = (DITypes)Enum.Parse(typeof(DITypes), diTypeStr);

               // Analog inputs, analog outputs and high speed counter values are
               // only shown in the combo box when the project contains at least
               // one such data item.
               if ((diType != DITypes.DIAIN
                    || project.GetDataItemView(DITypes.DIAIN).Count > 0)
                   && (diType != DITypes.DIAOUT
                       || project.GetDataItemView(DITypes.DIAOUT).Count > 0)
                   && ((diType != DITypes.DIHSCPRESET
                        && diType != DITypes.DIHSCACCUMULATOR)
                       || project.GetDataItemView(DITypes.DIHSC).Count > 0))
               {
                  // Add it and update the doneYet structure
                  di_Items.Rows.Add(new object[] { Count++, diType, DataItem.DITypeLocalized[diType] });
                  // A type hidden for lack of project items is not marked as done, so later rows
                  // check it again with the same result.
                  doneYet.Add(diTypeStr);
               }
            }
         }

         return di_Items;
      }

      protected DataTable ConstructDISubTypeDataTable(string filter)
      {
         // Create a view based on the supplied filter
         DataRow[] dataRows = _operands.Select(filter, "ID ASC");

         // Create the new datatable
         DataTable di_Items = new DataTable();

         // It only has three columns.
         di_Items.Columns.Add("Index", typeof(Int32));
         di_Items.Columns.Add("FormattedValue", typeof(DISubTypes));
         di_Items.Columns.Add("Display", typeof(string));

         HashSet<string> doneYet = new HashSet<string>();
         int Count = 0;
         string diSubTypeStr;
         DISubTypes diSubType;

         // Add the distinct items to the new DataTable
         foreach (DataRow dataRow in dataRows)
         {
            // Convert the DIType out of the dictionary into a DataType
            diSubTypeStr = dataRow["DISubType"].ToString();

            // Only add this type if we haven't seen it before
            if (!doneYet.Contains(diSubTypeStr))
            {
               // The Display text comes from DISubTypeLocalized; a subtype not in that dictionary
               // throws.
               diSubType = (DISubTypes)Enum.Parse(typeof(DISubTypes), diSubTypeStr);

               // Add it and update the doneYet structure
               di_Items.Rows.Add(new object[] { Count++, diSubType, DataItem.DISubTypeLocalized[diSubType] });
               doneYet.Add(diSubTypeStr);
            }
         }

         return di_Items;
      }

      protected List<DISubTypes> ConvertSubTypeDataTableToList(DataTable subTypes)
      {
         List<DISubTypes> diSubTypeList = new List<DISubTypes>();

         foreach (DataRow row in subTypes.Rows)
         {
            // Relies on the column type that ConstructDISubTypeDataTable sets.
            diSubTypeList.Add((DISubTypes)row["FormattedValue"]);
         }

         return diSubTypeList;
      }

      #region IDisposable Members

      /// <summary>
      /// Safe to call more than once, because the fields are set to null after disposing.
      /// </summary>
      public virtual void Dispose()
      {
         if (_operands != null)
         {
            _operands.Dispose();
            _operands = null;
         }

         if (_pairExceptions != null)
         {
            _pairExceptions.Dispose();
            _pairExceptions = null;
         }
      }

      #endregion
   }
}
