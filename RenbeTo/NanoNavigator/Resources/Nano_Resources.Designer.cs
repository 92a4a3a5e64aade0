namespace RenbeTo.NanoNavigator.Resources {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class Nano_Resources {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;
        internal Nano_Resources() {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("RenbeTo.NanoNavigator.Resources.Nano_Resources", typeof(Nano_Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string AppExceptionDialogText1 {
            get {
                return ResourceManager.GetString("AppExceptionDialogText1", resourceCulture);
            }
        }

        internal static string AppExceptionDialogText2 {
            get {
                return ResourceManager.GetString("AppExceptionDialogText2", resourceCulture);
            }
        }

        internal static string Close {
            get {
                return ResourceManager.GetString("Close", resourceCulture);
            }
        }
        
        internal static string ColorPicker_MoreColors {
            get {
                return ResourceManager.GetString("ColorPicker_MoreColors", resourceCulture);
            }
        }

        internal static string ColorPicker_MoreColors1 {
            get {
                return ResourceManager.GetString("ColorPicker_MoreColors1", resourceCulture);
            }
        }

        internal static string DataExplorer_Caption {
            get {
                return ResourceManager.GetString("DataExplorer_Caption", resourceCulture);
            }
        }

        internal static string DataExplorer_CaptionFiltered {
            get {
                return ResourceManager.GetString("DataExplorer_CaptionFiltered", resourceCulture);
            }
        }

        internal static string DataItem_AssignedtoHSC1 {
            get {
                return ResourceManager.GetString("DataItem_AssignedtoHSC1", resourceCulture);
            }
        }

        internal static string DataItem_AssignedtoHSC2 {
            get {
                return ResourceManager.GetString("DataItem_AssignedtoHSC2", resourceCulture);
            }
        }

        internal static string DataItem_BitText_OFF {
            get {
                return ResourceManager.GetString("DataItem_BitText_OFF", resourceCulture);
            }
        }

        internal static string DataItem_BitText_ON {
            get {
                return ResourceManager.GetString("DataItem_BitText_ON", resourceCulture);
            }
        }

        internal static string DataItemFormat_2 {
            get {
                return ResourceManager.GetString("DataItemFormat_2", resourceCulture);
            }
        }

        internal static string DataItemRename_Errors {
            get {
                return ResourceManager.GetString("DataItemRename_Errors", resourceCulture);
            }
        }

        internal static string DataItemRename_LogicalID_Duplicate {
            get {
                return ResourceManager.GetString("DataItemRename_LogicalID_Duplicate", resourceCulture);
            }
        }

        internal static string DataItemRename_LogicalID_Required {
            get {
                return ResourceManager.GetString("DataItemRename_LogicalID_Required", resourceCulture);
            }
        }

        internal static string DataItemRename_Status_LogicalID {
            get {
                return ResourceManager.GetString("DataItemRename_Status_LogicalID", resourceCulture);
            }
        }

        internal static string DataItemRename_Status_TagName {
            get {
                return ResourceManager.GetString("DataItemRename_Status_TagName", resourceCulture);
            }
        }

        internal static string DataItemRename_TagName_Duplicate {
            get {
                return ResourceManager.GetString("DataItemRename_TagName_Duplicate", resourceCulture);
            }
        }

        internal static string DataItemRename_TagName_Required {
            get {
                return ResourceManager.GetString("DataItemRename_TagName_Required", resourceCulture);
            }
        }

        internal static string Debug_ForceOff {
            get {
                return ResourceManager.GetString("Debug_ForceOff", resourceCulture);
            }
        }

        internal static string Debug_ForceOn {
            get {
                return ResourceManager.GetString("Debug_ForceOn", resourceCulture);
            }
        }

        internal static string Debug_SetAccumulator {
            get {
                return ResourceManager.GetString("Debug_SetAccumulator", resourceCulture);
            }
        }

        internal static string Debug_SetPreset {
            get {
                return ResourceManager.GetString("Debug_SetPreset", resourceCulture);
            }
        }

        internal static string Debug_SetValue {
            get {
                return ResourceManager.GetString("Debug_SetValue", resourceCulture);
            }
        }

        internal static string Debug_Subtype {
            get {
                return ResourceManager.GetString("Debug_Subtype", resourceCulture);
            }
        }

        internal static string Debug_TurnOff {
            get {
                return ResourceManager.GetString("Debug_TurnOff", resourceCulture);
            }
        }

        internal static string Debug_TurnOn {
            get {
                return ResourceManager.GetString("Debug_TurnOn", resourceCulture);
            }
        }

        internal static string Debug_Type {
            get {
                return ResourceManager.GetString("Debug_Type", resourceCulture);
            }
        }

        internal static string Debug_UnForce {
            get {
                return ResourceManager.GetString("Debug_UnForce", resourceCulture);
            }
        }

        internal static string Debug_Value {
            get {
                return ResourceManager.GetString("Debug_Value", resourceCulture);
            }
        }

        internal static string Debug_ZeroAccumulator {
            get {
                return ResourceManager.GetString("Debug_ZeroAccumulator", resourceCulture);
            }
        }

        internal static string Debug_ZeroPreset {
            get {
                return ResourceManager.GetString("Debug_ZeroPreset", resourceCulture);
            }
        }

        internal static string Debug_ZeroValue {
            get {
                return ResourceManager.GetString("Debug_ZeroValue", resourceCulture);
            }
        }

        internal static string DebugInfo_InvalidSystemOperation {
            get {
                return ResourceManager.GetString("DebugInfo_InvalidSystemOperation", resourceCulture);
            }
        }

        internal static string DebugInfo_Title_BlockGrid {
            get {
                return ResourceManager.GetString("DebugInfo_Title_BlockGrid", resourceCulture);
            }
        }

        internal static string DebugInfo_Title_BlockGrid_Coil {
            get {
                return ResourceManager.GetString("DebugInfo_Title_BlockGrid_Coil", resourceCulture);
            }
        }

        internal static string DebugInfo_Title_BlockGrid_Contact {
            get {
                return ResourceManager.GetString("DebugInfo_Title_BlockGrid_Contact", resourceCulture);
            }
        }

        internal static string DebugInfo_Title_BlockGrid_NoBlock {
            get {
                return ResourceManager.GetString("DebugInfo_Title_BlockGrid_NoBlock", resourceCulture);
            }
        }

        internal static string DebugInfo_Title_BlockGrid_NoElement {
            get {
                return ResourceManager.GetString("DebugInfo_Title_BlockGrid_NoElement", resourceCulture);
            }
        }

        internal static string DebugInfo_Title_FlowchartGrid {
            get {
                return ResourceManager.GetString("DebugInfo_Title_FlowchartGrid", resourceCulture);
            }
        }

        internal static string DebugInfo_Title_ForcesGrid {
            get {
                return ResourceManager.GetString("DebugInfo_Title_ForcesGrid", resourceCulture);
            }
        }

        internal static string DebugInfo_Title_FP {
            get {
                return ResourceManager.GetString("DebugInfo_Title_FP", resourceCulture);
            }
        }

        internal static string DebugInfo_Title_NN {
            get {
                return ResourceManager.GetString("DebugInfo_Title_NN", resourceCulture);
            }
        }

        internal static string DebugInfo_Title_SystemFlagGrid {
            get {
                return ResourceManager.GetString("DebugInfo_Title_SystemFlagGrid", resourceCulture);
            }
        }

        internal static string DebugValue_Counter_Invaliid {
            get {
                return ResourceManager.GetString("DebugValue_Counter_Invaliid", resourceCulture);
            }
        }

        internal static string DebugValue_Counter_LessThanZero {
            get {
                return ResourceManager.GetString("DebugValue_Counter_LessThanZero", resourceCulture);
            }
        }

        internal static string DebugValue_Counter_TooBig {
            get {
                return ResourceManager.GetString("DebugValue_Counter_TooBig", resourceCulture);
            }
        }

        internal static string DebugValue_DateFormat {
            get {
                return ResourceManager.GetString("DebugValue_DateFormat", resourceCulture);
            }
        }

        internal static string DebugValue_DayOfWeekListDelimiter {
            get {
                return ResourceManager.GetString("DebugValue_DayOfWeekListDelimiter", resourceCulture);
            }
        }

        internal static string DebugValue_Error {
            get {
                return ResourceManager.GetString("DebugValue_Error", resourceCulture);
            }
        }

        internal static string DebugValue_HSCLessThanZero {
            get {
                return ResourceManager.GetString("DebugValue_HSCLessThanZero", resourceCulture);
            }
        }

        internal static string DebugValue_HSCNotNumeric {
            get {
                return ResourceManager.GetString("DebugValue_HSCNotNumeric", resourceCulture);
            }
        }

        internal static string DebugValue_HSCTooBig {
            get {
                return ResourceManager.GetString("DebugValue_HSCTooBig", resourceCulture);
            }
        }

        internal static string DebugValue_IntegerRegisterLessThanZero {
            get {
                return ResourceManager.GetString("DebugValue_IntegerRegisterLessThanZero", resourceCulture);
            }
        }

        internal static string DebugValue_IntegerRegisterNotNumeric {
            get {
                return ResourceManager.GetString("DebugValue_IntegerRegisterNotNumeric", resourceCulture);
            }
        }

        internal static string DebugValue_IntegerRegisterTooBig {
            get {
                return ResourceManager.GetString("DebugValue_IntegerRegisterTooBig", resourceCulture);
            }
        }

        internal static string DebugValue_MsecFormat {
            get {
                return ResourceManager.GetString("DebugValue_MsecFormat", resourceCulture);
            }
        }

        internal static string DebugValue_Prompt {
            get {
                return ResourceManager.GetString("DebugValue_Prompt", resourceCulture);
            }
        }

        internal static string DebugValue_RegisterDateInvalid {
            get {
                return ResourceManager.GetString("DebugValue_RegisterDateInvalid", resourceCulture);
            }
        }

        internal static string DebugValue_RegisterDayOfWeekInvalid {
            get {
                return ResourceManager.GetString("DebugValue_RegisterDayOfWeekInvalid", resourceCulture);
            }
        }

        internal static string DebugValue_RegisterTimeInvalid {
            get {
                return ResourceManager.GetString("DebugValue_RegisterTimeInvalid", resourceCulture);
            }
        }

        internal static string DlgFirstChartTypePrompt {
            get {
                return ResourceManager.GetString("DlgFirstChartTypePrompt", resourceCulture);
            }
        }

        internal static string DlgMerge_Match {
            get {
                return ResourceManager.GetString("DlgMerge_Match", resourceCulture);
            }
        }

        internal static string DlgMerge_NoMatch {
            get {
                return ResourceManager.GetString("DlgMerge_NoMatch", resourceCulture);
            }
        }

        internal static string DlgMerge_Unknown {
            get {
                return ResourceManager.GetString("DlgMerge_Unknown", resourceCulture);
            }
        }

        internal static string DlgOffsetDI_Error_EndLessThanStart {
            get {
                return ResourceManager.GetString("DlgOffsetDI_Error_EndLessThanStart", resourceCulture);
            }
        }

        internal static string DlgOffsetDI_Error_IndexBlank {
            get {
                return ResourceManager.GetString("DlgOffsetDI_Error_IndexBlank", resourceCulture);
            }
        }

        internal static string DlgOffsetDI_Error_IndexNegative {
            get {
                return ResourceManager.GetString("DlgOffsetDI_Error_IndexNegative", resourceCulture);
            }
        }

        internal static string DlgOffsetDI_Error_IndexTooBig {
            get {
                return ResourceManager.GetString("DlgOffsetDI_Error_IndexTooBig", resourceCulture);
            }
        }

        internal static string DlgOffsetDI_Error_InvalidDIType {
            get {
                return ResourceManager.GetString("DlgOffsetDI_Error_InvalidDIType", resourceCulture);
            }
        }

        internal static string DlgOffsetDI_Error_InvalidLID {
            get {
                return ResourceManager.GetString("DlgOffsetDI_Error_InvalidLID", resourceCulture);
            }
        }

        internal static string DlgOffsetDI_Error_InvalidOffset {
            get {
                return ResourceManager.GetString("DlgOffsetDI_Error_InvalidOffset", resourceCulture);
            }
        }

        internal static string DlgOffsetDI_Error_OffsetTooLarge {
            get {
                return ResourceManager.GetString("DlgOffsetDI_Error_OffsetTooLarge", resourceCulture);
            }
        }

        internal static string DlgOffsetDI_Error_OffsetTooSmall {
            get {
                return ResourceManager.GetString("DlgOffsetDI_Error_OffsetTooSmall", resourceCulture);
            }
        }

        internal static string DlgStartup_LastProject {
            get {
                return ResourceManager.GetString("DlgStartup_LastProject", resourceCulture);
            }
        }

        internal static string DlgStartup_LastProjectDelimiterClose {
            get {
                return ResourceManager.GetString("DlgStartup_LastProjectDelimiterClose", resourceCulture);
            }
        }

        internal static string DlgStartup_LastProjectDelimiterOpen {
            get {
                return ResourceManager.GetString("DlgStartup_LastProjectDelimiterOpen", resourceCulture);
            }
        }

        internal static string Error_UnableToOpenCommandLineProject {
            get {
                return ResourceManager.GetString("Error_UnableToOpenCommandLineProject", resourceCulture);
            }
        }
        
        internal static System.Drawing.Icon FrmMain_Icon_32x32 {
            get {
                object obj = ResourceManager.GetObject("FrmMain_Icon_32x32", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }

        internal static string Help_CheckUpdatesCaption {
            get {
                return ResourceManager.GetString("Help_CheckUpdatesCaption", resourceCulture);
            }
        }

        internal static string Help_CheckUpdatesFail {
            get {
                return ResourceManager.GetString("Help_CheckUpdatesFail", resourceCulture);
            }
        }

        internal static string Help_UpdateUrl {
            get {
                return ResourceManager.GetString("Help_UpdateUrl", resourceCulture);
            }
        }

        internal static string LogicalID_Delimiter {
            get {
                return ResourceManager.GetString("LogicalID_Delimiter", resourceCulture);
            }
        }

        internal static string Main_Title {
            get {
                return ResourceManager.GetString("Main_Title", resourceCulture);
            }
        }

        internal static string MessageEditor_CopyToDialogError {
            get {
                return ResourceManager.GetString("MessageEditor_CopyToDialogError", resourceCulture);
            }
        }

        internal static string MessageEditor_DeleteHelp_HowToReplaceDataDisplay {
            get {
                return ResourceManager.GetString("MessageEditor_DeleteHelp_HowToReplaceDataDisplay", resourceCulture);
            }
        }

        internal static string MessageEditor_DeleteHelp_HowToReplaceDataEntry {
            get {
                return ResourceManager.GetString("MessageEditor_DeleteHelp_HowToReplaceDataEntry", resourceCulture);
            }
        }

        internal static string MessageEditor_Error_InsertDataDisplay_NoRoom {
            get {
                return ResourceManager.GetString("MessageEditor_Error_InsertDataDisplay_NoRoom", resourceCulture);
            }
        }

        internal static string MessageEditor_Error_NoCellSelected {
            get {
                return ResourceManager.GetString("MessageEditor_Error_NoCellSelected", resourceCulture);
            }
        }

        internal static string MessageEditor_Error_NoEdit {
            get {
                return ResourceManager.GetString("MessageEditor_Error_NoEdit", resourceCulture);
            }
        }

        internal static string MessageEditor_LineClearLabel {
            get {
                return ResourceManager.GetString("MessageEditor_LineClearLabel", resourceCulture);
            }
        }

        internal static string MessageEditor_LineLabel {
            get {
                return ResourceManager.GetString("MessageEditor_LineLabel", resourceCulture);
            }
        }

        internal static System.Drawing.Icon monitor_16x16 {
            get {
                object obj = ResourceManager.GetObject("monitor_16x16", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }

        internal static string Monitor_BlockTab_FCE {
            get {
                return ResourceManager.GetString("Monitor_BlockTab_FCE", resourceCulture);
            }
        }

        internal static string Monitor_BlockTab_LDE {
            get {
                return ResourceManager.GetString("Monitor_BlockTab_LDE", resourceCulture);
            }
        }

        internal static string Monitor_ChartTab_FCE {
            get {
                return ResourceManager.GetString("Monitor_ChartTab_FCE", resourceCulture);
            }
        }

        internal static string Monitor_ChartTab_LDE {
            get {
                return ResourceManager.GetString("Monitor_ChartTab_LDE", resourceCulture);
            }
        }

        internal static string MsgBox_About {
            get {
                return ResourceManager.GetString("MsgBox_About", resourceCulture);
            }
        }

        internal static string MsgBox_ActionIncomplete {
            get {
                return ResourceManager.GetString("MsgBox_ActionIncomplete", resourceCulture);
            }
        }

        internal static string MsgBox_ChangesMade {
            get {
                return ResourceManager.GetString("MsgBox_ChangesMade", resourceCulture);
            }
        }

        internal static string MsgBox_FlowChartEditor {
            get {
                return ResourceManager.GetString("MsgBox_FlowChartEditor", resourceCulture);
            }
        }

        internal static string MsgBox_LadderChartEditor {
            get {
                return ResourceManager.GetString("MsgBox_LadderChartEditor", resourceCulture);
            }
        }

        internal static string MsgBox_nanoLC_CommError {
            get {
                return ResourceManager.GetString("MsgBox_nanoLC_CommError", resourceCulture);
            }
        }

        internal static string MsgBox_nanoLC_Lock {
            get {
                return ResourceManager.GetString("MsgBox_nanoLC_Lock", resourceCulture);
            }
        }

        internal static string MsgBox_nanoLC_MemoryDownload {
            get {
                return ResourceManager.GetString("MsgBox_nanoLC_MemoryDownload", resourceCulture);
            }
        }

        internal static string MsgBox_nanoLC_Merge {
            get {
                return ResourceManager.GetString("MsgBox_nanoLC_Merge", resourceCulture);
            }
        }

        internal static string MsgBox_nanoLC_Monitor {
            get {
                return ResourceManager.GetString("MsgBox_nanoLC_Monitor", resourceCulture);
            }
        }

        internal static string MsgBox_nanoLC_RunStop {
            get {
                return ResourceManager.GetString("MsgBox_nanoLC_RunStop", resourceCulture);
            }
        }

        internal static string MsgBox_nanoLCMonitor {
            get {
                return ResourceManager.GetString("MsgBox_nanoLCMonitor", resourceCulture);
            }
        }

        internal static string MsgBox_nanoMM {
            get {
                return ResourceManager.GetString("MsgBox_nanoMM", resourceCulture);
            }
        }

        internal static string MsgBox_nanoMM_Clear {
            get {
                return ResourceManager.GetString("MsgBox_nanoMM_Clear", resourceCulture);
            }
        }

        internal static string MsgBox_nanoMM_CommError {
            get {
                return ResourceManager.GetString("MsgBox_nanoMM_CommError", resourceCulture);
            }
        }

        internal static string MsgBox_nanoMM_Download {
            get {
                return ResourceManager.GetString("MsgBox_nanoMM_Download", resourceCulture);
            }
        }

        internal static string MsgBox_nanoMM_Upload {
            get {
                return ResourceManager.GetString("MsgBox_nanoMM_Upload", resourceCulture);
            }
        }

        internal static string MsgBox_nanoNavigator {
            get {
                return ResourceManager.GetString("MsgBox_nanoNavigator", resourceCulture);
            }
        }

        internal static string MsgBox_PostUpgradeReconfigure {
            get {
                return ResourceManager.GetString("MsgBox_PostUpgradeReconfigure", resourceCulture);
            }
        }

        internal static string MsgBox_Preferences {
            get {
                return ResourceManager.GetString("MsgBox_Preferences", resourceCulture);
            }
        }

        internal static string MsgBox_PreUpgradeReconfigure {
            get {
                return ResourceManager.GetString("MsgBox_PreUpgradeReconfigure", resourceCulture);
            }
        }

        internal static string nanoLC_CommError {
            get {
                return ResourceManager.GetString("nanoLC_CommError", resourceCulture);
            }
        }

        internal static string nanoLC_CommunicationError {
            get {
                return ResourceManager.GetString("nanoLC_CommunicationError", resourceCulture);
            }
        }

        internal static string nanoLC_ConnectMenu_Connect {
            get {
                return ResourceManager.GetString("nanoLC_ConnectMenu_Connect", resourceCulture);
            }
        }

        internal static string nanoLC_ConnectMenu_Disconnect {
            get {
                return ResourceManager.GetString("nanoLC_ConnectMenu_Disconnect", resourceCulture);
            }
        }

        internal static string nanoLC_Download_MismatchFirmwareRevision {
            get {
                return ResourceManager.GetString("nanoLC_Download_MismatchFirmwareRevision", resourceCulture);
            }
        }

        internal static string nanoLC_DownloadComplete {
            get {
                return ResourceManager.GetString("nanoLC_DownloadComplete", resourceCulture);
            }
        }

        internal static string nanoLC_DownloadFailure {
            get {
                return ResourceManager.GetString("nanoLC_DownloadFailure", resourceCulture);
            }
        }

        internal static string nanoLC_DownloadMenu_MemoryModule {
            get {
                return ResourceManager.GetString("nanoLC_DownloadMenu_MemoryModule", resourceCulture);
            }
        }

        internal static string nanoLC_DownloadMenu_NanoLC {
            get {
                return ResourceManager.GetString("nanoLC_DownloadMenu_NanoLC", resourceCulture);
            }
        }

        internal static string nanoLC_DownloadMenu_NotConnected {
            get {
                return ResourceManager.GetString("nanoLC_DownloadMenu_NotConnected", resourceCulture);
            }
        }

        internal static string nanoLC_LockMenu_Lock {
            get {
                return ResourceManager.GetString("nanoLC_LockMenu_Lock", resourceCulture);
            }
        }

        internal static string nanoLC_LockMenu_UnLock {
            get {
                return ResourceManager.GetString("nanoLC_LockMenu_UnLock", resourceCulture);
            }
        }

        internal static string nanoLC_Merge_Failure {
            get {
                return ResourceManager.GetString("nanoLC_Merge_Failure", resourceCulture);
            }
        }

        internal static string nanoLC_Merge_Success {
            get {
                return ResourceManager.GetString("nanoLC_Merge_Success", resourceCulture);
            }
        }

        internal static string nanoLC_Mismatch_Messages {
            get {
                return ResourceManager.GetString("nanoLC_Mismatch_Messages", resourceCulture);
            }
        }

        internal static string nanoLC_MM_ClearOK {
            get {
                return ResourceManager.GetString("nanoLC_MM_ClearOK", resourceCulture);
            }
        }

        internal static string nanoLC_MM_DownloadOK {
            get {
                return ResourceManager.GetString("nanoLC_MM_DownloadOK", resourceCulture);
            }
        }

        internal static string nanoLC_MM_UploadOK {
            get {
                return ResourceManager.GetString("nanoLC_MM_UploadOK", resourceCulture);
            }
        }

        internal static string nanoLC_MonitorMenu_StartMonitoring {
            get {
                return ResourceManager.GetString("nanoLC_MonitorMenu_StartMonitoring", resourceCulture);
            }
        }

        internal static string nanoLC_MonitorMenu_StopMonitoring {
            get {
                return ResourceManager.GetString("nanoLC_MonitorMenu_StopMonitoring", resourceCulture);
            }
        }

        internal static string nanoLC_MustBeRunningToMonitor {
            get {
                return ResourceManager.GetString("nanoLC_MustBeRunningToMonitor", resourceCulture);
            }
        }

        internal static string nanoLC_NewerProject {
            get {
                return ResourceManager.GetString("nanoLC_NewerProject", resourceCulture);
            }
        }

        internal static string nanoLC_NoDownload_Locked {
            get {
                return ResourceManager.GetString("nanoLC_NoDownload_Locked", resourceCulture);
            }
        }

        internal static string nanoLC_NoDownload_Running {
            get {
                return ResourceManager.GetString("nanoLC_NoDownload_Running", resourceCulture);
            }
        }

        internal static string nanoLC_NoDownloadProjectErrors {
            get {
                return ResourceManager.GetString("nanoLC_NoDownloadProjectErrors", resourceCulture);
            }
        }

        internal static string nanoLC_NoProject {
            get {
                return ResourceManager.GetString("nanoLC_NoProject", resourceCulture);
            }
        }

        internal static string nanoLC_NoUpload_Locked {
            get {
                return ResourceManager.GetString("nanoLC_NoUpload_Locked", resourceCulture);
            }
        }

        internal static string nanoLC_OlderProject {
            get {
                return ResourceManager.GetString("nanoLC_OlderProject", resourceCulture);
            }
        }

        internal static string nanoLC_PasswordRequiredForLocking {
            get {
                return ResourceManager.GetString("nanoLC_PasswordRequiredForLocking", resourceCulture);
            }
        }

        internal static string nanoLC_RunMenu_Run {
            get {
                return ResourceManager.GetString("nanoLC_RunMenu_Run", resourceCulture);
            }
        }

        internal static string nanoLC_RunMenu_Stop {
            get {
                return ResourceManager.GetString("nanoLC_RunMenu_Stop", resourceCulture);
            }
        }

        internal static string nanoLC_Stopped_BadBattery {
            get {
                return ResourceManager.GetString("nanoLC_Stopped_BadBattery", resourceCulture);
            }
        }

        internal static string nanoLC_Stopped_BadRetMem {
            get {
                return ResourceManager.GetString("nanoLC_Stopped_BadRetMem", resourceCulture);
            }
        }

        internal static string nanoLC_Stopped_InvalidDateTime {
            get {
                return ResourceManager.GetString("nanoLC_Stopped_InvalidDateTime", resourceCulture);
            }
        }

        internal static string nanoLC_Stopped_None {
            get {
                return ResourceManager.GetString("nanoLC_Stopped_None", resourceCulture);
            }
        }

        internal static string nanoLC_Stopped_NoProject {
            get {
                return ResourceManager.GetString("nanoLC_Stopped_NoProject", resourceCulture);
            }
        }

        internal static string nanoLC_Stopped_Run_BadBattery {
            get {
                return ResourceManager.GetString("nanoLC_Stopped_Run_BadBattery", resourceCulture);
            }
        }

        internal static string nanoLC_Stopped_Run_BadRetMem {
            get {
                return ResourceManager.GetString("nanoLC_Stopped_Run_BadRetMem", resourceCulture);
            }
        }

        internal static string nanoLC_Stopped_Run_InvalidDateTime {
            get {
                return ResourceManager.GetString("nanoLC_Stopped_Run_InvalidDateTime", resourceCulture);
            }
        }

        internal static string nanoLC_Stopped_Run_WrongComMod {
            get {
                return ResourceManager.GetString("nanoLC_Stopped_Run_WrongComMod", resourceCulture);
            }
        }

        internal static string nanoLC_Stopped_Run_WrongIO {
            get {
                return ResourceManager.GetString("nanoLC_Stopped_Run_WrongIO", resourceCulture);
            }
        }

        internal static string nanoLC_Stopped_Run_WrongOpPanel {
            get {
                return ResourceManager.GetString("nanoLC_Stopped_Run_WrongOpPanel", resourceCulture);
            }
        }

        internal static string nanoLC_Stopped_WrongBase {
            get {
                return ResourceManager.GetString("nanoLC_Stopped_WrongBase", resourceCulture);
            }
        }

        internal static string nanoLC_Stopped_WrongComMod {
            get {
                return ResourceManager.GetString("nanoLC_Stopped_WrongComMod", resourceCulture);
            }
        }

        internal static string nanoLC_Stopped_WrongIO {
            get {
                return ResourceManager.GetString("nanoLC_Stopped_WrongIO", resourceCulture);
            }
        }

        internal static string nanoLC_Stopped_WrongOpPanel {
            get {
                return ResourceManager.GetString("nanoLC_Stopped_WrongOpPanel", resourceCulture);
            }
        }

        internal static string nanoLC_Successful_Lock {
            get {
                return ResourceManager.GetString("nanoLC_Successful_Lock", resourceCulture);
            }
        }

        internal static string nanoLC_Successful_UnLock {
            get {
                return ResourceManager.GetString("nanoLC_Successful_UnLock", resourceCulture);
            }
        }

        internal static string nanoLC_TryUnLockAgain {
            get {
                return ResourceManager.GetString("nanoLC_TryUnLockAgain", resourceCulture);
            }
        }

        internal static string nanoLC_UploadComplete {
            get {
                return ResourceManager.GetString("nanoLC_UploadComplete", resourceCulture);
            }
        }

        internal static string nanoLC_UploadFailure {
            get {
                return ResourceManager.GetString("nanoLC_UploadFailure", resourceCulture);
            }
        }

        internal static string nanoLC_UploadMenu_MemoryModule {
            get {
                return ResourceManager.GetString("nanoLC_UploadMenu_MemoryModule", resourceCulture);
            }
        }

        internal static string nanoLC_UploadMenu_NanoLC {
            get {
                return ResourceManager.GetString("nanoLC_UploadMenu_NanoLC", resourceCulture);
            }
        }

        internal static string nanoLC_UploadMenu_NotConnected {
            get {
                return ResourceManager.GetString("nanoLC_UploadMenu_NotConnected", resourceCulture);
            }
        }

        internal static string nanoLC_Verify_ProjectHasChanges {
            get {
                return ResourceManager.GetString("nanoLC_Verify_ProjectHasChanges", resourceCulture);
            }
        }

        internal static string nanoMM_CommError {
            get {
                return ResourceManager.GetString("nanoMM_CommError", resourceCulture);
            }
        }

        internal static string nanoMM_Connect_ConnectError {
            get {
                return ResourceManager.GetString("nanoMM_Connect_ConnectError", resourceCulture);
            }
        }

        internal static string nanoMM_NoProject {
            get {
                return ResourceManager.GetString("nanoMM_NoProject", resourceCulture);
            }
        }

        internal static string nanoMM_ProjectTooLarge {
            get {
                return ResourceManager.GetString("nanoMM_ProjectTooLarge", resourceCulture);
            }
        }

        internal static string nanoMM_UnableToClear {
            get {
                return ResourceManager.GetString("nanoMM_UnableToClear", resourceCulture);
            }
        }

        internal static string nanoMM_UnsupportedSchema {
            get {
                return ResourceManager.GetString("nanoMM_UnsupportedSchema", resourceCulture);
            }
        }

        internal static string Preferences_BlockBorder {
            get {
                return ResourceManager.GetString("Preferences_BlockBorder", resourceCulture);
            }
        }

        internal static string Preferences_BlockEzTracActiveBlock {
            get {
                return ResourceManager.GetString("Preferences_BlockEzTracActiveBlock", resourceCulture);
            }
        }

        internal static string Preferences_BlockEzTracAlways {
            get {
                return ResourceManager.GetString("Preferences_BlockEzTracAlways", resourceCulture);
            }
        }

        internal static string Preferences_BlockEzTracNever {
            get {
                return ResourceManager.GetString("Preferences_BlockEzTracNever", resourceCulture);
            }
        }

        internal static string Preferences_BlockEzTracSomeTimes {
            get {
                return ResourceManager.GetString("Preferences_BlockEzTracSomeTimes", resourceCulture);
            }
        }

        internal static string Preferences_BlockSelected {
            get {
                return ResourceManager.GetString("Preferences_BlockSelected", resourceCulture);
            }
        }

        internal static string Preferences_BlockSelectedText {
            get {
                return ResourceManager.GetString("Preferences_BlockSelectedText", resourceCulture);
            }
        }

        internal static string Preferences_BlockText {
            get {
                return ResourceManager.GetString("Preferences_BlockText", resourceCulture);
            }
        }

        internal static string Preferences_CompareBlock {
            get {
                return ResourceManager.GetString("Preferences_CompareBlock", resourceCulture);
            }
        }

        internal static string Preferences_Connector {
            get {
                return ResourceManager.GetString("Preferences_Connector", resourceCulture);
            }
        }

        internal static string Preferences_ControlBlock {
            get {
                return ResourceManager.GetString("Preferences_ControlBlock", resourceCulture);
            }
        }

        internal static string Preferences_DecisionBlock {
            get {
                return ResourceManager.GetString("Preferences_DecisionBlock", resourceCulture);
            }
        }

        internal static string Preferences_DesignerSurface {
            get {
                return ResourceManager.GetString("Preferences_DesignerSurface", resourceCulture);
            }
        }

        internal static string Preferences_DesignerSurface_Selected {
            get {
                return ResourceManager.GetString("Preferences_DesignerSurface_Selected", resourceCulture);
            }
        }

        internal static string Preferences_DIBackColor {
            get {
                return ResourceManager.GetString("Preferences_DIBackColor", resourceCulture);
            }
        }

        internal static string Preferences_DIGridBackColor {
            get {
                return ResourceManager.GetString("Preferences_DIGridBackColor", resourceCulture);
            }
        }

        internal static string Preferences_DIGridFontColor {
            get {
                return ResourceManager.GetString("Preferences_DIGridFontColor", resourceCulture);
            }
        }

        internal static string Preferences_DIGridHeaderBackColor {
            get {
                return ResourceManager.GetString("Preferences_DIGridHeaderBackColor", resourceCulture);
            }
        }

        internal static string Preferences_DIGridHeaderFontColor {
            get {
                return ResourceManager.GetString("Preferences_DIGridHeaderFontColor", resourceCulture);
            }
        }

        internal static string Preferences_DIHeaderFontColor {
            get {
                return ResourceManager.GetString("Preferences_DIHeaderFontColor", resourceCulture);
            }
        }

        internal static string Preferences_DockSide_MustWait {
            get {
                return ResourceManager.GetString("Preferences_DockSide_MustWait", resourceCulture);
            }
        }

        internal static string Preferences_EditCaption {
            get {
                return ResourceManager.GetString("Preferences_EditCaption", resourceCulture);
            }
        }

        internal static string Preferences_EnableBlock {
            get {
                return ResourceManager.GetString("Preferences_EnableBlock", resourceCulture);
            }
        }

        internal static string Preferences_Error {
            get {
                return ResourceManager.GetString("Preferences_Error", resourceCulture);
            }
        }

        internal static string Preferences_FontBold {
            get {
                return ResourceManager.GetString("Preferences_FontBold", resourceCulture);
            }
        }

        internal static string Preferences_FontItalic {
            get {
                return ResourceManager.GetString("Preferences_FontItalic", resourceCulture);
            }
        }

        internal static string Preferences_FontPoint {
            get {
                return ResourceManager.GetString("Preferences_FontPoint", resourceCulture);
            }
        }

        internal static string Preferences_FontStrikeThrough {
            get {
                return ResourceManager.GetString("Preferences_FontStrikeThrough", resourceCulture);
            }
        }

        internal static string Preferences_FontUnderLine {
            get {
                return ResourceManager.GetString("Preferences_FontUnderLine", resourceCulture);
            }
        }

        internal static string Preferences_ForcedDataItem {
            get {
                return ResourceManager.GetString("Preferences_ForcedDataItem", resourceCulture);
            }
        }

        internal static string Preferences_GridLines {
            get {
                return ResourceManager.GetString("Preferences_GridLines", resourceCulture);
            }
        }

        internal static string Preferences_InProcessLine {
            get {
                return ResourceManager.GetString("Preferences_InProcessLine", resourceCulture);
            }
        }

        internal static string Preferences_InProcessMouseLine {
            get {
                return ResourceManager.GetString("Preferences_InProcessMouseLine", resourceCulture);
            }
        }

        internal static string Preferences_MathBlock {
            get {
                return ResourceManager.GetString("Preferences_MathBlock", resourceCulture);
            }
        }

        internal static string Preferences_Message_DisplayDICharacters {
            get {
                return ResourceManager.GetString("Preferences_Message_DisplayDICharacters", resourceCulture);
            }
        }

        internal static string Preferences_Message_RegularCharacters {
            get {
                return ResourceManager.GetString("Preferences_Message_RegularCharacters", resourceCulture);
            }
        }

        internal static string Preferences_Message_ReturnDICharacters {
            get {
                return ResourceManager.GetString("Preferences_Message_ReturnDICharacters", resourceCulture);
            }
        }

        internal static string Preferences_MessageBackColorDataDisplay {
            get {
                return ResourceManager.GetString("Preferences_MessageBackColorDataDisplay", resourceCulture);
            }
        }

        internal static string Preferences_MessageBackColorDataEntry {
            get {
                return ResourceManager.GetString("Preferences_MessageBackColorDataEntry", resourceCulture);
            }
        }

        internal static string Preferences_MessageBackColorEmpty {
            get {
                return ResourceManager.GetString("Preferences_MessageBackColorEmpty", resourceCulture);
            }
        }

        internal static string Preferences_MessageBackColorRegular {
            get {
                return ResourceManager.GetString("Preferences_MessageBackColorRegular", resourceCulture);
            }
        }

        internal static string Preferences_MessageBackColorSelected {
            get {
                return ResourceManager.GetString("Preferences_MessageBackColorSelected", resourceCulture);
            }
        }

        internal static string Preferences_MessageBlock {
            get {
                return ResourceManager.GetString("Preferences_MessageBlock", resourceCulture);
            }
        }

        internal static string Preferences_MouseHotSpotIn {
            get {
                return ResourceManager.GetString("Preferences_MouseHotSpotIn", resourceCulture);
            }
        }

        internal static string Preferences_MouseHotSpotOut {
            get {
                return ResourceManager.GetString("Preferences_MouseHotSpotOut", resourceCulture);
            }
        }

        internal static string Preferences_MoveBlock {
            get {
                return ResourceManager.GetString("Preferences_MoveBlock", resourceCulture);
            }
        }

        internal static string Preferences_NewDefaultTitle {
            get {
                return ResourceManager.GetString("Preferences_NewDefaultTitle", resourceCulture);
            }
        }

        internal static string Preferences_ResetPreferencesCopyError {
            get {
                return ResourceManager.GetString("Preferences_ResetPreferencesCopyError", resourceCulture);
            }
        }

        internal static string Preferences_RulerBackColor {
            get {
                return ResourceManager.GetString("Preferences_RulerBackColor", resourceCulture);
            }
        }

        internal static string Preferences_RulerFontColor {
            get {
                return ResourceManager.GetString("Preferences_RulerFontColor", resourceCulture);
            }
        }

        internal static string Preferences_SegmentAnchor {
            get {
                return ResourceManager.GetString("Preferences_SegmentAnchor", resourceCulture);
            }
        }

        internal static string Preferences_SelectedConnector {
            get {
                return ResourceManager.GetString("Preferences_SelectedConnector", resourceCulture);
            }
        }

        internal static string Preferences_WaitBlock {
            get {
                return ResourceManager.GetString("Preferences_WaitBlock", resourceCulture);
            }
        }

        internal static string Project_ChangesMade {
            get {
                return ResourceManager.GetString("Project_ChangesMade", resourceCulture);
            }
        }

        internal static string Project_ChangesMadeOnExit {
            get {
                return ResourceManager.GetString("Project_ChangesMadeOnExit", resourceCulture);
            }
        }

        internal static string Project_ChangesMadeOnNew {
            get {
                return ResourceManager.GetString("Project_ChangesMadeOnNew", resourceCulture);
            }
        }

        internal static string Project_ChangesMadeOnOpen {
            get {
                return ResourceManager.GetString("Project_ChangesMadeOnOpen", resourceCulture);
            }
        }

        internal static string Project_FileNotFoundError {
            get {
                return ResourceManager.GetString("Project_FileNotFoundError", resourceCulture);
            }
        }

        internal static string Project_OpenDialogTitle {
            get {
                return ResourceManager.GetString("Project_OpenDialogTitle", resourceCulture);
            }
        }

        internal static string Project_PendingMessageChangeNew {
            get {
                return ResourceManager.GetString("Project_PendingMessageChangeNew", resourceCulture);
            }
        }

        internal static string Project_PostUpgradeReconfigure {
            get {
                return ResourceManager.GetString("Project_PostUpgradeReconfigure", resourceCulture);
            }
        }

        internal static string Project_PostUpgradeReconfigureWarning {
            get {
                return ResourceManager.GetString("Project_PostUpgradeReconfigureWarning", resourceCulture);
            }
        }

        internal static string Project_PreUpgradeReconfigure {
            get {
                return ResourceManager.GetString("Project_PreUpgradeReconfigure", resourceCulture);
            }
        }

        internal static string Project_SaveAsDialogTitle {
            get {
                return ResourceManager.GetString("Project_SaveAsDialogTitle", resourceCulture);
            }
        }

        internal static string Project_SaveDialogExtension_Flowpro {
            get {
                return ResourceManager.GetString("Project_SaveDialogExtension_Flowpro", resourceCulture);
            }
        }

        internal static string Project_SaveDialogExtension_Nano {
            get {
                return ResourceManager.GetString("Project_SaveDialogExtension_Nano", resourceCulture);
            }
        }

        internal static string Project_SaveDialogTitle {
            get {
                return ResourceManager.GetString("Project_SaveDialogTitle", resourceCulture);
            }
        }

        internal static string Project_SaveFileDialog_Filter_Flowpro {
            get {
                return ResourceManager.GetString("Project_SaveFileDialog_Filter_Flowpro", resourceCulture);
            }
        }

        internal static string Project_SaveFileDialog_Filter_Nano {
            get {
                return ResourceManager.GetString("Project_SaveFileDialog_Filter_Nano", resourceCulture);
            }
        }

        internal static string ProjectExplorer_CurrentDateTimeNode {
            get {
                return ResourceManager.GetString("ProjectExplorer_CurrentDateTimeNode", resourceCulture);
            }
        }

        internal static System.Drawing.Icon Simulator_16x16 {
            get {
                object obj = ResourceManager.GetObject("Simulator_16x16", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }

        internal static string Status_CapsLock {
            get {
                return ResourceManager.GetString("Status_CapsLock", resourceCulture);
            }
        }

        internal static string Status_Connection {
            get {
                return ResourceManager.GetString("Status_Connection", resourceCulture);
            }
        }

        internal static string Status_NumLock {
            get {
                return ResourceManager.GetString("Status_NumLock", resourceCulture);
            }
        }

        internal static string Status_Ready {
            get {
                return ResourceManager.GetString("Status_Ready", resourceCulture);
            }
        }

        internal static string Status_SaveComplete {
            get {
                return ResourceManager.GetString("Status_SaveComplete", resourceCulture);
            }
        }

        internal static string Status_Selection {
            get {
                return ResourceManager.GetString("Status_Selection", resourceCulture);
            }
        }

        internal static string String1 {
            get {
                return ResourceManager.GetString("String1", resourceCulture);
            }
        }

        internal static string String2 {
            get {
                return ResourceManager.GetString("String2", resourceCulture);
            }
        }

        internal static string ToolTip_nanoStatus_Connection_Connected {
            get {
                return ResourceManager.GetString("ToolTip_nanoStatus_Connection_Connected", resourceCulture);
            }
        }

        internal static string ToolTip_nanoStatus_Connection_Disconnected {
            get {
                return ResourceManager.GetString("ToolTip_nanoStatus_Connection_Disconnected", resourceCulture);
            }
        }

        internal static string ToolTip_nanoStatus_Lock_Disabled {
            get {
                return ResourceManager.GetString("ToolTip_nanoStatus_Lock_Disabled", resourceCulture);
            }
        }

        internal static string ToolTip_nanoStatus_Lock_Locked {
            get {
                return ResourceManager.GetString("ToolTip_nanoStatus_Lock_Locked", resourceCulture);
            }
        }

        internal static string ToolTip_nanoStatus_Lock_Unlocked {
            get {
                return ResourceManager.GetString("ToolTip_nanoStatus_Lock_Unlocked", resourceCulture);
            }
        }

        internal static string ToolTip_nanoStatus_Run_Disabled {
            get {
                return ResourceManager.GetString("ToolTip_nanoStatus_Run_Disabled", resourceCulture);
            }
        }

        internal static string ToolTip_nanoStatus_Run_Running {
            get {
                return ResourceManager.GetString("ToolTip_nanoStatus_Run_Running", resourceCulture);
            }
        }

        internal static string ToolTip_nanoStatus_Run_Stopped {
            get {
                return ResourceManager.GetString("ToolTip_nanoStatus_Run_Stopped", resourceCulture);
            }
        }

        internal static string ToolTip_Simulator_IOtNotPressent {
            get {
                return ResourceManager.GetString("ToolTip_Simulator_IOtNotPressent", resourceCulture);
            }
        }

        internal static string ToolTip_ToolBar_StartMonitoring {
            get {
                return ResourceManager.GetString("ToolTip_ToolBar_StartMonitoring", resourceCulture);
            }
        }

        internal static string ToolTip_ToolBar_StopMonitoring {
            get {
                return ResourceManager.GetString("ToolTip_ToolBar_StopMonitoring", resourceCulture);
            }
        }

        internal static string ToolTip_ToolBarConnect {
            get {
                return ResourceManager.GetString("ToolTip_ToolBarConnect", resourceCulture);
            }
        }

        internal static string ToolTip_ToolBarDisconnect {
            get {
                return ResourceManager.GetString("ToolTip_ToolBarDisconnect", resourceCulture);
            }
        }

        internal static string ToolTip_ToolBarRunStop {
            get {
                return ResourceManager.GetString("ToolTip_ToolBarRunStop", resourceCulture);
            }
        }

        internal static string ToolTip_ToolBarRunStop_Run {
            get {
                return ResourceManager.GetString("ToolTip_ToolBarRunStop_Run", resourceCulture);
            }
        }

        internal static string ToolTip_ToolBarRunStop_Stop {
            get {
                return ResourceManager.GetString("ToolTip_ToolBarRunStop_Stop", resourceCulture);
            }
        }

        internal static string Upload_Connect_CorruptProject1 {
            get {
                return ResourceManager.GetString("Upload_Connect_CorruptProject1", resourceCulture);
            }
        }

        internal static string Upload_Connect_CorruptProject2 {
            get {
                return ResourceManager.GetString("Upload_Connect_CorruptProject2", resourceCulture);
            }
        }

        internal static string Upload_Open_CorruptProject {
            get {
                return ResourceManager.GetString("Upload_Open_CorruptProject", resourceCulture);
            }
        }

        internal static string Zero {
            get {
                return ResourceManager.GetString("Zero", resourceCulture);
            }
        }
    }
}
