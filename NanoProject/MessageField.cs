/*
 * Models one field of a message laid out on an 80-cell line, starting at a cell from 0 to 79. A
 * field is plain text, a data entry token beginning with "&de", or a data display token "&dd"
 * followed by a data item logical ID and ';'. Construction parses the text to fix the type and the
 * number of cells the field takes, using static DataTable lookups built once in the static
 * constructor. Static text is walked one display character at a time through a cursor shared by
 * ParseText and the GetFirst/GetNext pair, where an '&'...';' sequence counts as one cell. Data
 * display fields can be renumbered or marked deleted when data items are shifted.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace NanoProject
{
    public class MessageField
    {
        /// <summary>
        /// Both prefixes are three characters long, which is why the data display parsing skips
        /// exactly 3 characters.
        /// </summary>
        private const string DataEntryEscape = "&de";
        private const string DataDisplayEscape = "&dd";

        public enum Types
        {
            StaticText,
            DataEntry,
            DataDisplay
        }

        /// <summary>
        /// Keyed by DISubTypes value; ParseText matches a field's whole text against the Token
        /// column to get the subtype and cell length.
        /// </summary>
        public static readonly DataTable DataEntryTokensDT = new DataTable();
        /// <summary>
        /// Keyed by DITypes value. The invariant table always holds all eight types and is used for
        /// length lookup; the other starts with the same rows, but GetDataDisplayTokenDT rebuilds
        /// it for a project.
        /// </summary>
        public static DataTable DataDisplayTokensDT_Invariant = new DataTable(), DataDisplayTokensDT = new DataTable();

        private Message _Message;
        private Types _Type;
        private string _Text;
        private int _StartCell;
        private int _Length;
        private DISubTypes _DataEntryType;
        private string _DataDisplayLID;

        /// <summary>
        /// ParseText leaves this cursor at the end of the text, so GetFirstFieldChar must be called
        /// to walk the characters again.
        /// </summary>
        private int _GetCharIndex;

        /// <summary>
        /// Each table gets the columns ID, Token, Display, Length and Name with ID as primary key,
        /// so a second row with the same ID throws. Length is the number of cells the field
        /// occupies: 4 for day of week, inputs, outputs and flags, 8 for the rest.
        /// </summary>
        static MessageField()
        {
            #region DataEntryTokensDT table initialization

            DataEntryTokensDT.Columns.Add("ID", typeof(int));
            DataEntryTokensDT.Columns.Add("Token", typeof(string));
            DataEntryTokensDT.Columns.Add("Display", typeof(string));
            DataEntryTokensDT.Columns.Add("Length", typeof(int));
            DataEntryTokensDT.Columns.Add("Name", typeof(string));
            DataEntryTokensDT.PrimaryKey = new DataColumn[] { DataEntryTokensDT.Columns[0] };

            DataEntryTokensDT.Rows.Add(new object[] { DISubTypes.Integer,    "&deint;", Resources.Project_Resources.MessageField_DE_Integer, 8, DataItem.DISubTypeLocalized[DISubTypes.Integer] });
            DataEntryTokensDT.Rows.Add(new object[] { DISubTypes.Date,       "&dedat;", Resources.Project_Resources.MessageField_DE_Date, 8,    DataItem.DISubTypeLocalized[DISubTypes.Date] });
            DataEntryTokensDT.Rows.Add(new object[] { DISubTypes.Time,       "&detim;", Resources.Project_Resources.MessageField_DE_Time, 8,    DataItem.DISubTypeLocalized[DISubTypes.Time] });
            DataEntryTokensDT.Rows.Add(new object[] { DISubTypes.DayOfWeek,  "&dedow;", Resources.Project_Resources.MessageField_DE_DOW, 4,     DataItem.DISubTypeLocalized[DISubTypes.DayOfWeek] });
            DataEntryTokensDT.Rows.Add(new object[] { DISubTypes.HrsMinSec,  "&dehms;", Resources.Project_Resources.MessageField_DE_HMS, 8,     DataItem.DISubTypeLocalized[DISubTypes.HrsMinSec] });
            DataEntryTokensDT.Rows.Add(new object[] { DISubTypes.MSec,       "&desec;", Resources.Project_Resources.MessageField_DE_Seconds, 8, DataItem.DISubTypeLocalized[DISubTypes.MSec] });

            #endregion

            #region DataDisplayTokensDT_Invariant table initialization

            DataDisplayTokensDT_Invariant.Columns.Add("ID", typeof(int));
            DataDisplayTokensDT_Invariant.Columns.Add("Token", typeof(string));
            DataDisplayTokensDT_Invariant.Columns.Add("Display", typeof(string));
            DataDisplayTokensDT_Invariant.Columns.Add("Length", typeof(int));
            DataDisplayTokensDT_Invariant.Columns.Add("Name", typeof(string));
            DataDisplayTokensDT_Invariant.PrimaryKey = new DataColumn[] { DataDisplayTokensDT_Invariant.Columns[0] };

            // All data display rows share the bare "&dd" token, because the data item ID follows
            // it in the field text; Display joins the type's localized prefix with a resource
            // string.
            DataDisplayTokensDT_Invariant.Rows.Add(new object[] { DITypes.DIINPUT,    DataDisplayEscape, DataItem.DIPrefixLocalized[DITypes.DIINPUT]    + Resources.Project_Resources.MessageField_DD_Input,    4, DataItem.DITypeLocalized[DITypes.DIINPUT] });
            DataDisplayTokensDT_Invariant.Rows.Add(new object[] { DITypes.DIOUTPUT,   DataDisplayEscape, DataItem.DIPrefixLocalized[DITypes.DIOUTPUT]   + Resources.Project_Resources.MessageField_DD_Output,   4, DataItem.DITypeLocalized[DITypes.DIOUTPUT] });
            DataDisplayTokensDT_Invariant.Rows.Add(new object[] { DITypes.DIFLAG,     DataDisplayEscape, DataItem.DIPrefixLocalized[DITypes.DIFLAG]     + Resources.Project_Resources.MessageField_DD_Flag,     4, DataItem.DITypeLocalized[DITypes.DIFLAG] });
            DataDisplayTokensDT_Invariant.Rows.Add(new object[] { DITypes.DIREGISTER, DataDisplayEscape, DataItem.DIPrefixLocalized[DITypes.DIREGISTER] + Resources.Project_Resources.MessageField_DD_Register, 8, DataItem.DITypeLocalized[DITypes.DIREGISTER] });
            DataDisplayTokensDT_Invariant.Rows.Add(new object[] { DITypes.DITMRCNTR,  DataDisplayEscape, DataItem.DIPrefixLocalized[DITypes.DITMRCNTR]  + Resources.Project_Resources.MessageField_DD_TC,       8, DataItem.DITypeLocalized[DITypes.DITMRCNTR] });
            DataDisplayTokensDT_Invariant.Rows.Add(new object[] { DITypes.DIHSC,      DataDisplayEscape, DataItem.DIPrefixLocalized[DITypes.DIHSC]      + Resources.Project_Resources.MessageField_DD_HSC,      8, DataItem.DITypeLocalized[DITypes.DIHSC] });
            DataDisplayTokensDT_Invariant.Rows.Add(new object[] { DITypes.DIAIN,      DataDisplayEscape, DataItem.DIPrefixLocalized[DITypes.DIAIN]      + Resources.Project_Resources.MessageField_DD_AIN,      8, DataItem.DITypeLocalized[DITypes.DIAIN] });
            DataDisplayTokensDT_Invariant.Rows.Add(new object[] { DITypes.DIAOUT,     DataDisplayEscape, DataItem.DIPrefixLocalized[DITypes.DIAOUT]     + Resources.Project_Resources.MessageField_DD_AOUT,     8, DataItem.DITypeLocalized[DITypes.DIAOUT] });

            #endregion

            #region DataDisplayTokensDT table initialization

            DataDisplayTokensDT.Columns.Add("ID", typeof(int));
            DataDisplayTokensDT.Columns.Add("Token", typeof(string));
            DataDisplayTokensDT.Columns.Add("Display", typeof(string));
            DataDisplayTokensDT.Columns.Add("Length", typeof(int));
            DataDisplayTokensDT.Columns.Add("Name", typeof(string));
            DataDisplayTokensDT.PrimaryKey = new DataColumn[] { DataDisplayTokensDT.Columns[0] };

            DataDisplayTokensDT.Rows.Add(new object[] { DITypes.DIINPUT,    DataDisplayEscape, DataItem.DIPrefixLocalized[DITypes.DIINPUT]    + Resources.Project_Resources.MessageField_DD_Input,    4, DataItem.DITypeLocalized[DITypes.DIINPUT] });
            DataDisplayTokensDT.Rows.Add(new object[] { DITypes.DIOUTPUT,   DataDisplayEscape, DataItem.DIPrefixLocalized[DITypes.DIOUTPUT]   + Resources.Project_Resources.MessageField_DD_Output,   4, DataItem.DITypeLocalized[DITypes.DIOUTPUT] });
            DataDisplayTokensDT.Rows.Add(new object[] { DITypes.DIFLAG,     DataDisplayEscape, DataItem.DIPrefixLocalized[DITypes.DIFLAG]     + Resources.Project_Resources.MessageField_DD_Flag,     4, DataItem.DITypeLocalized[DITypes.DIFLAG] });
            DataDisplayTokensDT.Rows.Add(new object[] { DITypes.DIREGISTER, DataDisplayEscape, DataItem.DIPrefixLocalized[DITypes.DIREGISTER] + Resources.Project_Resources.MessageField_DD_Register, 8, DataItem.DITypeLocalized[DITypes.DIREGISTER] });
            DataDisplayTokensDT.Rows.Add(new object[] { DITypes.DITMRCNTR,  DataDisplayEscape, DataItem.DIPrefixLocalized[DITypes.DITMRCNTR]  + Resources.Project_Resources.MessageField_DD_TC,       8, DataItem.DITypeLocalized[DITypes.DITMRCNTR] });
            DataDisplayTokensDT.Rows.Add(new object[] { DITypes.DIHSC,      DataDisplayEscape, DataItem.DIPrefixLocalized[DITypes.DIHSC]      + Resources.Project_Resources.MessageField_DD_HSC,      8, DataItem.DITypeLocalized[DITypes.DIHSC] });
            DataDisplayTokensDT.Rows.Add(new object[] { DITypes.DIAIN,      DataDisplayEscape, DataItem.DIPrefixLocalized[DITypes.DIAIN]      + Resources.Project_Resources.MessageField_DD_AIN,      8, DataItem.DITypeLocalized[DITypes.DIAIN] });
            DataDisplayTokensDT.Rows.Add(new object[] { DITypes.DIAOUT,     DataDisplayEscape, DataItem.DIPrefixLocalized[DITypes.DIAOUT]     + Resources.Project_Resources.MessageField_DD_AOUT,     8, DataItem.DITypeLocalized[DITypes.DIAOUT] });

            #endregion
        }

        public Message Message
        { get { return _Message; } }
        public Types Type    
        { [System.Diagnostics.DebuggerStepThrough] get { return _Type; } }
        public string Text   
        { [System.Diagnostics.DebuggerStepThrough] get { return _Text; } }
        public int StartCell 
        { [System.Diagnostics.DebuggerStepThrough] get { return _StartCell; } }
        public int Length    
        { [System.Diagnostics.DebuggerStepThrough] get { return _Length; } }
        public DISubTypes DataEntryType    
        { [System.Diagnostics.DebuggerStepThrough] get { return _DataEntryType; } }
        public string DataDisplayLID    
        { [System.Diagnostics.DebuggerStepThrough] get { return _DataDisplayLID; } }

        /// <summary>
        /// Rejects a start cell outside 0..79 before parsing; ParseText then sets type and length
        /// and, for static text, throws if the field runs past the last cell. For example, start
        /// cell 75 with text "Hello!" gives 75 + 6 = 81 &gt; 80 and throws.
        /// </summary>
        public MessageField(Message msg, int startCell, string text)
        {
            _Message = msg;
            if (startCell < 0 || startCell > 79)
            { throw new Exception("MessageField.MessageField: Invalid starting cell"); }
            _StartCell = startCell;
            _Text = text;
            ParseText();
        }
        /// <summary>
        /// Copies the parsed state directly instead of calling ParseText, and resets the cursor so
        /// the copy starts its own walk from the beginning.
        /// </summary>
        public MessageField(MessageField msgField)
        {
            _Message = msgField._Message;
            _StartCell = msgField._StartCell;
            _Type = msgField._Type;
            _Text = msgField._Text;
            _Length = msgField._Length;
            _GetCharIndex = 0;
            _DataEntryType = msgField._DataEntryType;
            _DataDisplayLID = msgField._DataDisplayLID;
            return;
        }

        /// <summary>
        /// Rebuilds DataDisplayTokensDT with only the types usable in the given project: input,
        /// output, flag, register and DITMRCNTR always, HSC only when HSC 0 or HSC 1 is not
        /// disabled, and analog in and out only when the project has such data items. A null
        /// project gets every type, matching the initial contents.
        /// </summary>
        public static void GetDataDisplayTokenDT(IProject project)
        {
            DataRowCollection rows = DataDisplayTokensDT.Rows;
            // Clearing first keeps repeated calls from adding duplicate IDs, which the primary key
            // would reject.
            rows.Clear();
            rows.Add(new object[] { DITypes.DIINPUT, DataDisplayEscape, DataItem.DIPrefixLocalized[DITypes.DIINPUT] + Resources.Project_Resources.MessageField_DD_Input, 4, DataItem.DITypeLocalized[DITypes.DIINPUT] });
            rows.Add(new object[] { DITypes.DIOUTPUT, DataDisplayEscape, DataItem.DIPrefixLocalized[DITypes.DIOUTPUT] + Resources.Project_Resources.MessageField_DD_Output, 4, DataItem.DITypeLocalized[DITypes.DIOUTPUT] });
            rows.Add(new object[] { DITypes.DIFLAG, DataDisplayEscape, DataItem.DIPrefixLocalized[DITypes.DIFLAG] + Resources.Project_Resources.MessageField_DD_Flag, 4, DataItem.DITypeLocalized[DITypes.DIFLAG] });
            rows.Add(new object[] { DITypes.DIREGISTER, DataDisplayEscape, DataItem.DIPrefixLocalized[DITypes.DIREGISTER] + Resources.Project_Resources.MessageField_DD_Register, 8, DataItem.DITypeLocalized[DITypes.DIREGISTER] });
            rows.Add(new object[] { DITypes.DITMRCNTR, DataDisplayEscape, DataItem.DIPrefixLocalized[DITypes.DITMRCNTR] + Resources.Project_Resources.MessageField_DD_TC, 8, DataItem.DITypeLocalized[DITypes.DITMRCNTR] });
            if (project == null || (project.Configuration.HSC[0].Mode != NanoConfig.HSCModes.Disabled || project.Configuration.HSC[1].Mode != NanoConfig.HSCModes.Disabled))
            {
                rows.Add(new object[] { DITypes.DIHSC, DataDisplayEscape, DataItem.DIPrefixLocalized[DITypes.DIHSC] + Resources.Project_Resources.MessageField_DD_HSC, 8, DataItem.DITypeLocalized[DITypes.DIHSC] });
            }
            if (project == null || project.GetDataItemView(DITypes.DIAIN).Count > 0)
            {
                rows.Add(new object[] { DITypes.DIAIN, DataDisplayEscape, DataItem.DIPrefixLocalized[DITypes.DIAIN] + Resources.Project_Resources.MessageField_DD_AIN, 8, DataItem.DITypeLocalized[DITypes.DIAIN] });
            }
            if (project == null || project.GetDataItemView(DITypes.DIAOUT).Count > 0)
            {
                rows.Add(new object[] { DITypes.DIAOUT, DataDisplayEscape, DataItem.DIPrefixLocalized[DITypes.DIAOUT] + Resources.Project_Resources.MessageField_DD_AOUT, 8, DataItem.DITypeLocalized[DITypes.DIAOUT] });
            }
            return;
        }

        /// <summary>
        /// Returns the text between the "&amp;dd" prefix and the final character, e.g.
        /// "&amp;ddX-5;" gives "X-5"; text not starting with "&amp;dd" gives an empty string. It
        /// undoes FormatDataDisplayText, which appends the ';' dropped here.
        /// </summary>
        public static string ParseDataDisplayText(string text)
        { 
            if (text.StartsWith(DataDisplayEscape))
            { return text.Substring(3, text.Length - 3 - 1); }
            else { return string.Empty; }
        }

        public static string FormatDataDisplayText(string dataDisplayLID)
        { return string.Format("{0}{1};", DataDisplayEscape, dataDisplayLID); }

        /// <summary>
        /// Data entry text must equal a whole Token value; if no row matches, the type stays
        /// DataEntry and _Length keeps its prior value, zero for a newly built field. The same
        /// holds for a data display ID whose type has no row.
        /// </summary>
        private void ParseText()
        {
            _DataEntryType = DISubTypes.None;
            _DataDisplayLID = string.Empty;
            if (_Text.StartsWith(DataEntryEscape))
            {
                _Type = MessageField.Types.DataEntry;
                // Single quotes are doubled so the text can sit inside the quoted filter
                // expression of DataTable.Select.
                DataRow[] rows = MessageField.DataEntryTokensDT.Select(
                    string.Format("Token='{0}'", _Text.Replace("'", "''")));
                if (rows.Length == 1)
                {
                    _DataEntryType = (DISubTypes)Convert.ToInt32(rows[0]["ID"]);
                    _Length = Convert.ToInt32(rows[0]["Length"]);
                    return;
                }
            }
            else if (_Text.StartsWith(DataDisplayEscape))
            {
                _Type = MessageField.Types.DataDisplay;
                // The invariant table is used so the length is found even for a type that the
                // project-filtered table leaves out.
                _DataDisplayLID = _Text.Substring(3, _Text.Length - 3 - 1);
                DITypes type = DataItem.GetType(_DataDisplayLID);
                DataRow[] rows = DataDisplayTokensDT_Invariant.Select(
                    string.Format("ID='{0}'", (int)type));
                if (rows.Length == 1)
                {
                    _Length = Convert.ToInt32(rows[0]["Length"]);
                    return;
                }
            }
            else
            { // assume simple text
                // Length is counted in display characters, not string characters: for "A&xx;B" the
                // walk yields "A", "&xx;" and "B", so _Length is 3.
                _Type = MessageField.Types.StaticText;
                string str;
                _Length = 0;
                _GetCharIndex = 0;
                while (GetNextFieldChar(out str))
                { _Length++; }
                if (_StartCell + _Length > 80)
                {
                    throw new Exception(
                        "MessageField.SetField: Text extends past the last character.");
                }
                return;
            }
        }

        /// <summary>
        /// Restarts the walk over static text; false means the text is empty.
        /// </summary>
        public bool GetFirstFieldChar(out string fieldChar)
        {
            if (_Type != MessageField.Types.StaticText)
            { throw new Exception("MessageField.GetFirstFieldChar: Not a valid call for types other than StaticText."); }

            _GetCharIndex = 0;
            return GetNextFieldChar(out fieldChar);
        }

        /// <summary>
        /// Returns the display character at the cursor and advances past it, or false with an empty
        /// string once the text is used up. Other field types throw, so callers must check Type
        /// first.
        /// </summary>
        public bool GetNextFieldChar(out string fieldChar)
        {
            int index;
            if (_Type != MessageField.Types.StaticText)
            { 
                throw new Exception("MessageField.GetNextFieldChar: Not a valid call for types other than StaticText."); 
            }
            fieldChar = string.Empty;
            if (_GetCharIndex >= _Text.Length)
            { return false; }
            // The post-increment has already moved the cursor one past this character.
            if (_Text[_GetCharIndex++] != '&')
            { fieldChar = _Text.Substring(_GetCharIndex - 1, 1); }
            else
            {
                index = _GetCharIndex - 1;
                // An '&' sequence runs through the next ';' inclusive. With no later ';', IndexOf
                // gives -1, the cursor becomes 0, and it is reset so the lone '&' is returned as
                // one character.
                _GetCharIndex = _Text.IndexOf(';', index) + 1;
                if (_GetCharIndex == 0)
                { _GetCharIndex = index + 1; }
                fieldChar = _Text.Substring(index, _GetCharIndex - index);
            }
            return true;
        }

        public override bool Equals(object obj)
        {
            if (obj == null || GetType() != obj.GetType())
            { return false; }
            MessageField msgField = (MessageField)obj;
            return Equals(msgField);
        }
        /// <summary>
        /// Only start cell and text are compared; the owning message, type and length are not.
        /// </summary>
        public bool Equals(MessageField msgField)
        {
            if (object.ReferenceEquals(msgField, null))
            { return false; }
            return _StartCell == msgField._StartCell && _Text == msgField._Text;
        }
        public static bool operator == (MessageField field1, MessageField field2)
        { return object.ReferenceEquals(field1, null) ? object.ReferenceEquals(field2, null) : field1.Equals(field2); }
        public static bool operator != (MessageField field1, MessageField field2)
        { return !(field1 == field2); }
        /// <summary>
        /// ToString holds exactly the start cell and text that Equals compares, so equal fields
        /// hash alike. The cell is padded to at least two digits, e.g. cell 5 with text "Hi" gives
        /// "05:Hi".
        /// </summary>
        public override int GetHashCode()
        { return ToString().GetHashCode(); }
        public override string ToString()
        { return string.Format("{0:d02}:{1}", _StartCell, _Text); }

        /// <summary>
        /// Uses the first offset entry whose type matches the field's ID. An ID inside
        /// FirstItemIndex..LastItemIndex moves by Offset; with a negative Offset, an ID outside
        /// that range but at or above FirstItemIndex + Offset is marked deleted by adding 32768.
        /// Once a matching entry is found, the text is rewritten and changesMade set, even if the
        /// ID is unchanged.
        /// </summary>
        public void OffsetDataItem(DataItemOffsetObject dioo, ref bool changesMade,
            ref bool hasDeletedItem)
        {
            DITypes offsetType;
            int lid, firstLid;
            DataItemOffsetObject.OffsetItem oi;

            if (_Type != Types.DataDisplay)
            { return; }
            // Skipping marked fields keeps 32768 from being added twice.
            if (IsDeleted())   // dataitem already deleted
            {
                return;
            }
            lid = DataItem.GetLogicalIndex(_DataDisplayLID);
            offsetType = DataItem.GetType(_DataDisplayLID);
            foreach (KeyValuePair<DITypes, DataItemOffsetObject.OffsetItem> kvp in dioo.OffsetItems)
            {
                oi = kvp.Value;
                if (offsetType != oi.Type)
                { continue; }
                // Example: FirstItemIndex 10, LastItemIndex 12 and Offset -2 give firstLid 8, so
                // ID 11 becomes 9, while ID 8 becomes 32776 and is reported through
                // hasDeletedItem.
                firstLid = oi.FirstItemIndex + oi.Offset;
                if (lid >= oi.FirstItemIndex && lid <= oi.LastItemIndex)
                {   // edited item
                    lid += oi.Offset;
                }
                else if (oi.Offset < 0 && lid >= firstLid)
                {    // deleted item
                    lid += 32768;
                    hasDeletedItem = true;
                }
                _DataDisplayLID = DataItem.MakeLogicalID(offsetType, lid);
                _Text = FormatDataDisplayText(_DataDisplayLID);
                changesMade = true;
                break;
            }
            return;
        }

        /// <summary>
        /// A logical index of 32768 or more is the deletion marker added by OffsetDataItem; other
        /// field types never count as deleted.
        /// </summary>
        public bool IsDeleted()
        {
            return _Type == MessageField.Types.DataDisplay &&
                DataItem.GetLogicalIndex(_DataDisplayLID) >= 32768;
        }

        /// <summary>
        /// Matches the text before the first '-' in the logical ID against the localized prefixes,
        /// so the ID must contain a '-'. Returns DINULL for other field types or an unknown prefix.
        /// </summary>
        public DITypes GetDDType()
        {
            int dashI, index;
            string prefix;

            if (_Type == Types.DataDisplay)
            {
                dashI = _DataDisplayLID.IndexOf('-');
                prefix = _DataDisplayLID.Substring(0, dashI);
                index = DataItem.DIPrefixLocalized.IndexOfValue(prefix);
                if (index == -1)
                { return DITypes.DINULL; }
                else
                { return DataItem.DIPrefixLocalized.Keys[index]; }
            }
            else
            { return DITypes.DINULL; }
        }
    }
}
