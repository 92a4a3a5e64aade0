#region Using directives

using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Data;
using System.Linq;

using NanoProject.Blocks;
using NanoProject.DAL;
using Utilities;
#endregion

namespace NanoProject
{
    #region Enums
    /// <summary>
    /// Message destinations
    /// </summary>
    [FlagsAttribute]
    public enum MsgDestination : byte
    {
        /// <summary>
        /// No destination chosen
        /// </summary>
        None =            0x00,
        /// <summary>
        /// The message is associated with the LCD screen
        /// </summary>
        LCDisplay =       0x01,
        /// <summary>
        /// The message is associated with the Communication
        /// Expansion Module
        /// </summary>
        CommExpansion =   0x02,
        /// <summary>
        /// The messages is associated with the serial port
        /// module.
        /// </summary>
        SerialModule =    0x04,
        /// <summary>
        /// The message cell (past the 80 display cells) whose MessageField row holds the
        /// destination; before schema 4 its text was a destination name.
        /// </summary>
        Q253InternalScreen = 0xFD,
    }

    /// <summary>
    /// Numbered module positions; NanoBase is 0x00, the three I/O slots take 0x01 to 0x03, the base
    /// slots 0x04 and 0x05, then the communication slot and the display. Values fit in a byte, so
    /// new members must stay at or below 0xFF.
    /// </summary>
    public enum ModuleTypes : byte
    {
        NanoBase   = 0x00,
        IOSlot1    = 0x01,
        IOSlot2    = 0x02,
        IOSlot3    = 0x03,
        BaseSlot1  = 0x04,
        BaseSlot2  = 0x05,
        ComSlot    = 0x06,
        Display    = 0x07
    }

    /// <summary>
    /// Unit attached to an integer value. None is 0, so a value left at its default reads as having
    /// no unit.
    /// </summary>
    public enum IntegerUnits : int
    {
        None  = 0,
        Day   = 1,
        Second= 2,
        MSec  = 3,
        Scalar = 4,
    }

    /// <summary>
    /// One of the DB fields
    /// </summary>
    public enum TCFields : int
    {
        /// <summary>
        /// None is -1 so that it sits outside the 0-based range of the real fields; Enable through
        /// Accumulator run 0 to 3.
        /// </summary>
        None = -1,
        Enable = 0,
        Done = 1,
        Preset = 2,
        Accumulator = 3,
    }

   /// <summary>
   /// Alignment of a note
   /// </summary>
   public enum NoteAlignments : int
   {
      /// <summary>
      /// Zero is Left, so a note whose alignment was never set is left aligned.
      /// </summary>
      Left = 0,      // Left Aligned Note
	  Center = 1,	// Center Aligned Note
   }

    /// <summary>
    /// How a connecting line is drawn between blocks. None is 0, so a default value draws no line.
    /// </summary>
    public enum LineTypes : int
    {
        None     = 0, // no line required
        Normal   = 1, // solid line with arrow
        DoLoop   = 2, // solid straight line
        LoopBack = 3  // solid line with an arrow mid-way in the line
    }


    #endregion

    /// <summary>
    /// Basic project interface
    /// </summary>
    public interface IProject : IDisposable
    {
        #region Events
        /// <summary>
        /// Occurs when a flowchart is removed
        /// </summary>
        event FlowChartChangeDelegate FlowChartRemoved;
        /// <summary>
        /// Occurs when a flowchart is renamed
        /// </summary>
        event FlowChartChangeDelegate FlowChartRenamed;
        #endregion

        #region Members
        /// <summary>
        /// When false, column change events on the data item table are not passed on to
        /// subscribers.
        /// </summary>
        bool DataItemColumnEventsEnable { get; set; }
        /// <summary>
        /// Each Register call pairs with the Remove call for the same delegate type; a subscriber
        /// that is not removed stays referenced by the project.
        /// </summary>
        void RegisterDICallBackSubscriber(DataItemDescriptorCallBack Address);
        void RegisterHardwareConfigurationCallBackSubscriber(HardwareConfigurationChanged Address);
        void RegisterHSCCallBackSubscriber(HighSpeedCounterChanged Address);
        void RemoveDICallBackSubscriber(DataItemDescriptorCallBack Address);
        void RemoveHardwareConfigurationCallBackSubscriber(HardwareConfigurationChanged Address);
        void RemoveHSCCallBackSubscriber(HighSpeedCounterChanged Address);
        /// <summary>
        /// Gets or sets the creation mode
        /// </summary>
        CreationMode CreationMode { get; set; }

        /// <summary>
        /// Gets or sets the project name
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// Gets or sets the binary schema (file format)
        /// </summary>
        byte BinarySchema { get; set; }

        /// <summary>
        /// Gets or sets the created date for this  project
        /// </summary>
        DateTime CreateDate { get; set; }
        
        /// <summary>
        /// Gets or sets the create by user ID
        /// </summary>
        string CreatedBy { get; set; }

        /// <summary>
        /// Gets or sets the description
        /// </summary>
        string Description { get; set; }

        /// <summary>
        /// Gets or sets the most recent edited date for this project
        /// </summary>
        DateTime EditDate { get; set; }

        /// <summary>
        /// Gets or sets the edited by user ID
        /// </summary>
        string EditedBy { get; set; }

        /// <summary>
        /// Gets the filename associated with the project file
        /// </summary>
        string FileName { get; }

        /// <summary>
        /// Gets or sets the file path for this project
        /// </summary>
        string FilePath { get; set; }


        /// <summary>
        /// Gets the project ID
        /// </summary>
        long ID { get; }

        /// <summary>
        /// Gets or sets the project major version number
        /// </summary>
        string MajorVersion { get; set; }

        /// <summary>
        /// Gets or sets the project minor version number
        /// </summary>
        string MinorVersion { get; set; }

        /// <summary>
        /// Gets or sets the project GUID value
        /// </summary>
        Guid GUID { get; set; }

        /// <summary>
        /// Gets or sets a value that determines if a project has changes 
        /// </summary>
        ChangeTypes ChangesMade { get; set; }

        /// <summary>
        /// Gets or sets a value that determines if the project configuration has changes 
        /// </summary>
        bool ConfigChangesMade { get; set; }

        /// <summary>
        /// Gets or the list of project errors
        /// </summary>
        ErrorList ErrorList { get; }

        /// <summary>
        /// Gets the value that indicates if there are errors
        /// </summary>
        bool HasErrors { get; }


        /// <summary>
        /// Loads a project from a file
        /// </summary>
        /// <param name="filePath">The file to load</param>
        void Load(string filePath);

        /// <summary>
        /// Add a flowchart to the project
        /// </summary>
        /// <param name="name">The name to assign to the flowchart</param>
        /// <param name="type">The type of flowchart to add</param>
        /// <param name="addInitialLogic">Add initial logic block to new flowchart</param>
        /// <returns>The new flowchart</returns>
        FlowChart AddFlowChart(string name, ChartTypes type, bool addInitialLogic);

        /// <summary>
        /// Make the project new
        /// </summary>
        /// <returns>True on success, otherwise false</returns>
        bool New();

        /// <summary>
        /// Saves a project to the current file path
        /// </summary>
        void Save();

        /// <summary>
        /// Saves a project to the given file
        /// </summary>
        /// <param name="filePath">The new file path.</param>
        void SaveAs(string filePath);

        /// <summary>
        /// Renames a flowchart
        /// </summary>
        /// <param name="flowchart">Flowchart to rename</param>
        /// <param name="name">New flowchart name</param>
        /// <param name="raiseEvent">Indicates if a the rename event should be raised</param>
        void RenameFlowChart(FlowChart flowchart, string name, bool raiseEvent);

        /// <summary>
        /// Remove a flowchart from the project
        /// </summary>
        /// <param name="flowchart">Flowchart to remove</param>
        /// <param name="raiseEvent">Indicates if the remove event should be raised</param>
        void RemoveFlowChart(FlowChart flowchart, bool raiseEvent);

        /// <summary>
        /// Remove a flowchart from the project
        /// </summary>
        /// <param name="flowchart">Flowchart to remove</param>
        void RemoveFlowChart(FlowChart flowchart);

        /// <summary>
        /// Copies the given flowcharts from another project into this one. Problems are appended to
        /// importMessages instead of being thrown, and the returned int is a count from the import.
        /// </summary>
        int ImportFlowcharts(IProject sourceProject, List<FlowChart> sourceFlowcharts, bool importTagNames, ErrorList importMessages);

        /// <summary>
        /// The count of flowcharts in the project
        /// </summary>
        int FlowChartCount { get; }

        /// <summary>
        /// Gets and sets the process block count
        /// </summary>
        int BlockCount { get; set; }

        /// <summary>
        /// Contains Flowcharts
        /// </summary>
        List<FlowChart> FlowCharts { get; }

        /// <summary>
        /// Preferences travel with the project as a single string.
        /// </summary>
        string Preferences { get; set; }

        /// <summary>
        /// Replacing the whole configuration object does not set up the slot modules;
        /// ChangeModuleConfig does that.
        /// </summary>
        NanoConfig Configuration { get; set; }

        /// <summary>
        /// Messages for the project
        /// </summary>
        List<Message> Messages { get; }

        /// <summary>
        /// Cross-reference table associated with this project
        /// </summary>
        XRefTable XRef { get; set; }

        /// <summary>
        /// GSMConfig is a type nested in NanoConfig, yet the interface exposes it here apart from
        /// Configuration.
        /// </summary>
        NanoConfig.GSMConfig GSMConfiguration { get; set; }

        /// <summary>
        /// The project DataSet
        /// </summary>
        ProjectDataSet ProjectDS { get; }

        /// <summary>
        /// The debug DataSet
        /// </summary>
        DataSet DebugDS { get; }

        /// <summary>
        /// The configuration DataSet
        /// </summary>
        DataSet ConfigurationDS { get; }

        /// <summary>
        /// The data item table
        /// </summary>
        DataTable DataItemDT { get; }

        /// <summary>
        /// The subtype table
        /// </summary>
        DataTable SubTypeDT { get; }

        /// <summary>
        /// The data type table
        /// </summary>
        DataTable DataTypeDT { get; }

        /// <summary>
        /// This method is intended to be used when the user switches
        /// the current module configuration to a new module 
        /// configration. The user must create a module configuration 
        /// first and then call this method to add any slot modules to the
        /// configuration and initialize any internal data structures
        /// related to the modules configuration. This method was defined
        /// in order to allow the user to preview a module, construct it
        /// on the fly, make it the current module configuration, then 
        /// call this method to initialzie all the internal data structures
        /// that depend on a valid master configuration. Then the design
        /// can build logic.
        /// </summary>
        /// <param name="newModuleConfig"></param>
        void ChangeModuleConfig(NanoConfig.ModuleConfig newModuleConfig, bool newProjectFlag);

        /// <summary>
        /// Lets a caller check that a name is free before AddFlowChart or RenameFlowChart.
        /// </summary>
        bool FlowChartExists(string name);

        /// <summary>
        /// Looks up a flowchart by its place in the execution order, not by its position in the
        /// FlowCharts list.
        /// </summary>
        FlowChart FlowchartRefForExecutionOrder(int executionOrder);

        /// <summary>
        /// Looks up a flowchart by the long ID it is stored under.
        /// </summary>
        FlowChart FlowchartRefForID(long flowchartID);

        /// <summary>
        /// Returns the far boundary of the flag indexes
        /// </summary>
        int FirstSystemFlagIndex { get; }

        /// <summary>
        /// Returns the far boundary of the register indexes
        /// </summary>
        int FirstSystemRegisterIndex { get; }

        /// <summary>
        /// These overloads find one data item by logical ID, by type with an index or a tag name,
        /// or by an expression operand.
        /// </summary>
        DataItem GetDataItem(string logicalID);
        DataItem GetDataItem(DITypes diType, int logicalIndex);
        DataItem GetDataItem(DITypes diType, string tagName);
        DataItem GetDataItem(ExpressionOperand operand);
        /// <summary>
        /// Returns every data item of the given type that matches matchString.
        /// </summary>
        List<DataItem> GetDataItems(DITypes type, string matchString);
        /// <summary>
        /// filter and sort are passed to a DataView over the data item table, so they follow
        /// DataView RowFilter and Sort syntax.
        /// </summary>
        DataView GetDataItemView(string filter, string sort);
        DataView GetDataItemView(DITypes dataType);
        
        /// <summary>
        /// Copies the data item that the operand names from another project. overwriteTagName
        /// decides whether the incoming tag name replaces the existing one; problems go into
        /// importMessages.
        /// </summary>
        void ImportDataItem(IProject sourceProject, bool overwriteTagName, ExpressionOperand operand, ErrorList importMessages);

        /// <summary>
        /// One message can hold several lines of text, so it comes back as an array.
        /// </summary>
        string[] GetMessageText(int MessageIndex);

        /// <summary>
        /// Maps a stored message ID to its index, the same index GetMessageText takes.
        /// </summary>
        int GetMessageIndexForID(long messageID);

        /// <summary>
        /// Loads the configuration data from the xml file
        /// </summary>
        /// <param name="newProject">Has a new project been opened before this is called</param>
        void LoadBaseUnitConfiguration(bool newProject);

        /// <summary>
        /// Builds the cross-reference table again from the current logic, which keeps XRef in step
        /// after edits.
        /// </summary>
        void RegenerateXRef();

        /// <summary>
        /// Removes any orphaned connection points
        /// </summary>
        /// <param name="orphanList"></param>
        /// <returns>Optional statistics for cleanup</returns>
        string RemoveOrphanPoints(ErrorList orphanList); 


        /// <summary>
        /// Resets the configuration row of the base unit with this ID.
        /// </summary>
        void ResetBaseConfigRow(uint baseID);

        /// <summary>
        /// Suggests a name for a new flowchart of the given type, ready to pass to AddFlowChart.
        /// </summary>
        string GetDefaultChartName(ChartTypes chartType);

        /// <summary>
        /// Validate the logic
        /// </summary>
        /// <param name="errors">The collection of errors, if any</param>
        /// <returns>True if no errors, false if errors.</returns>
        bool Validate(ErrorList errors);

        /// <summary>
        /// Validates the Analog configuration of each module
        /// Ref Defect ID: 3212
        /// </summary>
        /// <param name="errors">Output errors</param>
        void ValidateIOConfig(ErrorList errors);
        #endregion
    }
}
