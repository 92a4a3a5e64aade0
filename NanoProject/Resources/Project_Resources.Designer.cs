namespace NanoProject.Resources {
    /// <summary>
    /// Strongly typed accessor over the "NanoProject.Resources.Project_Resources" manifest
    /// resource: property grid names and descriptions, data item validation messages, message
    /// field tokens, module names and configuration texts of a project.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class Project_Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Project_Resources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("NanoProject.Resources.Project_Resources", typeof(Project_Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Audit.
        /// </summary>
        internal static string Audit_Category {
            get {
                return ResourceManager.GetString("Audit_Category", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The module catalogue {0} could not be loaded..
        /// </summary>
        internal static string ConfigFile_LoadError {
            get {
                return ResourceManager.GetString("ConfigFile_LoadError", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Configuration.
        /// </summary>
        internal static string Configuration {
            get {
                return ResourceManager.GetString("Configuration", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The hardware configuration of the project..
        /// </summary>
        internal static string Configuration_Description {
            get {
                return ResourceManager.GetString("Configuration_Description", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Created.
        /// </summary>
        internal static string Create_Date {
            get {
                return ResourceManager.GetString("Create_Date", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to When the project was created..
        /// </summary>
        internal static string Create_Date_Description {
            get {
                return ResourceManager.GetString("Create_Date_Description", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Created By.
        /// </summary>
        internal static string Created_By {
            get {
                return ResourceManager.GetString("Created_By", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Who created the project..
        /// </summary>
        internal static string Created_By_Description {
            get {
                return ResourceManager.GetString("Created_By_Description", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Assigned to High Speed Counter 1.
        /// </summary>
        internal static string DataItem_AssignedtoHSC1 {
            get {
                return ResourceManager.GetString("DataItem_AssignedtoHSC1", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Assigned to High Speed Counter 2.
        /// </summary>
        internal static string DataItem_AssignedtoHSC2 {
            get {
                return ResourceManager.GetString("DataItem_AssignedtoHSC2", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to OFF.
        /// </summary>
        internal static string DataItem_BitText_OFF {
            get {
                return ResourceManager.GetString("DataItem_BitText_OFF", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to ON.
        /// </summary>
        internal static string DataItem_BitText_ON {
            get {
                return ResourceManager.GetString("DataItem_BitText_ON", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The initial value must be a whole number from {0} to {1}..
        /// </summary>
        internal static string DataItem_Counter_InitialValue_NotNumeric {
            get {
                return ResourceManager.GetString("DataItem_Counter_InitialValue_NotNumeric", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The initial value can not be larger than {0}..
        /// </summary>
        internal static string DataItem_Counter_InitialValue_TooLarge {
            get {
                return ResourceManager.GetString("DataItem_Counter_InitialValue_TooLarge", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The initial value can not be less than {0}..
        /// </summary>
        internal static string DataItem_Counter_LessThanZero {
            get {
                return ResourceManager.GetString("DataItem_Counter_LessThanZero", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The initial value must be a date ({0})..
        /// </summary>
        internal static string DataItem_Date_FormatError {
            get {
                return ResourceManager.GetString("DataItem_Date_FormatError", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The initial value must be a day of the week ({0})..
        /// </summary>
        internal static string DataItem_DayOfWeek_Invalid {
            get {
                return ResourceManager.GetString("DataItem_DayOfWeek_Invalid", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The initial value must be given as hh:mm:ss..
        /// </summary>
        internal static string DataItem_HMS_CouldNotParse {
            get {
                return ResourceManager.GetString("DataItem_HMS_CouldNotParse", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to hours.
        /// </summary>
        internal static string DataItem_HMS_Hours {
            get {
                return ResourceManager.GetString("DataItem_HMS_Hours", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Hours can not be larger than 99..
        /// </summary>
        internal static string DataItem_HMS_HoursLimit_HMS {
            get {
                return ResourceManager.GetString("DataItem_HMS_HoursLimit_HMS", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to minutes.
        /// </summary>
        internal static string DataItem_HMS_Minutes {
            get {
                return ResourceManager.GetString("DataItem_HMS_Minutes", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Minutes can not be larger than 59..
        /// </summary>
        internal static string DataItem_HMS_MinutesLimit {
            get {
                return ResourceManager.GetString("DataItem_HMS_MinutesLimit", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Minutes can not be larger than 99 when no hours are given..
        /// </summary>
        internal static string DataItem_HMS_MinutesLimit_xMS {
            get {
                return ResourceManager.GetString("DataItem_HMS_MinutesLimit_xMS", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to seconds.
        /// </summary>
        internal static string DataItem_HMS_Seconds {
            get {
                return ResourceManager.GetString("DataItem_HMS_Seconds", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Seconds can not be larger than 59..
        /// </summary>
        internal static string DataItem_HMS_SecondsLimit {
            get {
                return ResourceManager.GetString("DataItem_HMS_SecondsLimit", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Seconds can not be larger than 99 when no hours or minutes are given..
        /// </summary>
        internal static string DataItem_HMS_SecondsLimit_xxS {
            get {
                return ResourceManager.GetString("DataItem_HMS_SecondsLimit_xxS", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The high speed counter is not enabled..
        /// </summary>
        internal static string DataItem_HSC_NotEnabled {
            get {
                return ResourceManager.GetString("DataItem_HSC_NotEnabled", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The preset can not be less than {0}..
        /// </summary>
        internal static string DataItem_HSC_Preset_LessThanZero {
            get {
                return ResourceManager.GetString("DataItem_HSC_Preset_LessThanZero", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The preset must be a whole number..
        /// </summary>
        internal static string DataItem_HSC_Preset_NotNumeric {
            get {
                return ResourceManager.GetString("DataItem_HSC_Preset_NotNumeric", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The preset can not be larger than {0}..
        /// </summary>
        internal static string DataItem_HSC_Preset_TooLarge {
            get {
                return ResourceManager.GetString("DataItem_HSC_Preset_TooLarge", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The initial value must be a whole number..
        /// </summary>
        internal static string DataItem_Integer_InitialValue_NotNumeric {
            get {
                return ResourceManager.GetString("DataItem_Integer_InitialValue_NotNumeric", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The initial value can not be larger than {0}..
        /// </summary>
        internal static string DataItem_Integer_InitialValue_TooLarge {
            get {
                return ResourceManager.GetString("DataItem_Integer_InitialValue_TooLarge", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The initial value can not be less than {0}..
        /// </summary>
        internal static string DataItem_Integer_LessThanZero {
            get {
                return ResourceManager.GetString("DataItem_Integer_LessThanZero", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The logical ID is already used..
        /// </summary>
        internal static string DataItem_LogicalID_Not_Unique {
            get {
                return ResourceManager.GetString("DataItem_LogicalID_Not_Unique", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to A logical ID is required..
        /// </summary>
        internal static string DataItem_Logical_ID_Required {
            get {
                return ResourceManager.GetString("DataItem_Logical_ID_Required", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The initial value can not be less than {0} seconds..
        /// </summary>
        internal static string DataItem_MSec_InitialValue_LessThanZero {
            get {
                return ResourceManager.GetString("DataItem_MSec_InitialValue_LessThanZero", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The initial value must be a number of seconds..
        /// </summary>
        internal static string DataItem_MSec_InitialValue_NotNumeric {
            get {
                return ResourceManager.GetString("DataItem_MSec_InitialValue_NotNumeric", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The initial value can not be larger than {0} seconds..
        /// </summary>
        internal static string DataItem_MSec_InitialValue_TooLarge {
            get {
                return ResourceManager.GetString("DataItem_MSec_InitialValue_TooLarge", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Choose a type for the register before giving an initial value..
        /// </summary>
        internal static string DataItem_Number_SubTypeNotConfigured {
            get {
                return ResourceManager.GetString("DataItem_Number_SubTypeNotConfigured", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The type can not be changed while the data item is used in the project..
        /// </summary>
        internal static string DataItem_SubTypeInUse {
            get {
                return ResourceManager.GetString("DataItem_SubTypeInUse", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to A tag name is required..
        /// </summary>
        internal static string DataItem_Tag_Name_Required {
            get {
                return ResourceManager.GetString("DataItem_Tag_Name_Required", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The initial value must be a time ({0})..
        /// </summary>
        internal static string DataItem_Time_FormatError {
            get {
                return ResourceManager.GetString("DataItem_Time_FormatError", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Choose a type for the timer/counter before giving an initial value..
        /// </summary>
        internal static string DataItem_Timer_SubTypeNotConfigured {
            get {
                return ResourceManager.GetString("DataItem_Timer_SubTypeNotConfigured", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Description.
        /// </summary>
        internal static string Description {
            get {
                return ResourceManager.GetString("Description", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to A description of the project..
        /// </summary>
        internal static string Description_Description {
            get {
                return ResourceManager.GetString("Description_Description", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Device.
        /// </summary>
        internal static string Device_Category {
            get {
                return ResourceManager.GetString("Device_Category", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Last Edited.
        /// </summary>
        internal static string Edit_Date {
            get {
                return ResourceManager.GetString("Edit_Date", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to When the project was last edited..
        /// </summary>
        internal static string Edit_Date_Description {
            get {
                return ResourceManager.GetString("Edit_Date_Description", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Edited By.
        /// </summary>
        internal static string Edited_By {
            get {
                return ResourceManager.GetString("Edited_By", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Who last edited the project..
        /// </summary>
        internal static string Edited_By_Description {
            get {
                return ResourceManager.GetString("Edited_By_Description", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to File Name.
        /// </summary>
        internal static string FileName {
            get {
                return ResourceManager.GetString("FileName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The file the project is stored in..
        /// </summary>
        internal static string FileName_Description {
            get {
                return ResourceManager.GetString("FileName_Description", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to GUID.
        /// </summary>
        internal static string GUID {
            get {
                return ResourceManager.GetString("GUID", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The unique identifier of the project..
        /// </summary>
        internal static string GUID_Description {
            get {
                return ResourceManager.GetString("GUID_Description", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to High Speed Counter 1.
        /// </summary>
        internal static string HighSpeedCounter1 {
            get {
                return ResourceManager.GetString("HighSpeedCounter1", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The mode of high speed counter 1..
        /// </summary>
        internal static string HighSpeedCounter1_Description {
            get {
                return ResourceManager.GetString("HighSpeedCounter1_Description", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to High Speed Counter 2.
        /// </summary>
        internal static string HighSpeedCounter2 {
            get {
                return ResourceManager.GetString("HighSpeedCounter2", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The mode of high speed counter 2..
        /// </summary>
        internal static string HighSpeedCounter2_Description {
            get {
                return ResourceManager.GetString("HighSpeedCounter2_Description", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The name contains characters that are not allowed..
        /// </summary>
        internal static string IllegalCharsinName {
            get {
                return ResourceManager.GetString("IllegalCharsinName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The data item {0} is already used with another tag name..
        /// </summary>
        internal static string ImportDataItem_Conflict {
            get {
                return ResourceManager.GetString("ImportDataItem_Conflict", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to This project was saved by a newer version of the program and can not be opened..
        /// </summary>
        internal static string InvalidProjectSchema {
            get {
                return ResourceManager.GetString("InvalidProjectSchema", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Major Version.
        /// </summary>
        internal static string MajorVersion {
            get {
                return ResourceManager.GetString("MajorVersion", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The major version of the project..
        /// </summary>
        internal static string MajorVersion_Description {
            get {
                return ResourceManager.GetString("MajorVersion_Description", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to ####.
        /// </summary>
        internal static string MessageField_DD_AIN {
            get {
                return ResourceManager.GetString("MessageField_DD_AIN", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to ####.
        /// </summary>
        internal static string MessageField_DD_AOUT {
            get {
                return ResourceManager.GetString("MessageField_DD_AOUT", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to #.
        /// </summary>
        internal static string MessageField_DD_Flag {
            get {
                return ResourceManager.GetString("MessageField_DD_Flag", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to ####.
        /// </summary>
        internal static string MessageField_DD_HSC {
            get {
                return ResourceManager.GetString("MessageField_DD_HSC", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to #.
        /// </summary>
        internal static string MessageField_DD_Input {
            get {
                return ResourceManager.GetString("MessageField_DD_Input", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to #.
        /// </summary>
        internal static string MessageField_DD_Output {
            get {
                return ResourceManager.GetString("MessageField_DD_Output", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to ####.
        /// </summary>
        internal static string MessageField_DD_Register {
            get {
                return ResourceManager.GetString("MessageField_DD_Register", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to ####.
        /// </summary>
        internal static string MessageField_DD_TC {
            get {
                return ResourceManager.GetString("MessageField_DD_TC", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to DOW.
        /// </summary>
        internal static string MessageField_DE_DOW {
            get {
                return ResourceManager.GetString("MessageField_DE_DOW", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to MM/DD/YY.
        /// </summary>
        internal static string MessageField_DE_Date {
            get {
                return ResourceManager.GetString("MessageField_DE_Date", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to HH:MM:SS.
        /// </summary>
        internal static string MessageField_DE_HMS {
            get {
                return ResourceManager.GetString("MessageField_DE_HMS", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to +0000000.
        /// </summary>
        internal static string MessageField_DE_Integer {
            get {
                return ResourceManager.GetString("MessageField_DE_Integer", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 0000.000.
        /// </summary>
        internal static string MessageField_DE_Seconds {
            get {
                return ResourceManager.GetString("MessageField_DE_Seconds", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to HH:MM.
        /// </summary>
        internal static string MessageField_DE_Time {
            get {
                return ResourceManager.GetString("MessageField_DE_Time", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to {0:0.000}.
        /// </summary>
        internal static string MillisecondFormat {
            get {
                return ResourceManager.GetString("MillisecondFormat", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Minor Version.
        /// </summary>
        internal static string MinorVersion {
            get {
                return ResourceManager.GetString("MinorVersion", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The minor version of the project..
        /// </summary>
        internal static string MinorVersion_Description {
            get {
                return ResourceManager.GetString("MinorVersion_Description", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Base Unit.
        /// </summary>
        internal static string ModuleName_Base {
            get {
                return ResourceManager.GetString("ModuleName_Base", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Base Slot 1.
        /// </summary>
        internal static string ModuleName_BaseSlot1 {
            get {
                return ResourceManager.GetString("ModuleName_BaseSlot1", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Base Slot 2.
        /// </summary>
        internal static string ModuleName_BaseSlot2 {
            get {
                return ResourceManager.GetString("ModuleName_BaseSlot2", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Communication Slot.
        /// </summary>
        internal static string ModuleName_ComSlot {
            get {
                return ResourceManager.GetString("ModuleName_ComSlot", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Display.
        /// </summary>
        internal static string ModuleName_Display {
            get {
                return ResourceManager.GetString("ModuleName_Display", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to I/O Slot 1.
        /// </summary>
        internal static string ModuleName_IOSlot1 {
            get {
                return ResourceManager.GetString("ModuleName_IOSlot1", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to I/O Slot 2.
        /// </summary>
        internal static string ModuleName_IOSlot2 {
            get {
                return ResourceManager.GetString("ModuleName_IOSlot2", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to I/O Slot 3.
        /// </summary>
        internal static string ModuleName_IOSlot3 {
            get {
                return ResourceManager.GetString("ModuleName_IOSlot3", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Name.
        /// </summary>
        internal static string Name {
            get {
                return ResourceManager.GetString("Name", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The name of the project..
        /// </summary>
        internal static string Name_Description {
            get {
                return ResourceManager.GetString("Name_Description", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Flowchart.
        /// </summary>
        internal static string NewFlowChart_DefaultName {
            get {
                return ResourceManager.GetString("NewFlowChart_DefaultName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Ladder.
        /// </summary>
        internal static string NewLadderChart_DefaultName {
            get {
                return ResourceManager.GetString("NewLadderChart_DefaultName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Product Version.
        /// </summary>
        internal static string ProductVersion {
            get {
                return ResourceManager.GetString("ProductVersion", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The version of the program that saved the project..
        /// </summary>
        internal static string ProductVersion_Description {
            get {
                return ResourceManager.GetString("ProductVersion_Description", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The project file is read-only and can not be opened..
        /// </summary>
        internal static string ProjectFile_ReadOnly_Open {
            get {
                return ResourceManager.GetString("ProjectFile_ReadOnly_Open", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The project file is read-only and can not be saved..
        /// </summary>
        internal static string ProjectFile_ReadOnly_Save {
            get {
                return ResourceManager.GetString("ProjectFile_ReadOnly_Save", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to A project must have a name..
        /// </summary>
        internal static string ProjectNameNull {
            get {
                return ResourceManager.GetString("ProjectNameNull", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The version can not contain a period..
        /// </summary>
        internal static string Project_VersionCannotContainDelimiter {
            get {
                return ResourceManager.GetString("Project_VersionCannotContainDelimiter", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Properties.
        /// </summary>
        internal static string Properties_Category {
            get {
                return ResourceManager.GetString("Properties_Category", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Runtime Version.
        /// </summary>
        internal static string RuntimeVersion {
            get {
                return ResourceManager.GetString("RuntimeVersion", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The controller firmware version the project needs..
        /// </summary>
        internal static string RuntimeVersion_Description {
            get {
                return ResourceManager.GetString("RuntimeVersion_Description", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to System flag.
        /// </summary>
        internal static string SystemFlag_Description {
            get {
                return ResourceManager.GetString("SystemFlag_Description", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789 _-.().
        /// </summary>
        internal static string ValidCharactersForName {
            get {
                return ResourceManager.GetString("ValidCharactersForName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to ..
        /// </summary>
        internal static string Version_Delimiter {
            get {
                return ResourceManager.GetString("Version_Delimiter", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 0.
        /// </summary>
        internal static string Zero {
            get {
                return ResourceManager.GetString("Zero", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The module in {0} does not match the module of the project..
        /// </summary>
        internal static string nanoLC_Config_MisMatchIOConfig {
            get {
                return ResourceManager.GetString("nanoLC_Config_MisMatchIOConfig", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The data item counts of {0} do not match its module..
        /// </summary>
        internal static string nanoLC_Config_MisMatchIOCount {
            get {
                return ResourceManager.GetString("nanoLC_Config_MisMatchIOCount", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Even.
        /// </summary>
        internal static string nanoLC_Config_Parity_Even {
            get {
                return ResourceManager.GetString("nanoLC_Config_Parity_Even", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to None.
        /// </summary>
        internal static string nanoLC_Config_Parity_None {
            get {
                return ResourceManager.GetString("nanoLC_Config_Parity_None", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 1.
        /// </summary>
        internal static string nanoLC_Config_StopBits_One {
            get {
                return ResourceManager.GetString("nanoLC_Config_StopBits_One", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 1.5.
        /// </summary>
        internal static string nanoLC_Config_StopBits_OnePointFive {
            get {
                return ResourceManager.GetString("nanoLC_Config_StopBits_OnePointFive", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Read Only.
        /// </summary>
        internal static string nanoLC_Config_WriteMode_ReadOnly {
            get {
                return ResourceManager.GetString("nanoLC_Config_WriteMode_ReadOnly", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Read/Write.
        /// </summary>
        internal static string nanoLC_Config_WriteMode_ReadWrite {
            get {
                return ResourceManager.GetString("nanoLC_Config_WriteMode_ReadWrite", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Restricted Write.
        /// </summary>
        internal static string nanoLC_Config_WriteMode_RestrictedWrite {
            get {
                return ResourceManager.GetString("nanoLC_Config_WriteMode_RestrictedWrite", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Invalid day of week.
        /// </summary>
        internal static string nanoLC_InvalidDOW {
            get {
                return ResourceManager.GetString("nanoLC_InvalidDOW", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Invalid date.
        /// </summary>
        internal static string nanoLC_InvalidDate {
            get {
                return ResourceManager.GetString("nanoLC_InvalidDate", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Invalid time.
        /// </summary>
        internal static string nanoLC_InvalidTime {
            get {
                return ResourceManager.GetString("nanoLC_InvalidTime", resourceCulture);
            }
        }
    }
}
