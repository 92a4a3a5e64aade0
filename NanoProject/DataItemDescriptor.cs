using System;

namespace NanoProject
{
   /// <summary>
   /// Value type, so assigning it copies all five fields. ID stays the same between sessions, while
   /// LogicalID is the controller key.
   /// </summary>
   public struct DataItemDescriptor
   {
      /// <summary>
      /// Type (Category) of Data Item (from DataTypes.cs)
      /// </summary>
      public DITypes Type;
      /// <summary>
      /// Unique ID of the data item.  This is not the index, but is presistent between sessions
      /// </summary>
      public long ID;
      /// <summary>
      /// Nano "Key" for this item
      /// </summary>
      public string LogicalID;
      /// <summary>
      /// User defined name for this item
      /// </summary>
      public string TagName;
      /// <summary>
      /// Sub-Type of the data item (user decides hi speed counter, pulse output, just counter)
      /// </summary>
      public DISubTypes SubType;

      /// <summary>
      /// Fields are stored exactly as given; no argument is checked.
      /// </summary>
      public DataItemDescriptor(DITypes type, long id, string logicalid, string tagname, DISubTypes subtype)
      {
         Type = type;
         ID = id;
         LogicalID = logicalid;
         TagName = tagname;
         SubType = subtype;
      }
   }
}
