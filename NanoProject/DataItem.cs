using System;
using System.Data;
using System.Windows;
using System.Xml.Xsl;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using Utilities;
using NanoProject.Resources;

namespace NanoProject
{
    /// <summary>
    /// data item manager class
    /// </summary>
    public class DataItem
    {
        #region private variables
        DataRow _DIRow;        
        #endregion

        #region data row field definition
        enum Columns
        {
            ID = 0,
            DataType_ID,
            Logical_ID,
            Tag_Name,
            Description,
            Initial_Value,
            Initial_Bool_Value,
            Retentive,
            SubType_ID,
            Attributes,
        }
        #endregion

        #region class construction
        /// <summary>
        /// Create a new DataItem from the existing row in the DataItem table
        /// </summary>
        /// <param name="row">a data table row from a data item table</param>
        /// <remarks>This is only used in current project (ReadOnly) to create a work copy of a data item. 
        /// Also used internally to creat a DI from a row in the DataItem table</remarks>
        internal DataItem(DataRow row)
        {
            _DIRow = row;
        }
        /// <summary>
        /// Create a new DataItem from the existing row in the DataItem table
        /// </summary>
        /// <param name="row">a data table row from a data item table</param>
        public DataItem(DataRowView row)
        {
            _DIRow = row.Row;
        }
        /// <summary>
        /// create a DataItem from an existing entry in the project DataItem table.
        /// </summary>
        /// <param name="project">the project containing the DataItem table to be searched</param>
        /// <param name="logicalID">string representing the desired DataItem logical ID</param>
        /// <remarks>If the logical ID is not found the DataItem will have null parameter values.</remarks>
        public DataItem(IProject project, string logicalID)
        {
            // Doubling each single quote keeps a quote inside the ID from ending the Select filter
            // literal early.
            DataRow[] rows = project.ProjectDS.DataItem.Select(String.Format("Logical_ID='{0}'", (logicalID ?? String.Empty).Replace("'", "''")));
            // Zero matches or more than one both leave _DIRow null, so every later property access
            // on this instance throws instead of returning a value.
            if (rows.Length != 1)
                _DIRow = null;
            else
                _DIRow = rows[0];
        }
        #endregion
        #region public properties
        /// <summary>
        /// access the data item ID
        /// </summary>
        /// <remarks>This corresponds to the row number in the data item table</remarks>
        public Int64 ID { get { return Convert.ToInt64(_DIRow[(int)Columns.ID] ); } }
        /// <summary>
        /// access the type of the data item
        /// </summary>
        public DITypes Type { get { return (DITypes)Convert.ToInt64(_DIRow[(int)Columns.DataType_ID]); } }
        /// <summary>
        /// access for the data item logical ID
        /// </summary>
        /// /// <remarks>The logical ID is a the computer readable identifier of a data item. It will change if the 
        /// user deletes a lower numbered DI of the same type.</remarks>
        public string Logical_ID { get { return Convert.ToString(_DIRow[(int)Columns.Logical_ID]); } }
        /// <summary>
        /// access for the data item tag name
        /// </summary>
        public string TagName { get { return Convert.ToString(_DIRow[(int)Columns.Tag_Name]); } set { _DIRow[(int)Columns.Tag_Name] = value; } }
        /// <summary>
        /// access for the data item name
        /// </summary>
        public string Description { get { return Convert.ToString(_DIRow[(int)Columns.Description]); }  set { _DIRow[(int)Columns.Description] = value; } }

        /// <summary>
        /// access for the data item initial value
        /// </summary>
        public string InitialValue{ get { return Convert.ToString(_DIRow[(int)Columns.Initial_Value]); } set { _DIRow[(int)Columns.Initial_Value] = value; } }
        /// <summary>
        /// access for the data item initial bool value
        /// </summary>
        public bool InitialBoolValue { get { return Convert.ToBoolean(_DIRow[(int)Columns.Initial_Bool_Value]); } set { _DIRow[(int)Columns.Initial_Bool_Value] = value; } }
        /// <summary>
        /// access for ladder logic data item retentive attribute
        /// </summary>
        public bool Retentive { get { return Convert.ToBoolean(_DIRow[(int)Columns.Retentive]); } }
        /// <summary>
        /// access for the data item subtype
        /// </summary>
        public DISubTypes SubType 
        { 
            // Convert.ToInt64 accepts any numeric cell, unlike the direct Int64 unboxing used by
            // the setter and GetSubType.
            get { return (DISubTypes)Convert.ToInt64(_DIRow[(int)Columns.SubType_ID]); }
            set
            {
                // Only a row whose stored subtype is 0 may be changed here; any other stored value
                // makes the setter throw. The cell is unboxed as Int64, so the column must hold a
                // long, not an int.
                if ((int)(Int64)_DIRow[(int)Columns.SubType_ID] != 0)
                    throw new Exception("DataItem.DISubTypes: The SubType of DIs other than 'unconfigured' cannot be changed.");
                // Stored as Int64 to match the unboxing in the getter and in GetSubType; a boxed
                // int here would make those casts throw.
                _DIRow[(int)Columns.SubType_ID] = (Int64)value;
            }
        }
        /// <summary>
        /// access for ladder logic data item attributes
        /// </summary>
        public UInt32 Attributes { get { return (UInt32)_DIRow[(int)Columns.Attributes]; } }
        /// <summary>
        /// get or set the index portion of the logical ID of the data item.
        /// </summary>
        public int LogicalIndex
        {
            // The index is everything after the first dash, parsed with invariant digits. For
            // "X-007" this gives 7. With no dash, IndexOf returns -1, so the whole ID is parsed
            // and the call throws on a letter prefix.
            get { return Int32.Parse(Logical_ID.Substring(Logical_ID.IndexOf('-') + 1),NumberFormatInfo.InvariantInfo); }
            // Rebuilds the whole logical ID from the current type and the localized prefix, so
            // setting the index also rewrites the prefix in the current culture.
            set { _DIRow[(int)Columns.Logical_ID] = MakeLogicalID(Type,value); }
        }
        #endregion

        #region public static variables
        /// <summary>
        /// This list sets the order TryParse uses when matching prefixes. It holds only types that
        /// MakeLogicalID can format and that have a localized prefix.
        /// </summary>
        public static readonly List<DITypes> DITypeList = new List<DITypes> 
        {
            DITypes.DIINPUT,
            DITypes.DIOUTPUT,
            DITypes.DIAIN,
            DITypes.DIAOUT,
            DITypes.DIHSC,
            DITypes.DIFLAG,
            DITypes.DIREGISTER,
            DITypes.DITMRCNTR,
            DITypes.DIFKEY,
            DITypes.DIMESSAGE
        };
        /// <summary>
        /// DITypeLocalized returns the string for a Data Item type in the user's local language
        /// </summary>
        public static readonly SortedList<DITypes, string> 
            DITypeLocalized = new SortedList<DITypes, string>()
            {
                {DITypes.DIINPUT,DataItem_Resources.DIName_Input},
                {DITypes.DIFLAG,DataItem_Resources.DIName_Flag},
                {DITypes.DIOUTPUT,DataItem_Resources.DIName_Output},
                {DITypes.DINUMBER,DataItem_Resources.DIName_Number},
                {DITypes.DIFKEY,DataItem_Resources.DIName_FKEY_Nano},
                {DITypes.DITIMERPRESET,DataItem_Resources.DIName_TimerPreset_Nano},
                {DITypes.DIFIXEDINTEGER,DataItem_Resources.DIName_ConstantInteger},
                {DITypes.DICURRENTDATE,DataItem_Resources.DIName_CurrentDate},
                {DITypes.DICURRENTTIME,DataItem_Resources.DIName_CurrentTime},
                {DITypes.DIKEYBUF,DataItem_Resources.DIName_KeyboardBuffer_Nano},
                {DITypes.DITIMERDONE,DataItem_Resources.DIName_TimerDone_Nano},
                {DITypes.DITIMERENABLE,DataItem_Resources.DIName_TimerEnabled_Nano},
                {DITypes.DIAIN,DataItem_Resources.DIName_AnalogInput},
                {DITypes.DIAOUT,DataItem_Resources.DIName_AnalogOutput},
                {DITypes.DIHSC,DataItem_Resources.DIName_HSC},
                {DITypes.DICURRENTDOW,DataItem_Resources.DIName_CurrentDOW},
                {DITypes.DICURRENTDOM,DataItem_Resources.DIName_CurrentDOM},
                {DITypes.DICURRENTDOY,DataItem_Resources.DIName_CurrentDOY},
                {DITypes.DIREGISTER,DataItem_Resources.DIName_Register},
                {DITypes.DITMRCNTR,DataItem_Resources.DIName_TimerCounter},
                {DITypes.DICONSTANT,DataItem_Resources.DIName_Constant},
                {DITypes.DIMESSAGE,DataItem_Resources.DIName_Message},
                {DITypes.DIMSGIN,DataItem_Resources.DIName_MessageInput},
                {DITypes.DITCENABLE,DataItem_Resources.DIName_TimerEnable_Nano},
                {DITypes.DITCDONE, DataItem_Resources.DIName_TimerDone_Nano},
                {DITypes.DITCPRESET,DataItem_Resources.DIName_TimerPreset_Nano},
                {DITypes.DITCACCUMULATOR,DataItem_Resources.DIName_TimerAccum_Nano},
                {DITypes.DIHSCENABLE,DataItem_Resources.DIName_HSCEnable},
                {DITypes.DIHSCDONE,DataItem_Resources.DIName_HSCDone},
                {DITypes.DIHSCPRESET,DataItem_Resources.DIName_HSCPreset},
                {DITypes.DIHSCACCUMULATOR,DataItem_Resources.DIName_HSCAccum}                
            };
        /// <summary>
        /// DITypeInvariant returns the string for a Data Item type in invariant culture
        /// </summary>
        public static readonly SortedList<DITypes, string>
            DITypeInvariant = new SortedList<DITypes, string>()
            {
                {DITypes.DIINPUT,DataItem_Resources_Invariant.DIName_Input},
                {DITypes.DIFLAG,DataItem_Resources_Invariant.DIName_Flag},
                {DITypes.DIOUTPUT,DataItem_Resources_Invariant.DIName_Output},
                {DITypes.DINUMBER,DataItem_Resources_Invariant.DIName_Number},
                {DITypes.DIFKEY,DataItem_Resources_Invariant.DIName_FKEY_Nano},
                {DITypes.DITIMERPRESET,DataItem_Resources_Invariant.DIName_TimerPreset_Nano},
                {DITypes.DIFIXEDINTEGER,DataItem_Resources_Invariant.DIName_ConstantInteger},
                {DITypes.DICURRENTDATE,DataItem_Resources_Invariant.DIName_CurrentDate},
                {DITypes.DICURRENTTIME,DataItem_Resources_Invariant.DIName_CurrentTime},
                {DITypes.DIKEYBUF,DataItem_Resources_Invariant.DIName_KeyboardBuffer_Nano},
                {DITypes.DITIMERDONE,DataItem_Resources_Invariant.DIName_TimerDone_Nano},
                {DITypes.DITIMERENABLE,DataItem_Resources_Invariant.DIName_TimerEnabled_Nano},
                {DITypes.DIAIN,DataItem_Resources_Invariant.DIName_AnalogInput},
                {DITypes.DIAOUT,DataItem_Resources_Invariant.DIName_AnalogOutput},
                {DITypes.DIHSC,DataItem_Resources_Invariant.DIName_HSC},
                {DITypes.DICURRENTDOW,DataItem_Resources_Invariant.DIName_CurrentDOW},
                {DITypes.DICURRENTDOM,DataItem_Resources_Invariant.DIName_CurrentDOM},
                {DITypes.DICURRENTDOY,DataItem_Resources_Invariant.DIName_CurrentDOY},
                {DITypes.DIREGISTER,DataItem_Resources_Invariant.DIName_Register},
                {DITypes.DITMRCNTR,DataItem_Resources_Invariant.DIName_TimerCounter},
                {DITypes.DICONSTANT,DataItem_Resources_Invariant.DIName_Constant},
                {DITypes.DIMESSAGE,DataItem_Resources_Invariant.DIName_Message},
                {DITypes.DIMSGIN,DataItem_Resources_Invariant.DIName_MessageInput}
            };
        /// <summary>
        /// DISubTypeLocalized returns a string representing the DI subtype in the user's local language
        /// </summary> 
        public static readonly SortedList <DISubTypes,string>
            DISubTypeLocalized = new SortedList<DISubTypes, string>()
            {
                {DISubTypes.None, DataItem_Resources.DISubTypeName_None},
                {DISubTypes.Unconfigured,DataItem_Resources.DISubTypeName_Unconfigured},
                {DISubTypes.Integer,DataItem_Resources.DISubTypeName_Integer},
                {DISubTypes.Date,DataItem_Resources.DISubTypeName_Date},
                {DISubTypes.Time,DataItem_Resources.DISubTypeName_Time},
                {DISubTypes.DayOfWeek,DataItem_Resources.DISubTypeName_DayOfWeek},
                {DISubTypes.HrsMinSec,DataItem_Resources.DISubTypeName_HrsMinSec},
                {DISubTypes.MSec,DataItem_Resources.DISubTypeName_MSec},
                {DISubTypes.Counter,DataItem_Resources.DISubTypeName_Counter},
                {DISubTypes.Deleted,DataItem_Resources.DISubTypeName_Deleted}
            };
        /// <summary>
        ///  DIPrefixInvariant return the logical ID prefix of a Data Item type in the invariant culture
        /// </summary>
        public static readonly SortedList<DITypes,String>
            DIPrefixInvariant = new SortedList <DITypes,String> ()
            {
                {DITypes.DIINPUT,DataItem_Resources_Invariant.DIPrefix_Input},
                {DITypes.DIFLAG,DataItem_Resources_Invariant.DIPrefix_Flag},
                {DITypes.DIOUTPUT,DataItem_Resources_Invariant.DIPrefix_Output},
                {DITypes.DIFKEY,DataItem_Resources_Invariant.DIPrefix_FKEY_Nano},
                {DITypes.DIAIN,DataItem_Resources_Invariant.DIPrefix_AnalogInput},
                {DITypes.DIAOUT,DataItem_Resources_Invariant.DIPrefix_AnalogOutput},
                {DITypes.DIHSC,DataItem_Resources_Invariant.DIPrefix_HSC},                
                {DITypes.DIREGISTER,DataItem_Resources_Invariant.DIPrefix_Register},
                {DITypes.DITMRCNTR,DataItem_Resources_Invariant.DIPrefix_TimerCounter},
                {DITypes.DIMESSAGE,DataItem_Resources_Invariant.DIPrefix_Messages},
                {DITypes.DICURRENTDATE,DataItem_Resources_Invariant.DIPrefix_CurrentDate},
                {DITypes.DICURRENTTIME,DataItem_Resources_Invariant.DIPrefix_CurrentTime},
                {DITypes.DICURRENTDOW,DataItem_Resources_Invariant.DIPrefix_CurrentDOW},
                {DITypes.DICURRENTDOM,DataItem_Resources_Invariant.DIPrefix_CurrentDOM},
                {DITypes.DICURRENTDOY,DataItem_Resources_Invariant.DIPrefix_CurrentDOY}
            };
        /// <summary>
        /// DIPrefixLocalized returns the logical ID prefix of a Data Item type in the user's local language
        /// </summary>
        public static readonly SortedList<DITypes,string>
            DIPrefixLocalized = new SortedList<DITypes,string> ()
            {
                {DITypes.DIINPUT,DataItem_Resources.DIPrefix_Input},
                {DITypes.DIFLAG,DataItem_Resources.DIPrefix_Flag},
                {DITypes.DIOUTPUT,DataItem_Resources.DIPrefix_Output},
                {DITypes.DIFKEY,DataItem_Resources.DIPrefix_FKEY_Nano},
                {DITypes.DIAIN,DataItem_Resources.DIPrefix_AnalogInput},
                {DITypes.DIAOUT,DataItem_Resources.DIPrefix_AnalogOutput},
                {DITypes.DIHSC,DataItem_Resources.DIPrefix_HSC},
                {DITypes.DIREGISTER,DataItem_Resources.DIPrefix_Register},
                {DITypes.DITMRCNTR,DataItem_Resources.DIPrefix_TimerCounter},
                {DITypes.DIMESSAGE,DataItem_Resources.DIPrefix_Messages},
                {DITypes.DICURRENTDATE,DataItem_Resources.DIPrefix_CurrentDate},
                {DITypes.DICURRENTTIME,DataItem_Resources.DIPrefix_CurrentTime},
                {DITypes.DICURRENTDOW,DataItem_Resources.DIPrefix_CurrentDOW},
                {DITypes.DICURRENTDOM,DataItem_Resources.DIPrefix_CurrentDOM},
                {DITypes.DICURRENTDOY,DataItem_Resources.DIPrefix_CurrentDOY},
                {DITypes.DITCENABLE,DataItem_Resources.DIPrefix_TC_Enable},
                {DITypes.DITCDONE,DataItem_Resources.DIPrefix_TC_Done},
                {DITypes.DITCPRESET,DataItem_Resources.DIPrefix_TC_Preset},
                {DITypes.DITCACCUMULATOR,DataItem_Resources.DIPrefix_TC_Accumulator},
                {DITypes.DIHSCENABLE,DataItem_Resources.DIPrefix_HSC_Enable},
                {DITypes.DIHSCDONE,DataItem_Resources.DIPrefix_HSC_Done},
                {DITypes.DIHSCPRESET,DataItem_Resources.DIPrefix_HSC_Preset},
                {DITypes.DIHSCACCUMULATOR,DataItem_Resources.DIPrefix_HSC_Accumulator}
            };

        /// <summary>
        /// These are offsets, not attribute bits; IsSystemFlag and the other attribute tests below
        /// work on masks of the Attributes value instead.
        /// </summary>
        public static int SysFlagOffset_Reserved1 = 1;
        public static int SysFlagOffset_Overflow = 5;
        public static int SysFlagOffset_DivideByZero = 6;
        #endregion
        #region public methods

        /// <summary>
        /// Packs this item's InitialValue text using its own type and subtype; see the static
        /// overload for the formats.
        /// </summary>
        public Int32 ConvertDataItemValueStringToInt32()
        {
            return ConvertDataItemValueStringToInt32(Type, SubType, InitialValue);
        }
        /// <summary>
        /// Throws for any type that MakeDefaultTagName does not list.
        /// </summary>
        public string GetDefaultTagName()
        {
            return MakeDefaultTagName(Type, LogicalIndex);
        }
        /// <summary>
        /// Change the subtype of the the data item.
        /// </summary>
        /// <param name="newSubType">subtype to be assigned</param>
        public void SetSubType(DISubTypes newSubType)
        {
            // Unlike the SubType setter, this writes any subtype, whatever subtype the row already
            // holds.
            _DIRow[(int)Columns.SubType_ID] = (Int64)newSubType;
        }
        /// <summary>
        /// override the ToString method to print a human-understandable string with the data item logical ID
        /// </summary>
        /// <returns>human readable data item name string</returns>
        public override string ToString()
        {
            return String.Format("{0}", Logical_ID);
        }
        #endregion

        #region public static methods
        /// <summary>
        /// create a logical ID from a data type, index combination
        /// </summary>
        /// <param name="type">data item type</param>
        /// <param name="index">data item index</param>
        /// <returns>a string representing the data item in the current culture</returns>
        public static string MakeLogicalID(DITypes type, int index)
        {
            // Throws KeyNotFoundException for a type with no entry in DIPrefixLocalized, before
            // the format switch is reached.
            return MakeLogicalID(type, index, DIPrefixLocalized[type]);
        }
        /// <summary>
        /// create a logical ID from a data type, index combination
        /// </summary>
        /// <param name="type">data item type</param>
        /// <param name="index">data item index</param>
        /// <returns>a string representing the data item using the invariant culture</returns>
        public static string MakeInvariantLogicalID(DITypes type, int index)
        {
            // Invariant IDs use fixed prefixes, so they read back the same in any UI language;
            // parse them with GetTypeFromInvariantLID.
            return MakeLogicalID(type, index, DIPrefixInvariant[type]);
        }
        /// <summary>
        /// Maps timer/counter and HSC member types to their parent type; every other type maps to
        /// itself.
        /// </summary>
        public static DITypes RootType(DITypes diType)
        {
            switch (diType)
            {
                case DITypes.DITCENABLE:
                case DITypes.DITCDONE:
                case DITypes.DITCPRESET:
                case DITypes.DITCACCUMULATOR:
                    return DITypes.DITMRCNTR;
                case DITypes.DIHSCENABLE:
                case DITypes.DIHSCDONE:
                case DITypes.DIHSCPRESET:
                case DITypes.DIHSCACCUMULATOR:
                    return DITypes.DIHSC;
                default:
                    return diType;
            }
        }
        /// <summary>
        /// create a logical ID from a data type, index combination with a specified prefix
        /// </summary>
        /// <param name="type">data item type</param>
        /// <param name="index">data item index</param>
        /// <param name="prefix">prefix of logical ID</param>
        /// <returns>a string representing the data item in the current culture</returns>
        public static string MakeLogicalID(DITypes type, int index, string prefix)
        {
            // The width is a minimum digit count, not a cap. For HSC, 3 gives "-3"; for input, 3
            // gives "-03"; for flag, 3 gives "-003", and 1234 gives "-1234". Keep these widths in
            // step with MakeDefaultTagName.
            switch (type)
            {
                case DITypes.DIHSC:
                    // Using the d01 format pads nothing, so HSC indices print as plain digits.
                    return String.Format("{0}-{1:d01}", prefix, index);
                case DITypes.DIINPUT:
                case DITypes.DIOUTPUT:
                case DITypes.DIFKEY:
                case DITypes.DIAIN:
                case DITypes.DIAOUT:
                case DITypes.DITMRCNTR:
                case DITypes.DIMESSAGE:
                    return  String.Format("{0}-{1:d02}", prefix, index);
                case DITypes.DIFLAG:
                case DITypes.DIREGISTER:
                    return String.Format("{0}-{1:d03}", prefix, index);
                default:
                    throw new Exception("DataItem.MakeLogicalID: Invalid Type");
            }
        }
        /// <summary>
        /// Builds "&lt;localized type name&gt; &lt;padded index&gt;" with the same widths as
        /// MakeLogicalID, but separated by a space rather than a dash.
        /// </summary>
        public static string MakeDefaultTagName(DITypes type, int index)
        {
            switch (type)
            {
                case DITypes.DIHSC:
                    return String.Format("{0} {1:d01}", DataItem.DITypeLocalized[type], index);
                case DITypes.DIINPUT:
                case DITypes.DIOUTPUT:
                case DITypes.DIFKEY:
                case DITypes.DIAIN:
                case DITypes.DIAOUT:
                case DITypes.DITMRCNTR:
                case DITypes.DIMESSAGE:
                    return String.Format("{0} {1:d02}", DataItem.DITypeLocalized[type], index);
                case DITypes.DIFLAG:
                case DITypes.DIREGISTER:
                    return String.Format("{0} {1:d03}", DataItem.DITypeLocalized[type], index);
                default:
                    // The message names MakeLogicalID even though the throw comes from this
                    // method.
                    throw new Exception("DataItem.MakeLogicalID: Invalid Type");
            }
        }
        /// <summary>
        /// determine the DataItem type DI from the logical ID
        /// </summary>
        /// <param name="logicalID">logical ID</param>
        public static DITypes GetType(string logicalID)
        {
            // Throws when there is no dash, because Substring gets a length of -1.
            string prefix = logicalID.Substring(0,logicalID.IndexOf('-'));
            // IndexOfValue searches the values linearly and returns the first match, so two types
            // that share a localized prefix resolve to the one with the lower enum key.
            int key = DIPrefixLocalized.IndexOfValue(prefix);
            if (key == -1)
                throw new Exception("DataItem.GetType: Invalid Type in logical ID");
            return DIPrefixLocalized.Keys[key];
        }
        /// <summary>
        /// Same as GetType but matches the fixed invariant prefixes, for IDs made by
        /// MakeInvariantLogicalID.
        /// </summary>
        public static DITypes GetTypeFromInvariantLID(string logicalID)
        {
            string prefix = logicalID.Substring(0, logicalID.IndexOf('-'));
            int key = DIPrefixInvariant.IndexOfValue(prefix);
            if (key == -1)
                throw new Exception("DataItem.GetTypeFromInvariant: Invalid Type in logical ID");
            return DIPrefixInvariant.Keys[key];
        }

        public static int GetLogicalIndex(string logicalID)
        {
            return Int32.Parse(logicalID.Substring(logicalID.IndexOf('-') + 1), NumberFormatInfo.InvariantInfo);
        }
        /// <summary>
        /// Requires the Logical_ID cell to be a string; a DBNull there makes the cast throw.
        /// </summary>
        public static int GetLogicalIndex(DataRow diRow)
        {
            string id = (string)diRow[(int)Columns.Logical_ID];
            return Int32.Parse(id.Substring(id.IndexOf('-') + 1),NumberFormatInfo.InvariantInfo);
        }
        public static int GetLogicalIndex(DataRowView diRow)
        {
            string id = (string)diRow[(int)Columns.Logical_ID];
            return Int32.Parse(id.Substring(id.IndexOf('-') + 1), NumberFormatInfo.InvariantInfo);
        }

        /// <summary>
        /// The double cast requires the cell to hold a boxed Int64; any other numeric type makes
        /// the unboxing throw.
        /// </summary>
        public static DISubTypes GetSubType(DataRow diRow)
        {
            return (DISubTypes)(int)(Int64)diRow[(int)Columns.SubType_ID];
        }

        public static DISubTypes GetSubType(DataRowView diRow)
        {
            return (DISubTypes)(int)(Int64)diRow[(int)Columns.SubType_ID];
        }

        /// <summary>
        /// Packs a date or time into bytes. Date: (year-2000)&lt;&lt;16 | month&lt;&lt;8 | day, so
        /// 2023-03-05 gives 0x170305. Time: hour&lt;&lt;16 | minute&lt;&lt;8 | second. Any type not
        /// listed returns 0.
        /// </summary>
        public static int ConvertDateTimeToInt32(DITypes type, DateTime value)
        {
            int valueInt = 0;

            switch (type)
            {
                case DITypes.DICURRENTDATE:
                    valueInt = ((value.Year - 2000) << 16) + (value.Month << 8) + value.Day;
                    break;
                case DITypes.DICURRENTTIME:
                    valueInt = (value.Hour << 16) + (value.Minute << 8) + value.Second;
                    break;
                case DITypes.DICURRENTDOW:
                    // Sunday is 0, following System.DayOfWeek.
                    valueInt = (int)value.DayOfWeek;
                    break;
                case DITypes.DICURRENTDOM:
                    valueInt = value.Day;
                    break;
                case DITypes.DICURRENTDOY:
                    valueInt = value.DayOfYear;
                    break;
            }
            return valueInt;
        }
        /// <summary>
        /// convert DI initial value from string to an int value
        /// </summary>
        /// <param name="type">DI type</param>
        /// <param name="subType">DI subtype</param>
        /// <param name="value">string value</param>
        /// <returns>int value</returns>
        /// <remarks>Strings are not computer-readable but it is hard to create graphic interfaces for
        /// accepting structured data like dates and times. So strings are used to accept user input
        /// and converted to a consistent int format.</remarks>
        public static Int32 ConvertDataItemValueStringToInt32(DITypes type, DISubTypes subType, string value)
        {
            Int32 int32Value = 0;
            Double dValue = 0;

            // An output with any subtype other than None is treated as a timer/counter preset, so
            // it falls into the subtype switch instead of the ON/OFF text.
            if ((type == DITypes.DIOUTPUT) && (subType != DISubTypes.None))
                type = DITypes.DITMRCNTR;

            switch (type)
            {
                case DITypes.DIAIN:
                case DITypes.DIAOUT:
                case DITypes.DIHSC:
                    // Empty text means 0. Non-numeric or out-of-range text makes Int32.Parse
                    // throw.
                    if (value.Length > 0)
                    {
                        return int32Value = Int32.Parse(value, NumberFormatInfo.InvariantInfo);
                    }
                    else
                        return 0;
                case DITypes.DIINPUT:
                case DITypes.DIFLAG:
                case DITypes.DIOUTPUT:
                    // ON and OFF are compared without regard to case against the localized texts.
                    // Empty text counts as OFF.
                    if ((value.Length == 0) || (String.Compare(value, Project_Resources.DataItem_BitText_OFF,true) == 0))
                        return 0;
                    else if (String.Compare(value, Project_Resources.DataItem_BitText_ON,true) == 0)
                        return 1;
                    else
                        throw new Exception("DataItem.ConvertDataItemValueStringToInt32: Invalid value for a bit type.");
                default:
                    switch (subType)
                    {
                        case DISubTypes.Unconfigured:
                            return 0;
                        case DISubTypes.Integer:
                        case DISubTypes.Counter:
                            if (value.Length > 0)
                            {
                                int32Value = Int32.Parse(value, NumberFormatInfo.InvariantInfo);
                            }
                            else
                                return 0;
                            return int32Value;
                        case DISubTypes.Date:
                            if (value.Length > 0)
                            {
                                // The date is parsed with the invariant culture, whatever the
                                // user's locale. Years before 2000 give a negative year field, and
                                // the packed value comes out negative.
                                DateTime dt = DateTime.Parse(value, DateTimeFormatInfo.InvariantInfo);
                                int32Value = ((dt.Year - 2000) << 16) + (dt.Month << 8) + dt.Day;
                            }
                            else
                                return 0;
                            return int32Value;
                        case DISubTypes.Time:
                            if (value.Length > 0)
                            {
                                DateTime dt = DateTime.Parse(value, NumberFormatInfo.InvariantInfo);
                                int32Value = (dt.Hour << 16) + (dt.Minute << 8) + dt.Second;
                            }
                            else
                                return 0;
                            return int32Value;
                        case DISubTypes.DayOfWeek:
                            // Day names are matched against the current culture, without regard to
                            // case, and give index 0-6. Failing that, the text is parsed as a
                            // plain number with no range check.
                            string[] dayNames = DateTimeFormatInfo.CurrentInfo.DayNames;
                            for (int i = 0; i < dayNames.Length; ++i)
                            {
                                if (String.Compare(dayNames[i], value,true) == 0)
                                    return (i);
                            }
                            if (value.Length > 0)
                            {
                                int32Value = Int32.Parse(value, NumberFormatInfo.InvariantInfo);
                            }
                            else
                                return 0;
                            return int32Value;
                        case DISubTypes.HrsMinSec:
                            if (value.Length > 0)
                            {
                                // This requires the fixed "hh:mm:ss" layout. For "01:02:03" it
                                // gives 0x010203. Shorter text makes Substring throw.
                                int32Value =
                                    (Int32.Parse(value.Substring(0, 2), NumberFormatInfo.InvariantInfo) << 16) +
                                    (Int32.Parse(value.Substring(3, 2), NumberFormatInfo.InvariantInfo) << 8) +
                                    (Int32.Parse(value.Substring(6, 2), NumberFormatInfo.InvariantInfo));
                            }
                            else
                                return 0;

                            return int32Value;
                        case DISubTypes.MSec:
                            if (value.Length > 0)
                            {
                                // Seconds with a fraction, e.g. "1.5" gives 1500. Empty text stays
                                // 0. The cast truncates toward zero, so "0.0019" gives 1.
                                dValue = Double.Parse(value, NumberFormatInfo.InvariantInfo);
                            }
                            
                            return (Int32)(dValue*1000);
                        default:
                            throw new Exception("DataItem.ConvertInitialValueToInt32: Invalid subtype");

                    }
            }
        }

        /// <summary>
        /// convert the initial value from Int32 to a string
        /// </summary>
        /// <param name="type">DI type</param>
        /// <param name="subType">DI subtype</param>
        /// <param name="value">Int32 of initial value converted from string of CSV line</param>
        /// <param name="preset">indicate the value is a timer-counter preset</param>
        /// <param name="displayFormat">for Date or DateOfWeek subT, indicate that a display string is to be created</param>
        public static string ConvertInt32ToDataItemValueString(DITypes type, DISubTypes subType, Int32 value, 
            bool preset, bool displayFormat)
        {
            // Here the caller's preset flag, not the subtype, is what selects the timer/counter
            // path for outputs. This differs from the string-to-int direction.
            if (type == DITypes.DIOUTPUT)
            {
                if (preset)
                    type = DITypes.DITMRCNTR;
            }
                
            switch(type)
            {
                case DITypes.DIAIN:
                case DITypes.DIAOUT:
                case DITypes.DIHSC:
                    return value.ToString();
                case DITypes.DIINPUT:
                case DITypes.DIFLAG:
                case DITypes.DIOUTPUT:
                case DITypes.DIFKEY:
                    if(value == 0)
                        return Project_Resources.DataItem_BitText_OFF ;
                    else
                        return Project_Resources.DataItem_BitText_ON ;
                case DITypes.DIREGISTER:
                case DITypes.DITMRCNTR:
                case DITypes.DICONSTANT:
                    switch (subType)
                    {
                        case DISubTypes.Integer:
                        case DISubTypes.Counter:
                            return value.ToString();
                        case DISubTypes.Date:
                            try
                            {
                                // 0 is treated as "no date" and returns the invariant unknown-date
                                // text.
                                if (value == 0)
                                    return Project_Resources_Invariant.nanoLC_UnknownDate;
                                // Unpacks the byte layout made by the date packing above. Month or
                                // day values out of range make DateTime throw, and that is
                                // reported as an invalid date.
                                DateTime dt = new DateTime(((value >> 16) & 0xFF) + 2000, ((value >> 8) & 0xFF), (value & 0xFF), 0, 0, 0);
                                // The display form uses the fixed "MM/dd/yy" pattern. The other
                                // form follows the current culture's short date.
                                if (displayFormat)
                                    return dt.ToString("MM/dd/yy");
                                else
                                    return dt.ToShortDateString();
                            }
                            catch (Exception)
                            {
                                return Project_Resources.nanoLC_InvalidDate;
                            }
                        case DISubTypes.Time:
                            try
                            {
                                // The DateTime is built only to check that the hour, minute and
                                // second are in range; the display string formats the raw bytes
                                // directly.
                                DateTime dt = new DateTime(2000, 1, 1, ((value >> 16) & 0xFF), ((value >> 8) & 0xFF), (value & 0xFF));
                                if (displayFormat)
                                    return String.Format("{0:d02}:{1:d02}:{2:d02}",((value >> 16) & 0xFF), ((value >>8) & 0xFF), (value & 0xFF));
                                else
                                    return dt.ToLongTimeString();
                            }
                            catch (Exception)
                            {
                                return Project_Resources.nanoLC_InvalidTime;
                            }
                        case DISubTypes.DayOfWeek:
                            if (value < 0 || value > 6)
                                return Project_Resources.nanoLC_InvalidDOW;
                            if (displayFormat)
                            {
                                // The abbreviated day name is cut to at most 4 characters to fit
                                // the display.
                                string abbreviated = DateTimeFormatInfo.CurrentInfo.AbbreviatedDayNames[value];
                                if (abbreviated.Length > 4)
                                    abbreviated = abbreviated.Substring(0, 4);
                                return abbreviated;
                            }
                            else
                                return DateTimeFormatInfo.CurrentInfo.DayNames[value];
                        case DISubTypes.HrsMinSec:
                            // No range check here, so bytes such as 99 print as they are.
                            return string.Format("{0:d02}:{1:d02}:{2:d02}", ((value >> 16) & 0xFF), ((value >> 8) & 0xFF), (value & 0xFF));
                        case DISubTypes.MSec:
                            // Splitting the absolute value keeps the sign out of the fraction. For
                            // -1500 this gives "-1.500". Math.Abs throws on Int32.MinValue.
                            Int32 sec = Math.Abs(value) / 1000;
                            Int32 msec = Math.Abs(value) % 1000;
                            string sign = "";
                            if (value < 0)
                                sign = "-";

                            return String.Format("{0}{1}.{2:d03}", sign,sec, msec);
                        case DISubTypes.Unconfigured:
                            return String.Empty;
                        default:
                            throw new Exception("DataItem.ConvertInitialValueToInt32: Invalid sub-type");
                    }
                default:
                    throw new Exception("DataItem.ConvertInitialValueToInt32: Invalid type");
            }
        }

        /// <summary>
        /// get the type and index from a data item logical ID
        /// </summary>
        /// <param name="logicalID">the logicalID to be parsed</param>
        /// <param name="type">the DI type</param>
        /// <param name="index">the DI index</param>
        /// <returns>true if parse successful; false if unsuccessful</returns>
        public static bool TryParse(string logicalID, out DITypes type, out int index)
        {
            // Uppercasing uses the current culture, so the localized prefixes must already be
            // uppercase to match.
            logicalID = logicalID.Trim().ToUpper();
            type = DITypes.DINULL;
            index = -1;

            foreach (DITypes dt in DITypeList)
            {
                // The first prefix in DITypeList order that matches wins. A prefix that is the
                // start of a later one will hide the later one, so order the list with that in
                // mind.
                if (logicalID.StartsWith(DataItem.DIPrefixLocalized[dt]))
                {
                    type = dt;
                    break;
                }
            }

            if (type == DITypes.DINULL)
                return false;
            else
            {
                string digits;
                int dash = logicalID.IndexOf('-');
                // Both "X-12" and "X12" are accepted. Without a dash, the digits start right after
                // the matched prefix.
                if (dash >= 0)
                    digits = logicalID.Substring(dash + 1);
                else
                    digits = logicalID.Substring(DIPrefixLocalized[type].Length);
                // Fails on empty or non-numeric digits, and index is then 0, not -1.
                return Int32.TryParse(digits, out index);
            }
        }
        /// <summary>
        /// Attribute bit masks: 0x02 is point-to-log, 0x04 is read-only, 0x08 is system flag.
        /// </summary>
        public static bool IsReadOnly(UInt32 attr)
        {
            return (0 != (attr & 0x04)) ;
        }
        public static bool IsSystemFlag(UInt32 attr)
        {
            return (0 != (attr & 0x08));   
        }
        public static bool GetPointToLog(UInt32 attr)
        {
            return (0 != (attr & 0x02));
        }
        public static UInt32 SetPointToLog(UInt32 attr)
        {
            // The argument is a copy, so the caller must keep the return value for the change to
            // take effect.
            return attr |= 0x02;
        }

        public static UInt32 ClearPointToLog(UInt32 attr)
        {
            return attr &= ~0x02u;
        }
        #endregion
    }
}
