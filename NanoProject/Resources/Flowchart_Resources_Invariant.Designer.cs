namespace NanoProject.Resources {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Flowchart_Resources_Invariant {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Flowchart_Resources_Invariant() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("NanoProject.Resources.Flowchart_Resources_Invariant", typeof(Flowchart_Resources_Invariant).Assembly);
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

        internal static string BlockDisplay_CompareEqual {
            get {
                return ResourceManager.GetString("BlockDisplay_CompareEqual", resourceCulture);
            }
        }

        internal static string BlockDisplay_CompareGreater {
            get {
                return ResourceManager.GetString("BlockDisplay_CompareGreater", resourceCulture);
            }
        }

        internal static string BlockDisplay_CompareGreaterOrEqual {
            get {
                return ResourceManager.GetString("BlockDisplay_CompareGreaterOrEqual", resourceCulture);
            }
        }

        internal static string BlockDisplay_CompareLess {
            get {
                return ResourceManager.GetString("BlockDisplay_CompareLess", resourceCulture);
            }
        }

        internal static string BlockDisplay_CompareLessOrEqual {
            get {
                return ResourceManager.GetString("BlockDisplay_CompareLessOrEqual", resourceCulture);
            }
        }

        internal static string BlockDisplay_CompareNotEqual {
            get {
                return ResourceManager.GetString("BlockDisplay_CompareNotEqual", resourceCulture);
            }
        }

        internal static string Col00_Head {
            get {
                return ResourceManager.GetString("Col00_Head", resourceCulture);
            }
        }

        internal static string Col01_Head {
            get {
                return ResourceManager.GetString("Col01_Head", resourceCulture);
            }
        }

        internal static string Col02_Head {
            get {
                return ResourceManager.GetString("Col02_Head", resourceCulture);
            }
        }

        internal static string Col03_Head {
            get {
                return ResourceManager.GetString("Col03_Head", resourceCulture);
            }
        }

        internal static string Col04_Head {
            get {
                return ResourceManager.GetString("Col04_Head", resourceCulture);
            }
        }

        internal static string DebugColIDs {
            get {
                return ResourceManager.GetString("DebugColIDs", resourceCulture);
            }
        }

        internal static string FlowChart_DefaultZoom {
            get {
                return ResourceManager.GetString("FlowChart_DefaultZoom", resourceCulture);
            }
        }

        internal static string NanoBlockNumberFormat_FloProStyle {
            get {
                return ResourceManager.GetString("NanoBlockNumberFormat_FloProStyle", resourceCulture);
            }
        }

        internal static string XRef_ControlAction {
            get {
                return ResourceManager.GetString("XRef_ControlAction", resourceCulture);
            }
        }
    }
}
