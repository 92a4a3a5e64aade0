namespace NanoBaseComm.Resources {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Resources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("NanoBaseComm.Resources.Resources", typeof(Resources).Assembly);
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
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The controller's firmware does not support this project format..
        /// </summary>
        public static string nanoLC_CommError_BadSchema {
            get {
                return ResourceManager.GetString("nanoLC_CommError_BadSchema", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The controller ignored the request in its current mode..
        /// </summary>
        public static string nanoLC_CommError_CmdIgnored {
            get {
                return ResourceManager.GetString("nanoLC_CommError_CmdIgnored", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The controller replied to a different command..
        /// </summary>
        public static string nanoLC_CommError_CmdMismatch {
            get {
                return ResourceManager.GetString("nanoLC_CommError_CmdMismatch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Access to the communication port was denied. It may be in use by another program..
        /// </summary>
        public static string nanoLC_CommError_ComPortAccessError {
            get {
                return ResourceManager.GetString("nanoLC_CommError_ComPortAccessError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The communication port reported an error..
        /// </summary>
        public static string nanoLC_CommError_ComPortError {
            get {
                return ResourceManager.GetString("nanoLC_CommError_ComPortError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A reply from the controller failed its CRC check..
        /// </summary>
        public static string nanoLC_CommError_CRCError {
            get {
                return ResourceManager.GetString("nanoLC_CommError_CRCError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The controller refused the request..
        /// </summary>
        public static string nanoLC_CommError_NAK {
            get {
                return ResourceManager.GetString("nanoLC_CommError_NAK", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The communication port could not be opened..
        /// </summary>
        public static string nanoLC_CommError_OpenError {
            get {
                return ResourceManager.GetString("nanoLC_CommError_OpenError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A parity error occurred on the communication port..
        /// </summary>
        public static string nanoLC_CommError_ParityError {
            get {
                return ResourceManager.GetString("nanoLC_CommError_ParityError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The controller received a request with a bad CRC..
        /// </summary>
        public static string nanoLC_CommError_RemoteCRCError {
            get {
                return ResourceManager.GetString("nanoLC_CommError_RemoteCRCError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The controller received a record out of sequence..
        /// </summary>
        public static string nanoLC_CommError_RemoteSeqError {
            get {
                return ResourceManager.GetString("nanoLC_CommError_RemoteSeqError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A reply from the controller was out of sequence..
        /// </summary>
        public static string nanoLC_CommError_SequenceError {
            get {
                return ResourceManager.GetString("nanoLC_CommError_SequenceError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A reply from the controller had the wrong length..
        /// </summary>
        public static string nanoLC_CommError_SizeMismatch {
            get {
                return ResourceManager.GetString("nanoLC_CommError_SizeMismatch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The controller did not reply in time..
        /// </summary>
        public static string nanoLC_CommError_TimeoutError {
            get {
                return ResourceManager.GetString("nanoLC_CommError_TimeoutError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The request could not be sent to the controller..
        /// </summary>
        public static string nanoLC_CommError_TransmitError {
            get {
                return ResourceManager.GetString("nanoLC_CommError_TransmitError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to An unknown communication error occurred..
        /// </summary>
        public static string nanoLC_CommError_UnknownError {
            get {
                return ResourceManager.GetString("nanoLC_CommError_UnknownError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Active.
        /// </summary>
        public static string NanoStatus_LocalEditActive {
            get {
                return ResourceManager.GetString("NanoStatus_LocalEditActive", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Inactive.
        /// </summary>
        public static string NanoStatus_LocalEditInactive {
            get {
                return ResourceManager.GetString("NanoStatus_LocalEditInactive", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Locked.
        /// </summary>
        public static string NanoStatus_Locked {
            get {
                return ResourceManager.GetString("NanoStatus_Locked", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Running.
        /// </summary>
        public static string NanoStatus_Running {
            get {
                return ResourceManager.GetString("NanoStatus_Running", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Stopped.
        /// </summary>
        public static string NanoStatus_Stopped {
            get {
                return ResourceManager.GetString("NanoStatus_Stopped", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unlocked.
        /// </summary>
        public static string NanoStatus_UnLocked {
            get {
                return ResourceManager.GetString("NanoStatus_UnLocked", resourceCulture);
            }
        }
    }
}
