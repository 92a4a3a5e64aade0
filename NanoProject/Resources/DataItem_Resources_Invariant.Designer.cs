namespace NanoProject.Resources {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class DataItem_Resources_Invariant {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal DataItem_Resources_Invariant() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("NanoProject.Resources.DataItem_Resources_Invariant", typeof(DataItem_Resources_Invariant).Assembly);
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
        internal static string DIName_AnalogInput {
            get {
                return ResourceManager.GetString("DIName_AnalogInput", resourceCulture);
            }
        }
        internal static string DIName_AnalogOutput {
            get {
                return ResourceManager.GetString("DIName_AnalogOutput", resourceCulture);
            }
        }
        internal static string DIName_Array {
            get {
                return ResourceManager.GetString("DIName_Array", resourceCulture);
            }
        }
        internal static string DIName_Axis {
            get {
                return ResourceManager.GetString("DIName_Axis", resourceCulture);
            }
        }
        internal static string DIName_Byte {
            get {
                return ResourceManager.GetString("DIName_Byte", resourceCulture);
            }
        }
        internal static string DIName_ComPort {
            get {
                return ResourceManager.GetString("DIName_ComPort", resourceCulture);
            }
        }
        internal static string DIName_Constant {
            get {
                return ResourceManager.GetString("DIName_Constant", resourceCulture);
            }
        }
        internal static string DIName_ConstantDate {
            get {
                return ResourceManager.GetString("DIName_ConstantDate", resourceCulture);
            }
        }
        internal static string DIName_ConstantDOM {
            get {
                return ResourceManager.GetString("DIName_ConstantDOM", resourceCulture);
            }
        }
        internal static string DIName_ConstantDOW {
            get {
                return ResourceManager.GetString("DIName_ConstantDOW", resourceCulture);
            }
        }
        internal static string DIName_ConstantDOY {
            get {
                return ResourceManager.GetString("DIName_ConstantDOY", resourceCulture);
            }
        }
        internal static string DIName_ConstantFloat {
            get {
                return ResourceManager.GetString("DIName_ConstantFloat", resourceCulture);
            }
        }
        internal static string DIName_ConstantInteger {
            get {
                return ResourceManager.GetString("DIName_ConstantInteger", resourceCulture);
            }
        }
        internal static string DIName_Counter {
            get {
                return ResourceManager.GetString("DIName_Counter", resourceCulture);
            }
        }
        internal static string DIName_CurrentDate {
            get {
                return ResourceManager.GetString("DIName_CurrentDate", resourceCulture);
            }
        }
        internal static string DIName_CurrentDOM {
            get {
                return ResourceManager.GetString("DIName_CurrentDOM", resourceCulture);
            }
        }
        internal static string DIName_CurrentDOW {
            get {
                return ResourceManager.GetString("DIName_CurrentDOW", resourceCulture);
            }
        }
        internal static string DIName_CurrentDOY {
            get {
                return ResourceManager.GetString("DIName_CurrentDOY", resourceCulture);
            }
        }
        internal static string DIName_CurrentTime {
            get {
                return ResourceManager.GetString("DIName_CurrentTime", resourceCulture);
            }
        }
        internal static string DIName_FKEY_Nano {
            get {
                return ResourceManager.GetString("DIName_FKEY_Nano", resourceCulture);
            }
        }
        internal static string DIName_Flag {
            get {
                return ResourceManager.GetString("DIName_Flag", resourceCulture);
            }
        }
        internal static string DIName_Float {
            get {
                return ResourceManager.GetString("DIName_Float", resourceCulture);
            }
        }
        internal static string DIName_HSC {
            get {
                return ResourceManager.GetString("DIName_HSC", resourceCulture);
            }
        }
        internal static string DIName_HSCDone {
            get {
                return ResourceManager.GetString("DIName_HSCDone", resourceCulture);
            }
        }
        internal static string DIName_HSCEnabled {
            get {
                return ResourceManager.GetString("DIName_HSCEnabled", resourceCulture);
            }
        }
        internal static string DIName_HSCPreset {
            get {
                return ResourceManager.GetString("DIName_HSCPreset", resourceCulture);
            }
        }
        internal static string DIName_Input {
            get {
                return ResourceManager.GetString("DIName_Input", resourceCulture);
            }
        }
        internal static string DIName_KeyboardBuffer_Nano {
            get {
                return ResourceManager.GetString("DIName_KeyboardBuffer_Nano", resourceCulture);
            }
        }
        internal static string DIName_Message {
            get {
                return ResourceManager.GetString("DIName_Message", resourceCulture);
            }
        }
        internal static string DIName_MessageInput {
            get {
                return ResourceManager.GetString("DIName_MessageInput", resourceCulture);
            }
        }
        internal static string DIName_Null {
            get {
                return ResourceManager.GetString("DIName_Null", resourceCulture);
            }
        }
        internal static string DIName_Number {
            get {
                return ResourceManager.GetString("DIName_Number", resourceCulture);
            }
        }
        internal static string DIName_Output {
            get {
                return ResourceManager.GetString("DIName_Output", resourceCulture);
            }
        }
        internal static string DIName_Register {
            get {
                return ResourceManager.GetString("DIName_Register", resourceCulture);
            }
        }
        internal static string DIName_RegisterBCD {
            get {
                return ResourceManager.GetString("DIName_RegisterBCD", resourceCulture);
            }
        }
        internal static string DIName_String {
            get {
                return ResourceManager.GetString("DIName_String", resourceCulture);
            }
        }
        internal static string DIName_StringConstant {
            get {
                return ResourceManager.GetString("DIName_StringConstant", resourceCulture);
            }
        }
        internal static string DIName_System {
            get {
                return ResourceManager.GetString("DIName_System", resourceCulture);
            }
        }
        internal static string DIName_TimeConstant {
            get {
                return ResourceManager.GetString("DIName_TimeConstant", resourceCulture);
            }
        }
        internal static string DIName_Timer_Nano {
            get {
                return ResourceManager.GetString("DIName_Timer_Nano", resourceCulture);
            }
        }
        internal static string DIName_Timer_TnD {
            get {
                return ResourceManager.GetString("DIName_Timer_TnD", resourceCulture);
            }
        }
        internal static string DIName_TimerCounter {
            get {
                return ResourceManager.GetString("DIName_TimerCounter", resourceCulture);
            }
        }
        internal static string DIName_TimerDone_Nano {
            get {
                return ResourceManager.GetString("DIName_TimerDone_Nano", resourceCulture);
            }
        }
        internal static string DIName_TimerDone_TnD {
            get {
                return ResourceManager.GetString("DIName_TimerDone_TnD", resourceCulture);
            }
        }
        internal static string DIName_TimerEnabled_Nano {
            get {
                return ResourceManager.GetString("DIName_TimerEnabled_Nano", resourceCulture);
            }
        }
        internal static string DIName_TimerEnabled_TnD {
            get {
                return ResourceManager.GetString("DIName_TimerEnabled_TnD", resourceCulture);
            }
        }
        internal static string DIName_TimerPreset_Nano {
            get {
                return ResourceManager.GetString("DIName_TimerPreset_Nano", resourceCulture);
            }
        }
        internal static string DIName_TimerPreset_TnD {
            get {
                return ResourceManager.GetString("DIName_TimerPreset_TnD", resourceCulture);
            }
        }
        internal static string DIPrefix_AnalogInput {
            get {
                return ResourceManager.GetString("DIPrefix_AnalogInput", resourceCulture);
            }
        }
        internal static string DIPrefix_AnalogOutput {
            get {
                return ResourceManager.GetString("DIPrefix_AnalogOutput", resourceCulture);
            }
        }
        internal static string DIPrefix_CurrentDate {
            get {
                return ResourceManager.GetString("DIPrefix_CurrentDate", resourceCulture);
            }
        }
        internal static string DIPrefix_CurrentDOM {
            get {
                return ResourceManager.GetString("DIPrefix_CurrentDOM", resourceCulture);
            }
        }
        internal static string DIPrefix_CurrentDOW {
            get {
                return ResourceManager.GetString("DIPrefix_CurrentDOW", resourceCulture);
            }
        }
        internal static string DIPrefix_CurrentDOY {
            get {
                return ResourceManager.GetString("DIPrefix_CurrentDOY", resourceCulture);
            }
        }
        internal static string DIPrefix_CurrentTime {
            get {
                return ResourceManager.GetString("DIPrefix_CurrentTime", resourceCulture);
            }
        }
        internal static string DIPrefix_FKEY_Nano {
            get {
                return ResourceManager.GetString("DIPrefix_FKEY_Nano", resourceCulture);
            }
        }
        internal static string DIPrefix_Flag {
            get {
                return ResourceManager.GetString("DIPrefix_Flag", resourceCulture);
            }
        }
        internal static string DIPrefix_HSC {
            get {
                return ResourceManager.GetString("DIPrefix_HSC", resourceCulture);
            }
        }
        internal static string DIPrefix_Input {
            get {
                return ResourceManager.GetString("DIPrefix_Input", resourceCulture);
            }
        }
        internal static string DIPrefix_Messages {
            get {
                return ResourceManager.GetString("DIPrefix_Messages", resourceCulture);
            }
        }
        internal static string DIPrefix_Output {
            get {
                return ResourceManager.GetString("DIPrefix_Output", resourceCulture);
            }
        }
        internal static string DIPrefix_Register {
            get {
                return ResourceManager.GetString("DIPrefix_Register", resourceCulture);
            }
        }
        internal static string DIPrefix_TimerCounter {
            get {
                return ResourceManager.GetString("DIPrefix_TimerCounter", resourceCulture);
            }
        }
        internal static string DISubType_Unconfigured {
            get {
                return ResourceManager.GetString("DISubType_Unconfigured", resourceCulture);
            }
        }
        internal static string DISubTypeName_Counter {
            get {
                return ResourceManager.GetString("DISubTypeName_Counter", resourceCulture);
            }
        }
        internal static string DISubTypeName_Date {
            get {
                return ResourceManager.GetString("DISubTypeName_Date", resourceCulture);
            }
        }
        internal static string DISubTypeName_DayOfWeek {
            get {
                return ResourceManager.GetString("DISubTypeName_DayOfWeek", resourceCulture);
            }
        }
        internal static string DISubTypeName_Deleted {
            get {
                return ResourceManager.GetString("DISubTypeName_Deleted", resourceCulture);
            }
        }
        internal static string DISubTypeName_HrsMinSec {
            get {
                return ResourceManager.GetString("DISubTypeName_HrsMinSec", resourceCulture);
            }
        }
        internal static string DISubTypeName_Integer {
            get {
                return ResourceManager.GetString("DISubTypeName_Integer", resourceCulture);
            }
        }
        internal static string DISubTypeName_MSec {
            get {
                return ResourceManager.GetString("DISubTypeName_MSec", resourceCulture);
            }
        }
        internal static string DISubTypeName_None {
            get {
                return ResourceManager.GetString("DISubTypeName_None", resourceCulture);
            }
        }
        internal static string DISubTypeName_Time {
            get {
                return ResourceManager.GetString("DISubTypeName_Time", resourceCulture);
            }
        }
    }
}
