namespace NanoProject.DAL {

    /// <summary>
    ///The hardware module catalogue read from nanoConfigurations.xml: one NanoModule row for each
    ///base unit (TypeID 0), base slot module (1, 2), com module (3), I/O module (4) and operator
    ///display (5), found by TypeID and HardwareID.
    ///</summary>
    [global::System.Serializable()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.Xml.Serialization.XmlRootAttribute("ConfigurationDataSet")]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
    public partial class ConfigurationDataSet : global::System.Data.DataSet {

        private NanoModuleDataTable tableNanoModule;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public ConfigurationDataSet() {
            this.BeginInit();
            this.InitClass();
            this.EndInit();
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public NanoModuleDataTable NanoModule {
            get {
                return this.tableNanoModule;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override global::System.Data.DataSet Clone() {
            ConfigurationDataSet cln = ((ConfigurationDataSet)(base.Clone()));
            cln.InitVars();
            return cln;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        internal void InitVars() {
            this.tableNanoModule = ((NanoModuleDataTable)(base.Tables["NanoModule"]));
            if ((this.tableNanoModule != null)) {
                this.tableNanoModule.InitVars();
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void InitClass() {
            this.DataSetName = "ConfigurationDataSet";
            this.EnforceConstraints = true;
            this.tableNanoModule = new NanoModuleDataTable();
            base.Tables.Add(this.tableNanoModule);
        }

        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class NanoModuleDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {

            private global::System.Data.DataColumn columnID;
            private global::System.Data.DataColumn columnTypeID;
            private global::System.Data.DataColumn columnHardwareID;
            private global::System.Data.DataColumn columnModelNumber;
            private global::System.Data.DataColumn columnPartNumber;
            private global::System.Data.DataColumn columnDescription;
            private global::System.Data.DataColumn columnDINCount;
            private global::System.Data.DataColumn columnDOUTCount;
            private global::System.Data.DataColumn columnAINCount;
            private global::System.Data.DataColumn columnAOUTCount;
            private global::System.Data.DataColumn columnHSCCount;
            private global::System.Data.DataColumn columnFlagCount;
            private global::System.Data.DataColumn columnRegisterCount;
            private global::System.Data.DataColumn columnTmrCntrCount;
            private global::System.Data.DataColumn columnSystemFlagCount;
            private global::System.Data.DataColumn columnSystemRegCount;
            private global::System.Data.DataColumn columnMessageCount;
            private global::System.Data.DataColumn columnFKeyCount;
            private global::System.Data.DataColumn columnFlowchartCount;
            private global::System.Data.DataColumn columnBlockCount;
            private global::System.Data.DataColumn columnMaxCompileSize;
            private global::System.Data.DataColumn columnSupportsRetentive;
            private global::System.Data.DataColumn columnAllowTransitions;
            private global::System.Data.DataColumn columnRequiresConfig;
            private global::System.Data.DataColumn columnObsolete;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public NanoModuleDataTable() {
                this.TableName = "NanoModule";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn IDColumn {
                get {
                    return this.columnID;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn TypeIDColumn {
                get {
                    return this.columnTypeID;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn HardwareIDColumn {
                get {
                    return this.columnHardwareID;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ModelNumberColumn {
                get {
                    return this.columnModelNumber;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn PartNumberColumn {
                get {
                    return this.columnPartNumber;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn DescriptionColumn {
                get {
                    return this.columnDescription;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn DINCountColumn {
                get {
                    return this.columnDINCount;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn DOUTCountColumn {
                get {
                    return this.columnDOUTCount;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn AINCountColumn {
                get {
                    return this.columnAINCount;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn AOUTCountColumn {
                get {
                    return this.columnAOUTCount;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn HSCCountColumn {
                get {
                    return this.columnHSCCount;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn FlagCountColumn {
                get {
                    return this.columnFlagCount;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn RegisterCountColumn {
                get {
                    return this.columnRegisterCount;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn TmrCntrCountColumn {
                get {
                    return this.columnTmrCntrCount;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn SystemFlagCountColumn {
                get {
                    return this.columnSystemFlagCount;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn SystemRegCountColumn {
                get {
                    return this.columnSystemRegCount;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn MessageCountColumn {
                get {
                    return this.columnMessageCount;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn FKeyCountColumn {
                get {
                    return this.columnFKeyCount;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn FlowchartCountColumn {
                get {
                    return this.columnFlowchartCount;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn BlockCountColumn {
                get {
                    return this.columnBlockCount;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn MaxCompileSizeColumn {
                get {
                    return this.columnMaxCompileSize;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn SupportsRetentiveColumn {
                get {
                    return this.columnSupportsRetentive;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn AllowTransitionsColumn {
                get {
                    return this.columnAllowTransitions;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn RequiresConfigColumn {
                get {
                    return this.columnRequiresConfig;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ObsoleteColumn {
                get {
                    return this.columnObsolete;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public NanoModuleRow this[int index] {
                get {
                    return ((NanoModuleRow)(this.Rows[index]));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddNanoModuleRow(NanoModuleRow row) {
                this.Rows.Add(row);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public NanoModuleRow FindByID(int ID) {
                return ((NanoModuleRow)(this.Rows.Find(new object[] {
                            ID})));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                NanoModuleDataTable cln = ((NanoModuleDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new NanoModuleDataTable();
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnID = base.Columns["ID"];
                this.columnTypeID = base.Columns["TypeID"];
                this.columnHardwareID = base.Columns["HardwareID"];
                this.columnModelNumber = base.Columns["ModelNumber"];
                this.columnPartNumber = base.Columns["PartNumber"];
                this.columnDescription = base.Columns["Description"];
                this.columnDINCount = base.Columns["DINCount"];
                this.columnDOUTCount = base.Columns["DOUTCount"];
                this.columnAINCount = base.Columns["AINCount"];
                this.columnAOUTCount = base.Columns["AOUTCount"];
                this.columnHSCCount = base.Columns["HSCCount"];
                this.columnFlagCount = base.Columns["FlagCount"];
                this.columnRegisterCount = base.Columns["RegisterCount"];
                this.columnTmrCntrCount = base.Columns["TmrCntrCount"];
                this.columnSystemFlagCount = base.Columns["SystemFlagCount"];
                this.columnSystemRegCount = base.Columns["SystemRegCount"];
                this.columnMessageCount = base.Columns["MessageCount"];
                this.columnFKeyCount = base.Columns["FKeyCount"];
                this.columnFlowchartCount = base.Columns["FlowchartCount"];
                this.columnBlockCount = base.Columns["BlockCount"];
                this.columnMaxCompileSize = base.Columns["MaxCompileSize"];
                this.columnSupportsRetentive = base.Columns["SupportsRetentive"];
                this.columnAllowTransitions = base.Columns["AllowTransitions"];
                this.columnRequiresConfig = base.Columns["RequiresConfig"];
                this.columnObsolete = base.Columns["Obsolete"];
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnID = new global::System.Data.DataColumn("ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnID);
                this.columnTypeID = new global::System.Data.DataColumn("TypeID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTypeID);
                this.columnHardwareID = new global::System.Data.DataColumn("HardwareID", typeof(uint), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnHardwareID);
                this.columnModelNumber = new global::System.Data.DataColumn("ModelNumber", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnModelNumber);
                this.columnPartNumber = new global::System.Data.DataColumn("PartNumber", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPartNumber);
                this.columnDescription = new global::System.Data.DataColumn("Description", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDescription);
                this.columnDINCount = new global::System.Data.DataColumn("DINCount", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDINCount);
                this.columnDOUTCount = new global::System.Data.DataColumn("DOUTCount", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDOUTCount);
                this.columnAINCount = new global::System.Data.DataColumn("AINCount", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAINCount);
                this.columnAOUTCount = new global::System.Data.DataColumn("AOUTCount", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAOUTCount);
                this.columnHSCCount = new global::System.Data.DataColumn("HSCCount", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnHSCCount);
                this.columnFlagCount = new global::System.Data.DataColumn("FlagCount", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnFlagCount);
                this.columnRegisterCount = new global::System.Data.DataColumn("RegisterCount", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnRegisterCount);
                this.columnTmrCntrCount = new global::System.Data.DataColumn("TmrCntrCount", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTmrCntrCount);
                this.columnSystemFlagCount = new global::System.Data.DataColumn("SystemFlagCount", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSystemFlagCount);
                this.columnSystemRegCount = new global::System.Data.DataColumn("SystemRegCount", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSystemRegCount);
                this.columnMessageCount = new global::System.Data.DataColumn("MessageCount", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMessageCount);
                this.columnFKeyCount = new global::System.Data.DataColumn("FKeyCount", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnFKeyCount);
                this.columnFlowchartCount = new global::System.Data.DataColumn("FlowchartCount", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnFlowchartCount);
                this.columnBlockCount = new global::System.Data.DataColumn("BlockCount", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnBlockCount);
                this.columnMaxCompileSize = new global::System.Data.DataColumn("MaxCompileSize", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMaxCompileSize);
                this.columnSupportsRetentive = new global::System.Data.DataColumn("SupportsRetentive", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSupportsRetentive);
                this.columnAllowTransitions = new global::System.Data.DataColumn("AllowTransitions", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAllowTransitions);
                this.columnRequiresConfig = new global::System.Data.DataColumn("RequiresConfig", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnRequiresConfig);
                this.columnObsolete = new global::System.Data.DataColumn("Obsolete", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnObsolete);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnID}, true));
                this.columnID.AllowDBNull = false;
                this.columnID.Unique = true;
                this.columnTypeID.AllowDBNull = false;
                this.columnHardwareID.AllowDBNull = false;
                this.columnModelNumber.AllowDBNull = false;
                this.columnPartNumber.AllowDBNull = false;
                this.columnDescription.AllowDBNull = false;
                this.columnDINCount.AllowDBNull = false;
                this.columnDOUTCount.AllowDBNull = false;
                this.columnAINCount.AllowDBNull = false;
                this.columnAOUTCount.AllowDBNull = false;
                this.columnHSCCount.AllowDBNull = false;
                this.columnFlagCount.AllowDBNull = false;
                this.columnRegisterCount.AllowDBNull = false;
                this.columnTmrCntrCount.AllowDBNull = false;
                this.columnSystemFlagCount.AllowDBNull = false;
                this.columnSystemRegCount.AllowDBNull = false;
                this.columnMessageCount.AllowDBNull = false;
                this.columnFKeyCount.AllowDBNull = false;
                this.columnFlowchartCount.AllowDBNull = false;
                this.columnBlockCount.AllowDBNull = false;
                this.columnMaxCompileSize.AllowDBNull = false;
                this.columnSupportsRetentive.AllowDBNull = false;
                this.columnAllowTransitions.AllowDBNull = false;
                this.columnRequiresConfig.AllowDBNull = false;
                this.columnObsolete.AllowDBNull = false;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public NanoModuleRow NewNanoModuleRow() {
                return ((NanoModuleRow)(this.NewRow()));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new NanoModuleRow(builder);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(NanoModuleRow);
            }
        }

        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class NanoModuleRow : global::System.Data.DataRow {

            private NanoModuleDataTable tableNanoModule;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal NanoModuleRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableNanoModule = ((NanoModuleDataTable)(this.Table));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int ID {
                get {
                    return ((int)(this[this.tableNanoModule.IDColumn]));
                }
                set {
                    this[this.tableNanoModule.IDColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int TypeID {
                get {
                    return ((int)(this[this.tableNanoModule.TypeIDColumn]));
                }
                set {
                    this[this.tableNanoModule.TypeIDColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public uint HardwareID {
                get {
                    return ((uint)(this[this.tableNanoModule.HardwareIDColumn]));
                }
                set {
                    this[this.tableNanoModule.HardwareIDColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string ModelNumber {
                get {
                    return ((string)(this[this.tableNanoModule.ModelNumberColumn]));
                }
                set {
                    this[this.tableNanoModule.ModelNumberColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string PartNumber {
                get {
                    return ((string)(this[this.tableNanoModule.PartNumberColumn]));
                }
                set {
                    this[this.tableNanoModule.PartNumberColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Description {
                get {
                    return ((string)(this[this.tableNanoModule.DescriptionColumn]));
                }
                set {
                    this[this.tableNanoModule.DescriptionColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int DINCount {
                get {
                    return ((int)(this[this.tableNanoModule.DINCountColumn]));
                }
                set {
                    this[this.tableNanoModule.DINCountColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int DOUTCount {
                get {
                    return ((int)(this[this.tableNanoModule.DOUTCountColumn]));
                }
                set {
                    this[this.tableNanoModule.DOUTCountColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int AINCount {
                get {
                    return ((int)(this[this.tableNanoModule.AINCountColumn]));
                }
                set {
                    this[this.tableNanoModule.AINCountColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int AOUTCount {
                get {
                    return ((int)(this[this.tableNanoModule.AOUTCountColumn]));
                }
                set {
                    this[this.tableNanoModule.AOUTCountColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int HSCCount {
                get {
                    return ((int)(this[this.tableNanoModule.HSCCountColumn]));
                }
                set {
                    this[this.tableNanoModule.HSCCountColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int FlagCount {
                get {
                    return ((int)(this[this.tableNanoModule.FlagCountColumn]));
                }
                set {
                    this[this.tableNanoModule.FlagCountColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int RegisterCount {
                get {
                    return ((int)(this[this.tableNanoModule.RegisterCountColumn]));
                }
                set {
                    this[this.tableNanoModule.RegisterCountColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int TmrCntrCount {
                get {
                    return ((int)(this[this.tableNanoModule.TmrCntrCountColumn]));
                }
                set {
                    this[this.tableNanoModule.TmrCntrCountColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int SystemFlagCount {
                get {
                    return ((int)(this[this.tableNanoModule.SystemFlagCountColumn]));
                }
                set {
                    this[this.tableNanoModule.SystemFlagCountColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int SystemRegCount {
                get {
                    return ((int)(this[this.tableNanoModule.SystemRegCountColumn]));
                }
                set {
                    this[this.tableNanoModule.SystemRegCountColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int MessageCount {
                get {
                    return ((int)(this[this.tableNanoModule.MessageCountColumn]));
                }
                set {
                    this[this.tableNanoModule.MessageCountColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int FKeyCount {
                get {
                    return ((int)(this[this.tableNanoModule.FKeyCountColumn]));
                }
                set {
                    this[this.tableNanoModule.FKeyCountColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int FlowchartCount {
                get {
                    return ((int)(this[this.tableNanoModule.FlowchartCountColumn]));
                }
                set {
                    this[this.tableNanoModule.FlowchartCountColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int BlockCount {
                get {
                    return ((int)(this[this.tableNanoModule.BlockCountColumn]));
                }
                set {
                    this[this.tableNanoModule.BlockCountColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int MaxCompileSize {
                get {
                    return ((int)(this[this.tableNanoModule.MaxCompileSizeColumn]));
                }
                set {
                    this[this.tableNanoModule.MaxCompileSizeColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool SupportsRetentive {
                get {
                    return ((bool)(this[this.tableNanoModule.SupportsRetentiveColumn]));
                }
                set {
                    this[this.tableNanoModule.SupportsRetentiveColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool AllowTransitions {
                get {
                    return ((bool)(this[this.tableNanoModule.AllowTransitionsColumn]));
                }
                set {
                    this[this.tableNanoModule.AllowTransitionsColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool RequiresConfig {
                get {
                    return ((bool)(this[this.tableNanoModule.RequiresConfigColumn]));
                }
                set {
                    this[this.tableNanoModule.RequiresConfigColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool Obsolete {
                get {
                    return ((bool)(this[this.tableNanoModule.ObsoleteColumn]));
                }
                set {
                    this[this.tableNanoModule.ObsoleteColumn] = value;
                }
            }
        }
    }
}
