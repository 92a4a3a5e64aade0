namespace NanoProject.DAL {
    
    
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    [global::System.Serializable()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.ComponentModel.ToolboxItem(true)]
    [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedDataSetSchema")]
    [global::System.Xml.Serialization.XmlRootAttribute("ProjectDataSet")]
    [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.DataSet")]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
    public partial class ProjectDataSet : global::System.Data.DataSet {
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class ProjectRow : global::System.Data.DataRow {
            
            private ProjectDataSet.ProjectDataTable tableProject;
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            internal ProjectRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableProject = ((ProjectDataSet.ProjectDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public long ID {
                get {
                    return ((long)(this[this.tableProject.IDColumn]));
                }
                set {
                    this[this.tableProject.IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public ushort Schema {
                get {
                    return ((ushort)(this[this.tableProject.SchemaColumn]));
                }
                set {
                    this[this.tableProject.SchemaColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public string Name {
                get {
                    try {
                        return ((string)(this[this.tableProject.NameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Name\' in table \'Project\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableProject.NameColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public string Description {
                get {
                    try {
                        return ((string)(this[this.tableProject.DescriptionColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Description\' in table \'Project\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableProject.DescriptionColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public string GUID {
                get {
                    try {
                        return ((string)(this[this.tableProject.GUIDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'GUID\' in table \'Project\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableProject.GUIDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public string ConfigurationXML {
                get {
                    try {
                        return ((string)(this[this.tableProject.ConfigurationXMLColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ConfigurationXML\' in table \'Project\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableProject.ConfigurationXMLColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public System.DateTime Create_Date {
                get {
                    try {
                        return ((global::System.DateTime)(this[this.tableProject.Create_DateColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Create_Date\' in table \'Project\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableProject.Create_DateColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public string Create_User {
                get {
                    try {
                        return ((string)(this[this.tableProject.Create_UserColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Create_User\' in table \'Project\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableProject.Create_UserColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public System.DateTime Last_Edit_Date {
                get {
                    try {
                        return ((global::System.DateTime)(this[this.tableProject.Last_Edit_DateColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Last_Edit_Date\' in table \'Project\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableProject.Last_Edit_DateColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public System.DateTime Last_Compile_Date {
                get {
                    try {
                        return ((global::System.DateTime)(this[this.tableProject.Last_Compile_DateColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Last_Compile_Date\' in table \'Project\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableProject.Last_Compile_DateColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public string Last_Edit_User {
                get {
                    try {
                        return ((string)(this[this.tableProject.Last_Edit_UserColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Last_Edit_User\' in table \'Project\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableProject.Last_Edit_UserColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public string Version {
                get {
                    try {
                        return ((string)(this[this.tableProject.VersionColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Version\' in table \'Project\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableProject.VersionColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public ushort BinarySchema {
                get {
                    return ((ushort)(this[this.tableProject.BinarySchemaColumn]));
                }
                set {
                    this[this.tableProject.BinarySchemaColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public string Preferences {
                get {
                    try {
                        return ((string)(this[this.tableProject.PreferencesColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Preferences\' in table \'Project\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableProject.PreferencesColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public bool IsNameNull() {
                return this.IsNull(this.tableProject.NameColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public void SetNameNull() {
                this[this.tableProject.NameColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public bool IsDescriptionNull() {
                return this.IsNull(this.tableProject.DescriptionColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public void SetDescriptionNull() {
                this[this.tableProject.DescriptionColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public bool IsGUIDNull() {
                return this.IsNull(this.tableProject.GUIDColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public void SetGUIDNull() {
                this[this.tableProject.GUIDColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public bool IsConfigurationXMLNull() {
                return this.IsNull(this.tableProject.ConfigurationXMLColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public void SetConfigurationXMLNull() {
                this[this.tableProject.ConfigurationXMLColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public bool IsCreate_DateNull() {
                return this.IsNull(this.tableProject.Create_DateColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public void SetCreate_DateNull() {
                this[this.tableProject.Create_DateColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public bool IsCreate_UserNull() {
                return this.IsNull(this.tableProject.Create_UserColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public void SetCreate_UserNull() {
                this[this.tableProject.Create_UserColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public bool IsLast_Edit_DateNull() {
                return this.IsNull(this.tableProject.Last_Edit_DateColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public void SetLast_Edit_DateNull() {
                this[this.tableProject.Last_Edit_DateColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public bool IsLast_Compile_DateNull() {
                return this.IsNull(this.tableProject.Last_Compile_DateColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public void SetLast_Compile_DateNull() {
                this[this.tableProject.Last_Compile_DateColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public bool IsLast_Edit_UserNull() {
                return this.IsNull(this.tableProject.Last_Edit_UserColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public void SetLast_Edit_UserNull() {
                this[this.tableProject.Last_Edit_UserColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public bool IsVersionNull() {
                return this.IsNull(this.tableProject.VersionColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public void SetVersionNull() {
                this[this.tableProject.VersionColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public bool IsPreferencesNull() {
                return this.IsNull(this.tableProject.PreferencesColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public void SetPreferencesNull() {
                this[this.tableProject.PreferencesColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public ProjectDataSet.FlowChartRow[] GetFlowChartRows() {
                if ((this.Table.ChildRelations["Project_FlowChart"] == null)) {
                    return new FlowChartRow[0];
                }
                else {
                    return ((FlowChartRow[])(base.GetChildRows(this.Table.ChildRelations["Project_FlowChart"])));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public ProjectDataSet.Project_ErrorsRow[] GetProject_ErrorsRows() {
                if ((this.Table.ChildRelations["Project_Project_Errors"] == null)) {
                    return new Project_ErrorsRow[0];
                }
                else {
                    return ((Project_ErrorsRow[])(base.GetChildRows(this.Table.ChildRelations["Project_Project_Errors"])));
                }
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class FlowChartRow : global::System.Data.DataRow {
            
            private ProjectDataSet.FlowChartDataTable tableFlowChart;
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            internal FlowChartRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableFlowChart = ((ProjectDataSet.FlowChartDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public long ID {
                get {
                    return ((long)(this[this.tableFlowChart.IDColumn]));
                }
                set {
                    this[this.tableFlowChart.IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public long Project_ID {
                get {
                    try {
                        return ((long)(this[this.tableFlowChart.Project_IDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Project_ID\' in table \'FlowChart\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableFlowChart.Project_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public string Name {
                get {
                    try {
                        return ((string)(this[this.tableFlowChart.NameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Name\' in table \'FlowChart\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableFlowChart.NameColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public int Type {
                get {
                    return ((int)(this[this.tableFlowChart.TypeColumn]));
                }
                set {
                    this[this.tableFlowChart.TypeColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public int Execution_Order {
                get {
                    try {
                        return ((int)(this[this.tableFlowChart.Execution_OrderColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Execution_Order\' in table \'FlowChart\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableFlowChart.Execution_OrderColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public int Execution_ID {
                get {
                    try {
                        return ((int)(this[this.tableFlowChart.Execution_IDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Execution_ID\' in table \'FlowChart\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableFlowChart.Execution_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public byte Version {
                get {
                    try {
                        return ((byte)(this[this.tableFlowChart.VersionColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Version\' in table \'FlowChart\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableFlowChart.VersionColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public string Zoom_Factor {
                get {
                    try {
                        return ((string)(this[this.tableFlowChart.Zoom_FactorColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Zoom_Factor\' in table \'FlowChart\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableFlowChart.Zoom_FactorColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public System.DateTime Last_Compile_Date {
                get {
                    try {
                        return ((global::System.DateTime)(this[this.tableFlowChart.Last_Compile_DateColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Last_Compile_Date\' in table \'FlowChart\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableFlowChart.Last_Compile_DateColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public System.DateTime Create_Date {
                get {
                    try {
                        return ((global::System.DateTime)(this[this.tableFlowChart.Create_DateColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Create_Date\' in table \'FlowChart\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableFlowChart.Create_DateColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public System.DateTime Last_Edit_Date {
                get {
                    try {
                        return ((global::System.DateTime)(this[this.tableFlowChart.Last_Edit_DateColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Last_Edit_Date\' in table \'FlowChart\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableFlowChart.Last_Edit_DateColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public string Compiled_Output {
                get {
                    try {
                        return ((string)(this[this.tableFlowChart.Compiled_OutputColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Compiled_Output\' in table \'FlowChart\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableFlowChart.Compiled_OutputColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public bool AutoRouteOnOpen {
                get {
                    return ((bool)(this[this.tableFlowChart.AutoRouteOnOpenColumn]));
                }
                set {
                    this[this.tableFlowChart.AutoRouteOnOpenColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public ProjectDataSet.ProjectRow ProjectRow {
                get {
                    return ((ProjectRow)(this.GetParentRow(this.Table.ParentRelations["Project_FlowChart"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["Project_FlowChart"]);
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public bool IsProject_IDNull() {
                return this.IsNull(this.tableFlowChart.Project_IDColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public void SetProject_IDNull() {
                this[this.tableFlowChart.Project_IDColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public bool IsNameNull() {
                return this.IsNull(this.tableFlowChart.NameColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public void SetNameNull() {
                this[this.tableFlowChart.NameColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public bool IsExecution_OrderNull() {
                return this.IsNull(this.tableFlowChart.Execution_OrderColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public void SetExecution_OrderNull() {
                this[this.tableFlowChart.Execution_OrderColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public bool IsExecution_IDNull() {
                return this.IsNull(this.tableFlowChart.Execution_IDColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public void SetExecution_IDNull() {
                this[this.tableFlowChart.Execution_IDColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public bool IsVersionNull() {
                return this.IsNull(this.tableFlowChart.VersionColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public void SetVersionNull() {
                this[this.tableFlowChart.VersionColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public bool IsZoom_FactorNull() {
                return this.IsNull(this.tableFlowChart.Zoom_FactorColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public void SetZoom_FactorNull() {
                this[this.tableFlowChart.Zoom_FactorColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public bool IsLast_Compile_DateNull() {
                return this.IsNull(this.tableFlowChart.Last_Compile_DateColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public void SetLast_Compile_DateNull() {
                this[this.tableFlowChart.Last_Compile_DateColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public bool IsCreate_DateNull() {
                return this.IsNull(this.tableFlowChart.Create_DateColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public void SetCreate_DateNull() {
                this[this.tableFlowChart.Create_DateColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public bool IsLast_Edit_DateNull() {
                return this.IsNull(this.tableFlowChart.Last_Edit_DateColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public void SetLast_Edit_DateNull() {
                this[this.tableFlowChart.Last_Edit_DateColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public bool IsCompiled_OutputNull() {
                return this.IsNull(this.tableFlowChart.Compiled_OutputColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public void SetCompiled_OutputNull() {
                this[this.tableFlowChart.Compiled_OutputColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public ProjectDataSet.FlowChart_NotesRow[] GetFlowChart_NotesRows() {
                if ((this.Table.ChildRelations["FlowChart_FlowChart_Notes"] == null)) {
                    return new FlowChart_NotesRow[0];
                }
                else {
                    return ((FlowChart_NotesRow[])(base.GetChildRows(this.Table.ChildRelations["FlowChart_FlowChart_Notes"])));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public ProjectDataSet.ConnectorRow[] GetConnectorRows() {
                if ((this.Table.ChildRelations["FlowChart_Segment"] == null)) {
                    return new ConnectorRow[0];
                }
                else {
                    return ((ConnectorRow[])(base.GetChildRows(this.Table.ChildRelations["FlowChart_Segment"])));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public ProjectDataSet.BlockRow[] GetBlockRows() {
                if ((this.Table.ChildRelations["FlowChart_Block"] == null)) {
                    return new BlockRow[0];
                }
                else {
                    return ((BlockRow[])(base.GetChildRows(this.Table.ChildRelations["FlowChart_Block"])));
                }
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class BlockRow : global::System.Data.DataRow {
            
            private ProjectDataSet.BlockDataTable tableBlock;
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            internal BlockRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableBlock = ((ProjectDataSet.BlockDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public long ID {
                get {
                    return ((long)(this[this.tableBlock.IDColumn]));
                }
                set {
                    this[this.tableBlock.IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public long FlowChart_ID {
                get {
                    return ((long)(this[this.tableBlock.FlowChart_IDColumn]));
                }
                set {
                    this[this.tableBlock.FlowChart_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public long BlockType_ID {
                get {
                    try {
                        return ((long)(this[this.tableBlock.BlockType_IDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'BlockType_ID\' in table \'Block\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableBlock.BlockType_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public string Comments {
                get {
                    try {
                        return ((string)(this[this.tableBlock.CommentsColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Comments\' in table \'Block\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableBlock.CommentsColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public int Number {
                get {
                    try {
                        return ((int)(this[this.tableBlock.NumberColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Number\' in table \'Block\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableBlock.NumberColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public int Row {
                get {
                    try {
                        return ((int)(this[this.tableBlock.RowColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Row\' in table \'Block\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableBlock.RowColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public int Col {
                get {
                    try {
                        return ((int)(this[this.tableBlock.ColColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Col\' in table \'Block\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableBlock.ColColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public int Height {
                get {
                    try {
                        return ((int)(this[this.tableBlock.HeightColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Height\' in table \'Block\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableBlock.HeightColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public string Expression {
                get {
                    try {
                        return ((string)(this[this.tableBlock.ExpressionColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Expression\' in table \'Block\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableBlock.ExpressionColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public ProjectDataSet.BlockTypeRow BlockTypeRow {
                get {
                    return ((BlockTypeRow)(this.GetParentRow(this.Table.ParentRelations["Block_Block_Type"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["Block_Block_Type"]);
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public ProjectDataSet.FlowChartRow FlowChartRow {
                get {
                    return ((FlowChartRow)(this.GetParentRow(this.Table.ParentRelations["FlowChart_Block"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["FlowChart_Block"]);
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public bool IsBlockType_IDNull() {
                return this.IsNull(this.tableBlock.BlockType_IDColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public void SetBlockType_IDNull() {
                this[this.tableBlock.BlockType_IDColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public bool IsCommentsNull() {
                return this.IsNull(this.tableBlock.CommentsColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public void SetCommentsNull() {
                this[this.tableBlock.CommentsColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public bool IsNumberNull() {
                return this.IsNull(this.tableBlock.NumberColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public void SetNumberNull() {
                this[this.tableBlock.NumberColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public bool IsRowNull() {
                return this.IsNull(this.tableBlock.RowColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public void SetRowNull() {
                this[this.tableBlock.RowColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public bool IsColNull() {
                return this.IsNull(this.tableBlock.ColColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public void SetColNull() {
                this[this.tableBlock.ColColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public bool IsHeightNull() {
                return this.IsNull(this.tableBlock.HeightColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public void SetHeightNull() {
                this[this.tableBlock.HeightColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public bool IsExpressionNull() {
                return this.IsNull(this.tableBlock.ExpressionColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public void SetExpressionNull() {
                this[this.tableBlock.ExpressionColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public ProjectDataSet.Block_DataItemRow[] GetBlock_DataItemRows() {
                if ((this.Table.ChildRelations["FK_Block_DataItem_Block"] == null)) {
                    return new Block_DataItemRow[0];
                }
                else {
                    return ((Block_DataItemRow[])(base.GetChildRows(this.Table.ChildRelations["FK_Block_DataItem_Block"])));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public ProjectDataSet.ConnectionRow[] GetConnectionRows() {
                if ((this.Table.ChildRelations["Block_Connection"] == null)) {
                    return new ConnectionRow[0];
                }
                else {
                    return ((ConnectionRow[])(base.GetChildRows(this.Table.ChildRelations["Block_Connection"])));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public ProjectDataSet.Block_ErrorsRow[] GetBlock_ErrorsRows() {
                if ((this.Table.ChildRelations["Block_Block_Errors"] == null)) {
                    return new Block_ErrorsRow[0];
                }
                else {
                    return ((Block_ErrorsRow[])(base.GetChildRows(this.Table.ChildRelations["Block_Block_Errors"])));
                }
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class ConnectionRow : global::System.Data.DataRow {
            
            private ProjectDataSet.ConnectionDataTable tableConnection;
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            internal ConnectionRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableConnection = ((ProjectDataSet.ConnectionDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public long ID {
                get {
                    return ((long)(this[this.tableConnection.IDColumn]));
                }
                set {
                    this[this.tableConnection.IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public long Block_ID {
                get {
                    return ((long)(this[this.tableConnection.Block_IDColumn]));
                }
                set {
                    this[this.tableConnection.Block_IDColumn] = value;
                }
            }
        }
    }
}
