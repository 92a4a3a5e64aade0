/*
 * Holds one generated accessor class for strings looked up by key. Code outside this namespace
 * reaches it through NanoProject.Resources, and its internal members are visible only inside this
 * assembly.
 */
namespace NanoProject.Resources {
    /// <summary>
    /// The class is static-only in practice: every property goes through the shared ResourceManager
    /// below and passes the shared resourceCulture, so these two static fields are its only state.
    /// The GeneratedCode attribute marks it as output of the strongly typed resource builder. Edits
    /// made here are replaced when the class is regenerated. New strings are added as resource
    /// entries, and regeneration turns each one into a property of the same shape.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class DataItem_Resources {
        
        /// <summary>
        /// Cached manager, null until ResourceManager is first read. After that, every property
        /// shares this one instance and its per-culture cache of loaded resource sets, so repeated
        /// reads do not reload the resource data.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        /// Culture passed to every lookup. It starts as null, and GetString treats a null culture
        /// as the calling thread's CurrentUICulture, so by default each thread sees strings in its
        /// own UI language. Because the field is static, one assignment through Culture changes the
        /// language for all callers on all threads.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        /// <summary>
        /// Every member is static, so no instance is ever needed. The constructor only follows the
        /// generator's pattern, and the suppression attribute keeps code analysis from reporting it
        /// as uncalled private code.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal DataItem_Resources() {
        }
        
        /// <summary>
        /// Hidden from code-completion lists in editors that honour EditorBrowsable, but still
        /// callable. Code that needs a key built at runtime, rather than a fixed property, can call
        /// GetString on this manager directly.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            // The manager is created on first access rather than in a static constructor, so no
            // resource lookup setup happens until a string or the manager itself is actually
            // requested.
            get {
                // The check and the assignment are not locked, so two threads arriving together
                // may each build a manager. The later write wins, and both managers use the same
                // base name and assembly, so the strings returned are the same either way.
                if (object.ReferenceEquals(resourceMan, null)) {
                    // The base name must equal the manifest name of the embedded resources, which
                    // here is namespace plus class name. If the resources are renamed or moved to
                    // another namespace without changing this string, lookups throw
                    // MissingManifestResourceException instead of returning text. Satellite
                    // assemblies for other cultures are located relative to the assembly passed
                    // here.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("NanoProject.Resources.DataItem_Resources", typeof(DataItem_Resources).Assembly);
                    // Construction and publication are kept as separate steps. Once the field is
                    // set, later reads skip the branch and reuse this instance for the rest of the
                    // process.
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        /// Setting this before the first string is read makes every property resolve in that
        /// culture. Setting it back to null restores the per-thread CurrentUICulture behaviour.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                // Returns only what was last assigned. It does not report the culture actually
                // used, which is the thread's CurrentUICulture whenever this is null.
                return resourceCulture;
            }
            set {
                // There is no validation or locking. The new value applies to the next property
                // read, but strings already fetched and stored by callers keep the old language.
                // Example: a caller reads DIName_Flag, then assigns a new culture; its stored text
                // stays unchanged until it reads DIName_Flag again.
                resourceCulture = value;
            }
        }
        
        /// <summary>
        /// Each property below is a thin getter whose key string is spelled exactly like the
        /// property name. The compiler does not check that pairing, so a key typo still compiles
        /// and only shows up at runtime as null or as another entry's text. Declaration order has
        /// no effect on lookup.
        /// </summary>
        internal static string DataItem_KeyPadDown {
            get {
                // The lookup runs on every read and is never cached in this class. It follows the
                // manager's fallback chain: requested culture, then its parent cultures, then the
                // neutral resources in the main assembly. Example: with Culture set to fr-CA it
                // tries fr-CA, then fr, then the neutral table.
                return ResourceManager.GetString("DataItem_KeyPadDown", resourceCulture);
            }
        }
        
        internal static string DataItem_KeyPadLeft {
            get {
                // Left and Right are separate entries, so each language can word them
                // independently. Nothing in this class pairs them or keeps them consistent.
                return ResourceManager.GetString("DataItem_KeyPadLeft", resourceCulture);
            }
        }
        
        internal static string DataItem_KeyPadNumeric {
            get {
                // GetString throws InvalidOperationException if the entry under this key is not a
                // string resource. The entry must stay a plain string for this getter to work.
                return ResourceManager.GetString("DataItem_KeyPadNumeric", resourceCulture);
            }
        }
        
        internal static string DataItem_KeyPadOK {
            get {
                return ResourceManager.GetString("DataItem_KeyPadOK", resourceCulture);
            }
        }
        
        internal static string DataItem_KeyPadRight {
            get {
                return ResourceManager.GetString("DataItem_KeyPadRight", resourceCulture);
            }
        }
        
        internal static string DataItem_KeyPadUp {
            get {
                return ResourceManager.GetString("DataItem_KeyPadUp", resourceCulture);
            }
        }
        
        /// <summary>
        /// A null result means the neutral resources lack this key as well, because a missing
        /// culture-specific entry falls back rather than returning null. A neutral resource set
        /// that is absent altogether throws instead of returning null.
        /// </summary>
        internal static string DataItem_MessageInputReady {
            get {
                return ResourceManager.GetString("DataItem_MessageInputReady", resourceCulture);
            }
        }
        
        /// <summary>
        /// The DIName_ group starts here. Each key is passed through verbatim, including
        /// abbreviations and mixed case such as DOM, DOW and DOY, so any rename must change the
        /// property and its key string together.
        /// </summary>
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
        
        /// <summary>
        /// ConstantDate and the later CurrentDate share the Date, DOM, DOW and DOY suffixes with
        /// their Constant and Current siblings. They are still stored and translated as separate
        /// entries, so editing one never changes the other.
        /// </summary>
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
        
        /// <summary>
        /// The Current entries also have DIPrefix_ counterparts further down with the same
        /// suffixes. The name and prefix of one item are two independent entries, so a change to
        /// one text does not carry over to the other.
        /// </summary>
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
        
        /// <summary>
        /// The _Nano suffix is part of the key itself, and some DIName_ and DIPrefix_ entries exist
        /// only in a _Nano form. The timer entries also have _TnD forms. Choosing between variants
        /// is left to the caller; this class only returns the one requested.
        /// </summary>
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
        
        /// <summary>
        /// DIName_HSC begins a run of keys (Accum, Done, Enable, Enabled, Preset). Their DIPrefix_
        /// counterparts are spelled differently, for example HSCAccum here against
        /// DIPrefix_HSC_Accumulator. The two sets therefore cannot be paired by swapping the
        /// prefix, and there is no HSC_Enabled prefix at all.
        /// </summary>
        internal static string DIName_HSC {
            get {
                return ResourceManager.GetString("DIName_HSC", resourceCulture);
            }
        }
        
        internal static string DIName_HSCAccum {
            get {
                return ResourceManager.GetString("DIName_HSCAccum", resourceCulture);
            }
        }
        
        internal static string DIName_HSCDone {
            get {
                return ResourceManager.GetString("DIName_HSCDone", resourceCulture);
            }
        }
        
        internal static string DIName_HSCEnable {
            get {
                return ResourceManager.GetString("DIName_HSCEnable", resourceCulture);
            }
        }
        
        /// <summary>
        /// HSCEnabled and HSCEnable differ by one letter but are distinct entries. Mixing them up
        /// still compiles and silently returns the other text.
        /// </summary>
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
        
        /// <summary>
        /// Null is an ordinary key. This property returns the text stored under it, not a null
        /// reference, unless the entry is missing from every culture in the fallback chain.
        /// </summary>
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
        
        /// <summary>
        /// Register and RegisterBCD are separate entries, and the BCD text is not derived from the
        /// plain one. A culture that translates only one of them falls back to the neutral text for
        /// the other.
        /// </summary>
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
        
        /// <summary>
        /// Timer keys come in _Nano and _TnD pairs, but the pairing is incomplete. TimerEnable and
        /// TimerAccum exist only as _Nano, so code choosing a variant must handle those two
        /// separately.
        /// </summary>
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
        
        internal static string DIName_TimerAccum_Nano {
            get {
                return ResourceManager.GetString("DIName_TimerAccum_Nano", resourceCulture);
            }
        }
        
        /// <summary>
        /// TimerCounter has no variant suffix and has a matching DIPrefix_TimerCounter. Its other
        /// DIPrefix_ relatives use a TC_ stem instead: TC_Accumulator, TC_Done, TC_Enable and
        /// TC_Preset.
        /// </summary>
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
        
        internal static string DIName_TimerEnable_Nano {
            get {
                return ResourceManager.GetString("DIName_TimerEnable_Nano", resourceCulture);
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
        
        /// <summary>
        /// The DIPrefix_ group starts here. These entries are separate from the DIName_ texts for
        /// the same items, but both go through the same manager and culture, so switching Culture
        /// changes names and prefixes together on their next reads.
        /// </summary>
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
        
        internal static string DIPrefix_HSC_Accumulator {
            get {
                return ResourceManager.GetString("DIPrefix_HSC_Accumulator", resourceCulture);
            }
        }
        
        internal static string DIPrefix_HSC_Done {
            get {
                return ResourceManager.GetString("DIPrefix_HSC_Done", resourceCulture);
            }
        }
        
        internal static string DIPrefix_HSC_Enable {
            get {
                return ResourceManager.GetString("DIPrefix_HSC_Enable", resourceCulture);
            }
        }
        
        internal static string DIPrefix_HSC_Preset {
            get {
                return ResourceManager.GetString("DIPrefix_HSC_Preset", resourceCulture);
            }
        }
        
        internal static string DIPrefix_Input {
            get {
                return ResourceManager.GetString("DIPrefix_Input", resourceCulture);
            }
        }

        /// <summary>
        /// This key is plural, DIPrefix_Messages, while the matching name key is the singular
        /// DIName_Message. The spelling here must follow the entry, not the naming pattern of the
        /// other groups.
        /// </summary>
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
        
        /// <summary>
        /// Output_Flowpro is a sibling entry of DIPrefix_Output, not an override of it, and neither
        /// falls back to the other. The only other keys containing Flowpro are the SystemRegister_
        /// entries at the end.
        /// </summary>
        internal static string DIPrefix_Output_Flowpro {
            get {
                return ResourceManager.GetString("DIPrefix_Output_Flowpro", resourceCulture);
            }
        }
        
        internal static string DIPrefix_Register {
            get {
                return ResourceManager.GetString("DIPrefix_Register", resourceCulture);
            }
        }
        
        internal static string DIPrefix_TC_Accumulator {
            get {
                return ResourceManager.GetString("DIPrefix_TC_Accumulator", resourceCulture);
            }
        }
        
        internal static string DIPrefix_TC_Done {
            get {
                return ResourceManager.GetString("DIPrefix_TC_Done", resourceCulture);
            }
        }
        
        internal static string DIPrefix_TC_Enable {
            get {
                return ResourceManager.GetString("DIPrefix_TC_Enable", resourceCulture);
            }
        }
        
        internal static string DIPrefix_TC_Preset {
            get {
                return ResourceManager.GetString("DIPrefix_TC_Preset", resourceCulture);
            }
        }
        
        internal static string DIPrefix_TimerCounter {
            get {
                return ResourceManager.GetString("DIPrefix_TimerCounter", resourceCulture);
            }
        }
        
        /// <summary>
        /// The DISubTypeName_ keys start here. Deleted, None and Unconfigured are ordinary text
        /// entries like the rest. This class attaches no state or meaning to them and returns
        /// whatever text the resolved culture holds.
        /// </summary>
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
        
        /// <summary>
        /// HrsMinSec, MSec and Time are three separate sub-type entries. This class does no time
        /// formatting; it only returns the stored text for each.
        /// </summary>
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
        
        internal static string DISubTypeName_Unconfigured {
            get {
                return ResourceManager.GetString("DISubTypeName_Unconfigured", resourceCulture);
            }
        }
        
        /// <summary>
        /// The SystemFlag_Base_Sts_ keys run from 00 to 07, eight entries, each with a two-digit
        /// zero-padded suffix. There is no indexer, so code holding a number must either switch
        /// over these properties or build the key and call ResourceManager.GetString. Example: 3
        /// formatted with "00" gives SystemFlag_Base_Sts_03, while the unpadded
        /// SystemFlag_Base_Sts_3 matches no property here.
        /// </summary>
        internal static string SystemFlag_Base_Sts_00 {
            get {
                return ResourceManager.GetString("SystemFlag_Base_Sts_00", resourceCulture);
            }
        }
        
        internal static string SystemFlag_Base_Sts_01 {
            get {
                return ResourceManager.GetString("SystemFlag_Base_Sts_01", resourceCulture);
            }
        }
        
        internal static string SystemFlag_Base_Sts_02 {
            get {
                return ResourceManager.GetString("SystemFlag_Base_Sts_02", resourceCulture);
            }
        }
        
        internal static string SystemFlag_Base_Sts_03 {
            get {
                return ResourceManager.GetString("SystemFlag_Base_Sts_03", resourceCulture);
            }
        }
        
        internal static string SystemFlag_Base_Sts_04 {
            get {
                return ResourceManager.GetString("SystemFlag_Base_Sts_04", resourceCulture);
            }
        }
        
        internal static string SystemFlag_Base_Sts_05 {
            get {
                return ResourceManager.GetString("SystemFlag_Base_Sts_05", resourceCulture);
            }
        }
        
        internal static string SystemFlag_Base_Sts_06 {
            get {
                return ResourceManager.GetString("SystemFlag_Base_Sts_06", resourceCulture);
            }
        }
        
        /// <summary>
        /// The Base family stops at 07 in this class, while the Ethernet and GSM families below
        /// each run to 15. Code that walks these properties needs a separate bound for each family.
        /// Base also has only Sts entries and no Cmd entries.
        /// </summary>
        internal static string SystemFlag_Base_Sts_07 {
            get {
                return ResourceManager.GetString("SystemFlag_Base_Sts_07", resourceCulture);
            }
        }
        
        /// <summary>
        /// The Ethernet_Cmd keys run from 00 to 15, sixteen entries. Cmd and Sts keys share the
        /// same numbering but are independent entries, so one suffix returns two separate texts
        /// depending on which set is named.
        /// </summary>
        internal static string SystemFlag_Ethernet_Cmd_00 {
            get {
                return ResourceManager.GetString("SystemFlag_Ethernet_Cmd_00", resourceCulture);
            }
        }
        
        internal static string SystemFlag_Ethernet_Cmd_01 {
            get {
                return ResourceManager.GetString("SystemFlag_Ethernet_Cmd_01", resourceCulture);
            }
        }
        
        internal static string SystemFlag_Ethernet_Cmd_02 {
            get {
                return ResourceManager.GetString("SystemFlag_Ethernet_Cmd_02", resourceCulture);
            }
        }
        
        internal static string SystemFlag_Ethernet_Cmd_03 {
            get {
                return ResourceManager.GetString("SystemFlag_Ethernet_Cmd_03", resourceCulture);
            }
        }
        
        internal static string SystemFlag_Ethernet_Cmd_04 {
            get {
                return ResourceManager.GetString("SystemFlag_Ethernet_Cmd_04", resourceCulture);
            }
        }
        
        internal static string SystemFlag_Ethernet_Cmd_05 {
            get {
                return ResourceManager.GetString("SystemFlag_Ethernet_Cmd_05", resourceCulture);
            }
        }
        
        internal static string SystemFlag_Ethernet_Cmd_06 {
            get {
                return ResourceManager.GetString("SystemFlag_Ethernet_Cmd_06", resourceCulture);
            }
        }
        
        internal static string SystemFlag_Ethernet_Cmd_07 {
            get {
                return ResourceManager.GetString("SystemFlag_Ethernet_Cmd_07", resourceCulture);
            }
        }
        
        internal static string SystemFlag_Ethernet_Cmd_08 {
            get {
                return ResourceManager.GetString("SystemFlag_Ethernet_Cmd_08", resourceCulture);
            }
        }
        
        internal static string SystemFlag_Ethernet_Cmd_09 {
            get {
                return ResourceManager.GetString("SystemFlag_Ethernet_Cmd_09", resourceCulture);
            }
        }
        
        /// <summary>
        /// Two-digit suffixes continue past 09 without padding. With the "00" format, 9 becomes 09
        /// and 12 stays 12, so one formatting rule covers both halves of the 00 to 15 range.
        /// </summary>
        internal static string SystemFlag_Ethernet_Cmd_10 {
            get {
                return ResourceManager.GetString("SystemFlag_Ethernet_Cmd_10", resourceCulture);
            }
        }
        
        internal static string SystemFlag_Ethernet_Cmd_11 {
            get {
                return ResourceManager.GetString("SystemFlag_Ethernet_Cmd_11", resourceCulture);
            }
        }
        
        internal static string SystemFlag_Ethernet_Cmd_12 {
            get {
                return ResourceManager.GetString("SystemFlag_Ethernet_Cmd_12", resourceCulture);
            }
        }
        
        internal static string SystemFlag_Ethernet_Cmd_13 {
            get {
                return ResourceManager.GetString("SystemFlag_Ethernet_Cmd_13", resourceCulture);
            }
        }
        
        internal static string SystemFlag_Ethernet_Cmd_14 {
            get {
                return ResourceManager.GetString("SystemFlag_Ethernet_Cmd_14", resourceCulture);
            }
        }
        
        internal static string SystemFlag_Ethernet_Cmd_15 {
            get {
                return ResourceManager.GetString("SystemFlag_Ethernet_Cmd_15", resourceCulture);
            }
        }
        
        /// <summary>
        /// The Sts set starts again at 00 rather than continuing from the Cmd set's 15. The Cmd or
        /// Sts part of the key, not the number, separates command entries from status entries.
        /// </summary>
        internal static string SystemFlag_Ethernet_Sts_00 {
            get {
                return ResourceManager.GetString("SystemFlag_Ethernet_Sts_00", resourceCulture);
            }
        }
        
        internal static string SystemFlag_Ethernet_Sts_01 {
            get {
                return ResourceManager.GetString("SystemFlag_Ethernet_Sts_01", resourceCulture);
            }
        }
        
        internal static string SystemFlag_Ethernet_Sts_02 {
            get {
                return ResourceManager.GetString("SystemFlag_Ethernet_Sts_02", resourceCulture);
            }
        }
        
        internal static string SystemFlag_Ethernet_Sts_03 {
            get {
                return ResourceManager.GetString("SystemFlag_Ethernet_Sts_03", resourceCulture);
            }
        }
        
        internal static string SystemFlag_Ethernet_Sts_04 {
            get {
                return ResourceManager.GetString("SystemFlag_Ethernet_Sts_04", resourceCulture);
            }
        }
        
        internal static string SystemFlag_Ethernet_Sts_05 {
            get {
                return ResourceManager.GetString("SystemFlag_Ethernet_Sts_05", resourceCulture);
            }
        }
        
        internal static string SystemFlag_Ethernet_Sts_06 {
            get {
                return ResourceManager.GetString("SystemFlag_Ethernet_Sts_06", resourceCulture);
            }
        }
        
        internal static string SystemFlag_Ethernet_Sts_07 {
            get {
                return ResourceManager.GetString("SystemFlag_Ethernet_Sts_07", resourceCulture);
            }
        }
        
        internal static string SystemFlag_Ethernet_Sts_08 {
            get {
                return ResourceManager.GetString("SystemFlag_Ethernet_Sts_08", resourceCulture);
            }
        }
        
        internal static string SystemFlag_Ethernet_Sts_09 {
            get {
                return ResourceManager.GetString("SystemFlag_Ethernet_Sts_09", resourceCulture);
            }
        }
        
        internal static string SystemFlag_Ethernet_Sts_10 {
            get {
                return ResourceManager.GetString("SystemFlag_Ethernet_Sts_10", resourceCulture);
            }
        }
        
        internal static string SystemFlag_Ethernet_Sts_11 {
            get {
                return ResourceManager.GetString("SystemFlag_Ethernet_Sts_11", resourceCulture);
            }
        }
        
        internal static string SystemFlag_Ethernet_Sts_12 {
            get {
                return ResourceManager.GetString("SystemFlag_Ethernet_Sts_12", resourceCulture);
            }
        }
        
        internal static string SystemFlag_Ethernet_Sts_13 {
            get {
                return ResourceManager.GetString("SystemFlag_Ethernet_Sts_13", resourceCulture);
            }
        }
        
        internal static string SystemFlag_Ethernet_Sts_14 {
            get {
                return ResourceManager.GetString("SystemFlag_Ethernet_Sts_14", resourceCulture);
            }
        }
        
        internal static string SystemFlag_Ethernet_Sts_15 {
            get {
                return ResourceManager.GetString("SystemFlag_Ethernet_Sts_15", resourceCulture);
            }
        }
        
        /// <summary>
        /// The GSM keys repeat the Ethernet layout exactly: Cmd 00 to 15, then Sts 00 to 15. A key
        /// built as SystemFlag_ plus family plus _Cmd_ or _Sts_ plus two digits therefore matches a
        /// property for both families. Example: family GSM, Sts, 5 gives SystemFlag_GSM_Sts_05.
        /// </summary>
        internal static string SystemFlag_GSM_Cmd_00 {
            get {
                return ResourceManager.GetString("SystemFlag_GSM_Cmd_00", resourceCulture);
            }
        }
        
        internal static string SystemFlag_GSM_Cmd_01 {
            get {
                return ResourceManager.GetString("SystemFlag_GSM_Cmd_01", resourceCulture);
            }
        }
        
        internal static string SystemFlag_GSM_Cmd_02 {
            get {
                return ResourceManager.GetString("SystemFlag_GSM_Cmd_02", resourceCulture);
            }
        }
        
        internal static string SystemFlag_GSM_Cmd_03 {
            get {
                return ResourceManager.GetString("SystemFlag_GSM_Cmd_03", resourceCulture);
            }
        }
        
        internal static string SystemFlag_GSM_Cmd_04 {
            get {
                return ResourceManager.GetString("SystemFlag_GSM_Cmd_04", resourceCulture);
            }
        }
        
        internal static string SystemFlag_GSM_Cmd_05 {
            get {
                return ResourceManager.GetString("SystemFlag_GSM_Cmd_05", resourceCulture);
            }
        }
        
        internal static string SystemFlag_GSM_Cmd_06 {
            get {
                return ResourceManager.GetString("SystemFlag_GSM_Cmd_06", resourceCulture);
            }
        }
        
        internal static string SystemFlag_GSM_Cmd_07 {
            get {
                return ResourceManager.GetString("SystemFlag_GSM_Cmd_07", resourceCulture);
            }
        }
        
        internal static string SystemFlag_GSM_Cmd_08 {
            get {
                return ResourceManager.GetString("SystemFlag_GSM_Cmd_08", resourceCulture);
            }
        }
        
        internal static string SystemFlag_GSM_Cmd_09 {
            get {
                return ResourceManager.GetString("SystemFlag_GSM_Cmd_09", resourceCulture);
            }
        }
        
        internal static string SystemFlag_GSM_Cmd_10 {
            get {
                return ResourceManager.GetString("SystemFlag_GSM_Cmd_10", resourceCulture);
            }
        }
        
        internal static string SystemFlag_GSM_Cmd_11 {
            get {
                return ResourceManager.GetString("SystemFlag_GSM_Cmd_11", resourceCulture);
            }
        }
        
        internal static string SystemFlag_GSM_Cmd_12 {
            get {
                return ResourceManager.GetString("SystemFlag_GSM_Cmd_12", resourceCulture);
            }
        }
        
        internal static string SystemFlag_GSM_Cmd_13 {
            get {
                return ResourceManager.GetString("SystemFlag_GSM_Cmd_13", resourceCulture);
            }
        }
        
        internal static string SystemFlag_GSM_Cmd_14 {
            get {
                return ResourceManager.GetString("SystemFlag_GSM_Cmd_14", resourceCulture);
            }
        }
        
        internal static string SystemFlag_GSM_Cmd_15 {
            get {
                return ResourceManager.GetString("SystemFlag_GSM_Cmd_15", resourceCulture);
            }
        }
        
        /// <summary>
        /// The GSM status entries mirror Ethernet_Sts one for one. Each is still translated on its
        /// own, so an entry missing in one family's culture falls back without affecting the other
        /// family.
        /// </summary>
        internal static string SystemFlag_GSM_Sts_00 {
            get {
                return ResourceManager.GetString("SystemFlag_GSM_Sts_00", resourceCulture);
            }
        }
        
        internal static string SystemFlag_GSM_Sts_01 {
            get {
                return ResourceManager.GetString("SystemFlag_GSM_Sts_01", resourceCulture);
            }
        }
        
        internal static string SystemFlag_GSM_Sts_02 {
            get {
                return ResourceManager.GetString("SystemFlag_GSM_Sts_02", resourceCulture);
            }
        }
        
        internal static string SystemFlag_GSM_Sts_03 {
            get {
                return ResourceManager.GetString("SystemFlag_GSM_Sts_03", resourceCulture);
            }
        }
        
        internal static string SystemFlag_GSM_Sts_04 {
            get {
                return ResourceManager.GetString("SystemFlag_GSM_Sts_04", resourceCulture);
            }
        }
        
        internal static string SystemFlag_GSM_Sts_05 {
            get {
                return ResourceManager.GetString("SystemFlag_GSM_Sts_05", resourceCulture);
            }
        }
        
        internal static string SystemFlag_GSM_Sts_06 {
            get {
                return ResourceManager.GetString("SystemFlag_GSM_Sts_06", resourceCulture);
            }
        }
        
        internal static string SystemFlag_GSM_Sts_07 {
            get {
                return ResourceManager.GetString("SystemFlag_GSM_Sts_07", resourceCulture);
            }
        }
        
        internal static string SystemFlag_GSM_Sts_08 {
            get {
                return ResourceManager.GetString("SystemFlag_GSM_Sts_08", resourceCulture);
            }
        }
        
        internal static string SystemFlag_GSM_Sts_09 {
            get {
                return ResourceManager.GetString("SystemFlag_GSM_Sts_09", resourceCulture);
            }
        }
        
        internal static string SystemFlag_GSM_Sts_10 {
            get {
                return ResourceManager.GetString("SystemFlag_GSM_Sts_10", resourceCulture);
            }
        }
        
        internal static string SystemFlag_GSM_Sts_11 {
            get {
                return ResourceManager.GetString("SystemFlag_GSM_Sts_11", resourceCulture);
            }
        }
        
        internal static string SystemFlag_GSM_Sts_12 {
            get {
                return ResourceManager.GetString("SystemFlag_GSM_Sts_12", resourceCulture);
            }
        }
        
        internal static string SystemFlag_GSM_Sts_13 {
            get {
                return ResourceManager.GetString("SystemFlag_GSM_Sts_13", resourceCulture);
            }
        }
        
        internal static string SystemFlag_GSM_Sts_14 {
            get {
                return ResourceManager.GetString("SystemFlag_GSM_Sts_14", resourceCulture);
            }
        }
        
        internal static string SystemFlag_GSM_Sts_15 {
            get {
                return ResourceManager.GetString("SystemFlag_GSM_Sts_15", resourceCulture);
            }
        }
        
        /// <summary>
        /// The SystemRegister_Flowpro_ keys run from 00 to 09, ten entries. They use the
        /// SystemRegister_ prefix instead of SystemFlag_, so code that builds SystemFlag_ keys
        /// never reaches them.
        /// </summary>
        internal static string SystemRegister_Flowpro_00 {
            get {
                return ResourceManager.GetString("SystemRegister_Flowpro_00", resourceCulture);
            }
        }
        
        internal static string SystemRegister_Flowpro_01 {
            get {
                return ResourceManager.GetString("SystemRegister_Flowpro_01", resourceCulture);
            }
        }
        
        internal static string SystemRegister_Flowpro_02 {
            get {
                return ResourceManager.GetString("SystemRegister_Flowpro_02", resourceCulture);
            }
        }
        
        internal static string SystemRegister_Flowpro_03 {
            get {
                return ResourceManager.GetString("SystemRegister_Flowpro_03", resourceCulture);
            }
        }
        
        internal static string SystemRegister_Flowpro_04 {
            get {
                return ResourceManager.GetString("SystemRegister_Flowpro_04", resourceCulture);
            }
        }
        
        internal static string SystemRegister_Flowpro_05 {
            get {
                return ResourceManager.GetString("SystemRegister_Flowpro_05", resourceCulture);
            }
        }
        
        internal static string SystemRegister_Flowpro_06 {
            get {
                return ResourceManager.GetString("SystemRegister_Flowpro_06", resourceCulture);
            }
        }
        
        internal static string SystemRegister_Flowpro_07 {
            get {
                return ResourceManager.GetString("SystemRegister_Flowpro_07", resourceCulture);
            }
        }
        
        internal static string SystemRegister_Flowpro_08 {
            get {
                return ResourceManager.GetString("SystemRegister_Flowpro_08", resourceCulture);
            }
        }
        
        /// <summary>
        /// This is the last accessor in the class, and like every other getter it adds nothing to
        /// the lookup. A string added to the resource entries is reachable at once through
        /// ResourceManager.GetString with its key. It appears here as a property only after the
        /// class is regenerated.
        /// </summary>
        internal static string SystemRegister_Flowpro_09 {
            get {
                return ResourceManager.GetString("SystemRegister_Flowpro_09", resourceCulture);
            }
        }
    }
}
