using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Text;

using NanoProject.DAL;
using NanoProject.Resources;

namespace NanoProject
{
    /// <summary>
    /// A display message: its fields on the 80 display cells, the clear flag of each line, the
    /// text size, the destinations and the data entry field. Each message belongs to one
    /// DIMESSAGE data item and is stored as MessageField rows of that item: one row per field
    /// (cells 0 to 79) and one row for each setting, kept in the cells past the display.
    /// </summary>
    public class Message
    {
        #region Constants

        /// <summary>
        /// Cells past the display that hold the message settings in its MessageField rows.
        /// </summary>
        private const int DestinationCell = (int)MsgDestination.Q253InternalScreen;
        private const int LineClearsCell = DestinationCell + 1;
        private const int ScaleFactorCell = DestinationCell + 2;

        private const int DisplayCells = 80;
        private const string DefaultLineClears = "FFFF";

        #endregion

        #region Members

        private IProject _Project;
        private long _MessageID;
        private string _LogicalID;
        private List<MessageField> _MessageFields;
        private StringBuilder _LineClears;
        private float _ScaleFactor;
        private DISubTypes _DataEntryType;
        private int _DataEntryLocation;
        private MsgDestination _Destination;
        private bool _ChangesMade;

        #endregion

        #region Constructors

        /// <summary>
        /// An empty message not bound to a project, as an upload fills it.
        /// </summary>
        public Message()
            : this(null, 0, string.Empty)
        {
        }

        /// <summary>
        /// An empty message for the data item with the given row ID and Logical_ID. Its fields
        /// are added afterwards with AddMessageField.
        /// </summary>
        public Message(IProject project, long id, string logicalID)
        {
            _Project = project;
            _MessageID = id;
            _LogicalID = logicalID;
            _MessageFields = new List<MessageField>();
            _LineClears = new StringBuilder();
            Clear();
            _ChangesMade = false;
        }

        /// <summary>
        /// Copy constructor: the fields are copied, so editing the copy leaves the original as it
        /// was.
        /// </summary>
        public Message(Message orgMessage)
        {
            _Project = orgMessage._Project;
            _MessageID = orgMessage._MessageID;
            _LogicalID = orgMessage._LogicalID;
            _MessageFields = new List<MessageField>();
            foreach (MessageField field in orgMessage._MessageFields)
            {
                _MessageFields.Add(new MessageField(field));
            }
            _LineClears = new StringBuilder(orgMessage._LineClears.ToString());
            _ScaleFactor = orgMessage._ScaleFactor;
            _DataEntryType = orgMessage._DataEntryType;
            _DataEntryLocation = orgMessage._DataEntryLocation;
            _Destination = orgMessage._Destination;
            _ChangesMade = orgMessage._ChangesMade;
        }

        #endregion

        #region Properties

        public IProject Project { get { return _Project; } }

        /// <summary>
        /// ID of the message's DIMESSAGE row in the DataItem table.
        /// </summary>
        public long MessageID
        {
            get { return _MessageID; }
            set { _MessageID = value; }
        }

        public string LogicalID
        {
            get { return _LogicalID; }
            set { _LogicalID = value; }
        }

        /// <summary>
        /// The fields in order of their start cell.
        /// </summary>
        public List<MessageField> MessageFields { get { return _MessageFields; } }

        /// <summary>
        /// One character per display line: 'T' clears the line when the message is shown, 'F'
        /// leaves it.
        /// </summary>
        public StringBuilder LineClears { get { return _LineClears; } }

        /// <summary>
        /// 1 for normal text, 2 for double size text.
        /// </summary>
        public float ScaleFactor
        {
            get { return _ScaleFactor; }
            set { _ScaleFactor = value; }
        }

        /// <summary>
        /// The kind of value the data entry field takes; None for a message with fields but no
        /// data entry, Unconfigured for a blank one (its data item's subtype, which the Message
        /// block's list leaves out).
        /// </summary>
        public DISubTypes DataEntryType
        {
            get { return _DataEntryType; }
            set { _DataEntryType = value; }
        }

        /// <summary>
        /// Start cell of the data entry field, -1 when the message has none.
        /// </summary>
        public int DataEntryLocation
        {
            get { return _DataEntryLocation; }
            set { _DataEntryLocation = value; }
        }

        public MsgDestination Destination
        {
            get { return _Destination; }
            set { _Destination = value; }
        }

        public bool ChangesMade
        {
            get { return _ChangesMade; }
            set { _ChangesMade = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Removes every field and puts the settings back to their defaults: no line cleared,
        /// normal size, shown on the LC display, no data entry.
        /// </summary>
        public void Clear()
        {
            _MessageFields.Clear();
            _LineClears.Length = 0;
            _LineClears.Append(DefaultLineClears);
            _ScaleFactor = 1.0f;
            _Destination = MsgDestination.LCDisplay;
            _DataEntryType = DISubTypes.Unconfigured;
            _DataEntryLocation = -1;
        }

        /// <summary>
        /// A message is blank when it has no field.
        /// </summary>
        public bool IsBlank()
        {
            return _MessageFields.Count == 0;
        }

        /// <summary>
        /// Adds the text at a cell. Cells 0 to 79 take a display field (static text, data entry
        /// or data display token); the setting cells past the display take the destination, the
        /// line clear flags or the scale factor, as stored by Save. A data entry field also sets
        /// DataEntryType and DataEntryLocation; any other field makes a blank message's None.
        /// </summary>
        public void AddMessageField(int cell, string text)
        {
            switch (cell)
            {
                case DestinationCell:
                    byte destination;
                    // Files before schema 4 hold the destination's name instead of its value.
                    _Destination = byte.TryParse(text, out destination)
                        ? (MsgDestination)destination
                        : (MsgDestination)Enum.Parse(typeof(MsgDestination), text);
                    return;
                case LineClearsCell:
                    _LineClears.Length = 0;
                    _LineClears.Append(text);
                    return;
                case ScaleFactorCell:
                    _ScaleFactor = float.Parse(text, CultureInfo.InvariantCulture);
                    return;
            }

            MessageField field = new MessageField(this, cell, text);
            int index = _MessageFields.FindIndex(delegate(MessageField f) { return f.StartCell > cell; });
            _MessageFields.Insert(index < 0 ? _MessageFields.Count : index, field);

            if (field.Type == MessageField.Types.DataEntry)
            {
                _DataEntryType = field.DataEntryType;
                _DataEntryLocation = cell;
            }
            else if (_DataEntryType == DISubTypes.Unconfigured)
                _DataEntryType = DISubTypes.None;
        }

        public bool GetLineClearFlag(int line)
        {
            return line < _LineClears.Length && _LineClears[line] == 'T';
        }

        public void SetLineClearFlag(int line, bool clear)
        {
            while (_LineClears.Length <= line)
            {
                _LineClears.Append('F');
            }
            _LineClears[line] = clear ? 'T' : 'F';
        }

        /// <summary>
        /// Replaces the message's cross-references with one for each data display field whose
        /// data item still exists.
        /// </summary>
        public void UpdateXRef()
        {
            if (_Project == null)
            {
                return;
            }

            foreach (DataRow row in _Project.XRef.Select("Message_ID=" + Convert.ToString(_MessageID)))
            {
                row.Delete();
            }

            foreach (MessageField field in _MessageFields)
            {
                if (field.Type != MessageField.Types.DataDisplay || field.IsDeleted())
                {
                    continue;
                }
                DataItem dataItem = _Project.GetDataItem(field.DataDisplayLID);
                if (dataItem != null)
                {
                    _Project.XRef.AddMessageXRefItem(dataItem, _MessageID, field.StartCell, FlowChart_Resources.XRef_Message);
                }
            }
        }

        /// <summary>
        /// Renumbers the data items shown by the message after items were moved or deleted.
        /// </summary>
        public void OffsetDataItems(DataItemOffsetObject dioo)
        {
            bool changesMade = false;
            bool hasDeletedItem = false;

            foreach (MessageField field in _MessageFields)
            {
                field.OffsetDataItem(dioo, ref changesMade, ref hasDeletedItem);
            }

            if (changesMade)
            {
                _ChangesMade = true;
            }
        }

        /// <summary>
        /// Writes the message to its MessageField rows, replacing those it had: one row per field
        /// and one per setting.
        /// </summary>
        public void Save()
        {
            DataTable table = _Project.ProjectDS.MessageField;

            foreach (DataRow row in table.Select("DataItem_ID=" + Convert.ToString(_MessageID)))
            {
                row.Delete();
            }

            foreach (MessageField field in _MessageFields)
            {
                AddFieldRow(table, field.StartCell, field.Text);
            }
            AddFieldRow(table, DestinationCell, ((byte)_Destination).ToString(CultureInfo.InvariantCulture));
            AddFieldRow(table, LineClearsCell, _LineClears.ToString());
            AddFieldRow(table, ScaleFactorCell, _ScaleFactor.ToString(CultureInfo.InvariantCulture));

            _ChangesMade = false;
        }

        private void AddFieldRow(DataTable table, int cell, string text)
        {
            DataRow row = table.NewRow();
            row["DataItem_ID"] = _MessageID;
            row["Cell"] = cell;
            row["Text"] = text;
            table.Rows.Add(row);
        }

        public override string ToString()
        {
            return string.Format("Message {0}: {1} fields", _LogicalID, _MessageFields.Count);
        }

        public override bool Equals(object obj)
        {
            if (obj == null || GetType() != obj.GetType())
            { return false; }
            return Equals((Message)obj);
        }
        /// <summary>
        /// Two messages are equal when they have the same fields, line clear flags, scale factor,
        /// destination and data entry field: what the message editor edits. The project, the IDs
        /// and ChangesMade are ignored.
        /// </summary>
        public bool Equals(Message message)
        {
            if (object.ReferenceEquals(message, null) || _MessageFields.Count != message._MessageFields.Count)
            { return false; }
            for (int i = 0; i < _MessageFields.Count; i++)
            {
                if (_MessageFields[i] != message._MessageFields[i])
                { return false; }
            }
            return _LineClears.ToString() == message._LineClears.ToString() && _ScaleFactor == message._ScaleFactor
                && _Destination == message._Destination && _DataEntryType == message._DataEntryType
                && _DataEntryLocation == message._DataEntryLocation;
        }
        public static bool operator == (Message message1, Message message2)
        { return object.ReferenceEquals(message1, null) ? object.ReferenceEquals(message2, null) : message1.Equals(message2); }
        public static bool operator != (Message message1, Message message2)
        { return !(message1 == message2); }
        /// <summary>
        /// Built only from values that Equals compares, so equal messages hash alike.
        /// </summary>
        public override int GetHashCode()
        { return (_LineClears.ToString() + string.Join("|", _MessageFields)).GetHashCode() ^ _Destination.GetHashCode(); }

        #endregion
    }
}
