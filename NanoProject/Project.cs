/*
 * Keeps the working state of one open project: a ProjectDataSet owned by an XML DAL connection,
 * the hardware configuration rebuilt from XML, the FlowChart and Message objects, and a
 * cross-reference table. A project is set up by the constructor and then either New followed by
 * LoadBaseUnitConfiguration, or Load. Save writes through the same connection, but first removes
 * the system flags that exist only in memory and switches Logical_IDs to invariant prefixes, then
 * puts both back. ChangeModuleConfig adds or deletes data item rows, renumbers later indexes and
 * shifts references in charts and messages. DataItem edits are checked by DataTable column events,
 * which are switched off during bulk rewrites, and subscribers are told about changes through
 * callback lists.
 */
namespace NanoProject {
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Globalization;
    using System.IO;
    using System.Text;
    using System.Xml;
    using System.Reflection;
    using NanoProject.Blocks;
    using NanoProject.DAL;
    using NanoProject.Rules;
    using NanoProject.Resources;
    using Utilities;

    /// <summary>
    /// Holds one open project: the ProjectDataSet behind it, the module configuration, the loaded
    /// flowcharts and messages, and the cross-reference table. The ProjectDataSet is the one owned
    /// by the XML connection opened in the constructor, so loading and saving through that
    /// connection act on this same data.
    /// </summary>
    internal sealed class Project : ProjectPropertyType, IDisposable, IProject
    {
        /// <summary>
        /// Same object as _DAL[_XML].ProjectDS, assigned once in the constructor. Every read, edit,
        /// Load and Save goes through this one instance, so replacing one reference without the
        /// other would make Save write data other than the data being edited.
        /// </summary>
        private ProjectDataSet _ProjectDS;
        /// <summary>
        /// Read from the ID column of the project row in New and Load. Load uses it as the
        /// Project_ID filter when it selects the flowchart rows to build.
        /// </summary>
        private long _ProjectID;
        /// <summary>
        /// Created in New and parsed from the GUID column in Load. The GUID setter changes only
        /// this field and not the row.
        /// </summary>
        private Guid _ProjectGUID;
        /// <summary>
        /// Replaced as a whole by New and LoadProjectConfiguration. ChangeModuleConfig changes the
        /// module configurations inside it in place, and GetConfigurationXMLString serialises it on
        /// Save.
        /// </summary>
        private NanoConfig _Configuration;
        private NanoConfig.GSMConfig _GSMConfiguration;
        /// <summary>
        /// Empty until Load or SaveAs sets it. Save writes to whatever path is held here.
        /// </summary>
        private string _FilePath;
        /// <summary>
        /// Handle returned by _DAL.Open in the constructor. Every DAL call in this class indexes
        /// the manager with it, because this is the only connection opened here.
        /// </summary>
        private int _XML;
        private DALConnectionManager _DAL;
        /// <summary>
        /// One view per DataType row, keyed by type. It stays null until SetupDataItemViews runs,
        /// so GetDataItemView and ValidateIOConfig can only be used after Load or
        /// LoadBaseUnitConfiguration.
        /// </summary>
        private SortedList<DITypes, DataView> _DataItemViews;
        /// <summary>
        /// Logical index of the first system flag, which equals the number of user flags. Load
        /// takes it from the stored flag count and LoadBaseUnitConfiguration from the base unit
        /// row. ChangeModuleConfig moves it when the flag count changes, and AddSystemFlags and
        /// RemoveSystemFlags place their rows from it.
        /// </summary>
        private int _FirstSystemFlagIndex;
        /// <summary>
        /// Register counterpart of _FirstSystemFlagIndex. It feeds the first system register index
        /// of the base module in ChangeModuleConfigRecalcStartIndices.
        /// </summary>
        private int _FirstSystemRegisterIndex;
        /// <summary>
        /// Replaced by a new list in most property setters and in New and Load, and cleared in
        /// Save. Callers should read ErrorList after the call they care about instead of keeping an
        /// older reference.
        /// </summary>
        private ErrorList _ErrorList;
        /// <summary>
        /// Kept apart from _FlowCharts.Count. AddFlowChart and RemoveFlowChart change it by one,
        /// and Load sets it from the FlowChart row count.
        /// </summary>
        private int _FlowChartCount;
        /// <summary>
        /// Live list handed out by the FlowCharts property. Validate, RegenerateXRef, ChangesMade,
        /// OffsetAllDataItemReferences and import all walk it.
        /// </summary>
        private List<FlowChart> _FlowCharts;
        /// <summary>
        /// Set from the Block row count in Load. Otherwise only the public setter changes it.
        /// </summary>
        private int _BlockCount;
        /// <summary>
        /// Message N has to sit at position N, because LoadMessages places fields by LogicalIndex
        /// and GetMessageText indexes this list.
        /// </summary>
        private List<Message> _Messages;
        /// <summary>
        /// Set by setters and by AddFlowChart. The ChangesMade getter also caches positive checks
        /// in it, and only Save or setting ChangeTypes.None clears it.
        /// </summary>
        private bool _ChangesMade;
        /// <summary>
        /// Kept apart from _ChangesMade, so a configuration edit is still reported after
        /// _ChangesMade has been reset by a Project row check. Save and setting None clear it.
        /// </summary>
        private bool _ConfigChangesMade;
        /// <summary>
        /// Cleared at the start of each ColumnChanging call that is not suppressed and set when a
        /// Logical_ID, Tag_Name or SubType_ID change is accepted. ColumnChanged reads it to decide
        /// whether to notify subscribers.
        /// </summary>
        private bool _DescriptorChanged;
        /// <summary>
        /// Set only around the nested Initial_Value reset in the SubType_ID branch of
        /// ColumnChanging, so that inner change skips validation.
        /// </summary>
        private bool _IgnoreColumnChangeEvent;
        /// <summary>
        /// Mirrors whether the two DataItem column handlers are attached. It starts false, so no
        /// validation runs while Load or LoadBaseUnitConfiguration builds rows.
        /// </summary>
        private bool _DataItemColumEventsEnable;
        /// <summary>
        /// Save checks the file for read-only only when this is Existing, and sets it to Existing
        /// after every save attempt that gets past that check.
        /// </summary>
        private CreationMode _Mode;
        /// <summary>
        /// Cleared and refilled by RegenerateXRef. RemoveFlowChart deletes a chart's rows from it,
        /// and ColumnChanging queries it to see whether a data item is referenced.
        /// </summary>
        private XRefTable _XRef;
        /// <summary>
        /// Only its schema is built in this class: four tables with the same columns, keyed by
        /// Logical_ID.
        /// </summary>
        private DataSet _DebugDS;
        /// <summary>
        /// Loaded at most once by OpenConfigurationDS and kept after that. Dispose releases it.
        /// </summary>
        private ConfigurationDataSet _ConfigDS;
        private DataItemOffsetObject _DataItemOffsets;

        /// <summary>
        /// Subscribers called from ColumnChanged with a DataItemDescriptor. Dispose sets this list
        /// to null, so registering after disposal would fail.
        /// </summary>
        private List<DataItemDescriptorCallBack> _DataItemDescriptor = new List<DataItemDescriptorCallBack>();
        /// <summary>
        /// Subscribers are added and removed through RegisterHSCCallBackSubscriber and
        /// RemoveHSCCallBackSubscriber.
        /// </summary>
        private List<HighSpeedCounterChanged> _HighSpeedCounterChanged = new List<HighSpeedCounterChanged>();
        /// <summary>
        /// Called in registration order at the end of ChangeModuleConfig, after rows, references
        /// and start indexes have all been updated.
        /// </summary>
        private List<HardwareConfigurationChanged> _HardwareConfigurationChanged = new List<HardwareConfigurationChanged>();

        /// <summary>
        /// Raised by RemoveFlowChart only when the caller passes raiseEvent true. The
        /// single-argument overload passes false.
        /// </summary>
        public event FlowChartChangeDelegate FlowChartRemoved;
        /// <summary>
        /// Raised by RenameFlowChart only when raiseEvent is true. The name is changed either way.
        /// </summary>
        public event FlowChartChangeDelegate FlowChartRenamed;

        /// <summary>
        /// Disposes the per-type data item views, every flowchart and the configuration DataSet.
        /// The descriptor subscriber list is set to null, so RemoveDICallBackSubscriber has to
        /// check for null after disposal.
        /// </summary>
        void IDisposable.Dispose()
        {
            if (this._DataItemViews != null)
            {
                // Each view was built over the DataItem table by SetupDataItemViews. Disposing a
                // view does not touch the table's rows.
                foreach (KeyValuePair<DITypes, DataView> entry in this._DataItemViews)
                {
                    entry.Value.Dispose();
                }
            }
            if (this._FlowCharts != null)
            {
                // Every element is cast to IDisposable. A FlowChart that did not implement it
                // would throw here.
                IEnumerator enumerator2 = this._FlowCharts.GetEnumerator();
                while (enumerator2.MoveNext())
                {
                    ((IDisposable) enumerator2.Current).Dispose();
                }
            }
            // Setting the list to null stops any further descriptor callbacks from being removed.
            // RemoveDICallBackSubscriber checks for null for this reason.
            if (_DataItemDescriptor != null)
            {
                this._DataItemDescriptor = null;
            }
            if (this._ConfigDS != null)
            {
                this._ConfigDS.Dispose();
            }
        }

        /// <summary>
        /// Returns true only when no new errors were added. Errors already in the list before the
        /// call are ignored, because the result compares counts before and after.
        /// </summary>
        public bool Validate(ErrorList errors)
        {
            // The starting count is saved so that errors already in the caller's list do not make
            // the result false.
            int count = errors.Count;
            ValidateIOConfig(errors);
            // Each chart appends its own findings to the same list after the I/O check has run.
            foreach (FlowChart item in _FlowCharts)
            {
                item.Validate(errors);
            }
            return errors.Count == count;
        }

        /// <summary>
        /// Compares the data item count per type with the total of the module configuration counts.
        /// Flags and registers are stored as one table each, so user and system parts are found by
        /// subtracting the other part's configured total.
        /// </summary>
        public void ValidateIOConfig(ErrorList errors)
        {
            // The list is keyed by every DIType that module configs track. It starts at zero and
            // adds each module's count for that type.
            SortedList<DITypes, int> sortedList = new SortedList<DITypes, int>(NanoConfig.ModuleConfig.DITypeList.Count);

            // populate sorted list
            foreach (DITypes diType in NanoConfig.ModuleConfig.DITypeList)
            {
                // Every type starts at zero so that the += below has an entry to add to.
                sortedList.Add(diType, 0);

                // compute count of all modules
                foreach (ModuleTypes modType in NanoConfig.ModuleTypeList)
                {
                    // Every module type in NanoConfig.ModuleTypeList is looked up. A module that
                    // is not fitted adds its count as stored, which is presumably zero.
                    sortedList[diType] += Configuration.ModuleConfigList[modType].Count[diType];
                }
            }

            // compare counts
            foreach (DITypes diType in NanoConfig.ModuleConfig.DITypeList)
            {
                // Set by exactly one switch branch below, then compared with the configured total.
                int count;

                switch (diType)
                {
                    case DITypes.DIFLAG:
                        // User flags equal all flag rows minus the configured system flag count.
                        // For example, 40 flag rows and 8 system flags leave 32.
                        count = GetDataItemView(DITypes.DIFLAG).Count - sortedList[DITypes.DISYSFLAG];
                        break;
                    case DITypes.DIREGISTER:
                        count = GetDataItemView(DITypes.DIREGISTER).Count - sortedList[DITypes.DISYSREGISTER];
                        break;
                    case DITypes.DISYSFLAG:
                        // System flags equal all flag rows minus the configured user flag count.
                        // This is the same subtraction as above, the other way round.
                        count = GetDataItemView(DITypes.DIFLAG).Count - sortedList[DITypes.DIFLAG];
                        break;
                    case DITypes.DISYSREGISTER:
                        count = GetDataItemView(DITypes.DIREGISTER).Count - sortedList[DITypes.DIREGISTER];
                        break;
                    // Other types have a table of their own, so their view count is compared
                    // directly.
                    default:
                        count = GetDataItemView(diType).Count;
                        break;
                }

                // For example, if the modules are configured for 16 inputs in total but the input
                // view holds 14 rows, one error is added with Project=14 and Config=16.
                if (sortedList[diType] != count)
                {
                    // One message for each mismatching type, so several types can fail in one
                    // call.
                    errors.Add(string.Format("I/O count mismatch for {0}s: Project={1}, Config={2}", diType.ToString(), count, sortedList[diType]));
                }
            }
        }

        /// <summary>
        /// Copies charts from another project into this one and returns how many were imported. It
        /// returns 0 without importing anything when the total would pass the product's chart
        /// limit. A null chart list means every chart of the source project.
        /// </summary>
        public int ImportFlowcharts(IProject sourceProject, List<FlowChart> sourceFlowcharts, bool importTagNames, ErrorList importMessages)
        {
            // With no list given, every chart of the source project is imported. That is its live
            // list, so those charts are renamed and their blocks moved as described below.
            if (sourceFlowcharts == null)
            {
                sourceFlowcharts = sourceProject.FlowCharts;
            }

            // if not enough chart slots
            if (this._FlowCharts.Count + sourceFlowcharts.Count > Utilities.App.Product.MaxNumberFlowcharts)
            {
                // Nothing has been changed yet at this point. For example, 30 charts here plus 5
                // imported against a limit of 32 returns 0 and leaves both projects as they were.
                return 0;
            }

            // Charts are handled in list order. Each one is added to _FlowCharts before the next
            // name is checked, so two imported charts with the same name also get different
            // suffixes.
            foreach (FlowChart sourceFlowchart in sourceFlowcharts)
            {
                //  is this chart name already defined in the project?
                string newName = sourceFlowchart.Name;
                // Names are compared without regard to case. The loop keeps changing the suffix
                // until the name is free, so several clashes in a row end on the first free index.
                while (this._FlowCharts.Find( 
                    delegate(FlowChart fc)
                    {
                        // ToUpper uses the current culture, so this check ignores case, unlike
                        // FlowChartExists.
                        return fc.Name.ToUpper() == newName.ToUpper();
                    }
                    ) != null)
                {
                    // A name with no "_nn" ending enters the loop with 1, so "Pump" becomes
                    // "Pump_01". On the next pass "Pump_01" has '_' third from the end, "01"
                    // parses to 1 and is bumped to 2, giving "Pump_02". If the two final
                    // characters are not digits, as in "AB_CD", the number becomes 0 and the
                    // result is "AB_00".
                    int number = 1;

                    //  Is the name suffix an index '_01' to '_99'?
                    if (newName.Length > 3 && newName[newName.Length - 3] == '_')
                    {
                        //  Bump the index number
                        if (!int.TryParse(newName.Substring(newName.Length - 2), out number))
                            number = 0;
                        else
                            number++;
                        //  Remove the current suffix
                        newName = newName.Substring(0, newName.Length - 3);
                    }
                    else
                    {
                        //  Shorten the original name to make room for the suffix.
                        int overflow = newName.Length + 3 - Limits.Max_FlowchartNameLength;
                        // overflow is how many characters the name plus "_nn" would exceed the
                        // chart name limit by. A positive value shortens the name so that the
                        // suffix fits.
                        if (overflow > 0)
                        {
                            // The cut length is based on the source name, not on newName. The two
                            // are the same only on the first pass through the loop.
                            newName = newName.Substring(0, sourceFlowchart.Name.Length - overflow);
                        }
                    }
                    //  Append '_xx'
                    newName = string.Format("{0}_{1:d2}", newName, number);
                }
                // This renames the source chart object itself. The caller's FlowChart instance
                // keeps the new name.
                sourceFlowchart.Name = newName;

                // format DS, add to project DS, and update xref
                this.Utility_AddFlowchart(sourceProject, sourceFlowchart, importTagNames, importMessages);
            }

            // Every chart in the list goes through the loop, so this equals the number of charts
            // imported.
            return sourceFlowcharts.Count;
        }

        /// <summary>
        /// Moves the blocks, connectors and notes of the source chart into a new chart of this
        /// project. The blocks are moved as they are, not copied, so the source chart loses
        /// ownership of them.
        /// </summary>
        private void Utility_AddFlowchart(IProject sourceProject, FlowChart sourceFlowchart, bool importTagNames, ErrorList importMessages)
        {
            // addInitialLogic is false, so the new chart starts empty and holds only what is moved
            // in below. AddFlowChart also gives it the next execution order and a free execution
            // ID.
            FlowChart newFlowchart = this.AddFlowChart(sourceFlowchart.Name, sourceFlowchart.Type, false);

            // move the source blocks into the new chart and update their data item references
            foreach (BlockBase block in sourceFlowchart.Blocks)
            {
                // The block now belongs to the new chart, so later saves and reference updates act
                // on this project.
                block.FlowChart = newFlowchart;
                // -1 marks the block as not yet stored, so the save that follows writes it as a
                // new row in this project's DataSet.
                block.DAL_ID = -1;
                // The block object is added as it is, with its position and properties unchanged.
                newFlowchart.AddBlock(block, false);
                // The expression is parsed again from its text and its data items are remapped, so
                // its references point at this project's data items instead of the source
                // project's.
                block.Expression.ParseStringIntoExpression(block.ExpressionStr);
                // Operands are remapped against this project's data items using the source project
                // for lookups. Tag names are taken over as ImportDataItem decides, and conflicts
                // go to importMessages.
                block.ImportDataItems(sourceProject, importTagNames, importMessages);
                // The display text is rebuilt because operands may have been renamed or marked
                // deleted during the import.
                block.UpdateBlockText();
            }

            // Connector point lists are shared with the source chart, not copied.
            foreach (KeyValuePair<int, List<ConnectorPoint>> entry in sourceFlowchart.Connectors)
            {
                // Connector and note keys are copied unchanged. Dictionary.Add throws if the new
                // chart already holds the same key.
                newFlowchart.Connectors.Add(entry.Key, entry.Value);
            }
            // Notes are added under their source keys, like connectors.
            foreach (KeyValuePair<int, Note> entry in sourceFlowchart.Notes)
            {
                newFlowchart.Notes.Add(entry.Key, entry.Value);
            }

            // The chart is saved and then reloaded, so its in-memory state matches the rows just
            // written.
            newFlowchart.Save(true);
            // Reload runs after the save so the chart's objects match the new rows and their new
            // IDs.
            newFlowchart.Reload();
        }

        /// <summary>
        /// Creates an empty project around an XML DAL connection and builds the debug snapshot
        /// schema. The project data itself comes later, from New, Load or
        /// LoadBaseUnitConfiguration.
        /// </summary>
        internal Project(CreationMode Mode)
        {
            // Decides whether Save checks the file for read-only first. Save sets it to Existing
            // afterwards.
            this._Mode = Mode;
            // Starts empty so HasErrors is false before any operation runs.
            this._ErrorList = new ErrorList();
            // An empty path makes FileName return an empty string until Load or SaveAs sets a
            // path.
            this._FilePath = string.Empty;
            this._FlowCharts = new List<FlowChart>();
            this._Messages = new List<Message>();

            // The manager can hold several connections. Only the XML one opened below is used in
            // this class.
            this._DAL = new DALConnectionManager();
            this._XRef = new XRefTable();

            // The returned handle is kept in _XML and used for every later DAL call.
            this._XML = this._DAL.Open(DALTypes.XML);
            // The connection is given a fresh ProjectDataSet and then read back, so this class and
            // the DAL hold the same instance. The DAL's Load fills this object and its Save writes
            // it.
            this._DAL[this._XML].ProjectDS = new ProjectDataSet();
            this._ProjectDS = this._DAL[this._XML].ProjectDS;

            // build schema for Debug Snapshot
            this._DebugDS = new DataSet();

            // The four debug tables are named after chart, block, force and system flag data. Only
            // their columns and keys are set up here.
            this._DebugDS.Tables.Add(new DataTable("FlowChart"));
            this._DebugDS.Tables.Add(new DataTable("Block"));
            this._DebugDS.Tables.Add(new DataTable("Force"));
            this._DebugDS.Tables.Add(new DataTable("SystemFlags"));

            // All four debug tables get the same columns, keyed by Logical_ID.
            for (int i = 0; i <= this._DebugDS.Tables.Count - 1; i++)
            {
                DataColumnCollection col = this._DebugDS.Tables[i].Columns;
                // Logical_ID has to be the first column, because the primary key below takes
                // Columns[0].
                col.Add("Logical_ID", typeof(string));
                col.Add("Tag_Name", typeof(string));
                col.Add("Type", typeof(string));
                // DIType and DISubType hold enum values, while Type and SubType are text.
                col.Add("DIType", typeof(DITypes));
                col.Add("SubType", typeof(string));
                col.Add("DISubType", typeof(DISubTypes));
                col.Add("Value", typeof(string));
                col.Add("Preset", typeof(string));

                // With Logical_ID as the key, adding a second row with the same Logical_ID to a
                // debug table throws a constraint exception.
                this._DebugDS.Tables[i].PrimaryKey = new DataColumn[] { this._DebugDS.Tables[i].Columns[0] };
            }

            // A fresh offset object. ChangeModuleConfig builds its own local offset object for
            // each call.
            this._DataItemOffsets = new DataItemOffsetObject();
        }

        #region Properties
        /// <summary>
        /// Hooks or unhooks the DataItem column events. Code that rewrites many data item rows
        /// switches this off first, so the validation and renaming in ColumnChanging do not run on
        /// each change.
        /// </summary>
        [Browsable(false)]
        public bool DataItemColumnEventsEnable
        {
            get
            {
                // Reflects the last value set, not a check of the table's handler lists.
                return this._DataItemColumEventsEnable;
            }
            set
            {
                // This guard keeps a handler from being added twice, which would make the events
                // fire twice.
                if (this._DataItemColumEventsEnable != value)
                {
                    // The flag changes before the handlers, so reading it always shows the
                    // intended state.
                    this._DataItemColumEventsEnable = value;
                    if (this._DataItemColumEventsEnable)
                    {
                        // ColumnChanging validates and can rewrite the proposed value.
                        // ColumnChanged notifies descriptor subscribers after the value is stored.
                        this._ProjectDS.Tables["DataItem"].ColumnChanging += new DataColumnChangeEventHandler(this.Project_DataItem_ColumnChanging);
                        this._ProjectDS.Tables["DataItem"].ColumnChanged += new DataColumnChangeEventHandler(this.Project_DataItem_ColumnChanged);
                    }
                    else
                    {
                        // A new delegate for the same method and target compares equal to the one
                        // added, so this removes the earlier handler.
                        this._ProjectDS.Tables["DataItem"].ColumnChanging -= new DataColumnChangeEventHandler(this.Project_DataItem_ColumnChanging);
                        this._ProjectDS.Tables["DataItem"].ColumnChanged -= new DataColumnChangeEventHandler(this.Project_DataItem_ColumnChanged);
                    }
                }
            }
        }

        [ReadOnly(true)]
        public string Name
        {
            get
            {
                // Reads row 0 of the Project table. Before New or Load fills that table this
                // throws, and the other row-backed properties have the same limit.
                return (string) this._ProjectDS.Project.Rows[0]["Name"];
            }
            set
            {
                // Every property setter starts a new error list. HasErrors therefore only reflects
                // the most recent setter or operation.
                this._ErrorList = new ErrorList();
                // A null name throws here, because Length is read before any other check.
                if (value.Length == 0)
                {
                    this._ErrorList.Add(Project_Resources.ProjectNameNull);
                }
                else
                {
                    // Collects every character not found in ValidCharactersForName. Any such
                    // character rejects the whole name and leaves the stored name as it was.
                    StringBuilder builder = new StringBuilder();
                    for (int i = 0; i < value.Length; i++)
                    {
                        // Each character is checked as a one-character string against the resource
                        // string of allowed characters.
                        string str = value.Substring(i, 1);
                        if (!Project_Resources.ValidCharactersForName.Contains(str))
                        {
                            builder.Append(str);
                        }
                    }
                    // Only the length of the collected text is used. The rejected characters are
                    // not reported in the error.
                    if (builder.Length > 0)
                    {
                        this._ErrorList.Add(Project_Resources.IllegalCharsinName);
                    }
                    else
                    {
                        // Trimming and cutting to length happen only after the character check has
                        // passed.
                        value = value.Trim();
                        // For example, a trimmed name three characters over the limit loses its
                        // last three characters.
                        if (value.Length > Limits.Max_ProjectNameLength)
                        {
                            value = value.Substring(0, Limits.Max_ProjectNameLength);
                        }
                        // This writes to the Project table, not to DataItem, so no DataItem column
                        // events run.
                        this._ProjectDS.Project.Rows[0]["Name"] = value;
                        this._ChangesMade = true;
                    }
                }
            }
        }

        [ReadOnly(true)]
        public string Description
        {
            get
            {
                // A null description is stored as DBNull, and this check turns that into an empty
                // string.
                if (!this._ProjectDS.Project.Rows[0].IsNull("Description"))
                {
                    return (string) this._ProjectDS.Project.Rows[0]["Description"];
                }
                return string.Empty;
            }
            set
            {
                this._ErrorList = new ErrorList();
                // Null is allowed and stored, and the getter then returns an empty string. Text
                // longer than the column's MaxLength is cut, not refused.
                if (value != this._ProjectDS.Project.Rows[0]["Description"].ToString())
                {
                    // The stored value is compared through ToString, which gives "" for DBNull. So
                    // setting "" over a missing description changes nothing and does not set
                    // _ChangesMade.
                    if ((value != null) && (value.Length > this._ProjectDS.Project.Columns["Description"].MaxLength))
                    {
                        // The cut keeps the first MaxLength characters and stores them without
                        // reporting an error.
                        value = value.Substring(0, this._ProjectDS.Project.Columns["Description"].MaxLength);
                    }
                    this._ProjectDS.Project.Rows[0]["Description"] = value;
                    this._ChangesMade = true;
                }
            }
        }

        [Browsable(false)]
        public NanoConfig Configuration
        {
            get
            {
                return this._Configuration;
            }
            set
            {
                this._Configuration = value;
            }
        }

        [Browsable(false)]
        public NanoConfig.GSMConfig GSMConfiguration
        {
            get
            {
                return this._GSMConfiguration;
            }
            set
            {
                this._GSMConfiguration = value;
            }
        }

        [Browsable(false)]
        public XRefTable XRef
        {
            get
            {
                return this._XRef;
            }
            set
            {
                this._XRef = value;
            }
        }

        [Browsable(false), ReadOnly(true)]
        public Guid GUID
        {
            get
            {
                return this._ProjectGUID;
            }
            set
            {
                // Only the field changes. The GUID column of the project row is written in New and
                // not updated here.
                this._ProjectGUID = value;
            }
        }

        [ReadOnly(true)]
        public DateTime CreateDate
        {
            get
            {
                // The cast throws if Create_Date holds DBNull. New always fills it.
                return (DateTime) this._ProjectDS.Project.Rows[0]["Create_Date"];
            }
            set
            {
                this._ErrorList = new ErrorList();
                this._ProjectDS.Project.Rows[0]["Create_Date"] = value;
                this._ChangesMade = true;
            }
        }

        [ReadOnly(true)]
        public string CreatedBy
        {
            get
            {
                return (string) this._ProjectDS.Project.Rows[0]["Create_User"];
            }
            set
            {
                this._ErrorList = new ErrorList();
                this._ProjectDS.Project.Rows[0]["Create_User"] = value;
                this._ChangesMade = true;
            }
        }

        [ReadOnly(true)]
        public DateTime EditDate
        {
            get
            {
                // Save sets this to the current time on every save, just before the file is
                // written.
                return (DateTime) this._ProjectDS.Project.Rows[0]["Last_Edit_Date"];
            }
            set
            {
                this._ErrorList = new ErrorList();
                this._ProjectDS.Project.Rows[0]["Last_Edit_Date"] = value;
                this._ChangesMade = true;
            }
        }

        [ReadOnly(true)]
        public string EditedBy
        {
            get
            {
                // Save sets this from the application user name. Until then, a new project has no
                // value, and the cast throws on DBNull.
                return (string) this._ProjectDS.Project.Rows[0]["Last_Edit_User"];
            }
            set
            {
                this._ErrorList = new ErrorList();
                this._ProjectDS.Project.Rows[0]["Last_Edit_User"] = value;
                this._ChangesMade = true;
            }
        }

        [ReadOnly(true)]
        public string MajorVersion
        {
            get
            {
                // Version is stored as "major<delimiter>minor". If there is no delimiter, the
                // MinorVersion getter and both setters fail on index 1.
                return Convert.ToString(this._ProjectDS.Project.Rows[0]["Version"]).Split(new string[] { Project_Resources.Version_Delimiter }, StringSplitOptions.None)[0];
            }
            set
            {
                this._ErrorList = new ErrorList();
                // A delimiter inside the major part would move the split point, so it is refused.
                // The minor setter has no such check.
                if (value.Contains(Project_Resources.Version_Delimiter))
                {
                    this._ErrorList.Add(Project_Resources.Project_VersionCannotContainDelimiter);
                }
                else
                {
                    // The stored text is split on the delimiter and index 1 is kept. For a stored
                    // "1<d>0" and a new major "2", the result is "2<d>0".
                    string[] strArray = Convert.ToString(this._ProjectDS.Project.Rows[0]["Version"]).Split(new string[] { Project_Resources.Version_Delimiter }, StringSplitOptions.None);
                    this._ProjectDS.Project.Rows[0]["Version"] = value + Project_Resources.Version_Delimiter + strArray[1];
                    this._ChangesMade = true;
                }
            }
        }

        [ReadOnly(true)]
        public string MinorVersion
        {
            get
            {
                // Index 1 is the text after the first delimiter. A stored value with more than one
                // delimiter returns only the part between the first two.
                return Convert.ToString(this._ProjectDS.Project.Rows[0]["Version"]).Split(new string[] { Project_Resources.Version_Delimiter }, StringSplitOptions.None)[1];
            }
            set
            {
                this._ErrorList = new ErrorList();
                // Rebuilds the value from the old major part and the new minor text. A delimiter
                // inside value is stored as given.
                string[] strArray = Convert.ToString(this._ProjectDS.Project.Rows[0]["Version"]).Split(new string[] { Project_Resources.Version_Delimiter }, StringSplitOptions.None);
                this._ProjectDS.Project.Rows[0]["Version"] = strArray[0] + Project_Resources.Version_Delimiter + value;
                this._ChangesMade = true;
            }
        }

        [ReadOnly(true)]
        public string FilePath
        {
            get
            {
                return this._FilePath;
            }
            set
            {
                // Setting the path neither loads nor saves. SaveAs sets it and then calls Save.
                this._FilePath = value;
            }
        }

        [Browsable(false)]
        public string FileName
        {
            get
            {
                // Directory and extension are removed. For an empty path the result is an empty
                // string.
                return Path.GetFileNameWithoutExtension(this._FilePath);
            }
        }

        [Browsable(false)]
        public ChangeTypes ChangesMade
        {
            get
            {
                // A cached positive answer is returned at once, without checking charts, messages
                // or the DataSet.
                if (this._ChangesMade)
                {
                    return ChangeTypes.Changes;
                }
                // The getter stores each check's result in _ChangesMade, so a positive answer
                // stays set until it is cleared by Save or by setting None.
                this._ChangesMade = this._ConfigChangesMade;
                if (this._ChangesMade)
                {
                    return ChangeTypes.Changes;
                }
                // The charts are checked only when there are no config changes. Find stops at the
                // first chart that reports changes.
                this._ChangesMade = (this._FlowCharts.Find(new Predicate<FlowChart>(FlowChartChangesMade)) != null ? 1 : 0) != 0;
                if (this._ChangesMade)
                {
                    return ChangeTypes.Changes;
                }
                // Messages are checked after charts. Each check writes its result into
                // _ChangesMade, so a false here clears it.
                this._ChangesMade = (this._Messages.Find(new Predicate<Message>(MessageChangesMade)) != null ? 1 : 0) != 0;
                if (this._ChangesMade)
                {
                    return ChangeTypes.Changes;
                }
                // Only once no object-level flag is set does the DataSet decide, and it separates
                // preference-only edits from real changes.
                if (this._ProjectDS.HasChanges())
                {
                    // GetChanges returns a copy holding only added, changed or deleted rows, so a
                    // table with rows there was touched.
                    DataSet changes = this._ProjectDS.GetChanges();
                    List<string> changedTables = new List<string>();
                    for (int i = 0; i < changes.Tables.Count; i++)
                    {
                        // Empty tables in the copy are skipped, so only tables that really changed
                        // are counted.
                        if (changes.Tables[i].Rows.Count > 0)
                        {
                            changedTables.Add(changes.Tables[i].TableName);
                        }
                    }
                    // Changes in any table other than Project, or in more than one table, count as
                    // full changes.
                    if ((changedTables.Count != 1) || (changedTables[0] != "Project"))
                    {
                        // For example, an edit to one DataItem row puts "DataItem" in the list, so
                        // the result is a full change.
                        return ChangeTypes.Changes;
                    }
                    List<string> changedColumns = new List<string>();
                    // Only row 0 is checked, since the project table holds a single row.
                    DataRow row = changes.Tables["Project"].Rows[0];
                    // Every column of the project row is compared between its Current and Original
                    // versions.
                    for (int j = 0; j < changes.Tables["Project"].Columns.Count; j++)
                    {
                        bool changed = false;
                        // Only Int64, String and DateTime columns are compared. A column of any
                        // other type never counts as changed here.
                        switch (row[j].GetType().Name)
                        {
                            case "Int64":
                                // The type name of the current value picks the comparison. DBNull
                                // gives "DBNull", so a column whose current value is null is never
                                // marked as changed.
                                changed = Convert.ToInt64(row[j, DataRowVersion.Current]) != Convert.ToInt64(row[j, DataRowVersion.Original]);
                                break;

                            case "String":
                                changed = Convert.ToString(row[j, DataRowVersion.Current]) != Convert.ToString(row[j, DataRowVersion.Original]);
                                break;

                            case "DateTime":
                                changed = Convert.ToDateTime(row[j, DataRowVersion.Current]) != Convert.ToDateTime(row[j, DataRowVersion.Original]);
                                break;
                        }
                        if (changed)
                        {
                            changedColumns.Add(changes.Tables["Project"].Columns[j].ColumnName);
                        }
                    }
                    // The row was touched but every compared value is the same as before, for
                    // example a column written with its old value.
                    if (changedColumns.Count == 0)
                    {
                        return ChangeTypes.None;
                    }
                    // For example, when only the Preferences string was written since the last
                    // AcceptChanges, the result is PreferencesOnly and callers can treat it as a
                    // minor change.
                    if ((changedColumns.Count == 1) && (changedColumns[0] == "Preferences"))
                    {
                        return ChangeTypes.PreferencesOnly;
                    }
                    return ChangeTypes.Changes;
                }
                return ChangeTypes.None;
            }
            set
            {
                // Setting None clears both flags. Changes sets the flag. PreferencesOnly can only
                // be derived, so setting it throws.
                ChangeTypes types = value;
                // None resets both stored flags. Any other value is handled by the checks below.
                if (types != ChangeTypes.None)
                {
                    if (types == ChangeTypes.PreferencesOnly)
                    {
                        throw new Exception("Project.ChangesMade: Cannot set ChangeType=ProjectRowOnly");
                    }
                    // Values other than None, Changes and PreferencesOnly are ignored without
                    // effect.
                    if (types != ChangeTypes.Changes)
                    {
                        return;
                    }
                    this._ChangesMade = true;
                }
                else
                {
                    this._ConfigChangesMade = false;
                    this._ChangesMade = false;
                }
            }
        }

        [Browsable(false)]
        public string Preferences
        {
            get
            {
                // Stored as one string in the project row. The cast throws when the column is
                // DBNull.
                return (string) this._ProjectDS.Project.Rows[0]["Preferences"];
            }
            set
            {
                // _ChangesMade is not set here. The change is seen through the DataSet, which lets
                // the getter report PreferencesOnly.
                this._ProjectDS.Project.Rows[0]["Preferences"] = value;
            }
        }

        [Browsable(false)]
        public CreationMode CreationMode
        {
            get
            {
                return this._Mode;
            }
            set
            {
                this._Mode = value;
            }
        }

        [Browsable(false)]
        public List<FlowChart> FlowCharts
        {
            get
            {
                // The caller gets the live list. Adding or removing through it does not update
                // _FlowChartCount or the XRef table.
                return this._FlowCharts;
            }
        }

        [Browsable(false)]
        public List<Message> Messages
        {
            get
            {
                return this._Messages;
            }
        }

        [Browsable(false)]
        public ProjectDataSet ProjectDS
        {
            get
            {
                // The DAL connection writes and reads this same DataSet object.
                return this._ProjectDS;
            }
        }

        /// <summary>
        /// The configuration DataSet is opened on first use and kept after that.
        /// </summary>
        [Browsable(false)]
        public DataSet ConfigurationDS
        {
            get
            {
                // If loading fails, an error is added to _ErrorList and this returns null.
                this.OpenConfigurationDS();
                return this._ConfigDS;
            }
        }

        [Browsable(false)]
        private string FormatHMS(string value)
        {
            // An empty value formats as zero time, which the timer and output branches of
            // ColumnChanging store after validation.
            if (value.Length == 0)
            {
                return "00:00:00";
            }
            // The number of ':' parts picks the layout. Convert.ToInt32 throws on text that is not
            // numeric, so callers pass only values ValidateHMS accepted.
            string[] strArray = value.Split(':');
            switch (strArray.Length)
            {
                case 1:
                    // One part is seconds, for example "5" gives "00:00:05".
                    return string.Format("00:00:{0:00}", Convert.ToInt32(strArray[0]));

                case 2:
                    // Two parts are minutes and seconds, for example "3:7" gives "00:03:07".
                    return string.Format("00:{0:00}:{1:00}", Convert.ToInt32(strArray[0]), Convert.ToInt32(strArray[1]));

                case 3:
                    // Three parts are hours, minutes and seconds, for example "1:2:3" gives
                    // "01:02:03". Values over 99 print with more digits.
                    return string.Format("{0:00}:{1:00}:{2:00}", Convert.ToInt32(strArray[0]), Convert.ToInt32(strArray[1]), Convert.ToInt32(strArray[2]));
            }
            // More than three parts give an empty string. ValidateHMS rejects that case first.
            return string.Empty;
        }

        [Browsable(false)]
        private string ValidateHMS(string value)
        {
            // An empty value is valid here. Callers choose whether empty input becomes zero time.
            if (value.Length == 0)
            {
                return string.Empty;
            }
            // Parts are split on ':' only, so "1.30" is one part and fails the integer parse.
            string[] strArray = value.Split(':');
            StringBuilder builder = new StringBuilder();
            int numberValue = 0;
            int minuteValue = 0;
            int secondValue = 0;
            switch (strArray.Length)
            {
                case 1:
                    // Parsing uses the invariant culture, so digits and sign are read the same in
                    // every locale.
                    if (!int.TryParse(strArray[0], NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out secondValue))
                    {
                        return Project_Resources.DataItem_HMS_Seconds;
                    }
                    // A lone seconds value may go up to 99, for example "75" is accepted.
                    if ((secondValue < 0) || (secondValue > 99))
                    {
                        return Project_Resources.DataItem_HMS_SecondsLimit_xxS;
                    }
                    break;

                case 2:
                    // Only the first field that fails to parse is reported, because the later
                    // TryParse calls sit in else-if branches.
                    if (!int.TryParse(strArray[0], NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out minuteValue))
                    {
                        builder.Append(Project_Resources.DataItem_HMS_Minutes);
                    }
                    else if (!int.TryParse(strArray[1], NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out secondValue))
                    {
                        builder.Append(Project_Resources.DataItem_HMS_Seconds);
                    }
                    // Range checks run only when both parts parsed.
                    if (builder.Length == 0)
                    {
                        // When minutes are zero, seconds alone may reach 99, as in "0:75".
                        if (minuteValue != 0)
                        {
                            // With minutes present, minutes may reach 99 and seconds must be 0 to
                            // 59, for example "5:75" gives the seconds limit error.
                            if ((minuteValue < 0) || (minuteValue > 99))
                            {
                                builder.Append(Project_Resources.DataItem_HMS_MinutesLimit_xMS);
                            }
                            else if ((secondValue < 0) || (secondValue > 0x3b))
                            {
                                builder.Append(Project_Resources.DataItem_HMS_SecondsLimit);
                            }
                        }
                        else if ((secondValue < 0) || (secondValue > 99))
                        {
                            builder.Append(Project_Resources.DataItem_HMS_SecondsLimit_xxS);
                        }
                    }
                    break;

                // Three parts work the same way: the highest non-zero field may reach 99 and the
                // fields below it are limited to 59.
                case 3:
                    if (!int.TryParse(strArray[0], NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out numberValue))
                    {
                        builder.Append(Project_Resources.DataItem_HMS_Hours);
                    }
                    else if (!int.TryParse(strArray[1], NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out minuteValue))
                    {
                        builder.Append(Project_Resources.DataItem_HMS_Minutes);
                    }
                    else if (!int.TryParse(strArray[2], NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out secondValue))
                    {
                        builder.Append(Project_Resources.DataItem_HMS_Seconds);
                    }
                    if (builder.Length == 0)
                    {
                        // For example, "1:75:00" has hours 1, so minutes over 59 give the minutes
                        // limit error. "0:75:00" falls to the minutes branch, where 75 is
                        // accepted.
                        if (numberValue != 0)
                        {
                            if ((numberValue < 0) || (numberValue > 99))
                            {
                                builder.Append(Project_Resources.DataItem_HMS_HoursLimit_HMS);
                            }
                            else if ((minuteValue < 0) || (minuteValue > 0x3b))
                            {
                                builder.Append(Project_Resources.DataItem_HMS_MinutesLimit);
                            }
                            else if ((secondValue < 0) || (secondValue > 0x3b))
                            {
                                builder.Append(Project_Resources.DataItem_HMS_SecondsLimit);
                            }
                        }
                        else if (minuteValue != 0)
                        {
                            // With zero hours, the minutes field takes the 99 limit, so "0:99:59"
                            // is valid.
                            if ((minuteValue < 0) || (minuteValue > 99))
                            {
                                builder.Append(Project_Resources.DataItem_HMS_MinutesLimit_xMS);
                            }
                            else if ((secondValue < 0) || (secondValue > 0x3b))
                            {
                                builder.Append(Project_Resources.DataItem_HMS_SecondsLimit);
                            }
                        }
                        else if ((secondValue < 0) || (secondValue > 99))
                        {
                            // With hours and minutes both zero, seconds alone may reach 99, as in
                            // "0:0:99".
                            builder.Append(Project_Resources.DataItem_HMS_SecondsLimit_xxS);
                        }
                    }
                    break;

                default:
                    // Four or more parts cannot be matched to a layout and are rejected with one
                    // message.
                    return Project_Resources.DataItem_HMS_CouldNotParse;
            }
            // An empty string means the value is valid. Any other text is the error to show.
            return builder.ToString();
        }

        [Browsable(false)]
        public long ID
        {
            get
            {
                return this._ProjectID;
            }
        }

        [Browsable(false)]
        public bool HasErrors
        {
            get
            {
                // Reflects only the list that is current now, which the last setter or operation
                // replaced.
                return this._ErrorList.HasErrors;
            }
        }

        [Browsable(false)]
        public ErrorList ErrorList
        {
            get
            {
                return this._ErrorList;
            }
        }

        [Browsable(false)]
        public DataTable DataItemDT
        {
            get
            {
                return this._ProjectDS.Tables["DataItem"];
            }
        }

        [Browsable(false)]
        public DataSet DebugDS
        {
            get
            {
                return this._DebugDS;
            }
        }

        [Browsable(false)]
        public DataTable DataTypeDT
        {
            get
            {
                return this._ProjectDS.Tables["DataType"];
            }
        }

        [Browsable(false)]
        public DataTable SubTypeDT
        {
            get
            {
                return this._ProjectDS.Tables["SubType"];
            }
        }

        [Browsable(false)]
        public DataView GetDataItemView(DITypes DataType)
        {
            // Throws if the views have not been built yet or if the type has no DataType row.
            return this._DataItemViews[DataType];
        }

        [Browsable(false)]
        public int FlowChartCount
        {
            get
            {
                return this._FlowChartCount;
            }
        }

        [Browsable(false)]
        public int BlockCount
        {
            get
            {
                return this._BlockCount;
            }
            set
            {
                this._BlockCount = value;
            }
        }

        [Browsable(false)]
        public bool ConfigChangesMade
        {
            get
            {
                return this._ConfigChangesMade;
            }
            set
            {
                this._ConfigChangesMade = value;
            }
        }

        [Browsable(false)]
        public byte BinarySchema
        {
            get
            {
                return Convert.ToByte(this._ProjectDS.Project.Rows[0]["BinarySchema"]);
            }
            set
            {
                this._ProjectDS.Project.Rows[0]["BinarySchema"] = value;
            }
        }

        [Browsable(false)]
        public int FirstSystemFlagIndex
        {
            get
            {
                return this._FirstSystemFlagIndex;
            }
        }

        [Browsable(false)]
        public int FirstSystemRegisterIndex
        {
            get
            {
                return this._FirstSystemRegisterIndex;
            }
        }
        #endregion

        #region Uncategorized
        private static bool FlowChartChangesMade(FlowChart flowchart)
        {
            return flowchart.ChangesMade;
        }

        private static bool MessageChangesMade(Message message)
        {
            return message.ChangesMade;
        }

        /// <summary>
        /// Finds an item by the number after the '-' in its Logical_ID. This is a linear scan, and
        /// null means it was not found.
        /// </summary>
        public DataItem GetDataItem(DITypes diType, int logicalIndex)
        {
            // A linear scan over the view, which is sorted by Logical_ID.
            DataView view = this.GetDataItemView(diType);
            foreach (DataRowView rowView in view)
            {
                string logicalID = (string) rowView["Logical_ID"];
                // The number is everything after the first '-'. For example, an ID with prefix P
                // and "-12" gives 12. int.Parse throws if that text is not a whole number.
                int index = int.Parse(logicalID.Substring(logicalID.IndexOf('-') + 1));
                if (index == logicalIndex)
                {
                    // The DataItem wraps the row view, so edits through it change this project's
                    // DataItem row.
                    return new DataItem(rowView);
                }
            }
            return null;
        }

        public DataItem GetDataItem(ExpressionOperand operand)
        {
            // Same search as the overload above, with type and index taken from the operand.
            DataView view = this.GetDataItemView(operand.DiType);
            foreach (DataRowView rowView in view)
            {
                string logicalID = (string) rowView["Logical_ID"];
                int index = int.Parse(logicalID.Substring(logicalID.IndexOf('-') + 1));
                if (index == operand.LogicalIndex)
                {
                    return new DataItem(rowView);
                }
            }
            return null;
        }

        /// <summary>
        /// Looks up the type from the localized prefix before the '-'. Any parse error or unknown
        /// prefix returns null instead of throwing.
        /// </summary>
        public DataItem GetDataItem(string logicalID)
        {
            try
            {
                // An ID without '-' makes IndexOf return -1, and Substring then throws. The catch
                // below turns that into null.
                string prefix = logicalID.Substring(0, logicalID.IndexOf('-'));
                DITypes diType = DITypes.DINULL;
                // The localized prefix map is searched in key order. The first entry with a
                // matching prefix sets the type.
                foreach (KeyValuePair<DITypes, string> pair in DataItem.DIPrefixLocalized)
                {
                    if (pair.Value == prefix)
                    {
                        diType = pair.Key;
                        break;
                    }
                }
                // DINULL stays set only when no prefix matched.
                if (diType == DITypes.DINULL)
                {
                    return null;
                }
                foreach (DataRowView rowView in this.GetDataItemView(diType))
                {
                    // The full ID is compared exactly, including case. Only Logical_IDs in
                    // localized form are found.
                    if ((string) rowView["Logical_ID"] == logicalID)
                    {
                        return new DataItem(rowView);
                    }
                }
            }
            catch
            {
            }
            // Reached when no row matched or any step above threw.
            return null;
        }

        /// <summary>
        /// The tag name is compared without regard to case, using lower-casing in the current
        /// culture.
        /// </summary>
        public DataItem GetDataItem(DITypes diType, string tagName)
        {
            DataView view = this.GetDataItemView(diType);
            // Both sides are lowered in the current culture before the compare.
            tagName = tagName.ToLower();
            foreach (DataRowView rowView in view)
            {
                // Returns the first match in Logical_ID order. Tag names are unique within a type
                // only because ColumnChanging adds suffixes.
                if (((string) rowView["Tag_Name"]).ToLower() == tagName)
                {
                    return new DataItem(rowView);
                }
            }

            return null;
        }

        public List<DataItem> GetDataItems(DITypes type, string matchString)
        {
            // Every call throws. Callers must use the single-item lookups instead.
            throw new Exception("Project.GetDataItems: Get by Tagname not yet implemented");
        }

        public DataView GetDataItemView(string filter, string sort)
        {
            // The filter and sort use DataView expression syntax. CurrentRows leaves out deleted
            // rows and shows the proposed values of rows being edited.
            return new DataView(ProjectDS.DataItem, filter, sort, DataViewRowState.CurrentRows);
        }

        /// <summary>
        /// Makes one imported operand fit this project. An unused or unconfigured item takes all
        /// the source properties. An item with the same subtype takes the tag name only when
        /// overwriting is requested or the current name is still the default. A different subtype
        /// is reported and the operand is marked deleted.
        /// </summary>
        public void ImportDataItem(IProject sourceProject, bool overwriteTagName, ExpressionOperand operand, ErrorList importMessages)
        {
            // Constants and other operands that are not real data items are left as they are.
            if (!operand.IsRealDI())
                return;

            // The source item is looked up in the source project by the same Logical_ID.
            DataItem sourceDataItem = new DataItem(sourceProject, operand.Logical_ID);

            // If the remote data item doesn't exist in the receiving project, create a matching deleted operand.
            DataItem thisDataItem = this.GetDataItem(operand.Logical_ID);
            // When the ID does not exist here, the operand is turned into a placeholder and the
            // data items are not touched.
            if (thisDataItem == null)
            {
                // Adding 32768 moves the index out of the range of real items, which leaves a
                // placeholder operand that refers to nothing.
                operand.LogicalIndex += 32768;
                return;
            }

            // An item counts as free to overwrite when its subtype is Unconfigured or nothing in
            // this project refers to it.
            bool isUnconfigured = thisDataItem.SubType == DISubTypes.Unconfigured || XRef.GetReferences(thisDataItem).Length == 0;
            // The same subtype means the item is compatible, so only naming data may be copied.
            bool isEqual = thisDataItem.SubType == sourceDataItem.SubType;

            // Column events are turned off so these assignments skip the ColumnChanging
            // validation, including the tag name de-duplication and the subtype-in-use check.
            this.DataItemColumnEventsEnable = false;

            if (isUnconfigured)
            {
                // replace properties
                thisDataItem.TagName = sourceDataItem.TagName;
                // SetSubType is used instead of a plain column write. With events off, the in-use
                // check in ColumnChanging is not applied.
                thisDataItem.SetSubType(sourceDataItem.SubType);
                // Initial values are copied as stored, with no reformatting for this project.
                thisDataItem.InitialValue = sourceDataItem.InitialValue;
                thisDataItem.InitialBoolValue = sourceDataItem.InitialBoolValue;
                thisDataItem.Description = sourceDataItem.Description;
            }
            else if (isEqual)
            {
                // A tag name still equal to the default for its type and index counts as never
                // named by the user, so it is replaced even without overwriteTagName.
                if (overwriteTagName || thisDataItem.TagName == DataItem.MakeDefaultTagName(thisDataItem.Type, thisDataItem.LogicalIndex))
                {
                    // replace TagName
                    thisDataItem.TagName = sourceDataItem.TagName;
                    thisDataItem.Description = sourceDataItem.Description;
                }
            }
            else
            {
                // The message names the source Logical_ID, and the operand is marked deleted so
                // the block no longer refers to a mismatched item.
                importMessages.Add(string.Format(Project_Resources.ImportDataItem_Conflict, sourceDataItem.Logical_ID));
                operand.MarkAsDeleted();
            }

            // Events are switched on at the end whatever state they had before the call.
            this.DataItemColumnEventsEnable = true;
        }

        /// <summary>
        /// Starts a blank project row with the newest schema, a new GUID and the current
        /// configuration XML. It returns false if the configuration file could not be loaded. Data
        /// items are added separately by LoadBaseUnitConfiguration.
        /// </summary>
        public bool New()
        {
            // A new default configuration replaces any earlier one before the project row is
            // built.
            this._Configuration = new NanoConfig();
            this._GSMConfiguration = new NanoConfig.GSMConfig();

            // A fresh list means only the configuration load below can report errors from this
            // call.
            this._ErrorList = new ErrorList();
            // The configuration DataSet is needed later by LoadBaseUnitConfiguration, so failing
            // to load it stops New.
            this.OpenConfigurationDS();
            if (this._ErrorList.HasErrors)
            {
                return false;
            }
            // A new GUID for every new project. It is also written as text into the row below.
            this._ProjectGUID = Guid.NewGuid();
            // The row is filled completely before it is added, so its column values are in place
            // when the table accepts it.
            ProjectDataSet.ProjectRow row = this._ProjectDS.Project.NewProjectRow();
            // A new project starts at the newest schema, so Load will not run the schema 4 upgrade
            // on it later.
            row.Schema = ProjectSchema.LatestProjectSchema;
            row.BinarySchema = ProjectSchema.MaxBinarySchema;
            // A placeholder name. The Name setter checks later values for allowed characters.
            row.Name = "None";
            row.GUID = this._ProjectGUID.ToString();
            // Create and edit dates are both set to now. Save overwrites the edit date each time.
            row.Create_Date = DateTime.Now;
            row.Last_Edit_Date = DateTime.Now;
            // Stored as "1.0". MajorVersion and MinorVersion split this text on the version
            // delimiter resource.
            row.Version = "1.0";
            // The configuration is serialised from the defaults created above.
            row.ConfigurationXML = this.GetConfigurationXMLString();
            // The row is added but not accepted, and _ChangesMade is set below, so a new project
            // reports unsaved changes.
            this._ProjectDS.Project.Rows.Add(row);
            // ID is taken from the row just added, which relies on the table giving it a value
            // when the row is added.
            this._ProjectID = (long) this._ProjectDS.Project.Rows[this._ProjectDS.Project.Rows.Count - 1]["ID"];
            this._ChangesMade = true;
            return true;
        }

        /// <summary>
        /// Loads a project file. It refuses read-only files and newer schemas, upgrades old
        /// schemas, rebuilds the configuration and views, adds system flags that exist only in
        /// memory, and loads charts and messages only if the I/O check passes. All problems go to
        /// ErrorList.
        /// </summary>
        public void Load(string filePath)
        {
            // The path is kept even when the load fails below.
            this._FilePath = filePath;
            // Every problem found during this load goes into this new list.
            this._ErrorList = new ErrorList();

            FileInfo info = new FileInfo(this._FilePath);
            // A read-only file is refused before anything is read, so the DataSet stays as it was.
            if (info.IsReadOnly)
            {
                this._ErrorList.Add(Project_Resources.ProjectFile_ReadOnly_Open);
            }
            else
            {
                // The DAL fills the shared ProjectDataSet from the file.
                this._DAL[this._XML].Load(this._FilePath);
                // DAL errors are copied over and the load stops without looking at the data.
                if (this._DAL[this._XML].Errors)
                {
                    this._ErrorList.AddRange(this._DAL[this._XML].ErrorList);
                }
                else if (Convert.ToInt16(this._ProjectDS.Project.Rows[0]["Schema"]) > (ProjectSchema.LatestProjectSchema))
                {
                    // A schema newer than this code supports is refused, with no attempt to read
                    // the data.
                    this.ErrorList.Add(RichText.Format(Project_Resources.InvalidProjectSchema));
                }
                else
                {
                    // Records whether the pre-upgrade ran, because the post-upgrade step needs the
                    // charts loaded first.
                    bool needsPostUpgradeProcessing = false;
                    // Schemas 0 to 3 are brought to the layout of schema 4 before anything reads
                    // the data items.
                    switch (Convert.ToInt16(this._ProjectDS.Project.Rows[0]["Schema"]))
                    {
                        // Schemas 0 to 3 all get the same upgrade. Schema 4 and later up to the
                        // latest skip it.
                        case 0:
                        case 1:
                        case 2:
                        case 3:
                            this.PreUpgradeToSchema4();
                            needsPostUpgradeProcessing = true;
                            break;
                    }

                    // The configuration DataSet is needed to find BaseConfigRow and set the I/O
                    // counts, so its load errors stop the rest.
                    this.OpenConfigurationDS();
                    if (!this._ErrorList.HasErrors)
                    {
                        // The subtype names are written over by row position. This depends on the
                        // fixed row order used in LoadStaticTables.
                        this._ProjectDS.SubType.Rows[0][1] = DataItem.DISubTypeLocalized[DISubTypes.None];
                        this._ProjectDS.SubType.Rows[1][1] = DataItem.DISubTypeLocalized[DISubTypes.Unconfigured];
                        this._ProjectDS.SubType.Rows[2][1] = DataItem.DISubTypeLocalized[DISubTypes.Integer];
                        this._ProjectDS.SubType.Rows[3][1] = DataItem.DISubTypeLocalized[DISubTypes.Counter];
                        this._ProjectDS.SubType.Rows[4][1] = DataItem.DISubTypeLocalized[DISubTypes.Date];
                        this._ProjectDS.SubType.Rows[5][1] = DataItem.DISubTypeLocalized[DISubTypes.Time];
                        this._ProjectDS.SubType.Rows[6][1] = DataItem.DISubTypeLocalized[DISubTypes.DayOfWeek];
                        this._ProjectDS.SubType.Rows[7][1] = DataItem.DISubTypeLocalized[DISubTypes.HrsMinSec];
                        this._ProjectDS.SubType.Rows[8][1] = DataItem.DISubTypeLocalized[DISubTypes.MSec];
                        // The project ID and GUID are read from row 0, which holds the only
                        // project row.
                        this._ProjectID = (long) this._ProjectDS.Project.Rows[0]["ID"];
                        this._ProjectGUID = new Guid(Convert.ToString(this._ProjectDS.Project.Rows[0]["GUID"]));
                        // The hardware configuration is rebuilt from the ConfigurationXML column
                        // of the project row.
                        this.LoadProjectConfiguration();
                        // I/O statistics are set up from the configuration DataSet before the
                        // views are compared with them.
                        this._Configuration.InitializeIOStats(this.ConfigurationDS);
                        // Views exist only from here on. Everything below that counts or reads
                        // data items depends on them.
                        this.SetupDataItemViews();

                        // System flags are not saved. The stored flag count is therefore where the
                        // first system flag begins, and it has to be read before AddSystemFlags
                        // adds them.
                        this._FirstSystemFlagIndex = this._DataItemViews[DITypes.DIFLAG].Count;
                        // Same rule as the flag index above: the stored register count is where
                        // the system registers begin.
                        this._FirstSystemRegisterIndex = this._DataItemViews[DITypes.DIREGISTER].Count;
                        this.AddSystemFlags();
                        // Stored Logical_IDs use invariant prefixes. They are changed to localized
                        // ones for editing, and Save changes them back.
                        this.LocalizeLogicalID(true);

                        // A separate list lets the call below be checked on its own. No charts are
                        // loaded yet, so only the I/O counts are checked here.
                        ErrorList errors = new ErrorList();
                        this.Validate(errors);
                        if (errors.HasErrors)
                        {
                            this._ErrorList.Add("This project cannot be opened because it was created with");
                            this._ErrorList.Add("a internal pre-Release version of nanoNavigator.");
                            this._ErrorList.Add(Environment.NewLine);
                            this._ErrorList.Add("Details:");
                            this._ErrorList.Add("");
                            foreach (string str in errors)
                            {
                                this._ErrorList.Add(str);
                            }
                        }
                        else
                        {
                            // Only charts that belong to this project's ID are built.
                            DataRow[] rowArray = this._ProjectDS.FlowChart.Select("Project_ID=" + Convert.ToString(this._ProjectID));
                            // An empty array has an upper bound of -1, so a project with no charts
                            // skips the loop.
                            if (rowArray.GetUpperBound(0) != -1)
                            {
                                for (int i = 0; i <= rowArray.GetUpperBound(0); i++)
                                {
                                    // Each chart object is built from the stored columns of its
                                    // row. Execution order and ID come from the file, not from the
                                    // numbering in AddFlowChart.
                                    this._FlowCharts.Add(new FlowChart(this,
                                       Convert.ToString(rowArray[i]["Name"]),
                                       (ChartTypes) Convert.ToInt32(rowArray[i]["Type"]),
                                       Convert.ToInt32(rowArray[i]["Execution_Order"]),
                                       Convert.ToInt32(rowArray[i]["Execution_ID"]),
                                       Convert.ToByte(rowArray[i]["Version"]),
                                       Convert.ToDateTime(rowArray[i]["Create_Date"]),
                                       Convert.ToDateTime(rowArray[i]["Last_Edit_Date"]),
                                       Convert.ToDateTime(rowArray[i]["Last_Compile_Date"]),
                                       Convert.ToString(rowArray[i]["Zoom_Factor"]),
                                       Convert.ToBoolean(rowArray[i]["AutoRouteOnOpen"])));
                                    // Each chart loads its rows from the DataSet. Only the first
                                    // error of each chart is copied to the project list.
                                    this._FlowCharts[this._FlowCharts.Count - 1].Load((long) rowArray[i]["ID"], this._ProjectDS);
                                    if (this._FlowCharts[this._FlowCharts.Count - 1].ErrorList.HasErrors)
                                    {
                                        this._ErrorList.Add(this._FlowCharts[this._FlowCharts.Count - 1].ErrorList[0]);
                                    }
                                }
                            }

                            // Messages are built after the charts.
                            this.LoadMessages();
                            // Column validation is turned on only after every row has been loaded,
                            // and before the post-upgrade edits.
                            this.DataItemColumnEventsEnable = true;

                            // do after Messages are loaded so that we can update XRefs for Message fields
                            if (needsPostUpgradeProcessing)
                                PostUpgradeToSchema4();

                            // The upgrade and system flag rows are accepted, so a freshly opened
                            // project does not report changes.
                            this._ProjectDS.AcceptChanges();

                            // Counts are taken from the DataSet rows, so they include any rows the
                            // charts did not turn into objects.
                            this._FlowChartCount = this._ProjectDS.FlowChart.Rows.Count;
                            this._BlockCount = this._ProjectDS.Block.Rows.Count;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds Message objects in Logical_ID order, adds each field to its message, and sets
        /// each message's data item subtype from its data entry type. Fields are placed by
        /// LogicalIndex, so message N has to be at list position N.
        /// </summary>
        private void LoadMessages()
        {
            // Message data items are taken in Logical_ID order, so message N lands at list
            // position N.
            DataRow[] rowArray = this._ProjectDS.DataItem.Select("DataType_ID=" + Convert.ToString((int) DITypes.DIMESSAGE), "Logical_ID");
            for (int i = 0; i < rowArray.Length; i++)
            {
                // Each Message gets its DataItem row ID and its Logical_ID.
                Message item = new Message(this, Convert.ToInt64(rowArray[i]["ID"]), Convert.ToString(rowArray[i]["Logical_ID"]));
                this._Messages.Add(item);
            }
            // A null filter selects every MessageField row, sorted by owning item and then by
            // cell.
            DataRow[] fieldRows = this.ProjectDS.MessageField.Select(null, "DataItem_ID, Cell");
            for (int j = 0; j < fieldRows.Length; j++)
            {
                // The field's DataItem row is found by its primary key. Its LogicalIndex then
                // picks the message in the list.
                DataItem messageItem = new DataItem(this.ProjectDS.DataItem.Rows.Find(fieldRows[j]["DataItem_ID"]));
                // The field is added by start cell and text. How that text is parsed is up to the
                // Message class.
                this._Messages[messageItem.LogicalIndex].AddMessageField(Convert.ToInt32(fieldRows[j]["Cell"]), Convert.ToString(fieldRows[j]["Text"]));
            }
            for (int k = 0; k < this._Messages.Count; k++)
            {
                // This runs while the DataItem column events are still off in Load, so the subtype
                // write skips the in-use check.
                this._ProjectDS.DataItem.Rows.Find(this._Messages[k].MessageID)["SubType_ID"] = this._Messages[k].DataEntryType;
                // Each message adds its own cross-references after its subtype is set.
                this._Messages[k].UpdateXRef();
            }
        }

        /// <summary>
        /// Brings schemas before 4 up to date. It adds block types that are missing, rewrites
        /// register Logical_IDs in the invariant form, updates message field references and the
        /// display destination value, and adds the Math fill colour preference.
        /// </summary>
        private void PreUpgradeToSchema4()
        {
            // The binary schema is set to the latest value as part of the upgrade.
            this._ProjectDS.Project.Rows[0]["BinarySchema"] = ProjectSchema.LatestBinarySchema;
            // The NoOp, RungEnd and Math block types are each added only if an older file lacks
            // them.
            DataRow[] rowArray = this._ProjectDS.BlockType.Select($"ID={ (int) BlockTypes.NoOp}");
            if (rowArray.Length == 0)
            {
                this._ProjectDS.BlockType.Rows.Add(new object[] { (int)BlockTypes.NoOp, "NoOp" });
            }
            rowArray = this._ProjectDS.BlockType.Select($"ID={ (int) BlockTypes.RungEnd}");
            if (rowArray.Length == 0)
            {
                this._ProjectDS.BlockType.Rows.Add(new object[] { (int)BlockTypes.RungEnd, "RungEnd" });
            }
            rowArray = this._ProjectDS.BlockType.Select($"ID={ (int) BlockTypes.Math}");
            if (rowArray.Length == 0)
            {
                this._ProjectDS.BlockType.Rows.Add(new object[] { (int)BlockTypes.Math, "Math" });
            }
            // Every register row is selected, and its Logical_ID is rewritten from its own index.
            DataRow[] rowArray2 = this._ProjectDS.DataItem.Select($"DataType_ID={ (long) DITypes.DIREGISTER}");
            foreach (DataRow row in rowArray2)
            {
                // The index is read from the row's current ID before the ID is rewritten.
                int logicalIndex = DataItem.GetLogicalIndex(row);
                row["Logical_ID"] = DataItem.MakeInvariantLogicalID(DITypes.DIREGISTER, logicalIndex);
            }

            // update MessageField.Text references to INT constants
            foreach (DataRow row in _ProjectDS.MessageField.Rows)
            {
                // Only fields whose text parses as a data display reference give a Logical_ID.
                // Other fields return null or empty and are skipped.
                string logicalID = MessageField.ParseDataDisplayText(row["Text"].ToString());
                // Only register references are rewritten, matching the register rows rewritten
                // above.
                if (!string.IsNullOrEmpty(logicalID) && DataItem.GetTypeFromInvariantLID(logicalID) == DITypes.DIREGISTER)
                {
                    int logicalIndex = DataItem.GetLogicalIndex(logicalID);
                    logicalID = DataItem.MakeInvariantLogicalID(DITypes.DIREGISTER, logicalIndex);
                    // The field text is rebuilt from the new Logical_ID, so the message and the
                    // data item row keep agreeing.
                    row["Text"] = MessageField.FormatDataDisplayText(logicalID); 
                }

                // enum defined value to integer defined value
                if ((int) row["Cell"] == (int) MsgDestination.Q253InternalScreen 
                    && row["Text"].ToString() == MsgDestination.LCDisplay.ToString())
                {
                    // The destination cell stored the enum name and is changed to its integer
                    // value.
                    row["Text"] = ((int) MsgDestination.LCDisplay).ToString();
                }
            }

            // add Math.FillColor to project preferences
            Utilities.Preferences projPrefs = new Utilities.Preferences(Utilities.App.PrefMgr, PrefType.Project.ToString());
            // Project preferences are read from the Preferences string of the project row.
            projPrefs.Load(this.Preferences);

            // The default is copied only when the colour is empty, so a colour the user set is
            // kept.
            if (projPrefs.IsColorEmpty("Math.FillColor"))
            {
                Utilities.Preferences defaultProjPrefs = new Utilities.Preferences(Utilities.App.PrefMgr, PrefType.Project.ToString());
                // Defaults are read from the application's default project preferences file.
                defaultProjPrefs.Load(Utilities.App.PreferencesPath, Utilities.App.DefaultProjectPreferencesFile, false);
                // The colour is copied from the defaults into the project preferences under the
                // block's preference key.
                projPrefs.CopyColor(projPrefs, defaultProjPrefs, "Nano.FlowChart.Blocks.Math.FillColor");
                // Writing Preferences here does not set _ChangesMade. Load accepts all changes
                // afterwards anyway.
                this.Preferences = projPrefs.GetPreferencesContent();
            }
        }

        /// <summary>
        /// Runs after the charts are loaded. Move blocks that write to a timer or counter
        /// Accumulator are retargeted to Preset, and their expression text is rebuilt.
        /// </summary>
        private void PostUpgradeToSchema4()
        {
            foreach (FlowChart fc in _FlowCharts)
            {
                foreach (BlockBase block in fc.Blocks)
                {
                    // Only Move blocks are affected. Every other block type is skipped.
                    MoveBlock mb = block as MoveBlock;
                    // Only a destination operand that points at the Accumulator field of a timer
                    // or counter is changed.
                    if (mb != null && mb.Expression.OperandTo.TCField == TCFields.Accumulator)
                    {
                        mb.Expression.OperandTo.TCField = TCFields.Preset;
                        // The expression text is rebuilt so it shows the new Preset target.
                        mb.ExpressionToString();
                    }
                }
            }
        }

        public void SaveAs(string filePath)
        {
            // The new path stays set even if the save that follows fails.
            this._FilePath = filePath;
            this.Save();
        }

        /// <summary>
        /// Saves to _FilePath. System flags are taken out and Logical_IDs are made invariant for
        /// the file, then both are restored afterwards, along with the cross-references and the
        /// column events. A read-only check is made only for projects that already exist.
        /// </summary>
        public void Save()
        {
            // The list is cleared in place, but the EditedBy and EditDate setters below replace
            // it, so read ErrorList after Save returns.
            this._ErrorList.Clear();
            if (this._Mode == CreationMode.Existing)
            {
                // Only files that already exist are checked. A new project's path may not exist
                // yet.
                FileInfo info = new FileInfo(this._FilePath);
                if (info.IsReadOnly)
                {
                    this._ErrorList.Add(Project_Resources.ProjectFile_ReadOnly_Save);
                    return;
                }
            }
            // The file is always written with the newest schema, because the data is upgraded at
            // load time.
            this._ProjectDS.Project.Rows[0]["Schema"] = ProjectSchema.LatestProjectSchema;
            List<Message>.Enumerator enumerator = this._Messages.GetEnumerator();
            while (enumerator.MoveNext())
            {
                // Only messages that report changes are saved, and this happens before the system
                // flags are removed and the IDs converted.
                if (enumerator.Current.ChangesMade)
                {
                    enumerator.Current.Save();
                }
            }
             
            // Events stay off while rows are removed and renamed, so ColumnChanging does not act
            // on them.
            this.DataItemColumnEventsEnable = false;
            // Uses _FirstSystemFlagIndex, so that index must match the current layout when Save is
            // called.
            this.RemoveSystemFlags();
            // Switches to invariant prefixes so the file holds the same IDs in every language.
            this.LocalizeLogicalID(false);
            foreach (FlowChart chart in this._FlowCharts)
            {
                // Only changed charts are saved, and only after the IDs have been switched to
                // invariant form.
                if (chart.ChangesMade)
                {
                    chart.Save(false);
                }
            }
            // The editor and edit time are set on every save attempt that gets this far, even if
            // the write below fails.
            this.EditedBy = Utilities.App.UserName;
            this.EditDate = DateTime.Now;
            // Assumes the single project row has ID 1.
            ProjectDataSet.ProjectRow row = this._ProjectDS.Project.FindByID(1L);
            // The configuration XML is rebuilt from the current settings so the file holds the
            // latest hardware setup.
            row.ConfigurationXML = this.GetConfigurationXMLString();
            // Only the project row is accepted here. Other tables keep their pending state for the
            // DAL write.
            row.AcceptChanges();
            // The DAL writes the shared DataSet to the chosen path.
            this._DAL[this._XML].Save(this._FilePath);
            if (this._DAL[this._XML].Errors)
            {
                // DAL errors go into the list that is current now, which the setters above
                // created.
                this._ErrorList.AddRange(this._DAL[this._XML].ErrorList);
            }
            else
            {
                // _ChangesMade is cleared only when the write succeeds, but the state after the
                // save is restored in either case.
                this._ChangesMade = false;
            }
            // The editing state is rebuilt in the reverse order of the removal: localized IDs
            // first, then the system flags.
            this.LocalizeLogicalID(true);
            // System flags come back at _FirstSystemFlagIndex with their localized IDs, because
            // localization already ran above.
            this.AddSystemFlags();
            // Cross-references are rebuilt from the charts and messages after the IDs have changed
            // back.
            this.RegenerateXRef();
            // Validation comes back on only after all restore steps, so none of them is checked as
            // a user edit.
            this.DataItemColumnEventsEnable = true;
            // The rows restored after writing must not count as unsaved changes.
            this._ProjectDS.AcceptChanges();
            // The mode becomes Existing even when the write failed, so the next Save checks the
            // file for read-only.
            this._Mode = CreationMode.Existing;
            this._ConfigChangesMade = false;
        }

        public void RegenerateXRef()
        {
            // The table is emptied first, so references from removed charts or messages do not
            // stay.
            this._XRef.Clear();
            foreach (FlowChart chart in this._FlowCharts)
            {
                // Each chart adds the references of its own blocks.
                chart.UpdateXRef();
            }
            foreach (Message message in this.Messages)
            {
                // Messages add references for their data display fields.
                message.UpdateXRef();
            }
        }

        /// <summary>
        /// Switches every data item's Logical_ID prefix, and every "&amp;dd" reference inside
        /// message text, between the invariant and localized forms. Both prefix lists are paired by
        /// position, so they must have the same order and length.
        /// </summary>
        private void LocalizeLogicalID(bool localize)
        {
            string oldPrefix;
            string newPrefix;
            foreach (DataRow row in this._ProjectDS.DataItem)
            {
                DITypes diType;
                // Deleted rows are skipped, because reading their current values throws.
                if (row.RowState != DataRowState.Deleted)
                {
                    string logicalID = (string) row["Logical_ID"];
                    // The prefix is the text before the first '-'. An ID without '-' throws here.
                    oldPrefix = logicalID.Substring(0, logicalID.IndexOf('-'));
                    if (localize)
                    {
                        // Finds where the invariant prefix sits in the invariant list and uses the
                        // key at the same position in the localized list. An unknown prefix gives
                        // -1, and the Keys lookup then throws.
                        int prefixIndex = DataItem.DIPrefixInvariant.IndexOfValue(oldPrefix);
                        diType = DataItem.DIPrefixLocalized.Keys[prefixIndex];
                        newPrefix = DataItem.DIPrefixLocalized[diType];
                    }
                    else
                    {
                        // Reverse direction: the localized prefix is located and the invariant
                        // prefix at the same position is used.
                        int prefixIndex = DataItem.DIPrefixLocalized.IndexOfValue(oldPrefix);
                        diType = DataItem.DIPrefixInvariant.Keys[prefixIndex];
                        newPrefix = DataItem.DIPrefixInvariant[diType];
                    }
                    // Replace changes every match of the prefix in the ID, not only the first one.
                    // This is correct only when the prefix does not also appear after the '-'.
                    logicalID = logicalID.Replace(oldPrefix, newPrefix);
                    row["Logical_ID"] = logicalID;
                }
            }
            foreach (DataRow fieldRow in this._ProjectDS.MessageField)
            {
                // Deleted field rows are skipped here as well.
                if (fieldRow.RowState != DataRowState.Deleted)
                {
                    string text = (string) fieldRow["Text"];
                    int index = 0;
                    // Every prefix pair is tried against the text, so one field may refer to
                    // several types.
                    while (index < DataItem.DIPrefixInvariant.Count)
                    {
                        if (localize)
                        {
                            oldPrefix = DataItem.DIPrefixInvariant.Values[index];
                            newPrefix = DataItem.DIPrefixLocalized.Values[index];
                        }
                        else
                        {
                            oldPrefix = DataItem.DIPrefixLocalized.Values[index];
                            newPrefix = DataItem.DIPrefixInvariant.Values[index];
                        }
                        // Only text right after "&dd" is replaced. For example, "&dd" followed by
                        // the invariant prefix of a type becomes "&dd" followed by its localized
                        // prefix when localize is true.
                        text = text.Replace("&dd" + oldPrefix, "&dd" + newPrefix);
                        fieldRow["Text"] = text;
                        index++;
                    }
                }
            }
        }

        /// <summary>
        /// Builds one view per data type, sorted by Logical_ID and showing only current rows.
        /// GetDataItemView and the I/O count check read from these views.
        /// </summary>
        private void SetupDataItemViews()
        {
            // Any earlier set of views is replaced by a new one and is not disposed.
            this._DataItemViews = new SortedList<DITypes, DataView>();
            IEnumerator enumerator = this._ProjectDS.DataType.Rows.GetEnumerator();
            while (enumerator.MoveNext())
            {
                // There is one view for each DataType row. A type that LoadStaticTables or the
                // file does not provide gets no view.
                int typeID = Convert.ToInt32(((DataRow) enumerator.Current)["ID"]);
                // Each view filters by type, sorts by Logical_ID and shows current rows only.
                // Added rows appear in it and deleted rows drop out.
                this._DataItemViews.Add((DITypes) typeID, new DataView(this._ProjectDS.DataItem, "DataType_ID=" + Convert.ToString(typeID), "Logical_ID", DataViewRowState.CurrentRows));
            }
        }
        #endregion

        #region Configuration

        /// <summary>
        /// Writes the hardware configuration as indented UTF-8 XML, with the assembly version in
        /// the root. Some sections are written only for the Nano client or for the module fitted
        /// in ComSlot, and LoadProjectConfiguration reads these same element names back.
        /// </summary>
        private string GetConfigurationXMLString()
        {
            // The XML is built in memory and returned as a string, which New and Save store in the
            // ConfigurationXML column.
            MemoryStream w = new MemoryStream();
            // The writer encodes as UTF-8, and the result is decoded with the same encoding below.
            XmlTextWriter writer = new XmlTextWriter(w, Encoding.UTF8);
            writer.Formatting = Formatting.Indented;
            writer.Indentation = 2;
            // Starts the document with a standalone declaration before the root element.
            writer.WriteStartDocument(true);

            // Root element. LoadProjectConfiguration reads the sections below it in any order by
            // their element names.
            writer.WriteStartElement("nano");
            StringBuilder version = new StringBuilder();
            // The version is taken from the running assembly, so the file records which build
            // wrote it.
            var asm = Assembly.GetExecutingAssembly().GetName();
            Version ver;
            ver = asm.Version;
            version.Append(ver.Major);
            version.Append(".");
            version.Append(ver.Minor);
            version.Append(".");
            version.Append(ver.Build);
            version.Append(".");
            version.Append(ver.Revision);
            // Written as "major.minor.build.revision". LoadProjectConfiguration does not read it
            // back.
            writer.WriteAttributeString("Version", version.ToString());

            //  write base unit parameters
            writer.WriteStartElement("Base");
            // The base ID is read back from this attribute, which LoadProjectConfiguration uses to
            // find BaseConfigRow.
            writer.WriteAttributeString("ID", Convert.ToString(this._Configuration.BaseID));
            // Read back only when the Base element has children, which this element always has.
            writer.WriteElementString("AllowTransitions", Convert.ToString(this._Configuration.BaseAllowsTransitions));
            writer.WriteEndElement();

            //  write error handling settings
            writer.WriteStartElement("Faults");
            // Other clients get an empty Faults element, so their fault options keep their
            // defaults on load.
            if (Utilities.App.Product.Client == Clients.Nano)
            {
                // Enum values are written as their byte values, and the loader casts them back
                // from a byte.
                writer.WriteElementString("OperatorPanelFault", Convert.ToString((int)(byte)this._Configuration.OperatorPanelFault));
                writer.WriteElementString("CommModuleFault", Convert.ToString((int)(byte)this._Configuration.CommModuleFault));
            }
            writer.WriteEndElement();

            //  write High-Speed Counter config parameters
            writer.WriteStartElement("HighSpeedCounters");
            // One HSC element per counter up to the limit, with its number as an attribute so the
            // loader can put it back in place.
            for (int HSCnbr = 0; HSCnbr < Limits.Max_HSCs; HSCnbr++)
            {
                writer.WriteStartElement("HSC");
                writer.WriteAttributeString("Number", HSCnbr.ToString());
                // Mode, Match and Output are written as integers and read back as bytes into the
                // same enums.
                writer.WriteElementString("Mode", Convert.ToInt32(this._Configuration.HSC[HSCnbr].Mode).ToString());
                writer.WriteElementString("Match", Convert.ToInt32(this._Configuration.HSC[HSCnbr].Match).ToString());
                writer.WriteElementString("Output", Convert.ToInt32(this._Configuration.HSC[HSCnbr].Output).ToString());
                writer.WriteEndElement();
            }
            writer.WriteEndElement();

            //  write AIN config parameters
            writer.WriteStartElement("AnalogInputs");
            // One element per analog input. The mode goes in the Config attribute, and the scales
            // go in child elements.
            for (int AINnbr = 0; AINnbr < Limits.Max_AnalogIns; AINnbr++)
            {
                writer.WriteStartElement("AnalogInput");
                writer.WriteAttributeString("Number", AINnbr.ToString());
                // The loader reads Config as a byte before it reads the scale children.
                writer.WriteAttributeString("Config", Convert.ToInt32(this._Configuration.AIN[AINnbr]).ToString());
                // Scale factors are written with ToString and read back as Int16.
                writer.WriteElementString("LowerScale", this._Configuration.AINLowerScaleFactor[AINnbr].ToString());
                writer.WriteElementString("UpperScale", this._Configuration.AINUpperScaleFactor[AINnbr].ToString());
                writer.WriteEndElement();
            }
            writer.WriteEndElement();

            //  write AOUT config parameters
            writer.WriteStartElement("AnalogOutputs");
            for (int AOUTnbr = 0; AOUTnbr < Limits.Max_AnalogOuts; AOUTnbr++)
            {
                writer.WriteStartElement("AnalogOutput");
                writer.WriteAttributeString("Number", AOUTnbr.ToString());
                writer.WriteAttributeString("Config", Convert.ToInt32(this._Configuration.AOUT[AOUTnbr]).ToString());
                writer.WriteElementString("LowerScale", this._Configuration.AOUTLowerScaleFactor[AOUTnbr].ToString());
                writer.WriteElementString("UpperScale", this._Configuration.AOUTUpperScaleFactor[AOUTnbr].ToString());
                writer.WriteEndElement();
            }
            writer.WriteEndElement();

            //  write realtime clock parameters
            writer.WriteStartElement("RealTimeClock");
            // Clock settings are written only for the Nano client. Others get an empty element and
            // keep defaults on load.
            if (Utilities.App.Product.Client == Clients.Nano)
            {
                writer.WriteElementString("Locale", Convert.ToInt32(this._Configuration.RealTimeClock.Locale).ToString());
                writer.WriteElementString("DaylightSavings", Convert.ToInt32(this._Configuration.RealTimeClock.DaylightSavings).ToString());
                // The time zone is written as a plain number and read back with Convert.ToInt32.
                writer.WriteElementString("TimeZone", this._Configuration.RealTimeClock.TimeZone.ToString());
                writer.WriteElementString("FaultAction", Convert.ToInt32(this._Configuration.RealTimeClock.FaultAction).ToString());
            }
            writer.WriteEndElement();

            //  write modbus RTU master parameters
            writer.WriteStartElement("ModbusSetup");
            // Modbus settings are always written, whatever module is fitted.
            writer.WriteElementString("Node", Convert.ToInt32(this._Configuration.Modbus.Node).ToString());
            writer.WriteElementString("BaudRate", Convert.ToInt32((byte)this._Configuration.Modbus.BaudRate).ToString());
            writer.WriteElementString("StopBits", Convert.ToInt32((byte)this._Configuration.Modbus.StopBits).ToString());
            writer.WriteElementString("Parity", Convert.ToInt32((byte)this._Configuration.Modbus.Parity).ToString());
            writer.WriteElementString("WriteMode", Convert.ToInt32((byte)this._Configuration.Modbus.WriteMode).ToString());
            writer.WriteElementString("WatchDog", Convert.ToInt32(this._Configuration.Modbus.WatchDog).ToString());
            writer.WriteElementString("FaultAction", Convert.ToInt32((byte)this._Configuration.Modbus.FaultAction).ToString());
            writer.WriteEndElement();

            //  write Ethernet parameters
            writer.WriteStartElement("EthernetSetup");
            // Ethernet parameters are written only when the comm slot holds the Ethernet module.
            // Otherwise an empty EthernetSetup element is written.
            if (_Configuration.ModuleConfigList[ModuleTypes.ComSlot].HardwareID == CommModuleConstants.ModuleID_Ethernet)
            {
                //  Write Ethernet Module parameters
                writer.WriteElementString("IPMode", Convert.ToInt32(this._Configuration.Ethernet.IPMode).ToString());
                // Addresses are written as numbers and read back with Convert.ToUInt32.
                writer.WriteElementString("IPAddress", this._Configuration.Ethernet.IPAddress.ToString());
                writer.WriteElementString("SubnetMask", this._Configuration.Ethernet.SubnetMask.ToString());
                writer.WriteElementString("Gateway", this._Configuration.Ethernet.Gateway.ToString());

                writer.WriteElementString("WriteMode", Convert.ToInt32(this._Configuration.Ethernet.ModbusWriteMode).ToString());
                writer.WriteElementString("WatchDog", Convert.ToInt32(this._Configuration.Ethernet.WatchDog).ToString());
                writer.WriteElementString("FaultAction", Convert.ToInt32(this._Configuration.Ethernet.FaultAction).ToString());
            }
            writer.WriteEndElement();

            //  write GSM commmodule configuration
            if (_Configuration.ModuleConfigList[ModuleTypes.ComSlot].HardwareID == CommModuleConstants.ModuleID_GSM)
            {
                // The GSM section is written by its own class, and LoadProjectConfiguration hands
                // the matching element back to GSMConfig.XmlRead.
                _GSMConfiguration.XmlWrite(writer);
            }

            // write option modules
            writer.WriteStartElement("OptionModules");

            //  NanoBase ModuleID is part of Project config
            writer.WriteStartElement("NanoBase");
            // The base ID is written here too, but the loader ignores this element and takes the
            // ID from Base.
            writer.WriteAttributeString("ID", Convert.ToString(_Configuration.ModuleConfigList[ModuleTypes.NanoBase].HardwareID));
            writer.WriteEndElement();

            // only this client has expansion modules in the other slots
            if (Utilities.App.Product.Client == Clients.Nano)
            {
                // Each slot is written as an element with the module's hardware ID, and the loader
                // reads these back into the same module types.
                writer.WriteStartElement("BaseSlot1");
                writer.WriteAttributeString("ID", Convert.ToString(_Configuration.ModuleConfigList[ModuleTypes.BaseSlot1].HardwareID));
                writer.WriteEndElement();

                writer.WriteStartElement("BaseSlot2");
                writer.WriteAttributeString("ID", Convert.ToString(_Configuration.ModuleConfigList[ModuleTypes.BaseSlot2].HardwareID));
                writer.WriteEndElement();

                writer.WriteStartElement("ComSlot");
                writer.WriteAttributeString("ID", Convert.ToString(_Configuration.ModuleConfigList[ModuleTypes.ComSlot].HardwareID));
                writer.WriteEndElement();

                writer.WriteStartElement("IOSlot1");
                writer.WriteAttributeString("ID", Convert.ToString(_Configuration.ModuleConfigList[ModuleTypes.IOSlot1].HardwareID));
                writer.WriteEndElement();

                writer.WriteStartElement("IOSlot2");
                writer.WriteAttributeString("ID", Convert.ToString(_Configuration.ModuleConfigList[ModuleTypes.IOSlot2].HardwareID));
                writer.WriteEndElement();

                writer.WriteStartElement("IOSlot3");
                writer.WriteAttributeString("ID", Convert.ToString(_Configuration.ModuleConfigList[ModuleTypes.IOSlot3].HardwareID));
                writer.WriteEndElement();

                writer.WriteStartElement("OperatorPanel");
                // The OperatorPanel element holds the ID of the Display module type.
                writer.WriteAttributeString("ID", Convert.ToString(_Configuration.ModuleConfigList[ModuleTypes.Display].HardwareID));
                writer.WriteEndElement();
            }

            writer.WriteEndElement();

            // end of nano element
            writer.WriteEndElement();

            // Flush and Close end the document and push all bytes into the memory stream before it
            // is read.
            writer.Flush();
            writer.Close();

            // The bytes are decoded back from UTF-8. The XML declaration still names UTF-8,
            // because the writer was created with that encoding.
            string returnStr = Encoding.UTF8.GetString(w.ToArray());
            // The stream is released only after its bytes have been copied.
            w.Dispose();
            return returnStr;
        }

        /// <summary>
        /// Rebuilds the configuration from the ConfigurationXML column. Defaults are kept for any
        /// element that is missing. The outer loop moves to a known section, and each inner loop
        /// reads until the reader comes back to the same element name.
        /// </summary>
        private void LoadProjectConfiguration()
        {
            // Fresh defaults, so any setting missing from the XML keeps its default instead of an
            // older value.
            this._Configuration = new NanoConfig();
            this._GSMConfiguration = new NanoConfig.GSMConfig();

            // The stored XML string is turned back into UTF-8 bytes for the reader.
            MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(Convert.ToString(this._ProjectDS.Project.Rows[0]["ConfigurationXML"])));
            XmlReaderSettings settings = new XmlReaderSettings();
            // Whitespace nodes are skipped, so every Read moves between elements and text.
            settings.IgnoreWhitespace = true;
            XmlReader reader = XmlReader.Create(stream, settings);
            // Reads node by node to the end. Sections are recognised by name wherever they appear.
            while (!reader.EOF)
            {
                // Every loop pass reads one node. Inner loops read further and leave the reader on
                // their section's end element.
                reader.Read();
                // Empty elements are skipped here. That includes <Base ID=.../> when it has no
                // children, so BaseID is read only from a Base element that has content.
                if (!reader.IsEmptyElement)
                {
                    if (reader.LocalName == "Base")
                    {
                        // The ID attribute is read first, because reading the children below moves
                        // the reader off the attributes.
                        if (reader.HasAttributes)
                        {
                            this._Configuration.BaseID = Convert.ToUInt32(reader.GetAttribute("ID"));
                            // The base module takes the same hardware ID as the base unit.
                            this._Configuration.ModuleConfigList[ModuleTypes.NanoBase].HardwareID = this._Configuration.BaseID;
                            // TypeID 0 selects base unit rows. With no match or more than one
                            // match, BaseConfigRow stays null.
                            string filter = string.Format("TypeID={0} AND HardwareID={1}", 0, this._Configuration.BaseID);
                            // Looks up the base unit row in the configuration DataSet loaded
                            // earlier. _ConfigDS must not be null here.
                            ConfigurationDataSet.NanoModuleRow[] rowArray = (ConfigurationDataSet.NanoModuleRow[]) this._ConfigDS.NanoModule.Select(filter);
                            if (rowArray.Length == 1)
                            {
                                this._Configuration.BaseConfigRow = rowArray[0];
                            }
                            else
                            {
                                this._Configuration.BaseConfigRow = null;
                            }
                        }
                        if (reader.IsEmptyElement)
                        {
                            this._Configuration.BaseAllowsTransitions = false;
                        }
                        else
                        {
                            // Reads children until the reader reaches the closing Base element or
                            // the end of the document.
                            do
                            {
                                reader.Read();
                                if (reader.LocalName == "AllowTransitions")
                                {
                                    // ReadString reads the element text and leaves the reader on
                                    // its end element.
                                    this._Configuration.BaseAllowsTransitions = Convert.ToBoolean(reader.ReadString());
                                }
                            }
                            while ((!reader.EOF) && (reader.LocalName != "Base"));
                        }
                    }
                    else if (reader.LocalName == "Faults")
                    {
                        do
                        {
                            reader.Read();
                            // Older files keep the Modbus fault action under Faults.
                            if (reader.LocalName == "ModbusRTUFault")
                            {
                                // Older files keep the Modbus fault action here. If both places
                                // are present, the one read later wins.
                                this._Configuration.Modbus.FaultAction = (NanoConfig.FaultOptions)Convert.ToByte(reader.ReadString());
                            }
                            else if (reader.LocalName == "OperatorPanelFault")
                            {
                                this._Configuration.OperatorPanelFault = (NanoConfig.FaultOptions)Convert.ToByte(reader.ReadString());
                            }
                            else if (reader.LocalName == "CommModuleFault")
                            {
                                this._Configuration.CommModuleFault = (NanoConfig.FaultOptions)Convert.ToByte(reader.ReadString());
                            }
                        }
                        while ((!reader.EOF) && (reader.LocalName != "Faults"));
                    }
                    else if (reader.LocalName == "Locale")
                    {
                        // A top-level Locale element outside RealTimeClock is still read, so files
                        // with either layout set the clock locale.
                        this._Configuration.RealTimeClock.Locale = (NanoConfig.RunTimeLocales)Convert.ToByte(reader.ReadString());
                    }
                    else if (reader.LocalName == "HighSpeedCounters")
                    {
                        // The counter number stays 0 until an HSC element is found, so settings
                        // before any HSC element go to counter 0.
                        int ID_HSC = 0;
                        do
                        {
                            reader.Read();
                            if (reader.LocalName == "HSC")
                            {
                                // Counter numbers at or above the array length are ignored, not
                                // written.
                                ID_HSC = Convert.ToInt32(reader.GetAttribute("Number"));
                            }
                            else if ((reader.LocalName == "Mode") && (ID_HSC < this._Configuration.HSC.Length))
                            {
                                // The byte is cast straight to the enum, with no check that it is
                                // a defined value.
                                this._Configuration.HSC[ID_HSC].Mode = (NanoConfig.HSCModes)Convert.ToByte(reader.ReadString());
                            }
                            else if ((reader.LocalName == "Match") && (ID_HSC < this._Configuration.HSC.Length))
                            {
                                this._Configuration.HSC[ID_HSC].Match = (NanoConfig.HSCMatches)Convert.ToByte(reader.ReadString());
                            }
                            else if ((reader.LocalName == "Output") && (ID_HSC < this._Configuration.HSC.Length))
                            {
                                this._Configuration.HSC[ID_HSC].Output = (NanoConfig.HSCOutputs)Convert.ToByte(reader.ReadString());
                            }
                        }
                        while ((!reader.EOF) && (reader.LocalName != "HighSpeedCounters"));
                    }
                    else if (reader.LocalName == "AnalogInputs")
                    {
                        int ID_AIN = 0;
                        do
                        {
                            reader.Read();
                            // IsStartElement filters out the closing AnalogInput tag, which has
                            // the same local name.
                            if ((reader.LocalName == "AnalogInput") && reader.IsStartElement())
                            {
                                // The number selects the array slot. Numbers at or above the array
                                // length leave every slot unchanged.
                                ID_AIN = Convert.ToInt32(reader.GetAttribute("Number"));
                                if (ID_AIN < this._Configuration.AIN.Length)
                                {
                                    // Each new input first gets the default scale 0 to 0x0FFF,
                                    // which is 4095. Its LowerScale and UpperScale elements then
                                    // replace those values.
                                    this._Configuration.AIN[ID_AIN] = (NanoConfig.AINModes)Convert.ToByte(reader.GetAttribute("Config"));
                                    this._Configuration.AINLowerScaleFactor[ID_AIN] = 0;
                                    this._Configuration.AINUpperScaleFactor[ID_AIN] = 0x0FFF;
                                }
                            }
                            else if ((reader.LocalName == "LowerScale") && (ID_AIN < this._Configuration.AIN.Length))
                            {
                                // Scales are read as 16-bit signed values. A value out of that
                                // range throws.
                                this._Configuration.AINLowerScaleFactor[ID_AIN] = Convert.ToInt16(reader.ReadString());
                            }
                            else if ((reader.LocalName == "UpperScale") && (ID_AIN < this._Configuration.AIN.Length))
                            {
                                this._Configuration.AINUpperScaleFactor[ID_AIN] = Convert.ToInt16(reader.ReadString());
                            }
                        }
                        while ((!reader.EOF) && (reader.LocalName != "AnalogInputs"));
                    }
                    else if (reader.LocalName == "AnalogOutputs")
                    {
                        int ID_AOUT = 0;
                        do
                        {
                            reader.Read();
                            if ((reader.LocalName == "AnalogOutput") && reader.IsStartElement())
                            {
                                ID_AOUT = Convert.ToInt32(reader.GetAttribute("Number"));
                                if (ID_AOUT < this._Configuration.AOUT.Length)
                                {
                                    // Outputs reuse the analog input mode enum for their Config
                                    // attribute.
                                    this._Configuration.AOUT[ID_AOUT] = (NanoConfig.AINModes)Convert.ToByte(reader.GetAttribute("Config"));
                                    this._Configuration.AOUTLowerScaleFactor[ID_AOUT] = 0;
                                    this._Configuration.AOUTUpperScaleFactor[ID_AOUT] = 0x0FFF;
                                }
                            }
                            else if ((reader.LocalName == "LowerScale") && (ID_AOUT < this._Configuration.AOUT.Length))
                            {
                                this._Configuration.AOUTLowerScaleFactor[ID_AOUT] = Convert.ToInt16(reader.ReadString());
                            }
                            else if ((reader.LocalName == "UpperScale") && (ID_AOUT < this._Configuration.AOUT.Length))
                            {
                                this._Configuration.AOUTUpperScaleFactor[ID_AOUT] = Convert.ToInt16(reader.ReadString());
                            }
                        }
                        while ((!reader.EOF) && (reader.LocalName != "AnalogOutputs"));
                    }
                    else if (reader.LocalName == "RealTimeClock")
                    {
                        do
                        {
                            reader.Read();
                            // Only the four known clock fields are read. Other names are passed
                            // over.
                            switch (reader.LocalName)
                            {
                                case "Locale":
                                    this._Configuration.RealTimeClock.Locale = (NanoConfig.RunTimeLocales)Convert.ToByte(reader.ReadString());
                                    break;

                                case "DaylightSavings":
                                    this._Configuration.RealTimeClock.DaylightSavings = (NanoConfig.DaylightSavingsOptions)Convert.ToByte(reader.ReadString());
                                    break;

                                case "TimeZone":
                                    this._Configuration.RealTimeClock.TimeZone = Convert.ToInt32(reader.ReadString());
                                    break;

                                case "FaultAction":
                                    this._Configuration.RealTimeClock.FaultAction = (NanoConfig.FaultOptions)Convert.ToByte(reader.ReadString());
                                    break;
                            }
                        }
                        while ((!reader.EOF) && (reader.LocalName != "RealTimeClock"));

                    }
                    else if (reader.LocalName == "ModbusSetup")
                    {
                        do
                        {
                            reader.Read();
                            switch (reader.LocalName)
                            {
                                case "Node":
                                    // The node address is read as a byte.
                                    this._Configuration.Modbus.Node = Convert.ToByte(reader.ReadString());
                                    break;

                                case "BaudRate":
                                    this._Configuration.Modbus.BaudRate = (NanoConfig.BaudRates)Convert.ToByte(reader.ReadString());
                                    break;

                                case "StopBits":
                                    this._Configuration.Modbus.StopBits = (NanoConfig.StopBitsSettings)Convert.ToByte(reader.ReadString());
                                    break;

                                case "Parity":
                                    this._Configuration.Modbus.Parity = (NanoConfig.ParitySettings)Convert.ToByte(reader.ReadString());
                                    break;

                                case "WriteMode":
                                    this._Configuration.Modbus.WriteMode = (NanoConfig.ModbusWriteModes)Convert.ToByte(reader.ReadString());
                                    break;

                                case "WatchDog":
                                    this._Configuration.Modbus.WatchDog = Convert.ToByte(reader.ReadString());
                                    break;

                                case "FaultAction":
                                    this._Configuration.Modbus.FaultAction = (NanoConfig.FaultOptions) Convert.ToByte(reader.ReadString());
                                    break;
                            }
                        }
                        while ((!reader.EOF) && (reader.LocalName != "ModbusSetup"));
                    }
                    else if (reader.LocalName == "EthernetSetup")
                    {
                        do
                        {
                            reader.Read();
                            switch (reader.LocalName)
                            {
                                case "IPMode":
                                    this._Configuration.Ethernet.IPMode = (NanoConfig.ENetModes) Convert.ToByte(reader.ReadString());
                                    break;

                                case "IPAddress":
                                    // Addresses come back as 32-bit unsigned numbers, the same
                                    // form in which they are written.
                                    this._Configuration.Ethernet.IPAddress = Convert.ToUInt32(reader.ReadString());
                                    break;

                                case "SubnetMask":
                                    this._Configuration.Ethernet.SubnetMask = Convert.ToUInt32(reader.ReadString());
                                    break;

                                case "Gateway":
                                    this._Configuration.Ethernet.Gateway = Convert.ToUInt32(reader.ReadString());
                                    break;

                                case "WriteMode":
                                    this._Configuration.Ethernet.ModbusWriteMode = (NanoConfig.ModbusWriteModes)Convert.ToByte(reader.ReadString());
                                    break;

                                case "WatchDog":
                                    this._Configuration.Ethernet.WatchDog = Convert.ToByte(reader.ReadString());
                                    break;

                                case "FaultAction":
                                    this._Configuration.Ethernet.FaultAction = (NanoConfig.FaultOptions) Convert.ToByte(reader.ReadString());
                                    break;
                            }
                        }
                        while ((!reader.EOF) && (reader.LocalName != "EthernetSetup"));
                    }
                    else if (reader.LocalName == NanoConfig.GSMConfig.XmlNodeName)
                    {
                        // The GSM section is handed to its own reader, which must leave the reader
                        // where the outer loop can go on.
                        _GSMConfiguration.XmlRead(reader);
                    }
                    else if (reader.LocalName == "OptionModules")
                    {
                        do
                        {
                            reader.Read();
                            switch (reader.LocalName)
                            {
                                // The base module ID is taken from the Base element instead.
                                case "NanoBase":
                                    // Left as is on purpose: the base hardware ID is set from the
                                    // Base element above.
                                    break;

                                case "BaseSlot1":
                                    // Each slot's hardware ID is read from its ID attribute. A
                                    // slot missing from the XML keeps its default.
                                    this._Configuration.ModuleConfigList[ModuleTypes.BaseSlot1].HardwareID = Convert.ToUInt32(reader.GetAttribute("ID"));
                                    break;

                                case "BaseSlot2":
                                    this._Configuration.ModuleConfigList[ModuleTypes.BaseSlot2].HardwareID = Convert.ToUInt32(reader.GetAttribute("ID"));
                                    break;

                                case "ComSlot":
                                    this._Configuration.ModuleConfigList[ModuleTypes.ComSlot].HardwareID = Convert.ToUInt32(reader.GetAttribute("ID"));
                                    break;

                                case "IOSlot1":
                                    this._Configuration.ModuleConfigList[ModuleTypes.IOSlot1].HardwareID = Convert.ToUInt32(reader.GetAttribute("ID"));
                                    break;

                                case "IOSlot2":
                                    this._Configuration.ModuleConfigList[ModuleTypes.IOSlot2].HardwareID = Convert.ToUInt32(reader.GetAttribute("ID"));
                                    break;

                                case "IOSlot3":
                                    this._Configuration.ModuleConfigList[ModuleTypes.IOSlot3].HardwareID = Convert.ToUInt32(reader.GetAttribute("ID"));
                                    break;

                                case "OperatorPanel":
                                    this._Configuration.ModuleConfigList[ModuleTypes.Display].HardwareID = Convert.ToUInt32(reader.GetAttribute("ID"));
                                    break;
                            }
                        }
                        while ((!reader.EOF) && (reader.LocalName != "OptionModules"));
                    }
                }
            }
        }

        /// <summary>
        /// Fills a new or reset project with static tables and with one data item row for each
        /// flag, register, timer/counter, key and message the base unit provides, and then builds
        /// the views and Message objects. It depends on BaseConfigRow matching
        /// _Configuration.BaseID.
        /// </summary>
        public void LoadBaseUnitConfiguration(bool newProject)
        {
            long subTypeNonConfigDI;
            long subTypeUnconfiguredDI;
            long subTypeMsec;
            SortedList<DITypes, int> list;
            int i;
            ConfigurationDataSet.NanoModuleRow row;

            // Adds the static lookup rows (block, connection, anchor, line, subtype and data
            // types) that the data item rows below refer to.
            LoadStaticTables();

            // BaseConfigRow is looked up in the configuration DataSet, so it has to be loaded
            // first.
            OpenConfigurationDS();
            this.ResetBaseConfigRow(this._Configuration.BaseID);
            // BaseConfigRow is null when no base unit row matches BaseID, and reading its counts
            // below would then throw.
            row = this._Configuration.BaseConfigRow;

            if (newProject)
            {
                // Only a new project gets a description, built from the base unit's description
                // and part number.
                this.Description = string.Format("{0}  (P/N: {1})", Convert.ToString(row["Description"]), Convert.ToString(row["PartNumber"]));
            }
            // The subtype row IDs are read from the table instead of being taken from the enum
            // values directly.
            subTypeNonConfigDI = Convert.ToInt64(this._ProjectDS.SubType.FindByID(Convert.ToInt64(DISubTypes.None))["ID"]);
            subTypeUnconfiguredDI = Convert.ToInt64(this._ProjectDS.SubType.FindByID(Convert.ToInt64(DISubTypes.Unconfigured))["ID"]);
            subTypeMsec = Convert.ToInt64(this._ProjectDS.SubType.FindByID(Convert.ToInt64(DISubTypes.MSec))["ID"]);
            // A SortedList orders the types by their enum value, so rows are added type by type in
            // that order.
            list = new SortedList<DITypes, int>();
            list.Add(DITypes.DIFLAG, row.FlagCount);
            list.Add(DITypes.DIREGISTER, row.RegisterCount);
            list.Add(DITypes.DITMRCNTR, row.TmrCntrCount);
            list.Add(DITypes.DIFKEY, row.FKeyCount);
            list.Add(DITypes.DIMESSAGE, row.MessageCount);
            foreach (KeyValuePair<DITypes, int> pair in list)
            {
                // The base module records how many of each type it provides, which
                // ValidateIOConfig totals later.
                this._Configuration.ModuleConfigList[ModuleTypes.NanoBase].Count[pair.Key] = pair.Value;
                for (i = 0; i < pair.Value; i++)
                {
                    ProjectDataSet.DataItemRow row1 = this._ProjectDS.DataItem.NewDataItemRow();
                    row1.DataType_ID = (long)pair.Key;
                    // Indexes start at 0 for every type, and the Logical_ID is built from the type
                    // and that index.
                    row1.Logical_ID = DataItem.MakeLogicalID(pair.Key, i);
                    // A 16-key pad gets fixed names: keys 0 to 9 are numeric, then Up, Down, Left,
                    // Right, OK, and message input ready.
                    if (pair.Key == DITypes.DIFKEY && pair.Value == 16)
                    {
                        switch (i)
                        {
                            case 0:
                            case 1:
                            case 2:
                            case 3:
                            case 4:
                            case 5:
                            case 6:
                            case 7:
                            case 8:
                            case 9:
                                // Keys 0 to 9 get the numeric pad name formatted with their index.
                                row1.Tag_Name = string.Format(DataItem_Resources.DataItem_KeyPadNumeric, i);
                                break;

                            case 10:
                                row1.Tag_Name = DataItem_Resources.DataItem_KeyPadUp;
                                break;

                            case 11:
                                row1.Tag_Name = DataItem_Resources.DataItem_KeyPadDown;
                                break;

                            case 12:
                                row1.Tag_Name = DataItem_Resources.DataItem_KeyPadLeft;
                                break;

                            case 13:
                                row1.Tag_Name = DataItem_Resources.DataItem_KeyPadRight;
                                break;

                            case 14:
                                row1.Tag_Name = DataItem_Resources.DataItem_KeyPadOK;
                                break;

                            case 15:
                                row1.Tag_Name = DataItem_Resources.DataItem_MessageInputReady;
                                break;
                        }
                    }
                    else
                    {
                        // Any other key count, and every other type, gets the generated default
                        // tag name.
                        row1.Tag_Name = DataItem.MakeDefaultTagName(pair.Key, i);
                    }
                    // New items start with an empty initial value, false as the boolean, and not
                    // retentive.
                    row1.Initial_Value = string.Empty;
                    row1.Initial_Bool_Value = false;
                    row1.Retentive = false;
                    switch ((DITypes)(int)row1.DataType_ID)
                    {
                        case DITypes.DIOUTPUT:
                            row1.SubType_ID = subTypeMsec;
                            break;

                        case DITypes.DIREGISTER:
                        case DITypes.DITMRCNTR:
                        case DITypes.DIMESSAGE:
                            // Registers, timers/counters and messages start Unconfigured, so
                            // ColumnChanging refuses initial values until a subtype is chosen.
                            row1.SubType_ID = subTypeUnconfiguredDI;
                            break;

                        default:
                            row1.SubType_ID = subTypeNonConfigDI;
                            break;
                    }
                    if (pair.Key == DITypes.DIHSC)
                    {
                        row1.Description = Project_Resources.DataItem_HSC_NotEnabled;
                    }
                    // Rows are added while the column events are still off, so none of them is
                    // validated.
                    this._ProjectDS.DataItem.Rows.Add(row1);
                }
            }

            // Views are built after all rows exist, so each view shows the full set of its type.
            this.SetupDataItemViews();

            // System flags and registers are numbered right after the user items of the base unit.
            this._FirstSystemFlagIndex = row.FlagCount;
            this._FirstSystemRegisterIndex = row.RegisterCount;
            // The base module keeps the hardware ID of the row that was used.
            this._Configuration.ModuleConfigList[ModuleTypes.NanoBase].HardwareID = row.HardwareID;
            // The system flag and register ranges of the base module start right after its user
            // items.
            this._Configuration.ModuleConfigList[ModuleTypes.NanoBase].FirstIndex[DITypes.DISYSFLAG] = this._FirstSystemFlagIndex;
            this._Configuration.ModuleConfigList[ModuleTypes.NanoBase].FirstIndex[DITypes.DISYSREGISTER] = this._FirstSystemRegisterIndex;

            // Message rows in Logical_ID order, so the message objects line up with their indexes.
            DataRow[] rowArray = this._ProjectDS.DataItem.Select("DataType_ID=" + Convert.ToString((int) DITypes.DIMESSAGE), "Logical_ID");
            {
                for (i = 0; i < rowArray.Length; i++)
                {
                    // A Message object for each message item. No fields are loaded for a new
                    // configuration.
                    Message item = new Message(this, Convert.ToInt64(rowArray[i]["ID"]), Convert.ToString(rowArray[i]["Logical_ID"]));
                    this._Messages.Add(item);
                }
                // The generated rows are accepted, so they count as the starting state of the
                // project.
                this._ProjectDS.AcceptChanges();
                // Validation starts only after the accepted starting state exists.
                this.DataItemColumnEventsEnable = true;
            }
        }

        public void ResetBaseConfigRow(uint baseID)
        {
            // Stays null if no row matches.
            ConfigurationDataSet.NanoModuleRow rowNanoModule = null;
            foreach (ConfigurationDataSet.NanoModuleRow row2 in this._ConfigDS.NanoModule.Rows)
            {
                // TypeID 0 marks base unit rows. The first row with the matching hardware ID is
                // used.
                if ((row2.TypeID == 0) && (row2.HardwareID == baseID))
                {
                    rowNanoModule = row2;
                    break;
                }
            }
            // BaseConfigRow is replaced even when nothing was found, so an earlier row is not
            // kept.
            this._Configuration.BaseConfigRow = rowNanoModule;
        }

        /// <summary>
        /// Tries the configuration file named for the UI language first, then falls back to the
        /// plain file. It returns false and records an error only if both fail. A successful load
        /// is cached for later calls.
        /// </summary>
        private bool OpenConfigurationDS()
        {
            // After one success the cached DataSet is returned, and the language-specific file is
            // not read again.
            if (this._ConfigDS != null)
            {
                return true;
            }
            string cfgFile = Utilities.App.ProductConfigurationsFile;
            string fullFilename;
            // With the invariant UI culture there is no language-specific file to try, so the
            // plain file is used.
            if (CultureInfo.CurrentUICulture == CultureInfo.InvariantCulture)
            {
                fullFilename = cfgFile;
            }
            else
            {
                // Replace changes every "xml" in the path, not only the extension.
                fullFilename = cfgFile.Replace("xml", CultureInfo.CurrentUICulture.TwoLetterISOLanguageName + ".xml");
            }
            // The language-specific file is tried first.
            this._DAL[this._XML].LoadConfigurations(fullFilename);
            if (this._DAL[this._XML].Errors)
            {
                // The first failure's errors are cleared so they do not count against the fallback
                // attempt.
                this._DAL[this._XML].ErrorList.Clear();
                // Falls back to the plain configuration file.
                this._DAL[this._XML].LoadConfigurations(cfgFile);
                if (this._DAL[this._XML].Errors)
                {
                    // The message names the plain file, not the language-specific one.
                    this._ErrorList.Add(RichText.Format(string.Format(Project_Resources.ConfigFile_LoadError, cfgFile)));
                    return false;
                }
            }
            // The DataSet is cached only after a successful load.
            this._ConfigDS = this._DAL[this._XML].ConfigurationDS;
            return true;
        }

        internal void LoadStaticBlockTypesTable()
        {
            DataRowCollection rows = this._ProjectDS.BlockType.Rows;
            // Each row is an ID and a name. The IDs are not consecutive and must match the
            // BlockTypes values used in the upgrade code.
            rows.Add(new object[] { 3, "Control" });
            rows.Add(new object[] { 6, "Compare" });
            rows.Add(new object[] { 7, "Decision" });
            rows.Add(new object[] { 11, "Enable" });
            rows.Add(new object[] { 23, "Math" });
            rows.Add(new object[] { 8, "Message" });
            rows.Add(new object[] { 14, "Move" });
            rows.Add(new object[] { 18, "Wait" });
            rows.Add(new object[] { 4, "Note" });
            rows.Add(new object[] { 21, "NoOp" });
            rows.Add(new object[] { 22, "RungEnd" });
        }
      
        private void LoadStaticTables()
        {
            // Block types are loaded by their own method, which is internal so other code can call
            // it too.
            LoadStaticBlockTypesTable();

            DataRowCollection rows = this._ProjectDS.ConnectionType.Rows;
            // Connection types: Out, Yes and No, with IDs 1 to 3.
            rows.Add(new object[] { 1, "Out" });
            rows.Add(new object[] { 2, "Yes" });
            rows.Add(new object[] { 3, "No" });

            DataRowCollection rows2 = this._ProjectDS.AnchorType.Rows;
            // Anchor types, with IDs 1 to 14 in the order listed.
            rows2.Add(new object[] { 1, "None" });
            rows2.Add(new object[] { 2, "TopCenter" });
            rows2.Add(new object[] { 3, "TopLeft" });
            rows2.Add(new object[] { 4, "Left" });
            rows2.Add(new object[] { 5, "BottomLeft" });
            rows2.Add(new object[] { 6, "BottomCenter" });
            rows2.Add(new object[] { 7, "BottomRight" });
            rows2.Add(new object[] { 8, "Right" });
            rows2.Add(new object[] { 9, "TopRight" });
            rows2.Add(new object[] { 10, "Center" });
            rows2.Add(new object[] { 11, "BlockTop" });
            rows2.Add(new object[] { 12, "BlockBottom" });
            rows2.Add(new object[] { 13, "BlockRightSide" });
            rows2.Add(new object[] { 14, "BlockRightBottomSide" });

            DataRowCollection rows3 = this._ProjectDS.LineType.Rows;
            // Line types for normal, do-loop and loop-back lines.
            rows3.Add(new object[] { 1, "Normal" });
            rows3.Add(new object[] { 2, "DoLoop" });
            rows3.Add(new object[] { 3, "LoopBack" });

            // Subtype rows must stay in this order, because Load rewrites their names by position.
            // The ID values are separate from that order.
            DataRowCollection rows4 = this._ProjectDS.SubType.Rows;
            rows4.Add(new object[] { 1, DataItem.DISubTypeLocalized[DISubTypes.None] });
            rows4.Add(new object[] { 0, DataItem.DISubTypeLocalized[DISubTypes.Unconfigured] });
            rows4.Add(new object[] { 2, DataItem.DISubTypeLocalized[DISubTypes.Integer] });
            rows4.Add(new object[] { 8, DataItem.DISubTypeLocalized[DISubTypes.Counter] });
            rows4.Add(new object[] { 3, DataItem.DISubTypeLocalized[DISubTypes.Date] });
            rows4.Add(new object[] { 4, DataItem.DISubTypeLocalized[DISubTypes.Time] });
            rows4.Add(new object[] { 5, DataItem.DISubTypeLocalized[DISubTypes.DayOfWeek] });
            rows4.Add(new object[] { 6, DataItem.DISubTypeLocalized[DISubTypes.HrsMinSec] });
            rows4.Add(new object[] { 7, DataItem.DISubTypeLocalized[DISubTypes.MSec] });

            // Add DataTypes to project
            DataRowCollection rows5 = this._ProjectDS.DataType.Rows;
            // One DataType row per data item type. SetupDataItemViews builds one view per row
            // added here, so a type left out has no view. The second value is stored as given.
            rows5.Add(new object[] { DITypes.DIINPUT, 0, DataItem.DIPrefixLocalized[DITypes.DIINPUT], DataItem.DITypeInvariant[DITypes.DIINPUT] });
            rows5.Add(new object[] { DITypes.DIOUTPUT, 10, DataItem.DIPrefixLocalized[DITypes.DIOUTPUT], DataItem.DITypeInvariant[DITypes.DIOUTPUT] });
            rows5.Add(new object[] { DITypes.DIFLAG, 20, DataItem.DIPrefixLocalized[DITypes.DIFLAG], DataItem.DITypeInvariant[DITypes.DIFLAG] });
            rows5.Add(new object[] { DITypes.DIFKEY, 30, DataItem.DIPrefixLocalized[DITypes.DIFKEY], DataItem.DITypeInvariant[DITypes.DIFKEY] });
            rows5.Add(new object[] { DITypes.DITMRCNTR, 40, DataItem.DIPrefixLocalized[DITypes.DITMRCNTR], DataItem.DITypeInvariant[DITypes.DITMRCNTR] });
            rows5.Add(new object[] { DITypes.DIREGISTER, 50, DataItem.DIPrefixLocalized[DITypes.DIREGISTER], DataItem.DITypeInvariant[DITypes.DIREGISTER] });
            rows5.Add(new object[] { DITypes.DIAIN, 60, DataItem.DIPrefixLocalized[DITypes.DIAIN], DataItem.DITypeInvariant[DITypes.DIAIN] });
            rows5.Add(new object[] { DITypes.DIAOUT, 70, DataItem.DIPrefixLocalized[DITypes.DIAOUT], DataItem.DITypeInvariant[DITypes.DIAOUT] });
            rows5.Add(new object[] { DITypes.DIHSC, 80, DataItem.DIPrefixLocalized[DITypes.DIHSC], DataItem.DITypeInvariant[DITypes.DIHSC] });
            rows5.Add(new object[] { DITypes.DIMESSAGE, 90, DataItem.DIPrefixLocalized[DITypes.DIMESSAGE], DataItem.DITypeInvariant[DITypes.DIMESSAGE] });
        }
        #endregion

        #region Hardware Configuration
        /// <summary>
        /// Replaces one module's I/O counts. For each type it adds or deletes data item rows, moves
        /// the later logical indexes, and moves the analog and counter parameters, then changes
        /// every reference in charts and messages and recalculates where each module starts. For a
        /// new project's base module, only I/O and system types are handled here.
        /// </summary>
        public void ChangeModuleConfig(NanoConfig.ModuleConfig newModuleConfig, bool newProjectFlag)
        {
            // Collects at most one offset entry per type during this call, then applies them all
            // to chart and message references at the end.
            DataItemOffsetObject offsetObject = new DataItemOffsetObject();
            // The array order is the chain order in which indexes are given out. Position must
            // match the value of ModuleTypes, because newModuleConfig.Type is used as the index
            // into it.
            NanoConfig.ModuleConfig[] allModuleConfig = new NanoConfig.ModuleConfig[8];
            // The base module comes first in the chain, so its items always start at index 0.
            allModuleConfig[0] = this._Configuration.ModuleConfigList[ModuleTypes.NanoBase];
            allModuleConfig[1] = this._Configuration.ModuleConfigList[ModuleTypes.IOSlot1];
            allModuleConfig[2] = this._Configuration.ModuleConfigList[ModuleTypes.IOSlot2];
            allModuleConfig[3] = this._Configuration.ModuleConfigList[ModuleTypes.IOSlot3];
            allModuleConfig[4] = this._Configuration.ModuleConfigList[ModuleTypes.BaseSlot1];
            allModuleConfig[5] = this._Configuration.ModuleConfigList[ModuleTypes.BaseSlot2];
            allModuleConfig[6] = this._Configuration.ModuleConfigList[ModuleTypes.ComSlot];
            allModuleConfig[7] = this._Configuration.ModuleConfigList[ModuleTypes.Display];

            // The module being changed is found by its type value used as an array position.
            int moduleIndex = (int) newModuleConfig.Type;
            // Column events are off so the bulk row inserts, deletes and renames below skip
            // validation and descriptor callbacks.
            this.DataItemColumnEventsEnable = false;

            // The live module configuration object, changed in place, so ModuleConfigList sees the
            // new counts.
            NanoConfig.ModuleConfig oldModuleConfig = allModuleConfig[moduleIndex];
            // The hardware ID is taken over before the counts are compared.
            oldModuleConfig.HardwareID = newModuleConfig.HardwareID;
            // Each tracked type is handled on its own. The order follows DITypeList.
            foreach (DITypes type in NanoConfig.ModuleConfig.DITypeList)
            {
                // Marks the types that are always reconfigured, even for a new project's base
                // module.
                bool isIOType;
                switch (type)
                {
                    case DITypes.DIINPUT:
                    case DITypes.DIOUTPUT:
                    case DITypes.DIAIN:
                    case DITypes.DIAOUT:
                    case DITypes.DIHSC:
                    case DITypes.DISYSFLAG:
                    case DITypes.DISYSREGISTER:
                        isIOType = true;
                        break;
                    default:
                        isIOType = false;
                        break;
                }
                
                // for the base module of a new project only the I/O types are set up here
                if (!newProjectFlag || ((int) newModuleConfig.Type != 0) || isIOType)
                {
                    //  update all parameters defined by lower-index modules
                    for (int lowerModuleIndex = 1; lowerModuleIndex <= (allModuleConfig.Length - 1); lowerModuleIndex++)
                    {
                        // First indexes are recalculated before the old end is used, so FirstIndex
                        // plus Count of the old module gives where its range ends now.
                        allModuleConfig[lowerModuleIndex].FirstIndex[type] = allModuleConfig[lowerModuleIndex - 1].FirstIndex[type] + allModuleConfig[lowerModuleIndex - 1].Count[type];
                    }

                    //  compute the difference in module IO from the original configuration
                    int itemCountDelta = newModuleConfig.Count[type] - oldModuleConfig.Count[type];
                    // For example, a module going from 4 to 6 inputs gives +2, and from 6 to 4
                    // gives -2. Zero leaves this type alone.
                    if (itemCountDelta != 0)
                    {
                        //  adjust system flags & registers
                        if (type == DITypes.DIFLAG)
                        {
                            // Changes to the user flag count move the start of the system flags by
                            // the same amount.
                            this._FirstSystemFlagIndex += itemCountDelta;
                        }
                        else if (type == DITypes.DIREGISTER)
                        {
                            // Register changes move the start of the system registers in the same
                            // way.
                            this._FirstSystemRegisterIndex += itemCountDelta;
                        }

                        // Growth: later items move up, then the new rows are added in the gap.
                        if (itemCountDelta > 0)
                        {
                            //  increased item count, apply offset to all remaining references and insert empty rows
                            if (moduleIndex != (allModuleConfig.Length-1))
                            {
                                //  this is not the last module in the chain,
                                //  add items to offsetObject list to renumber all remaining DIs by 'itemCountDelta'
                                DataItemOffsetObject.OffsetItem newItemOffset = offsetObject.OffsetItems[type];
                                // The shift starts at the old end of this module's range. For
                                // example, a module at 8 with 4 items gives 12, so items from 12
                                // up move up by the delta.
                                newItemOffset.FirstItemIndex = oldModuleConfig.FirstIndex[type] + oldModuleConfig.Count[type];
                                // 0xFFFFFF stands for "every index to the end".
                                newItemOffset.LastItemIndex = 0xFFFFFF;
                                // A positive offset tells RenameDefaultDataItems to work from the
                                // highest index down.
                                newItemOffset.Offset = itemCountDelta;
                                // Nothing is deleted when the count grows, so no reference is sent
                                // to the deleted state.
                                newItemOffset.DeleteOverlap = false;

                                //  rename items in DT
                                RenameDefaultDataItems(newItemOffset);
                            }

                            //  insert empty rows
                            ChangeModuleConfigAddRows(oldModuleConfig, type, itemCountDelta);   

                            //  correct mismatch between IO module count and associated parameters
                            if (!newProjectFlag)
                            {
                                // The analog and counter parameter arrays are shifted to match the
                                // new rows. A new project skips this.
                                ChangeModuleConfigInsertHSCAndAIN(oldModuleConfig, type, itemCountDelta);
                            }

                            // The new count is stored only after the rows and parameters have been
                            // updated with the old range.
                            oldModuleConfig.Count[type] = newModuleConfig.Count[type];
                        }
                        else if (itemCountDelta < 0)
                        {
                            //  decreased item count, delete items in range (last+1-delta) to (last) and offset remaining references
                            ChangeModuleConfigDeleteRows(offsetObject, oldModuleConfig, type, itemCountDelta);
                            // Shrinking stores the new count after the delete method has used the
                            // old range.
                            oldModuleConfig.Count[type] = newModuleConfig.Count[type];
                        }
                    }
                }
            }

            //  apply all offsets to all data item references
            this.OffsetAllDataItemReferences(offsetObject);

            //  recalculate start indices for all modules
            ChangeModuleConfigRecalcStartIndices(allModuleConfig);

            // Subscribers are told after every row, reference and start index has been updated.
            IEnumerator<HardwareConfigurationChanged> enumerator = _HardwareConfigurationChanged.GetEnumerator();
            while (enumerator.MoveNext())
            {
                enumerator.Current.Invoke();
            }
            // Validation comes back on after the callbacks, so their edits are not validated
            // either.
            this.DataItemColumnEventsEnable = true;
        }

        private void ChangeModuleConfigRecalcStartIndices(NanoConfig.ModuleConfig[] configArray)
        {
            // reset index values to zero and recalculate
            foreach (DITypes type in NanoConfig.ModuleConfig.DITypeList)
            {
                // Each type is renumbered in chain order, starting at the base module.
                for (int configArrayIndex = 0; configArrayIndex < configArray.Length; configArrayIndex++)
                {
                    // The base module is the start of the chain for every type.
                    if (configArrayIndex == 0)
                    {
                        switch (type)
                        {
                            case DITypes.DISYSFLAG:
                                // The system flags of the base module begin after the user flags,
                                // at the index kept in _FirstSystemFlagIndex.
                                configArray[0].FirstIndex[type] = _FirstSystemFlagIndex;
                                break;
                            case DITypes.DISYSREGISTER:
                                configArray[0].FirstIndex[type] = _FirstSystemRegisterIndex;
                                break;
                            default:
                                // Every other type starts at 0 for the base module.
                                configArray[0].FirstIndex[type] = 0;
                                break;
                        }
                    }
                    else
                    {
                        // Each module starts where the one before it ends. For example, base
                        // inputs 0 to 7 with count 8 put IOSlot1 inputs at 8.
                        configArray[configArrayIndex].FirstIndex[type] = configArray[configArrayIndex - 1].FirstIndex[type] + configArray[configArrayIndex - 1].Count[type];
                    }
                }
            }
        }

        /// <summary>
        /// Removes the -itemCount items at the end of the module's old range. Their references are
        /// sent to the deleted state, everything after is shifted down, and the AIN, AOUT or HSC
        /// parameters are moved back by the same amount with defaults at the end. itemCount is
        /// negative here.
        /// </summary>
        private void ChangeModuleConfigDeleteRows(DataItemOffsetObject dioo, NanoConfig.ModuleConfig originalModuleConfig, DITypes diType, int itemCount)
        {
            // Create new entry to eliminate items 'itemCount' greater than existing config, and retarget references to those items
            DataItemOffsetObject.OffsetItem offsetItem = dioo.OffsetItems[diType];
            // The entry starts at the old end of the module's range and covers every later index.
            offsetItem.FirstItemIndex = originalModuleConfig.FirstIndex[diType] + originalModuleConfig.Count[diType];
            offsetItem.LastItemIndex = 0xFFFFFF;
            // A negative offset moves later items down to close the gap.
            offsetItem.Offset = itemCount;
            // DeleteOverlap sends references into the removed range to the deleted state instead
            // of shifting them.
            offsetItem.DeleteOverlap = true;

            // system flags and registers are stored as flags and registers
            DITypes type;
            // System flags and registers live in the flag and register tables, so those tables are
            // searched.
            switch (diType)
            {
                case DITypes.DISYSFLAG:
                    type = DITypes.DIFLAG;
                    break;
                case DITypes.DISYSREGISTER:
                    type = DITypes.DIREGISTER;
                    break;
                default:
                    type = offsetItem.Type;
                    break;
            }
            // CurrentRows leaves out rows that are already deleted, so they are not looked at
            // again.
            DataRow[] AllRows = this._ProjectDS.DataItem.Select(string.Format("DataType_ID={0}", (long)type), string.Empty, DataViewRowState.CurrentRows);
            // With itemCount negative, the deleted range is [end+itemCount, end). For example, end
            // 12 and itemCount -4 removes indexes 8 to 11.
            int deletedIndexLimit = offsetItem.FirstItemIndex + itemCount;

            foreach (DataRow row in AllRows)
            {
                DataItem di = new DataItem(row);
                // Removes only the rows in the closing part of the old range. Rows past it are
                // kept and renumbered below.
                if (di.LogicalIndex >= deletedIndexLimit
                    && di.LogicalIndex < offsetItem.FirstItemIndex)
                {
                    //  delete row
                    row.Delete();
                }
            }

            // Renumbers the later rows with the negative offset, from the lowest index up.
            RenameDefaultDataItems(offsetItem);
			
            //  apply arraycopy for all configuration values. All values at the end of array
            //  must default to sensible values.
            int originalArrayStart;
            int arrayIndex;
            switch (diType)
            {
                case DITypes.DIAIN:
                    // Copying starts at the first removed slot.
                    originalArrayStart = deletedIndexLimit;
                    for (arrayIndex = originalArrayStart; arrayIndex < this._Configuration.AIN.Length; arrayIndex++)
                    {
                        // Because itemCount is negative, arrayIndex - itemCount reads from a
                        // higher index. Slots whose source falls past the array end get default
                        // values.
                        if ((arrayIndex - itemCount) < this._Configuration.AIN.Length)
                        {
                            // For example, with 4 slots removed starting at 8, slot 8 takes slot
                            // 12, slot 9 takes slot 13, and so on.
                            this._Configuration.AIN[arrayIndex] = this._Configuration.AIN[arrayIndex - itemCount];
                            this._Configuration.AINLowerScaleFactor[arrayIndex] = this._Configuration.AINLowerScaleFactor[arrayIndex - itemCount];
                            this._Configuration.AINUpperScaleFactor[arrayIndex] = this._Configuration.AINUpperScaleFactor[arrayIndex - itemCount];
                        }
                        else
                        {
                            // Freed slots at the array end get a 4 to 20 mA current mode and the
                            // default scale. Insertion uses 0 to 10 V instead.
                            this._Configuration.AIN[arrayIndex] = NanoConfig.AINModes.Current_4_20;
                            this._Configuration.AINLowerScaleFactor[arrayIndex] = 0;
                            this._Configuration.AINUpperScaleFactor[arrayIndex] = 0x0FFF;
                        }
                    }
                    break;
                case DITypes.DIAOUT:
                    originalArrayStart = deletedIndexLimit;
                    for (arrayIndex = originalArrayStart; arrayIndex < this._Configuration.AOUT.Length; arrayIndex++)
                    {
                        if ((arrayIndex - itemCount) < this._Configuration.AOUT.Length)
                        {
                            this._Configuration.AOUT[arrayIndex] = this._Configuration.AOUT[arrayIndex - itemCount];
                            this._Configuration.AOUTLowerScaleFactor[arrayIndex] = this._Configuration.AOUTLowerScaleFactor[arrayIndex - itemCount];
                            this._Configuration.AOUTUpperScaleFactor[arrayIndex] = this._Configuration.AOUTUpperScaleFactor[arrayIndex - itemCount];
                        }
                        else
                        {
                            this._Configuration.AOUT[arrayIndex] = NanoConfig.AINModes.Current_4_20;
                            this._Configuration.AOUTLowerScaleFactor[arrayIndex] = 0;
                            this._Configuration.AOUTUpperScaleFactor[arrayIndex] = 0x0FFF;
                        }
                    }
                    break;
                case DITypes.DIHSC:
                    originalArrayStart = deletedIndexLimit;
                    for (arrayIndex = originalArrayStart; arrayIndex < this._Configuration.HSC.Length; arrayIndex++)
                    {
                        if ((arrayIndex - itemCount) < this._Configuration.HSC.Length)
                        {
                            // CopyTo copies from the higher entry into the lower one.
                            this._Configuration.HSC[arrayIndex - itemCount].CopyTo(this._Configuration.HSC[arrayIndex]);
                        }
                        else
                        {
                            // Freed counter slots are disabled, with no match action and no
                            // output.
                            this._Configuration.HSC[arrayIndex].Mode = NanoConfig.HSCModes.Disabled;
                            this._Configuration.HSC[arrayIndex].Match = NanoConfig.HSCMatches.StopDisable;
                            this._Configuration.HSC[arrayIndex].Output = NanoConfig.HSCOutputs.None;
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Opens a gap of itemCount parameter slots at the old end of the module's range. It shifts
        /// later entries up, working from the top so nothing is written over, and fills the gap
        /// with defaults. Entries pushed past the array end are lost.
        /// </summary>
        private void ChangeModuleConfigInsertHSCAndAIN(NanoConfig.ModuleConfig originalModuleConfig, DITypes diType, int itemCount)
        {
            int originalArrayEnd;
            int arrayIndex;
            switch (diType)
            {
                case DITypes.DIAIN:
                    //  move AIN parameters up until insertion point
                    originalArrayEnd = originalModuleConfig.FirstIndex[diType] + originalModuleConfig.Count[diType];
                    // Shifts from the top down so no entry is overwritten before it is copied. For
                    // example, length 8, old end 4 and 2 inserted: slot 7 takes 5, slot 6 takes 4,
                    // and the old slots 6 and 7 are lost.
                    for (arrayIndex = (this._Configuration.AIN.Length - 1) - itemCount; arrayIndex >= originalArrayEnd; arrayIndex += -1)
                    {
                        this._Configuration.AIN[arrayIndex + itemCount] = this._Configuration.AIN[arrayIndex];
                        this._Configuration.AINLowerScaleFactor[arrayIndex + itemCount] = this._Configuration.AINLowerScaleFactor[arrayIndex];
                        this._Configuration.AINUpperScaleFactor[arrayIndex + itemCount] = this._Configuration.AINUpperScaleFactor[arrayIndex];
                    }

                    //  replace 'deleted' parameters with default settings
                    for (arrayIndex = 0; arrayIndex < itemCount; arrayIndex++)
                    {
                        // New inputs get a 0 to 10 V mode and the default scale from 0 to 0x0FFF.
                        this._Configuration.AIN[originalArrayEnd + arrayIndex] = NanoConfig.AINModes.Voltage_0_10;
                        this._Configuration.AINLowerScaleFactor[originalArrayEnd + arrayIndex] = 0;
                        this._Configuration.AINUpperScaleFactor[originalArrayEnd + arrayIndex] = 0x0FFF;
                    }
                    break;
                case DITypes.DIAOUT:
                    //  move AOUT parameters up until insertion point
                    originalArrayEnd = originalModuleConfig.FirstIndex[diType] + originalModuleConfig.Count[diType];
                    // Same shift for output parameters, working down from the top of the array.
                    for (arrayIndex = (this._Configuration.AOUT.Length - 1) - itemCount; arrayIndex >= originalArrayEnd; arrayIndex += -1)
                    {
                        this._Configuration.AOUT[arrayIndex + itemCount] = this._Configuration.AOUT[arrayIndex];
                        this._Configuration.AOUTLowerScaleFactor[arrayIndex + itemCount] = this._Configuration.AOUTLowerScaleFactor[arrayIndex];
                        this._Configuration.AOUTUpperScaleFactor[arrayIndex + itemCount] = this._Configuration.AOUTUpperScaleFactor[arrayIndex];
                    }

                    //  replace 'deleted' parameters with default settings
                    for (arrayIndex = 0; arrayIndex < itemCount; arrayIndex++)
                    {
                        this._Configuration.AOUT[originalArrayEnd + arrayIndex] = NanoConfig.AINModes.Voltage_0_10;
                        this._Configuration.AOUTLowerScaleFactor[originalArrayEnd + arrayIndex] = 0;
                        this._Configuration.AOUTUpperScaleFactor[originalArrayEnd + arrayIndex] = 0x0FFF;
                    }
                    break;
                case DITypes.DIHSC:
                    //  move HSC parameters up until insertion point
                    originalArrayEnd = originalModuleConfig.FirstIndex[diType] + originalModuleConfig.Count[diType];
                    for (arrayIndex = (this._Configuration.HSC.Length - 1) - itemCount; arrayIndex >= originalArrayEnd; arrayIndex += -1)
                    {
                        // CopyTo copies the lower entry into the slot itemCount above it.
                        this._Configuration.HSC[arrayIndex].CopyTo(this._Configuration.HSC[arrayIndex + itemCount]);
                    }

                    //  replace 'deleted' parameters with default settings
                    for (arrayIndex = 0; arrayIndex < itemCount; arrayIndex++)
                    {
                        // Every inserted counter starts disabled, with no match action and no
                        // output.
                        this._Configuration.HSC[originalArrayEnd + arrayIndex].Mode = NanoConfig.HSCModes.Disabled;
                        this._Configuration.HSC[originalArrayEnd + arrayIndex].Match = NanoConfig.HSCMatches.StopDisable;
                        this._Configuration.HSC[originalArrayEnd + arrayIndex].Output = NanoConfig.HSCOutputs.None;
                    }
                    break;
            }
        }

        /// <summary>
        /// Adds itemCount new rows right after the module's old range. System flags and registers
        /// are stored as ordinary flag and register rows. New message items also get a Message
        /// object.
        /// </summary>
        private void ChangeModuleConfigAddRows(NanoConfig.ModuleConfig originalModuleConfig, DITypes diType, int itemCount)
        {
            // The loop counter is the position within the new block, starting at 0.
            for (int lastItemIndex = 0; lastItemIndex < itemCount; lastItemIndex++)
            {
                // Logical index of the new item. For example, a first index of 8 and count 4 give
                // 12, 13 and so on.
                int itemIndex = originalModuleConfig.FirstIndex[diType] + originalModuleConfig.Count[diType] + lastItemIndex;
                ProjectDataSet.DataItemRow newRow = this._ProjectDS.DataItem.NewDataItemRow();

                switch (diType)
                {
                    case DITypes.DISYSFLAG:
                        newRow.DataType_ID = (long)DITypes.DIFLAG;
                        // The position within the block, not the logical index, picks the system
                        // flag name. For the base module, 0 to 7 get names.
                        GetSystemFlagTagName(newRow, lastItemIndex, originalModuleConfig);
                        newRow.Logical_ID = DataItem.MakeLogicalID(DITypes.DIFLAG, itemIndex);
                        break;
                    case DITypes.DISYSREGISTER:
                        newRow.DataType_ID = (long)DITypes.DIREGISTER;
                        // Registers get the system description and attributes only. The tag name
                        // is not set here.
                        GetSystemRegisterTagName(newRow, lastItemIndex, originalModuleConfig);
                        newRow.Logical_ID = DataItem.MakeLogicalID(DITypes.DIREGISTER, itemIndex);
                        break;
                    default:
                        newRow.DataType_ID = (long)diType;
                        // Ordinary types get the default tag name for their new index.
                        newRow.Tag_Name = DataItem.MakeDefaultTagName(diType, itemIndex);
                        newRow.Logical_ID = DataItem.MakeLogicalID(diType, itemIndex);
                        break;
                }

                newRow.Initial_Value = string.Empty;
                newRow.Initial_Bool_Value = false;
                newRow.Retentive = false;

                // The switch uses the stored type, so system flags and registers are handled as
                // flags and registers here.
                switch ((DITypes)(int)newRow.DataType_ID)
                {
                    case DITypes.DIOUTPUT:
                        // Outputs get the millisecond subtype, looked up by ID in the SubType
                        // table.
                        newRow.SubType_ID = Convert.ToInt64(this._ProjectDS.SubType.FindByID(Convert.ToInt64(DISubTypes.MSec))["ID"]);
                        break;
                    case DITypes.DIREGISTER:
                    case DITypes.DITMRCNTR:
                    case DITypes.DIMESSAGE:
                        newRow.SubType_ID = Convert.ToInt64(this._ProjectDS.SubType.FindByID(Convert.ToInt64(DISubTypes.Unconfigured))["ID"]);
                        break;
                    // Constants and any types not listed get the None subtype.
                    case DITypes.DICONSTANT:
                    default:
                        newRow.SubType_ID = Convert.ToInt64(this._ProjectDS.SubType.FindByID(Convert.ToInt64(DISubTypes.None))["ID"]);
                        break;
                }

                // The row is added while column events are off, so its tag name is not made unique
                // here.
                this._ProjectDS.DataItem.Rows.Add(newRow);

                if (diType == DITypes.DIMESSAGE)
                {
                    // The row's ID is read after it is added to the table, so the message refers
                    // to the stored row.
                    Message msg = new Message(this, newRow.ID, newRow.Logical_ID);
                    this._Messages.Add(msg);
                }
            }
        }

        /// <summary>
        /// Moves every item in the range by the offset. Items whose tag name is still the default
        /// are renamed to match the new index, and user tag names are kept.
        /// </summary>
        private void RenameDefaultDataItems(DataItemOffsetObject.OffsetItem offsetItem)
        {
            string orderBy;

            // Increment items in reverse order to prevent overlaps
            if (offsetItem.Offset > 0)
                orderBy = "Logical_ID DESC";
            else
                orderBy = "Logical_ID";

            // The type is set again by the switch below, which maps system flags and registers to
            // their tables.
            DITypes type = offsetItem.Type;
            switch (offsetItem.Type)
            {
                case DITypes.DISYSFLAG:
                    type = DITypes.DIFLAG;
                    break;
                case DITypes.DISYSREGISTER:
                    type = DITypes.DIREGISTER;
                    break;
                default:
                    type = offsetItem.Type;
                    break;
            }

            // Only current rows of that table are taken, sorted in the direction picked above.
            DataRow[] rowsForType = _ProjectDS.DataItem.Select(string.Format("DataType_ID={0}", (long)type), orderBy, DataViewRowState.CurrentRows);
            foreach (DataRow row in rowsForType)
            {
                DataItem item = new DataItem(row);
                // Only items in the offset range move. Earlier items keep their index.
                if ((item.LogicalIndex >= offsetItem.FirstItemIndex) && (item.LogicalIndex <= offsetItem.LastItemIndex))
                {
                    // is this a default tag name, or user-named?
                    bool renameDefaultTag = (item.TagName == item.GetDefaultTagName());

                    // The logical index changes first, so the default name below is built for the
                    // new index.
                    item.LogicalIndex += offsetItem.Offset;

                    if (renameDefaultTag)
                    {
                        // default tag name follows the new logical index
                        item.TagName = GetUniqueDefaultTagName(item.Type, item.LogicalIndex);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the default tag name for the index. If another item of the same type already
        /// uses it, "-1", "-2" and so on are added until a free name is found.
        /// </summary>
        private string GetUniqueDefaultTagName(DITypes type, int logicalIndex)
        {
            // The default name for the target index is tried first.
            string tagBase = DataItem.MakeDefaultTagName(type, logicalIndex);
            string nextTagName = tagBase;
            // The first clash gives "-1". For example, if "X" and "X-1" are both taken, the result
            // is "X-2".
            int suffix = 1;
            bool keepLooking = true;

            while (keepLooking)
            {
                // Test for possible rename conflicts
                DataRow[] itemsWithSameTagName = _ProjectDS.DataItem.Select("Tag_Name='" + nextTagName + "' AND DataType_ID=" + (long)type, string.Empty, DataViewRowState.CurrentRows);
                // Any current row of the same type with the name counts as a clash, including one
                // that has not been moved yet.
                if (itemsWithSameTagName.GetUpperBound(0) != -1)
                {
                    // tagname already exists, bump suffix and rename item for swap
                    nextTagName = tagBase + "-" + suffix.ToString();
                    suffix++;
                }
                else
                {
                    // generated tagname is okay, stop looking
                    keepLooking = false;
                }
            }

            return nextTagName;
        }

        private void OffsetAllDataItemReferences(DataItemOffsetObject dioo)
        {
            // Each chart applies the offsets to every operand in its blocks.
            foreach (FlowChart flowchart in this._FlowCharts)
            {
                flowchart.OffsetDataItems(dioo);
            }

            // Messages apply the same offsets to their data display fields.
            foreach (Message message in this._Messages)
            {
                message.OffsetDataItems(dioo);
            }
        }

        /// <summary>
        /// Fills the description, attributes and tag name of a system flag. Every flag starts at 8,
        /// and status flags get 4 more. Only the first 8 base flags and the 32 flags of an Ethernet
        /// or GSM comm module have names.
        /// </summary>
        private void GetSystemFlagTagName(ProjectDataSet.DataItemRow PdiRow, int itemIndex, NanoConfig.ModuleConfig moduleConfig)
        {
            // Every system flag gets the shared description and attribute value 8, even when no
            // name applies.
            PdiRow.Description = Project_Resources.SystemFlag_Description;
            PdiRow.Attributes = 8;
            // Only the base module and the comm slot give names. Other module types keep the
            // description and attributes only.
            switch (moduleConfig.Type)
            {
                case ModuleTypes.NanoBase:
                    switch (itemIndex)
                    {
                        case 0:
                            PdiRow.Tag_Name = DataItem_Resources.SystemFlag_Base_Sts_00;
                            break;
                        case 1:
                            PdiRow.Tag_Name = DataItem_Resources.SystemFlag_Base_Sts_01;
                            break;
                        case 2:
                            PdiRow.Tag_Name = DataItem_Resources.SystemFlag_Base_Sts_02;
                            break;
                        case 3:
                            PdiRow.Tag_Name = DataItem_Resources.SystemFlag_Base_Sts_03;
                            break;
                        case 4:
                            PdiRow.Tag_Name = DataItem_Resources.SystemFlag_Base_Sts_04;
                            break;
                        case 5:
                            PdiRow.Tag_Name = DataItem_Resources.SystemFlag_Base_Sts_05;
                            break;
                        case 6:
                            PdiRow.Tag_Name = DataItem_Resources.SystemFlag_Base_Sts_06;
                            break;
                        case 7:
                            PdiRow.Tag_Name = DataItem_Resources.SystemFlag_Base_Sts_07;
                            break;
                        // Base indexes from 8 up keep no tag name and do not get the extra 4.
                        default:
                            return;
                    }
                    // Only base flags 0 to 7 reach this line, and they end with 12.
                    PdiRow.Attributes += 4;
                    break;
                case ModuleTypes.ComSlot:
                    // The names depend on which comm module is fitted. Other module IDs get no
                    // names.
                    switch (moduleConfig.HardwareID)
                    {
                        case CommModuleConstants.ModuleID_Ethernet:
                            switch (itemIndex)
                            {
                                case 0:
                                    // Positions 0 to 15 are command flags and keep attribute 8.
                                    PdiRow.Tag_Name = DataItem_Resources.SystemFlag_Ethernet_Cmd_00;
                                    break;
                                case 1:
                                    PdiRow.Tag_Name = DataItem_Resources.SystemFlag_Ethernet_Cmd_01;
                                    break;
                                case 2:
                                    PdiRow.Tag_Name = DataItem_Resources.SystemFlag_Ethernet_Cmd_02;
                                    break;
                                case 3:
                                    PdiRow.Tag_Name = DataItem_Resources.SystemFlag_Ethernet_Cmd_03;
                                    break;
                                case 4:
                                    PdiRow.Tag_Name = DataItem_Resources.SystemFlag_Ethernet_Cmd_04;
                                    break;
                                case 5:
                                    PdiRow.Tag_Name = DataItem_Resources.SystemFlag_Ethernet_Cmd_05;
                                    break;
                                case 6:
                                    PdiRow.Tag_Name = DataItem_Resources.SystemFlag_Ethernet_Cmd_06;
                                    break;
                                case 7:
                                    PdiRow.Tag_Name = DataItem_Resources.SystemFlag_Ethernet_Cmd_07;
                                    break;
                                case 8:
                                    PdiRow.Tag_Name = DataItem_Resources.SystemFlag_Ethernet_Cmd_08;
                                    break;
                                case 9:
                                    PdiRow.Tag_Name = DataItem_Resources.SystemFlag_Ethernet_Cmd_09;
                                    break;
                                case 10:
                                    PdiRow.Tag_Name = DataItem_Resources.SystemFlag_Ethernet_Cmd_10;
                                    break;
                                case 11:
                                    PdiRow.Tag_Name = DataItem_Resources.SystemFlag_Ethernet_Cmd_11;
                                    break;
                                case 12:
                                    PdiRow.Tag_Name = DataItem_Resources.SystemFlag_Ethernet_Cmd_12;
                                    break;
                                case 13:
                                    PdiRow.Tag_Name = DataItem_Resources.SystemFlag_Ethernet_Cmd_13;
                                    break;
                                case 14:
                                    PdiRow.Tag_Name = DataItem_Resources.SystemFlag_Ethernet_Cmd_14;
                                    break;
                                case 15:
                                    PdiRow.Tag_Name = DataItem_Resources.SystemFlag_Ethernet_Cmd_15;
                                    break;
                                case 16:
                                    // Positions 16 to 31 are status flags and get 4 more, ending
                                    // at 12.
                                    PdiRow.Tag_Name = DataItem_Resources.SystemFlag_Ethernet_Sts_00;
                                    PdiRow.Attributes += 4;
                                    break;
                                case 17:
                                    PdiRow.Tag_Name = DataItem_Resources.SystemFlag_Ethernet_Sts_01;
                                    PdiRow.Attributes += 4;
                                    break;
                                case 18:
                                    PdiRow.Tag_Name = DataItem_Resources.SystemFlag_Ethernet_Sts_02;
                                    PdiRow.Attributes += 4;
                                    break;
                                case 19:
                                    PdiRow.Tag_Name = DataItem_Resources.SystemFlag_Ethernet_Sts_03;
                                    PdiRow.Attributes += 4;
                                    break;
                                case 20:
                                    PdiRow.Tag_Name = DataItem_Resources.SystemFlag_Ethernet_Sts_04;
                                    PdiRow.Attributes += 4;
                                    break;
                                case 21:
                                    PdiRow.Tag_Name = DataItem_Resources.SystemFlag_Ethernet_Sts_05;
                                    PdiRow.Attributes += 4;
                                    break;
                                case 22:
                                    PdiRow.Tag_Name = DataItem_Resources.SystemFlag_Ethernet_Sts_06;
                                    PdiRow.Attributes += 4;
                                    break;
                                case 23:
                                    PdiRow.Tag_Name = DataItem_Resources.SystemFlag_Ethernet_Sts_07;
                                    PdiRow.Attributes += 4;
                                    break;
                                case 24:
                                    PdiRow.Tag_Name = DataItem_Resources.SystemFlag_Ethernet_Sts_08;
                                    PdiRow.Attributes += 4;
                                    break;
                                case 25:
                                    PdiRow.Tag_Name = DataItem_Resources.SystemFlag_Ethernet_Sts_09;
                                    PdiRow.Attributes += 4;
                                    break;
                                case 26:
                                    PdiRow.Tag_Name = DataItem_Resources.SystemFlag_Ethernet_Sts_10;
                                    PdiRow.Attributes += 4;
                                    break;
                                case 27:
                                    PdiRow.Tag_Name = DataItem_Resources.SystemFlag_Ethernet_Sts_11;
                                    PdiRow.Attributes += 4;
                                    break;
                                case 28:
                                    PdiRow.Tag_Name = DataItem_Resources.SystemFlag_Ethernet_Sts_12;
                                    PdiRow.Attributes += 4;
                                    break;
                                case 29:
                                    PdiRow.Tag_Name = DataItem_Resources.SystemFlag_Ethernet_Sts_13;
                                    PdiRow.Attributes += 4;
                                    break;
                                case 30:
                                    PdiRow.Tag_Name = DataItem_Resources.SystemFlag_Ethernet_Sts_14;
                                    PdiRow.Attributes += 4;
                                    break;
                                case 31:
                                    PdiRow.Tag_Name = DataItem_Resources.SystemFlag_Ethernet_Sts_15;
                                    PdiRow.Attributes += 4;
                                    break;
                            }
                            break;
                        case CommModuleConstants.ModuleID_GSM:
                            switch (itemIndex)
                            {
                                case 0:
                                    PdiRow.Tag_Name = DataItem_Resources.SystemFlag_GSM_Cmd_00;
                                    break;
                                case 1:
                                    PdiRow.Tag_Name = DataItem_Resources.SystemFlag_GSM_Cmd_01;
                                    break;
                                case 2:
                                    PdiRow.Tag_Name = DataItem_Resources.SystemFlag_GSM_Cmd_02;
                                    break;
                                case 3:
                                    PdiRow.Tag_Name = DataItem_Resources.SystemFlag_GSM_Cmd_03;
                                    break;
                                case 4:
                                    PdiRow.Tag_Name = DataItem_Resources.SystemFlag_GSM_Cmd_04;
                                    break;
                                case 5:
                                    PdiRow.Tag_Name = DataItem_Resources.SystemFlag_GSM_Cmd_05;
                                    break;
                                case 6:
                                    PdiRow.Tag_Name = DataItem_Resources.SystemFlag_GSM_Cmd_06;
                                    break;
                                case 7:
                                    PdiRow.Tag_Name = DataItem_Resources.SystemFlag_GSM_Cmd_07;
                                    break;
                                case 8:
                                    PdiRow.Tag_Name = DataItem_Resources.SystemFlag_GSM_Cmd_08;
                                    break;
                                case 9:
                                    PdiRow.Tag_Name = DataItem_Resources.SystemFlag_GSM_Cmd_09;
                                    break;
                                case 10:
                                    PdiRow.Tag_Name = DataItem_Resources.SystemFlag_GSM_Cmd_10;
                                    break;
                                case 11:
                                    PdiRow.Tag_Name = DataItem_Resources.SystemFlag_GSM_Cmd_11;
                                    break;
                                case 12:
                                    PdiRow.Tag_Name = DataItem_Resources.SystemFlag_GSM_Cmd_12;
                                    break;
                                case 13:
                                    PdiRow.Tag_Name = DataItem_Resources.SystemFlag_GSM_Cmd_13;
                                    break;
                                case 14:
                                    PdiRow.Tag_Name = DataItem_Resources.SystemFlag_GSM_Cmd_14;
                                    break;
                                case 15:
                                    PdiRow.Tag_Name = DataItem_Resources.SystemFlag_GSM_Cmd_15;
                                    break;
                                case 16:
                                    PdiRow.Tag_Name = DataItem_Resources.SystemFlag_GSM_Sts_00;
                                    PdiRow.Attributes += 4;
                                    break;
                                case 17:
                                    PdiRow.Tag_Name = DataItem_Resources.SystemFlag_GSM_Sts_01;
                                    PdiRow.Attributes += 4;
                                    break;
                                case 18:
                                    PdiRow.Tag_Name = DataItem_Resources.SystemFlag_GSM_Sts_02;
                                    PdiRow.Attributes += 4;
                                    break;
                                case 19:
                                    PdiRow.Tag_Name = DataItem_Resources.SystemFlag_GSM_Sts_03;
                                    PdiRow.Attributes += 4;
                                    break;
                                case 20:
                                    PdiRow.Tag_Name = DataItem_Resources.SystemFlag_GSM_Sts_04;
                                    PdiRow.Attributes += 4;
                                    break;
                                case 21:
                                    PdiRow.Tag_Name = DataItem_Resources.SystemFlag_GSM_Sts_05;
                                    PdiRow.Attributes += 4;
                                    break;
                                case 22:
                                    PdiRow.Tag_Name = DataItem_Resources.SystemFlag_GSM_Sts_06;
                                    PdiRow.Attributes += 4;
                                    break;
                                case 23:
                                    PdiRow.Tag_Name = DataItem_Resources.SystemFlag_GSM_Sts_07;
                                    PdiRow.Attributes += 4;
                                    break;
                                case 24:
                                    PdiRow.Tag_Name = DataItem_Resources.SystemFlag_GSM_Sts_08;
                                    PdiRow.Attributes += 4;
                                    break;
                                case 25:
                                    PdiRow.Tag_Name = DataItem_Resources.SystemFlag_GSM_Sts_09;
                                    PdiRow.Attributes += 4;
                                    break;
                                case 26:
                                    PdiRow.Tag_Name = DataItem_Resources.SystemFlag_GSM_Sts_10;
                                    PdiRow.Attributes += 4;
                                    break;
                                case 27:
                                    PdiRow.Tag_Name = DataItem_Resources.SystemFlag_GSM_Sts_11;
                                    PdiRow.Attributes += 4;
                                    break;
                                case 28:
                                    PdiRow.Tag_Name = DataItem_Resources.SystemFlag_GSM_Sts_12;
                                    PdiRow.Attributes += 4;
                                    break;
                                case 29:
                                    PdiRow.Tag_Name = DataItem_Resources.SystemFlag_GSM_Sts_13;
                                    PdiRow.Attributes += 4;
                                    break;
                                case 30:
                                    PdiRow.Tag_Name = DataItem_Resources.SystemFlag_GSM_Sts_14;
                                    PdiRow.Attributes += 4;
                                    break;
                                case 31:
                                    PdiRow.Tag_Name = DataItem_Resources.SystemFlag_GSM_Sts_15;
                                    PdiRow.Attributes += 4;
                                    break;
                            }
                            break;
                    }
                    break;
            }
        }

        /// <summary>
        /// Adds the 8 base system flags after the user flags. If a comm module is fitted, 32 more
        /// follow. These rows exist only in memory, because Save removes them before writing.
        /// </summary>
        private void AddSystemFlags()
        {
            // System flags use the None subtype, read from the SubType table by ID.
            long systemSubType = Convert.ToInt64(this._ProjectDS.SubType.FindByID(Convert.ToInt64(DISubTypes.None))["ID"]);
            // Always eight base flags, whatever the base unit is.
            for (int i = 0; i <= 7; i++)
            {
                // For example, a first system flag index of 40 puts the base flags at 40 to 47.
                int itemIndex = this._FirstSystemFlagIndex + i;
                ProjectDataSet.DataItemRow row = this._ProjectDS.DataItem.NewDataItemRow();
                row.DataType_ID = (long)DITypes.DIFLAG;
                // IDs are built in the current Logical_ID form, which is why Save restores
                // localization before calling this.
                row.Logical_ID = DataItem.MakeLogicalID(DITypes.DIFLAG, itemIndex);
                switch (i)
                {
                    case 0:
                        row.Tag_Name = DataItem_Resources.SystemFlag_Base_Sts_00;
                        break;
                    case 1:
                        row.Tag_Name = DataItem_Resources.SystemFlag_Base_Sts_01;
                        break;
                    case 2:
                        row.Tag_Name = DataItem_Resources.SystemFlag_Base_Sts_02;
                        break;
                    case 3:
                        row.Tag_Name = DataItem_Resources.SystemFlag_Base_Sts_03;
                        break;
                    case 4:
                        row.Tag_Name = DataItem_Resources.SystemFlag_Base_Sts_04;
                        break;
                    case 5:
                        row.Tag_Name = DataItem_Resources.SystemFlag_Base_Sts_05;
                        break;
                    case 6:
                        row.Tag_Name = DataItem_Resources.SystemFlag_Base_Sts_06;
                        break;
                    case 7:
                        row.Tag_Name = DataItem_Resources.SystemFlag_Base_Sts_07;
                        break;
                }
                row.Initial_Value = string.Empty;
                row.Initial_Bool_Value = false;
                row.Retentive = false;
                row.SubType_ID = systemSubType;
                row.Description = Project_Resources.SystemFlag_Description;
                // 12 is 8 plus 4, the same as the base status flags in GetSystemFlagTagName.
                row.Attributes = 12;
                // Rows are added as new rows. Load and Save accept them afterwards so they do not
                // count as edits.
                this._ProjectDS.DataItem.Rows.Add(row);
            }
            // Comm flags are added only when the comm slot holds a module.
            if (_Configuration.ModuleConfigList[ModuleTypes.ComSlot].HardwareID != 0)
            {
                // Indexes start 8 past the first system flag, so they come right after the base
                // flags.
                for (int i = 0; i <= 31; i++)
                {
                    // With a first index of 40, comm flags take 48 to 79.
                    int itemIndex = this._FirstSystemFlagIndex + 8 + i;
                    ProjectDataSet.DataItemRow row = this._ProjectDS.DataItem.NewDataItemRow();
                    row.DataType_ID = (long)DITypes.DIFLAG;
                    row.Logical_ID = DataItem.MakeLogicalID(DITypes.DIFLAG, itemIndex);
                    // Ethernet and GSM each have their own name sets.
                    if (_Configuration.ModuleConfigList[ModuleTypes.ComSlot].HardwareID == CommModuleConstants.ModuleID_Ethernet)
                    {
                        switch (i)
                        {
                            case 0:
                                row.Tag_Name = DataItem_Resources.SystemFlag_Ethernet_Cmd_00;
                                break;
                            case 1:
                                row.Tag_Name = DataItem_Resources.SystemFlag_Ethernet_Cmd_01;
                                break;
                            case 2:
                                row.Tag_Name = DataItem_Resources.SystemFlag_Ethernet_Cmd_02;
                                break;
                            case 3:
                                row.Tag_Name = DataItem_Resources.SystemFlag_Ethernet_Cmd_03;
                                break;
                            case 4:
                                row.Tag_Name = DataItem_Resources.SystemFlag_Ethernet_Cmd_04;
                                break;
                            case 5:
                                row.Tag_Name = DataItem_Resources.SystemFlag_Ethernet_Cmd_05;
                                break;
                            case 6:
                                row.Tag_Name = DataItem_Resources.SystemFlag_Ethernet_Cmd_06;
                                break;
                            case 7:
                                row.Tag_Name = DataItem_Resources.SystemFlag_Ethernet_Cmd_07;
                                break;
                            case 8:
                                row.Tag_Name = DataItem_Resources.SystemFlag_Ethernet_Cmd_08;
                                break;
                            case 9:
                                row.Tag_Name = DataItem_Resources.SystemFlag_Ethernet_Cmd_09;
                                break;
                            case 10:
                                row.Tag_Name = DataItem_Resources.SystemFlag_Ethernet_Cmd_10;
                                break;
                            case 11:
                                row.Tag_Name = DataItem_Resources.SystemFlag_Ethernet_Cmd_11;
                                break;
                            case 12:
                                row.Tag_Name = DataItem_Resources.SystemFlag_Ethernet_Cmd_12;
                                break;
                            case 13:
                                row.Tag_Name = DataItem_Resources.SystemFlag_Ethernet_Cmd_13;
                                break;
                            case 14:
                                row.Tag_Name = DataItem_Resources.SystemFlag_Ethernet_Cmd_14;
                                break;
                            case 15:
                                row.Tag_Name = DataItem_Resources.SystemFlag_Ethernet_Cmd_15;
                                break;
                            case 16:
                                row.Tag_Name = DataItem_Resources.SystemFlag_Ethernet_Sts_00;
                                row.Attributes = 4;
                                break;
                            case 17:
                                row.Tag_Name = DataItem_Resources.SystemFlag_Ethernet_Sts_01;
                                row.Attributes = 4;
                                break;
                            case 18:
                                row.Tag_Name = DataItem_Resources.SystemFlag_Ethernet_Sts_02;
                                row.Attributes = 4;
                                break;
                            case 19:
                                row.Tag_Name = DataItem_Resources.SystemFlag_Ethernet_Sts_03;
                                row.Attributes = 4;
                                break;
                            case 20:
                                row.Tag_Name = DataItem_Resources.SystemFlag_Ethernet_Sts_04;
                                row.Attributes = 4;
                                break;
                            case 21:
                                row.Tag_Name = DataItem_Resources.SystemFlag_Ethernet_Sts_05;
                                row.Attributes = 4;
                                break;
                            case 22:
                                row.Tag_Name = DataItem_Resources.SystemFlag_Ethernet_Sts_06;
                                row.Attributes = 4;
                                break;
                            case 23:
                                row.Tag_Name = DataItem_Resources.SystemFlag_Ethernet_Sts_07;
                                row.Attributes = 4;
                                break;
                            case 24:
                                row.Tag_Name = DataItem_Resources.SystemFlag_Ethernet_Sts_08;
                                row.Attributes = 4;
                                break;
                            case 25:
                                row.Tag_Name = DataItem_Resources.SystemFlag_Ethernet_Sts_09;
                                row.Attributes = 4;
                                break;
                            case 26:
                                row.Tag_Name = DataItem_Resources.SystemFlag_Ethernet_Sts_10;
                                row.Attributes = 4;
                                break;
                            case 27:
                                row.Tag_Name = DataItem_Resources.SystemFlag_Ethernet_Sts_11;
                                row.Attributes = 4;
                                break;
                            case 28:
                                row.Tag_Name = DataItem_Resources.SystemFlag_Ethernet_Sts_12;
                                row.Attributes = 4;
                                break;
                            case 29:
                                row.Tag_Name = DataItem_Resources.SystemFlag_Ethernet_Sts_13;
                                row.Attributes = 4;
                                break;
                            case 30:
                                row.Tag_Name = DataItem_Resources.SystemFlag_Ethernet_Sts_14;
                                row.Attributes = 4;
                                break;
                            case 31:
                                row.Tag_Name = DataItem_Resources.SystemFlag_Ethernet_Sts_15;
                                row.Attributes = 4;
                                break;
                        }
                    }
                    else if (_Configuration.ModuleConfigList[ModuleTypes.ComSlot].HardwareID == CommModuleConstants.ModuleID_GSM)
                    {
                        switch (i)
                        {
                            case 0:
                                row.Tag_Name = DataItem_Resources.SystemFlag_GSM_Cmd_00;
                                break;
                            case 1:
                                row.Tag_Name = DataItem_Resources.SystemFlag_GSM_Cmd_01;
                                break;
                            case 2:
                                row.Tag_Name = DataItem_Resources.SystemFlag_GSM_Cmd_02;
                                break;
                            case 3:
                                row.Tag_Name = DataItem_Resources.SystemFlag_GSM_Cmd_03;
                                break;
                            case 4:
                                row.Tag_Name = DataItem_Resources.SystemFlag_GSM_Cmd_04;
                                break;
                            case 5:
                                row.Tag_Name = DataItem_Resources.SystemFlag_GSM_Cmd_05;
                                break;
                            case 6:
                                row.Tag_Name = DataItem_Resources.SystemFlag_GSM_Cmd_06;
                                break;
                            case 7:
                                row.Tag_Name = DataItem_Resources.SystemFlag_GSM_Cmd_07;
                                break;
                            case 8:
                                row.Tag_Name = DataItem_Resources.SystemFlag_GSM_Cmd_08;
                                break;
                            case 9:
                                row.Tag_Name = DataItem_Resources.SystemFlag_GSM_Cmd_09;
                                break;
                            case 10:
                                row.Tag_Name = DataItem_Resources.SystemFlag_GSM_Cmd_10;
                                break;
                            case 11:
                                row.Tag_Name = DataItem_Resources.SystemFlag_GSM_Cmd_11;
                                break;
                            case 12:
                                row.Tag_Name = DataItem_Resources.SystemFlag_GSM_Cmd_12;
                                break;
                            case 13:
                                row.Tag_Name = DataItem_Resources.SystemFlag_GSM_Cmd_13;
                                break;
                            case 14:
                                row.Tag_Name = DataItem_Resources.SystemFlag_GSM_Cmd_14;
                                break;
                            case 15:
                                row.Tag_Name = DataItem_Resources.SystemFlag_GSM_Cmd_15;
                                break;
                            case 16:
                                row.Tag_Name = DataItem_Resources.SystemFlag_GSM_Sts_00;
                                row.Attributes = 4;
                                break;
                            case 17:
                                row.Tag_Name = DataItem_Resources.SystemFlag_GSM_Sts_01;
                                row.Attributes = 4;
                                break;
                            case 18:
                                row.Tag_Name = DataItem_Resources.SystemFlag_GSM_Sts_02;
                                row.Attributes = 4;
                                break;
                            case 19:
                                row.Tag_Name = DataItem_Resources.SystemFlag_GSM_Sts_03;
                                row.Attributes = 4;
                                break;
                            case 20:
                                row.Tag_Name = DataItem_Resources.SystemFlag_GSM_Sts_04;
                                row.Attributes = 4;
                                break;
                            case 21:
                                row.Tag_Name = DataItem_Resources.SystemFlag_GSM_Sts_05;
                                row.Attributes = 4;
                                break;
                            case 22:
                                row.Tag_Name = DataItem_Resources.SystemFlag_GSM_Sts_06;
                                row.Attributes = 4;
                                break;
                            case 23:
                                row.Tag_Name = DataItem_Resources.SystemFlag_GSM_Sts_07;
                                row.Attributes = 4;
                                break;
                            case 24:
                                row.Tag_Name = DataItem_Resources.SystemFlag_GSM_Sts_08;
                                row.Attributes = 4;
                                break;
                            case 25:
                                row.Tag_Name = DataItem_Resources.SystemFlag_GSM_Sts_09;
                                row.Attributes = 4;
                                break;
                            case 26:
                                row.Tag_Name = DataItem_Resources.SystemFlag_GSM_Sts_10;
                                row.Attributes = 4;
                                break;
                            case 27:
                                row.Tag_Name = DataItem_Resources.SystemFlag_GSM_Sts_11;
                                row.Attributes = 4;
                                break;
                            case 28:
                                row.Tag_Name = DataItem_Resources.SystemFlag_GSM_Sts_12;
                                row.Attributes = 4;
                                break;
                            case 29:
                                row.Tag_Name = DataItem_Resources.SystemFlag_GSM_Sts_13;
                                row.Attributes = 4;
                                break;
                            case 30:
                                row.Tag_Name = DataItem_Resources.SystemFlag_GSM_Sts_14;
                                row.Attributes = 4;
                                break;
                            case 31:
                                row.Tag_Name = DataItem_Resources.SystemFlag_GSM_Sts_15;
                                row.Attributes = 4;
                                break;
                        }
                    }
                    // Same defaults as the base flags: empty initial value, false, not retentive,
                    // None subtype.
                    row.Initial_Value = string.Empty;
                    row.Initial_Bool_Value = false;
                    row.Retentive = false;
                    row.SubType_ID = systemSubType;
                    row.Description = Project_Resources.SystemFlag_Description;
                    // After this addition, command flags end at 8 and status flags end at 12. A
                    // module ID that is neither Ethernet nor GSM gets 8 and no tag name.
                    row.Attributes += 8;
                    this._ProjectDS.DataItem.Rows.Add(row);
                }
            }
        }

        /// <summary>
        /// Deletes every flag at or above _FirstSystemFlagIndex. This depends on that index being
        /// up to date.
        /// </summary>
        private void RemoveSystemFlags()
        {
            // Selects all current flag rows. Rows already deleted are left out.
            DataRow[] rowsForType = _ProjectDS.DataItem.Select(string.Format("DataType_ID={0}", (long)DITypes.DIFLAG), string.Empty, DataViewRowState.CurrentRows);
            foreach (DataRow row in rowsForType)
            {
                DataItem item = new DataItem(row);
                // Every flag at or above the first system flag index is treated as a system flag.
                if (item.LogicalIndex >= _FirstSystemFlagIndex)
                {
                    // A row that was added and never accepted is removed outright. An accepted row
                    // is marked deleted.
                    row.Delete();
                }
            }
        }

        private void GetSystemRegisterTagName(ProjectDataSet.DataItemRow pdiRow, int itemIndex,
                                              NanoConfig.ModuleConfig moduleConfig)
        {
            // Registers get the system description and attribute value 8. Tag_Name stays as the
            // new row's default.
            pdiRow.Description = Project_Resources.SystemFlag_Description;
            pdiRow.Attributes = 8;
        }
        #endregion

        #region Flowchart Tab

        /// <summary>
        /// Deletes blocks, connectors and notes whose flowchart is missing, connections whose block
        /// is missing, and points whose connector is missing. It returns a summary only when
        /// orphanList was given and something was found.
        /// </summary>
        public string RemoveOrphanPoints(ErrorList orphanList)
        {
            //  validate data-set integrity

            int badItems;

            //  remove blocks without flowchart IDs (clean-up storage)
            badItems = 0;
            // Rows are only marked for deletion, not removed, so the foreach over Rows keeps
            // working.
            foreach (ProjectDataSet.BlockRow blockRow in this._ProjectDS.Block.Rows)
            {
                ProjectDataSet.FlowChartRow flowchartRow =
                    this._ProjectDS.FlowChart.FindByID(blockRow.FlowChart_ID);
                // FindByID returns null only when no row has that ID.
                if (flowchartRow == null)
                {
                    // Messages are added only when a list is given. The deletion happens either
                    // way.
                    if (orphanList != null)
                        orphanList.Add(string.Format(
                            "Removing Block ID={0} which references non-existent Flowchart ID={1}",
                            blockRow.ID, blockRow.FlowChart_ID));

                    // Only marked for deletion. The row stays in the collection until changes are
                    // accepted.
                    blockRow.Delete();
                    badItems++;
                }
            }

            //  remove connectors without flowchart IDs (clean-up storage)
            int badConnectors = 0;
            // Connectors are checked against the flowchart table in the same way as blocks.
            foreach (ProjectDataSet.ConnectorRow connectorRow in this._ProjectDS.Connector.Rows)
            {
                ProjectDataSet.FlowChartRow flowchartRow =
                    this._ProjectDS.FlowChart.FindByID(connectorRow.FlowChart_ID);
                if (flowchartRow == null)
                {
                    if (orphanList != null)
                        orphanList.Add(string.Format(
                            "Removing Connector ID={0} which references non-existent Flowchart ID={1}",
                            connectorRow.ID, connectorRow.FlowChart_ID));

                    connectorRow.Delete();
                    badConnectors++;
                }
            }


            //  remove notes without flowchart IDs (clean-up storage)
            int badNotes = 0;
            // Notes follow the same flowchart check.
            foreach (ProjectDataSet.FlowChart_NotesRow notesRow in this._ProjectDS.FlowChart_Notes.Rows)
            {
                ProjectDataSet.FlowChartRow flowchartRow =
                    this._ProjectDS.FlowChart.FindByID(notesRow.FlowChart_ID);
                if (flowchartRow == null)
                {
                    if (orphanList != null)
                        orphanList.Add(string.Format(
                            "Removing Note ID={0} which references non-existent Flowchart ID={1}",
                            notesRow.ID, notesRow.FlowChart_ID));

                    notesRow.Delete();
                    badNotes++;
                }
            }

            //  remove connections without Block IDs (clean-up storage)
            int badConnections = 0;
            // Connections are checked after blocks. A connection whose block was just marked
            // deleted is still found here, so it is kept.
            foreach (ProjectDataSet.ConnectionRow connectionRow in this._ProjectDS.Connection.Rows)
            {
                ProjectDataSet.BlockRow blockRow =
                    this._ProjectDS.Block.FindByID(connectionRow.Block_ID);
                // A connection whose block row is missing from the table is removed.
                if (blockRow == null)
                {
                    if (orphanList != null)
                        orphanList.Add(string.Format(
                            "Removing Connection ID={0} which references non-existent Block ID={1}",
                            connectionRow.ID, connectionRow.Block_ID));

                    connectionRow.Delete();
                    badConnections++;
                }
            }

            //  remove points without connector IDs (clean-up storage)
            int badPoints = 0;
            // Points are checked against connectors. A connector marked deleted above is still
            // found, so its points are kept.
            foreach (ProjectDataSet.PointRow pointRow in this._ProjectDS.Point.Rows)
            {
                ProjectDataSet.ConnectorRow connectorRow =
                    this._ProjectDS.Connector.FindByID(pointRow.Connector_ID);
                if (connectorRow == null)
                {
                    if (orphanList != null)
                        orphanList.Add(string.Format(
                            "Removing Point ID={0} which references non-existent Connector ID={1}",
                            pointRow.ID, pointRow.Connector_ID));

                    pointRow.Delete();
                    badPoints++;
                }
            }

            StringBuilder sb = new StringBuilder();
            // The summary is built only when orphans were reported into a given list. Otherwise
            // the result is an empty string.
            if (orphanList != null && orphanList.HasErrors)
            {
                sb.Append("Orphan dataset entities found and removed from project.");
                // Each count is how many rows of that kind were marked for deletion.
                sb.AppendFormat("\n   - Blocks = {0}", badItems);
                sb.AppendFormat("\n   - Connectors = {0}", badConnectors);
                sb.AppendFormat("\n   - Notes = {0}", badNotes);
                sb.AppendFormat("\n   - Connections = {0}", badConnections);
                sb.AppendFormat("\n   - Points = {0}", badPoints);
            }
            return sb.ToString();
        }

        #region Manage Flowchart Items

        /// <summary>
        /// Returns the default base name followed by one more than the highest suffix in use, for
        /// example "Flowchart3" when "Flowchart2" exists. The base is cut so the whole name fits
        /// the length limit.
        /// </summary>
        public string GetDefaultChartName(ChartTypes chartType)
        {
            // Ladder charts and flowcharts have different default base names.
            string baseName = chartType == ChartTypes.LadderChart ? Project_Resources.NewLadderChart_DefaultName : Project_Resources.NewFlowChart_DefaultName;
            // The suffix is one more than the highest default-style number in use.
            long suffix = GetNextChartNameSuffix(chartType);
            string suffixString = suffix.ToString();

            string name = null;
            // The usual case is a suffix that fits inside the length limit.
            if (suffixString.Length <= Limits.Max_FlowchartNameLength) // if the suffix itself isn't too long
            {
                // simple case - just add the suffix to the base name, and truncate the base if it doesn't all fit
                int nameLen = baseName.Length;
                if (baseName.Length + suffixString.Length > Limits.Max_FlowchartNameLength)
                    nameLen = Limits.Max_FlowchartNameLength - suffixString.Length;
                // For example, a 9-character base with suffix "3" gives the base plus "3", if that
                // fits the limit.
                name = baseName.Substring(0, nameLen) + suffixString;
            }
            else // for some odd reason the project stores an awful lot of charts...
            {
                // look for an unused flowchart named with base name truncated, plus a suffix of incremental numbers in the same format 
                for (int i = 1; i <= Utilities.App.Product.MaxNumberFlowcharts && name == null; i++)
                {
                    // The fallback tries 1, 2 and so on up to the chart limit and takes the first
                    // name not in use.
                    suffixString = i.ToString();
                    int nameLen = baseName.Length;
                    if (baseName.Length + suffixString.Length > Limits.Max_FlowchartNameLength)
                        nameLen = Limits.Max_FlowchartNameLength - suffixString.Length;
                    string tryName = baseName.Substring(0, nameLen) + suffixString;

                    bool isUnused = true;
                    // Names are compared without regard to case.
                    foreach (FlowChart fc in FlowCharts)
                    {
                        if (fc.Name.Equals(tryName, StringComparison.OrdinalIgnoreCase))
                        {
                            isUnused = false;
                            break;
                        }
                    }
                    // The first unused name ends the loop through its condition.
                    if (isUnused)
                        name = tryName;
                }
            }

            // Null when no candidate was free.
            return name;
        }

        /// <summary>
        /// Finds the highest number at the end of names that are the default base, cut to the same
        /// length, followed by only digits. It returns that number plus one, or 1 if there is none.
        /// </summary>
        private long GetNextChartNameSuffix(ChartTypes chartType)
        {
            // The same base name rule as GetDefaultChartName, so both agree on what counts as a
            // default name.
            string baseName = chartType == ChartTypes.LadderChart ? Project_Resources.NewLadderChart_DefaultName : Project_Resources.NewFlowChart_DefaultName;
            long suffix = 0;

            foreach (FlowChart fc in FlowCharts)
            {
                // look to see if the chart contains an integer suffix at the end of the name
                string tmpSuffix = null;
                // Walks back from the end while the characters are digits. "Flowchart12" gives
                // "12".
                for (int i = fc.Name.Length - 1; i >= 0; i--)
                {
                    string c = fc.Name[i].ToString();
                    int v = 0;
                    // Each character is parsed on its own, so a '-' or letter ends the digit run.
                    if (!int.TryParse(c, out v))
                        break;
                    tmpSuffix = c + tmpSuffix;
                }

                if (tmpSuffix != null)
                {
                    // What is left before the digits must match the base name for the number to
                    // count.
                    string baseWord = fc.Name.Substring(0, fc.Name.Length - tmpSuffix.Length);

                    int nameLen = baseName.Length;
                    // The base is cut the same way GetDefaultChartName cuts it for a suffix of
                    // this length.
                    if (baseName.Length + tmpSuffix.Length > Limits.Max_FlowchartNameLength)
                        nameLen = Limits.Max_FlowchartNameLength - tmpSuffix.Length;
                    string baseNameTrunc = baseName.Substring(0, nameLen);

                    // if it's like "Flowchart" + a suffix, remember the number
                    if (baseWord.Equals(baseNameTrunc, StringComparison.OrdinalIgnoreCase))
                    {
                        // The largest matching number is kept.
                        long n = long.Parse(tmpSuffix);
                        suffix = Math.Max(suffix, n);
                    }
                }
            }

            // Returns 1 when no chart uses the default pattern.
            return ++suffix;
        }

        /// <summary>
        /// Compared with case, unlike the check made during import.
        /// </summary>
        public bool FlowChartExists(string Name)
        {
            IEnumerator enumerator = this.FlowCharts.GetEnumerator();
            while (enumerator.MoveNext())
            {
                // Exact, case-sensitive match, so "Chart" and "chart" count as different here.
                if (((FlowChart)enumerator.Current).Name == Name)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// The new chart gets the next execution order after the highest in use, and the lowest
        /// unused execution ID from 1. For example, IDs {1,2,4} give 3, and {1,2} give 3.
        /// </summary>
        public FlowChart AddFlowChart(string name, ChartTypes type, bool addInitialLogic)
        {
            // -1 means the first chart gets execution order 0.
            int nextExecOrder = -1;
            List<int> existingIDs = new List<int>();
            foreach (FlowChart fc in this._FlowCharts)
            {
                // Finds the highest execution order, and the new chart goes after it.
                if (fc.ExecutionOrder > nextExecOrder)
                    nextExecOrder = fc.ExecutionOrder;

                existingIDs.Add(fc.ExecutionID);
            }

            nextExecOrder++;
            // IDs are sorted so the gap search below walks them in order.
            existingIDs.Sort();
            int nextExecID = 0;
            int lastID = 0;
            int i = 1;
            // Compares each sorted ID with 1, 2, 3 and so on. The first mismatch is a free ID.
            foreach (int id in existingIDs)
            {
                if (id != i)
                {
                    nextExecID = i;
                    break;
                }
                else if (id > lastID)
                {
                    lastID = id;
                }
                i++;
            }
            // No gap found: the next ID after the last is used. An empty list gives 1.
            if (nextExecID == 0)
                nextExecID = lastID = (lastID + 1);

            // The chart is added to the list before it is set up.
            this._FlowCharts.Add(new FlowChart(name, type, this));

            FlowChart fc2 = this._FlowCharts[this._FlowCharts.Count - 1];
            // New sets up the chart's own state, with or without starting logic.
            fc2.New(addInitialLogic);
            fc2.ExecutionOrder = nextExecOrder;
            fc2.ExecutionID = nextExecID;
            // The counter is kept in step with the list, and the project is marked changed.
            this._FlowChartCount++;
            this._ChangesMade = true;

            return fc2;
        }

        public void RemoveFlowChart(FlowChart flowchart)
        {
            // The short form removes without raising the event.
            this.RemoveFlowChart(flowchart, false);
        }
        /// <summary>
        /// Deletes the chart's cross-references, blocks and row, and accepts those deletions at
        /// once. The removed event fires only when raiseEvent is true.
        /// </summary>
        public void RemoveFlowChart(FlowChart flowchart, bool raiseEvent)
        {
            // Cross-reference rows of the chart are deleted first, matched on its DAL ID.
            DataRow[] rowArray = this._XRef.Select("Flowchart_ID=" + Convert.ToString(flowchart.DAL_ID));
            for (int i = 0; i <= (rowArray.Length - 1); i++)
            {
                rowArray[i].Delete();
            }
            // The chart clears its own blocks before its row is removed.
            flowchart.DeleteAllBlocks();
            // The chart row is found by its DAL ID.
            DataRow[] rowArray2 = this._ProjectDS.FlowChart.Select("ID=" + Convert.ToString(flowchart.DAL_ID));
            if (rowArray2.Length == 1)
            {
                rowArray2[0].Delete();
                // The object is removed from the list only when exactly one row matched.
                this._FlowCharts.Remove(flowchart);
                this._FlowChartCount--;
            }
            // Accepting at once removes the deleted rows from these tables, so the later change
            // check does not see them.
            this._XRef.AcceptChanges();
            this._ProjectDS.FlowChart.AcceptChanges();

            // With no subscribers the event is not raised, even when raiseEvent is true.
            if (FlowChartRemoved != null)
            {
                if (raiseEvent)
                {
                    this.FlowChartRemoved(flowchart);
                }
            }
        }

        public void RenameFlowChart(FlowChart flowchart, string name, bool raiseEvent)
        {
            // The name is applied as given, with no check against other chart names here.
            flowchart.Name = name;

            if (FlowChartRenamed != null)
            {
                if (raiseEvent)
                {
                    this.FlowChartRenamed(flowchart);
                }
            }
        }

        public FlowChart FlowchartRefForID(long flowchartID)
        {
            for (int fcidx = 0; fcidx < this._FlowCharts.Count; fcidx++)
            {
                // Linear search by DAL ID. Null when no chart matches.
                if (this._FlowCharts[fcidx].DAL_ID == flowchartID)
                {
                    return this._FlowCharts[fcidx];
                }
            }
            return null;
        }

        public FlowChart FlowchartRefForExecutionOrder(int executionOrder)
        {
            for (int fcidx = 0; fcidx < this._FlowCharts.Count; fcidx++)
            {
                // Returns the first chart with that execution order.
                if (this._FlowCharts[fcidx].ExecutionOrder == executionOrder)
                {
                    return this._FlowCharts[fcidx];
                }
            }
            return null;
        }

        /// <summary>
        /// Never returns 0, even for equal keys. It is meant only as a sort comparison.
        /// </summary>
        private int FlowChartCompareByExecutionOrder(FlowChart X, FlowChart Y)
        {
            if (X.ExecutionOrder >= Y.ExecutionOrder)
            {
                return 1;
            }
            return -1;
        }

        private int FlowChartCompareByExecutionID(FlowChart X, FlowChart Y)
        {
            // Same ordering rule as the execution order comparison, keyed by execution ID.
            if (X.ExecutionID >= Y.ExecutionID)
            {
                return 1;
            }
            return -1;
        }
        #endregion

        #region Messages Tab
        public int GetMessageIndexForID(long messageID)
        {
            for (int msgidx = 0; msgidx < this._Messages.Count; msgidx++)
            {
                // Returns the list position of the message with that ID, or -1 when there is none.
                if (this._Messages[msgidx].MessageID == messageID)
                {
                    return msgidx;
                }
            }
            return -1;
        }

        /// <summary>
        /// Builds the 80 display cells of a message. Static text fills one cell per character, and
        /// each "&amp;...;" sequence takes a single cell. Entry and display fields fill their token
        /// length, padded with '_'. Deleted display fields show '!' over 4 cells for inputs and
        /// outputs, and over 8 cells for others. Empty cells become a space.
        /// </summary>
        public string[] GetMessageText(int MessageIndex)
        {
            // The index is a list position, as returned by GetMessageIndexForID.
            Message message = this._Messages[MessageIndex];
            // The display has 80 cells. A field that reaches past the last cell throws.
            string[] stringArray = new string[80];

            // Convert Message Text to individual cells; a '&...;' sequence fills a single cell.
            foreach (MessageField field in message.MessageFields)
            {
                int i;
                switch (field.Type)
                {
                    case MessageField.Types.StaticText:
                        {
                            // Static text starts at the field's start cell and fills one cell per
                            // character.
                            int cell = field.StartCell;
                            for (i = 0; i < field.Text.Length;)
                            {
                                if (field.Text[i] != '&')
                                {
                                    stringArray[cell] = field.Text.Substring(i, 1);
                                    cell++;
                                    i++;
                                    continue;
                                }

                                // An '&' with no ';' after it fills one cell on its own.
                                int sCharCnt = field.Text.IndexOf(';', i) - i + 1;
                                // For example, "&amp;" has its ';' four characters later, so all
                                // five characters go into one cell.
                                if (sCharCnt <= 0)
                                {
                                    sCharCnt = 1;
                                }
                                // The whole sequence is put into one cell as it is.
                                stringArray[cell] = field.Text.Substring(i, sCharCnt);
                                cell++;
                                i += sCharCnt;
                            }

                            break;
                        }

                    case MessageField.Types.DataEntry:
                        {
                            // The entry type selects a token row giving its display text and
                            // length.
                            DataRow row = MessageField.DataEntryTokensDT.Rows.Find((int)field.DataEntryType);
                            string display = Convert.ToString(row["Display"]);
                            // The field takes its length in cells. Cells past the display text are
                            // filled with '_'.
                            int length = Convert.ToInt32(row["Length"]);
                            for (i = 0; i < length; i++)
                            {
                                if (i < display.Length)
                                {
                                    stringArray[field.StartCell + i] = display.Substring(i, 1);
                                }
                                else
                                {
                                    stringArray[field.StartCell + i] = "_";
                                }
                            }
                            break;
                        }


                    case MessageField.Types.DataDisplay:
                        {
                            // The display type is read from the field.
                            DITypes dIType = field.GetDDType();
                            DataRow tokenRow = MessageField.DataDisplayTokensDT_Invariant.Rows.Find((int)dIType);
                            int length = 0;
                            string display;
                            // A deleted field shows '!' marks instead of its data item.
                            if (field.IsDeleted())
                            {
                                display = "!!!!!!!!";
                                if ((dIType == DITypes.DIINPUT) || (dIType == DITypes.DIOUTPUT))
                                {
                                    length = 4;
                                }
                                else
                                {
                                    length = 8;
                                }
                            }
                            else
                            {
                                // The item is looked up from the field's Logical_ID in this
                                // project.
                                DataItem item = new DataItem(this, field.DataDisplayLID);
                                // The token's display pattern is formatted with the item's index.
                                display = string.Format(Convert.ToString(tokenRow["Display"]), item.LogicalIndex);
                                length = Convert.ToInt32(tokenRow["Length"]);
                            }
                            for (i = 0; i < length; i++)
                            {
                                if (i < display.Length)
                                {
                                    stringArray[field.StartCell + i] = display.Substring(i, 1);
                                }
                                else
                                {
                                    stringArray[field.StartCell + i] = "_";
                                }
                            }
                            break;
                        }
                }
            }
            // Cells that no field wrote become a space, so every one of the 80 entries holds a
            // string.
            for (int j = 0; j < 80; j++)
            {
                if (stringArray[j] == null)
                {
                    stringArray[j] = " ";
                }
            }
            return stringArray;
        }
        #endregion

        #region CallbackRegistry
        [Browsable(false)]
        public void RegisterDICallBackSubscriber(DataItemDescriptorCallBack Address)
        {
            // The same delegate may be added more than once and is then called once for each time
            // it was added.
            this._DataItemDescriptor.Add(Address);
        }

        [Browsable(false)]
        public void RemoveDICallBackSubscriber(DataItemDescriptorCallBack Address)
        {
            // After Dispose the list is null, and removal does nothing.
            if (_DataItemDescriptor != null)
            {
                this._DataItemDescriptor.Remove(Address);
            }
        }

        [Browsable(false)]
        public void RegisterHSCCallBackSubscriber(HighSpeedCounterChanged Address)
        {
            // Added to the counter subscriber list. A delegate added twice is kept twice.
            this._HighSpeedCounterChanged.Add(Address);
        }

        [Browsable(false)]
        public void RemoveHSCCallBackSubscriber(HighSpeedCounterChanged Address)
        {
            this._HighSpeedCounterChanged.Remove(Address);
        }

        [Browsable(false)]
        public void RegisterHardwareConfigurationCallBackSubscriber(HardwareConfigurationChanged Address)
        {
            // Subscribers are called in this order at the end of ChangeModuleConfig.
            this._HardwareConfigurationChanged.Add(Address);
        }

        [Browsable(false)]
        public void RemoveHardwareConfigurationCallBackSubscriber(HardwareConfigurationChanged Address)
        {
            this._HardwareConfigurationChanged.Remove(Address);
        }
        #endregion

        #region DataItem Events

        /// <summary>
        /// Checks and normalises data item edits before they are stored. Errors are set on the row
        /// with SetColumnError. A tag name that is already used gets a number added, limited to 30
        /// characters. Subtype changes that would break existing references are refused, and the
        /// initial value is cleared. Descriptor subscribers are notified after the change when
        /// _DescriptorChanged is set.
        /// </summary>
        private void Project_DataItem_ColumnChanging(object sender, DataColumnChangeEventArgs e)
        {
            // Set while this handler writes Initial_Value itself, so it is not entered again.
            if (this._IgnoreColumnChangeEvent)
            {
                return;
            }
            // The item's type decides which checks apply to Initial_Value and SubType_ID.
            DITypes type = (DITypes) Convert.ToInt32(e.Row["DataType_ID"]);
            // Each change starts as not notifying. Only accepted ID, name and subtype changes set
            // it again.
            this._DescriptorChanged = false;
            string proposedValue = string.Empty;
            long value = 0L;
            double seconds = 0.0;
            switch (e.Column.ColumnName)
            {
                case "Logical_ID":
                    {
                        // Any earlier error on the column is cleared before the new value is
                        // checked.
                        e.Row.SetColumnError("Logical_ID", string.Empty);
                        if (e.ProposedValue == null)
                        {
                            e.Row.SetColumnError("Logical_ID", Project_Resources.DataItem_Logical_ID_Required);
                        }
                        else if (Convert.ToString(e.ProposedValue).Trim().Length == 0)
                        {
                            e.Row.SetColumnError("Logical_ID", Project_Resources.DataItem_Logical_ID_Required);
                        }
                        if (e.Row.GetColumnError("Logical_ID").Length != 0)
                        {
                            return;
                        }
                        proposedValue = Convert.ToString(e.ProposedValue).Trim();
                        // The untrimmed value is compared with the stored one, so no change means
                        // no further checks.
                        if (Convert.ToString(e.ProposedValue) == Convert.ToString(e.Row["Logical_ID"]))
                        {
                            return;
                        }
                        // Looks for another current row of the same type with the trimmed ID.
                        // Single quotes are doubled for the filter syntax.
                        DataRow[] duplicates = this._ProjectDS.DataItem.Select("Logical_ID='" + proposedValue.Replace("'", "''") + "' AND DataType_ID=" + Convert.ToString(Convert.ToInt64(e.Row["DataType_ID"])), string.Empty, DataViewRowState.CurrentRows);
                        if (duplicates.GetUpperBound(0) != -1)
                        {
                            e.Row.SetColumnError("Logical_ID", Project_Resources.DataItem_LogicalID_Not_Unique);
                            return;
                        }
                        // The trimmed value is stored.
                        e.ProposedValue = proposedValue;
                        this._DescriptorChanged = true;
                        return;
                    }

                case "Tag_Name":
                    {
                        // The earlier error on the tag name is cleared before the check.
                        e.Row.SetColumnError("Tag_Name", string.Empty);
                        if (e.ProposedValue == null)
                        {
                            e.Row.SetColumnError("Tag_Name", Project_Resources.DataItem_Tag_Name_Required);
                        }
                        else if (Convert.ToString(e.ProposedValue).Trim().Length == 0)
                        {
                            e.Row.SetColumnError("Tag_Name", Project_Resources.DataItem_Tag_Name_Required);
                        }
                        if (e.Row.GetColumnError("Tag_Name").Length > 0)
                        {
                            // An empty tag name is put back to the current value instead of being
                            // stored.
                            e.ProposedValue = e.Row["Tag_Name"] as string;
                            return;
                        }
                        proposedValue = Convert.ToString(e.ProposedValue).Trim();
                        string baseTagName = proposedValue;
                        // Setting the same name again does nothing, and subscribers are not
                        // notified.
                        if (Convert.ToString(e.ProposedValue) == Convert.ToString(e.Row["Tag_Name"]))
                        {
                            return;
                        }
                        // The first retry gives suffix 2, because the counter is bumped before
                        // use.
                        int suffix = 1;
                        bool keepLooking = true;
                        while (keepLooking)
                        {
                            // Quotes in the name are doubled for the filter, and only rows of the
                            // same type are searched.
                            string filter = "Tag_Name='" + proposedValue.Replace("'", "''") + "' AND ";
                            DataRow[] sameTagRows = this._ProjectDS.DataItem.Select(filter + "DataType_ID=" + Convert.ToString(Convert.ToInt64(e.Row["DataType_ID"])), string.Empty, DataViewRowState.CurrentRows);
                            if (sameTagRows.GetUpperBound(0) != -1)
                            {
                                suffix++;
                                // The name is made unique by adding 2, 3 and so on. When the
                                // result would pass 30 characters, the base is shortened, for
                                // example to "LongName…2".
                                proposedValue = baseTagName + Convert.ToString(suffix);
                                // The base loses one character at a time until the name with its
                                // suffix fits in 30.
                                while (proposedValue.Length > 30)
                                {
                                    baseTagName = baseTagName.Substring(0, baseTagName.Length - 1).Trim();
                                    proposedValue = baseTagName + Convert.ToString(suffix);
                                }
                            }
                            else
                            {
                                keepLooking = false;
                            }
                        }
                        // The name that was finally free is stored, trimmed and possibly with a
                        // suffix.
                        e.ProposedValue = proposedValue;
                        this._DescriptorChanged = true;
                        return;
                    }

                case "Initial_Value":
                    {
                        // The earlier error is cleared, and the checks below depend on type and
                        // subtype.
                        e.Row.SetColumnError("Initial_Value", string.Empty);
                        // Values are trimmed before checking. Some branches store a reformatted
                        // value.
                        proposedValue = Convert.ToString(e.ProposedValue).Trim();
                        DISubTypes subType = (DISubTypes) Convert.ToInt32(e.Row["SubType_ID"]);
                        DateTime date;
                        switch (type)
                        {
                            case DITypes.DIREGISTER:
                                switch (subType)
                                {
                                    // An Unconfigured register takes no initial value. Any text is
                                    // reported and cleared.
                                    case DISubTypes.Unconfigured:
                                        if (proposedValue.Length > 0)
                                        {
                                            e.Row.SetColumnError("Initial_Value", Project_Resources.DataItem_Number_SubTypeNotConfigured);
                                            e.ProposedValue = string.Empty;
                                        }
                                        return;

                                    case DISubTypes.Integer:
                                        // An empty integer value is checked as zero.
                                        if (proposedValue.Length == 0)
                                        {
                                            proposedValue = Project_Resources.Zero;
                                        }
                                        // TryParse leaves value at 0 when it fails, so only the
                                        // "not numeric" error is set for text that is not a
                                        // number.
                                        if (!long.TryParse(proposedValue, NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out value))
                                        {
                                            e.Row.SetColumnError("Initial_Value", Project_Resources.DataItem_Integer_InitialValue_NotNumeric);
                                        }
                                        // The range checks also run after a failed parse, but then
                                        // value is 0.
                                        if (value < MathRules.MIN_INT)
                                        {
                                            e.Row.SetColumnError("Initial_Value", string.Format(Project_Resources.DataItem_Integer_LessThanZero, MathRules.MIN_INT));
                                        }
                                        if (value > MathRules.MAX_INT)
                                        {
                                            e.Row.SetColumnError("Initial_Value", string.Format(Project_Resources.DataItem_Integer_InitialValue_TooLarge, MathRules.MAX_INT));
                                        }
                                        return;

                                    case DISubTypes.Date:
                                        if (proposedValue.Length > 0)
                                        {
                                            try
                                            {
                                                // Dates are parsed in the current culture.
                                                date = Convert.ToDateTime(proposedValue);
                                                proposedValue = string.Format("{0:d}", date);
                                            }
                                            catch (Exception exception)
                                            {
                                                e.Row.SetColumnError("Initial_Value", string.Format(Project_Resources.DataItem_Date_FormatError, exception.Message));
                                            }
                                        }
                                        return;

                                    case DISubTypes.Time:
                                        if (proposedValue.Length > 0)
                                        {
                                            try
                                            {
                                                date = Convert.ToDateTime(proposedValue);
                                                proposedValue = string.Format("{0:r}", date);
                                            }
                                            catch (Exception exception)
                                            {
                                                e.Row.SetColumnError("Initial_Value", string.Format(Project_Resources.DataItem_Time_FormatError, exception.Message));
                                            }
                                        }
                                        return;

                                    case DISubTypes.DayOfWeek:
                                        {
                                            if (proposedValue.Length == 0)
                                            {
                                                return;
                                            }
                                            // The current culture's day names, compared in upper
                                            // case.
                                            string[] dayNames = DateTimeFormatInfo.CurrentInfo.DayNames;
                                            for (int i = 0; i <= dayNames.GetUpperBound(0); i++)
                                            {
                                                dayNames[i] = dayNames[i].ToUpper();
                                            }
                                            proposedValue = proposedValue.ToUpper();
                                            bool found = false;
                                            for (int j = 0; j <= dayNames.GetUpperBound(0); j++)
                                            {
                                                // Any exact match among the day names accepts the
                                                // value.
                                                if (dayNames[j] == proposedValue)
                                                {
                                                    found = true;
                                                }
                                            }
                                            if (found)
                                            {
                                                return;
                                            }
                                            dayNames = DateTimeFormatInfo.CurrentInfo.DayNames;
                                            StringBuilder builder = new StringBuilder();
                                            for (int k = 0; k <= dayNames.GetUpperBound(0); k++)
                                            {
                                                builder.Append(dayNames[k]);
                                                builder.Append(",");
                                            }
                                            // The trailing comma is removed before the list is put
                                            // into the error message.
                                            builder.Length = builder.Length - 1;
                                            e.Row.SetColumnError("Initial_Value", string.Format(Project_Resources.DataItem_DayOfWeek_Invalid, builder.ToString()));
                                            return;
                                        }

                                    case DISubTypes.HrsMinSec:
                                        {
                                            if (proposedValue.Length == 0)
                                            {
                                                return;
                                            }
                                            // An empty value has already returned, so only real
                                            // text is checked.
                                            string hmsError = this.ValidateHMS(proposedValue);
                                            if (hmsError.Length > 0)
                                            {
                                                e.Row.SetColumnError("Initial_Value", hmsError);
                                                return;
                                            }
                                            // The value is stored in the fixed hh:mm:ss form.
                                            e.ProposedValue = this.FormatHMS(proposedValue);
                                            return;
                                        }

                                    case DISubTypes.MSec:
                                        if (proposedValue.Length == 0)
                                        {
                                            return;
                                        }
                                        // The value is read first in invariant format, then in the
                                        // current culture. The result is always stored in
                                        // invariant format.
                                        if ((!double.TryParse(proposedValue, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out seconds)) && (!double.TryParse(proposedValue, NumberStyles.Float, NumberFormatInfo.CurrentInfo, out seconds)))
                                        {
                                            e.Row.SetColumnError("Initial_Value", Project_Resources.DataItem_MSec_InitialValue_NotNumeric);
                                        }
                                        // Range checks use the seconds value even when both parses
                                        // failed, in which case it is 0.
                                        if (seconds < MathRules.MIN_F_SECS)
                                        {
                                            e.Row.SetColumnError("Initial_Value", string.Format(Project_Resources.DataItem_MSec_InitialValue_LessThanZero, MathRules.MIN_F_SECS));
                                        }
                                        if (seconds > MathRules.MAX_F_SECS)
                                        {
                                            e.Row.SetColumnError("Initial_Value", string.Format(Project_Resources.DataItem_MSec_InitialValue_TooLarge, MathRules.MAX_F_SECS));
                                        }
                                        // Stored through the millisecond format resource in
                                        // invariant form.
                                        e.ProposedValue = string.Format(NumberFormatInfo.InvariantInfo, Project_Resources.MillisecondFormat, new object[] { seconds });
                                        return;

                                    default:
                                        return;
                                }

                            case DITypes.DITMRCNTR:
                                switch (subType)
                                {
                                    case DISubTypes.Unconfigured:
                                        if (proposedValue.Length > 0)
                                        {
                                            e.Row.SetColumnError("Initial_Value", Project_Resources.DataItem_Timer_SubTypeNotConfigured);
                                            e.ProposedValue = string.Empty;
                                        }
                                        return;

                                    // Counter values are whole numbers. Empty text is checked as
                                    // zero.
                                    case DISubTypes.Counter:
                                        if (proposedValue.Length == 0)
                                        {
                                            proposedValue = Project_Resources.Zero;
                                        }
                                        if (!long.TryParse(proposedValue, NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out value))
                                        {
                                            e.Row.SetColumnError("Initial_Value", string.Format(Project_Resources.DataItem_Counter_InitialValue_NotNumeric, MathRules.MIN_COUNTER, MathRules.MAX_COUNTER));
                                        }
                                        if (value < MathRules.MIN_COUNTER)
                                        {
                                            e.Row.SetColumnError("Initial_Value", string.Format(Project_Resources.DataItem_Counter_LessThanZero, MathRules.MIN_COUNTER));
                                        }
                                        if (value > MathRules.MAX_COUNTER)
                                        {
                                            e.Row.SetColumnError("Initial_Value", string.Format(Project_Resources.DataItem_Counter_InitialValue_TooLarge, MathRules.MAX_COUNTER));
                                        }
                                        return;

                                    case DISubTypes.MSec:
                                        if (proposedValue.Length == 0)
                                        {
                                            // An empty millisecond value becomes the formatted
                                            // zero.
                                            e.ProposedValue = string.Format(NumberFormatInfo.InvariantInfo, Project_Resources.MillisecondFormat, new object[] { 0d });
                                            return;
                                        }
                                        if ((!double.TryParse(proposedValue, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out seconds)) && (!double.TryParse(proposedValue, NumberStyles.Float, NumberFormatInfo.CurrentInfo, out seconds)))
                                        {
                                            e.Row.SetColumnError("Initial_Value", Project_Resources.DataItem_MSec_InitialValue_NotNumeric);
                                        }
                                        if (seconds < MathRules.MIN_F_SECS)
                                        {
                                            e.Row.SetColumnError("Initial_Value", string.Format(Project_Resources.DataItem_MSec_InitialValue_LessThanZero, MathRules.MIN_F_SECS));
                                        }
                                        if (seconds > MathRules.MAX_F_SECS)
                                        {
                                            e.Row.SetColumnError("Initial_Value", string.Format(Project_Resources.DataItem_MSec_InitialValue_TooLarge, MathRules.MAX_F_SECS));
                                        }
                                        e.ProposedValue = string.Format(NumberFormatInfo.InvariantInfo, Project_Resources.MillisecondFormat, new object[] { seconds });
                                        return;

                                    case DISubTypes.HrsMinSec:
                                        {
                                            // Empty input passes ValidateHMS and is stored as
                                            // "00:00:00".
                                            string hmsError = this.ValidateHMS(proposedValue);
                                            if (hmsError.Length > 0)
                                            {
                                                e.Row.SetColumnError("Initial_Value", hmsError);
                                                return;
                                            }
                                            e.ProposedValue = this.FormatHMS(proposedValue);
                                            return;
                                        }

                                    default:
                                        return;
                                }

                            case DITypes.DIOUTPUT:
                                switch (subType)
                                {
                                    // Outputs with the millisecond subtype follow the same rules
                                    // as timers.
                                    case DISubTypes.MSec:
                                        if (proposedValue.Length == 0)
                                        {
                                            e.ProposedValue = string.Format(NumberFormatInfo.InvariantInfo, Project_Resources.MillisecondFormat, new object[] { 0d });
                                            return;
                                        }
                                        if ((!double.TryParse(proposedValue, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out seconds)) && (!double.TryParse(proposedValue, NumberStyles.Float, NumberFormatInfo.CurrentInfo, out seconds)))
                                        {
                                            e.Row.SetColumnError("Initial_Value", Project_Resources.DataItem_MSec_InitialValue_NotNumeric);
                                        }
                                        if (seconds < MathRules.MIN_F_SECS)
                                        {
                                            e.Row.SetColumnError("Initial_Value", string.Format(Project_Resources.DataItem_MSec_InitialValue_LessThanZero, MathRules.MIN_F_SECS));
                                        }
                                        if (seconds > MathRules.MAX_F_SECS)
                                        {
                                            e.Row.SetColumnError("Initial_Value", string.Format(Project_Resources.DataItem_MSec_InitialValue_TooLarge, MathRules.MAX_F_SECS));
                                        }
                                        e.ProposedValue = string.Format(NumberFormatInfo.InvariantInfo, Project_Resources.MillisecondFormat, new object[] { seconds });
                                        return;

                                    case DISubTypes.HrsMinSec:
                                        {
                                            string hmsError = this.ValidateHMS(proposedValue);
                                            if (hmsError.Length > 0)
                                            {
                                                e.Row.SetColumnError("Initial_Value", hmsError);
                                                return;
                                            }
                                            e.ProposedValue = this.FormatHMS(proposedValue);
                                            return;
                                        }

                                    default:
                                        return;
                                }

                            // The counter preset must be a whole number in the counter range.
                            // Empty counts as zero.
                            case DITypes.DIHSC:
                                if (proposedValue.Length == 0)
                                {
                                    proposedValue = Project_Resources.Zero;
                                }
                                if (!long.TryParse(proposedValue, NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out value))
                                {
                                    e.Row.SetColumnError("Initial_Value", Project_Resources.DataItem_HSC_Preset_NotNumeric);
                                }
                                if (value < MathRules.MIN_COUNTER)
                                {
                                    e.Row.SetColumnError("Initial_Value", string.Format(Project_Resources.DataItem_HSC_Preset_LessThanZero, MathRules.MIN_COUNTER));
                                }
                                if (value > MathRules.MAX_COUNTER)
                                {
                                    e.Row.SetColumnError("Initial_Value", string.Format(Project_Resources.DataItem_HSC_Preset_TooLarge, MathRules.MAX_COUNTER));
                                }
                                return;
                        }
                        return;
                    }

                case "SubType_ID":
                    {
                        // Without a real change, no checks are made and subscribers are not
                        // notified.
                        if (Convert.ToInt64(e.Row["SubType_ID"]) == Convert.ToInt64(e.ProposedValue))
                        {
                            return;
                        }
                        // Looks for any current cross-reference to this item.
                        DataRow[] rowArray = this._XRef.Select(string.Format("DataItem_ID={0}", e.Row["ID"]), string.Empty, DataViewRowState.CurrentRows);
                        // Registers and timers that are used in any cross-reference keep their
                        // subtype. Messages and outputs may change it.
                        if ((rowArray.Length > 0) && (type != DITypes.DIMESSAGE && type != DITypes.DIOUTPUT))
                        {
                            e.Row.SetColumnError("SubType_ID", Project_Resources.DataItem_SubTypeInUse);
                            e.ProposedValue = e.Row["SubType_ID"];
                            return;
                        }
                        // The subtype change is accepted, so subscribers will be told.
                        this._DescriptorChanged = true;
                        // Initial_Value is reset through the view for the new subtype, while
                        // ColumnChanging is suppressed so the reset is not validated against the
                        // old subtype.
                        foreach (DataRowView view in this._DataItemViews[type])
                        {
                            // The view row for this item is found by its ID.
                            if (Convert.ToInt64(view["ID"]) == Convert.ToInt64(e.Row["ID"]))
                            {
                                // Set before the nested edit so the Initial_Value write is not
                                // validated.
                                this._IgnoreColumnChangeEvent = true;
                                view.BeginEdit();
                                // The reset value depends on the new subtype. Other subtypes keep
                                // the current value.
                                switch ((DISubTypes) Convert.ToInt32(e.ProposedValue))
                                {
                                    case DISubTypes.Unconfigured:
                                        view["Initial_Value"] = string.Empty;
                                        break;
                                    case DISubTypes.Counter:
                                        view["Initial_Value"] = string.Empty;
                                        break;
                                    case DISubTypes.HrsMinSec:
                                        view["Initial_Value"] = "00:00:00";
                                        break;
                                    case DISubTypes.MSec:
                                        view["Initial_Value"] = "0";
                                        break;
                                }
                                // EndEdit stores the reset before the flag is cleared.
                                view.EndEdit();
                                this._IgnoreColumnChangeEvent = false;
                                return;
                            }
                        }
                        return;
                    }

                case "Description":
                    {
                        // The current description decides whether the proposed one is kept.
                        string description = Convert.ToString(e.Row["Description"]);
                        // Descriptions set for counter use are locked, so any edit keeps the
                        // current text.
                        if (description == Project_Resources.DataItem_AssignedtoHSC1 || description == Project_Resources.DataItem_AssignedtoHSC2)
                        {
                            e.ProposedValue = description;
                        }
                        return;
                    }
            }
        }

        /// <summary>
        /// Passes a descriptor of the changed row to every subscriber, but only when the
        /// ColumnChanging step marked a descriptor change.
        /// </summary>
        private void Project_DataItem_ColumnChanged(object sender, DataColumnChangeEventArgs e)
        {
            // When the SubType_ID branch resets Initial_Value, the nested ColumnChanging returns
            // early without clearing this flag, so that nested change notifies too.
            if (this._DescriptorChanged)
            {
                // The descriptor is built from the row's stored values after the change.
                DataItemDescriptor descriptor = new DataItemDescriptor((DITypes) Convert.ToInt32(e.Row["DataType_ID"]),
                    Convert.ToInt64(e.Row["ID"]), Convert.ToString(e.Row["Logical_ID"]),
                    Convert.ToString(e.Row["Tag_Name"]), (DISubTypes) Convert.ToInt32(e.Row["SubType_ID"]));
                IEnumerator<DataItemDescriptorCallBack> enumerator = this._DataItemDescriptor.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    // Subscribers are called in registration order with the same descriptor.
                    enumerator.Current.Invoke(descriptor);
                }
            }
        }
        #endregion
        #endregion
    }
}
