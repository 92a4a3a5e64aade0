namespace NanoProject.DAL {

    // The body of the typed ProjectDataSet: its tables, relations and the row classes that the
    // three ProjectDataSet.*.Designer.cs files lack. The project file is this DataSet's XML.
    // Relations among charts, blocks, connectors, notes and errors carry cascading foreign keys;
    // those that point at the lookup tables (block, connection, anchor, line, data and sub types)
    // and from Block_DataItem to DataItem are relations only, because stored values such as
    // LineTypes.None or system flag items need not have a row there.
    public partial class ProjectDataSet : global::System.Data.DataSet {

        private ProjectDataTable tableProject;
        private FlowChartDataTable tableFlowChart;
        private BlockDataTable tableBlock;
        private ConnectionDataTable tableConnection;
        private ConnectorDataTable tableConnector;
        private BlockTypeDataTable tableBlockType;
        private ConnectionTypeDataTable tableConnectionType;
        private AnchorTypeDataTable tableAnchorType;
        private LineTypeDataTable tableLineType;
        private PointDataTable tablePoint;
        private DataTypeDataTable tableDataType;
        private Block_DataItemDataTable tableBlock_DataItem;
        private DataItemDataTable tableDataItem;
        private SubTypeDataTable tableSubType;
        private FlowChart_NotesDataTable tableFlowChart_Notes;
        private Project_ErrorsDataTable tableProject_Errors;
        private Block_ErrorsDataTable tableBlock_Errors;
        private MessageFieldDataTable tableMessageField;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public ProjectDataSet() {
            this.BeginInit();
            this.InitClass();
            this.EndInit();
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public ProjectDataTable Project {
            get {
                return this.tableProject;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public FlowChartDataTable FlowChart {
            get {
                return this.tableFlowChart;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public BlockDataTable Block {
            get {
                return this.tableBlock;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public ConnectionDataTable Connection {
            get {
                return this.tableConnection;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public ConnectorDataTable Connector {
            get {
                return this.tableConnector;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public BlockTypeDataTable BlockType {
            get {
                return this.tableBlockType;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public ConnectionTypeDataTable ConnectionType {
            get {
                return this.tableConnectionType;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public AnchorTypeDataTable AnchorType {
            get {
                return this.tableAnchorType;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public LineTypeDataTable LineType {
            get {
                return this.tableLineType;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public PointDataTable Point {
            get {
                return this.tablePoint;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public DataTypeDataTable DataType {
            get {
                return this.tableDataType;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public Block_DataItemDataTable Block_DataItem {
            get {
                return this.tableBlock_DataItem;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public DataItemDataTable DataItem {
            get {
                return this.tableDataItem;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public SubTypeDataTable SubType {
            get {
                return this.tableSubType;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public FlowChart_NotesDataTable FlowChart_Notes {
            get {
                return this.tableFlowChart_Notes;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public Project_ErrorsDataTable Project_Errors {
            get {
                return this.tableProject_Errors;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public Block_ErrorsDataTable Block_Errors {
            get {
                return this.tableBlock_Errors;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public MessageFieldDataTable MessageField {
            get {
                return this.tableMessageField;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override global::System.Data.DataSet Clone() {
            ProjectDataSet cln = ((ProjectDataSet)(base.Clone()));
            cln.InitVars();
            return cln;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        internal void InitVars() {
            this.tableProject = ((ProjectDataTable)(base.Tables["Project"]));
            if ((this.tableProject != null)) {
                this.tableProject.InitVars();
            }
            this.tableFlowChart = ((FlowChartDataTable)(base.Tables["FlowChart"]));
            if ((this.tableFlowChart != null)) {
                this.tableFlowChart.InitVars();
            }
            this.tableBlock = ((BlockDataTable)(base.Tables["Block"]));
            if ((this.tableBlock != null)) {
                this.tableBlock.InitVars();
            }
            this.tableConnection = ((ConnectionDataTable)(base.Tables["Connection"]));
            if ((this.tableConnection != null)) {
                this.tableConnection.InitVars();
            }
            this.tableConnector = ((ConnectorDataTable)(base.Tables["Connector"]));
            if ((this.tableConnector != null)) {
                this.tableConnector.InitVars();
            }
            this.tableBlockType = ((BlockTypeDataTable)(base.Tables["BlockType"]));
            if ((this.tableBlockType != null)) {
                this.tableBlockType.InitVars();
            }
            this.tableConnectionType = ((ConnectionTypeDataTable)(base.Tables["ConnectionType"]));
            if ((this.tableConnectionType != null)) {
                this.tableConnectionType.InitVars();
            }
            this.tableAnchorType = ((AnchorTypeDataTable)(base.Tables["AnchorType"]));
            if ((this.tableAnchorType != null)) {
                this.tableAnchorType.InitVars();
            }
            this.tableLineType = ((LineTypeDataTable)(base.Tables["LineType"]));
            if ((this.tableLineType != null)) {
                this.tableLineType.InitVars();
            }
            this.tablePoint = ((PointDataTable)(base.Tables["Point"]));
            if ((this.tablePoint != null)) {
                this.tablePoint.InitVars();
            }
            this.tableDataType = ((DataTypeDataTable)(base.Tables["DataType"]));
            if ((this.tableDataType != null)) {
                this.tableDataType.InitVars();
            }
            this.tableBlock_DataItem = ((Block_DataItemDataTable)(base.Tables["Block_DataItem"]));
            if ((this.tableBlock_DataItem != null)) {
                this.tableBlock_DataItem.InitVars();
            }
            this.tableDataItem = ((DataItemDataTable)(base.Tables["DataItem"]));
            if ((this.tableDataItem != null)) {
                this.tableDataItem.InitVars();
            }
            this.tableSubType = ((SubTypeDataTable)(base.Tables["SubType"]));
            if ((this.tableSubType != null)) {
                this.tableSubType.InitVars();
            }
            this.tableFlowChart_Notes = ((FlowChart_NotesDataTable)(base.Tables["FlowChart_Notes"]));
            if ((this.tableFlowChart_Notes != null)) {
                this.tableFlowChart_Notes.InitVars();
            }
            this.tableProject_Errors = ((Project_ErrorsDataTable)(base.Tables["Project_Errors"]));
            if ((this.tableProject_Errors != null)) {
                this.tableProject_Errors.InitVars();
            }
            this.tableBlock_Errors = ((Block_ErrorsDataTable)(base.Tables["Block_Errors"]));
            if ((this.tableBlock_Errors != null)) {
                this.tableBlock_Errors.InitVars();
            }
            this.tableMessageField = ((MessageFieldDataTable)(base.Tables["MessageField"]));
            if ((this.tableMessageField != null)) {
                this.tableMessageField.InitVars();
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void InitClass() {
            this.DataSetName = "ProjectDataSet";
            this.EnforceConstraints = true;
            this.tableProject = new ProjectDataTable();
            base.Tables.Add(this.tableProject);
            this.tableFlowChart = new FlowChartDataTable();
            base.Tables.Add(this.tableFlowChart);
            this.tableBlock = new BlockDataTable();
            base.Tables.Add(this.tableBlock);
            this.tableConnection = new ConnectionDataTable();
            base.Tables.Add(this.tableConnection);
            this.tableConnector = new ConnectorDataTable();
            base.Tables.Add(this.tableConnector);
            this.tableBlockType = new BlockTypeDataTable();
            base.Tables.Add(this.tableBlockType);
            this.tableConnectionType = new ConnectionTypeDataTable();
            base.Tables.Add(this.tableConnectionType);
            this.tableAnchorType = new AnchorTypeDataTable();
            base.Tables.Add(this.tableAnchorType);
            this.tableLineType = new LineTypeDataTable();
            base.Tables.Add(this.tableLineType);
            this.tablePoint = new PointDataTable();
            base.Tables.Add(this.tablePoint);
            this.tableDataType = new DataTypeDataTable();
            base.Tables.Add(this.tableDataType);
            this.tableBlock_DataItem = new Block_DataItemDataTable();
            base.Tables.Add(this.tableBlock_DataItem);
            this.tableDataItem = new DataItemDataTable();
            base.Tables.Add(this.tableDataItem);
            this.tableSubType = new SubTypeDataTable();
            base.Tables.Add(this.tableSubType);
            this.tableFlowChart_Notes = new FlowChart_NotesDataTable();
            base.Tables.Add(this.tableFlowChart_Notes);
            this.tableProject_Errors = new Project_ErrorsDataTable();
            base.Tables.Add(this.tableProject_Errors);
            this.tableBlock_Errors = new Block_ErrorsDataTable();
            base.Tables.Add(this.tableBlock_Errors);
            this.tableMessageField = new MessageFieldDataTable();
            base.Tables.Add(this.tableMessageField);
            global::System.Data.ForeignKeyConstraint fkc;
            fkc = new global::System.Data.ForeignKeyConstraint("Project_FlowChart", new global::System.Data.DataColumn[] {
                        this.tableProject.IDColumn}, new global::System.Data.DataColumn[] {
                        this.tableFlowChart.Project_IDColumn});
            this.tableFlowChart.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            fkc = new global::System.Data.ForeignKeyConstraint("Project_Project_Errors", new global::System.Data.DataColumn[] {
                        this.tableProject.IDColumn}, new global::System.Data.DataColumn[] {
                        this.tableProject_Errors.Project_IDColumn});
            this.tableProject_Errors.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            fkc = new global::System.Data.ForeignKeyConstraint("FlowChart_Block", new global::System.Data.DataColumn[] {
                        this.tableFlowChart.IDColumn}, new global::System.Data.DataColumn[] {
                        this.tableBlock.FlowChart_IDColumn});
            this.tableBlock.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            fkc = new global::System.Data.ForeignKeyConstraint("FlowChart_Segment", new global::System.Data.DataColumn[] {
                        this.tableFlowChart.IDColumn}, new global::System.Data.DataColumn[] {
                        this.tableConnector.FlowChart_IDColumn});
            this.tableConnector.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            fkc = new global::System.Data.ForeignKeyConstraint("FlowChart_FlowChart_Notes", new global::System.Data.DataColumn[] {
                        this.tableFlowChart.IDColumn}, new global::System.Data.DataColumn[] {
                        this.tableFlowChart_Notes.FlowChart_IDColumn});
            this.tableFlowChart_Notes.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            fkc = new global::System.Data.ForeignKeyConstraint("Block_Connection", new global::System.Data.DataColumn[] {
                        this.tableBlock.IDColumn}, new global::System.Data.DataColumn[] {
                        this.tableConnection.Block_IDColumn});
            this.tableConnection.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            fkc = new global::System.Data.ForeignKeyConstraint("Block_Block_Errors", new global::System.Data.DataColumn[] {
                        this.tableBlock.IDColumn}, new global::System.Data.DataColumn[] {
                        this.tableBlock_Errors.Block_IDColumn});
            this.tableBlock_Errors.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            fkc = new global::System.Data.ForeignKeyConstraint("FK_Block_DataItem_Block", new global::System.Data.DataColumn[] {
                        this.tableBlock.IDColumn}, new global::System.Data.DataColumn[] {
                        this.tableBlock_DataItem.Block_IDColumn});
            this.tableBlock_DataItem.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            fkc = new global::System.Data.ForeignKeyConstraint("Point_Connector", new global::System.Data.DataColumn[] {
                        this.tableConnector.IDColumn}, new global::System.Data.DataColumn[] {
                        this.tablePoint.Connector_IDColumn});
            this.tablePoint.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            this.Relations.Add(new global::System.Data.DataRelation("Project_FlowChart", new global::System.Data.DataColumn[] {
                        this.tableProject.IDColumn}, new global::System.Data.DataColumn[] {
                        this.tableFlowChart.Project_IDColumn}, false));
            this.Relations.Add(new global::System.Data.DataRelation("Project_Project_Errors", new global::System.Data.DataColumn[] {
                        this.tableProject.IDColumn}, new global::System.Data.DataColumn[] {
                        this.tableProject_Errors.Project_IDColumn}, false));
            this.Relations.Add(new global::System.Data.DataRelation("FlowChart_Block", new global::System.Data.DataColumn[] {
                        this.tableFlowChart.IDColumn}, new global::System.Data.DataColumn[] {
                        this.tableBlock.FlowChart_IDColumn}, false));
            this.Relations.Add(new global::System.Data.DataRelation("FlowChart_Segment", new global::System.Data.DataColumn[] {
                        this.tableFlowChart.IDColumn}, new global::System.Data.DataColumn[] {
                        this.tableConnector.FlowChart_IDColumn}, false));
            this.Relations.Add(new global::System.Data.DataRelation("FlowChart_FlowChart_Notes", new global::System.Data.DataColumn[] {
                        this.tableFlowChart.IDColumn}, new global::System.Data.DataColumn[] {
                        this.tableFlowChart_Notes.FlowChart_IDColumn}, false));
            this.Relations.Add(new global::System.Data.DataRelation("Block_Connection", new global::System.Data.DataColumn[] {
                        this.tableBlock.IDColumn}, new global::System.Data.DataColumn[] {
                        this.tableConnection.Block_IDColumn}, false));
            this.Relations.Add(new global::System.Data.DataRelation("Block_Block_Errors", new global::System.Data.DataColumn[] {
                        this.tableBlock.IDColumn}, new global::System.Data.DataColumn[] {
                        this.tableBlock_Errors.Block_IDColumn}, false));
            this.Relations.Add(new global::System.Data.DataRelation("FK_Block_DataItem_Block", new global::System.Data.DataColumn[] {
                        this.tableBlock.IDColumn}, new global::System.Data.DataColumn[] {
                        this.tableBlock_DataItem.Block_IDColumn}, false));
            this.Relations.Add(new global::System.Data.DataRelation("Point_Connector", new global::System.Data.DataColumn[] {
                        this.tableConnector.IDColumn}, new global::System.Data.DataColumn[] {
                        this.tablePoint.Connector_IDColumn}, false));
            this.Relations.Add(new global::System.Data.DataRelation("Block_Block_Type", new global::System.Data.DataColumn[] {
                        this.tableBlockType.IDColumn}, new global::System.Data.DataColumn[] {
                        this.tableBlock.BlockType_IDColumn}, false));
            this.Relations.Add(new global::System.Data.DataRelation("Connection_Connection_Type", new global::System.Data.DataColumn[] {
                        this.tableConnectionType.IDColumn}, new global::System.Data.DataColumn[] {
                        this.tableConnection.ConnectionType_IDColumn}, false));
            this.Relations.Add(new global::System.Data.DataRelation("AnchorType_Connection", new global::System.Data.DataColumn[] {
                        this.tableAnchorType.IDColumn}, new global::System.Data.DataColumn[] {
                        this.tableConnection.Src_AnchorType_IDColumn}, false));
            this.Relations.Add(new global::System.Data.DataRelation("AnchorType_Connection1", new global::System.Data.DataColumn[] {
                        this.tableAnchorType.IDColumn}, new global::System.Data.DataColumn[] {
                        this.tableConnection.Dst_AnchorType_IDColumn}, false));
            this.Relations.Add(new global::System.Data.DataRelation("AnchorType_Point", new global::System.Data.DataColumn[] {
                        this.tableAnchorType.IDColumn}, new global::System.Data.DataColumn[] {
                        this.tablePoint.AnchorType_IDColumn}, false));
            this.Relations.Add(new global::System.Data.DataRelation("LineType_Point", new global::System.Data.DataColumn[] {
                        this.tableLineType.IDColumn}, new global::System.Data.DataColumn[] {
                        this.tablePoint.LineType_IDColumn}, false));
            this.Relations.Add(new global::System.Data.DataRelation("FK_DataType_DataItem", new global::System.Data.DataColumn[] {
                        this.tableDataType.IDColumn}, new global::System.Data.DataColumn[] {
                        this.tableDataItem.DataType_IDColumn}, false));
            this.Relations.Add(new global::System.Data.DataRelation("SubType_DataItem", new global::System.Data.DataColumn[] {
                        this.tableSubType.IDColumn}, new global::System.Data.DataColumn[] {
                        this.tableDataItem.SubType_IDColumn}, false));
            this.Relations.Add(new global::System.Data.DataRelation("FK_DataItem_Block_DataItem", new global::System.Data.DataColumn[] {
                        this.tableDataItem.IDColumn}, new global::System.Data.DataColumn[] {
                        this.tableBlock_DataItem.DataItem_IDColumn}, false));
        }

        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class ProjectDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {

            private global::System.Data.DataColumn columnID;
            private global::System.Data.DataColumn columnSchema;
            private global::System.Data.DataColumn columnName;
            private global::System.Data.DataColumn columnDescription;
            private global::System.Data.DataColumn columnGUID;
            private global::System.Data.DataColumn columnConfigurationXML;
            private global::System.Data.DataColumn columnCreate_Date;
            private global::System.Data.DataColumn columnCreate_User;
            private global::System.Data.DataColumn columnLast_Edit_Date;
            private global::System.Data.DataColumn columnLast_Compile_Date;
            private global::System.Data.DataColumn columnLast_Edit_User;
            private global::System.Data.DataColumn columnVersion;
            private global::System.Data.DataColumn columnBinarySchema;
            private global::System.Data.DataColumn columnPreferences;

            public event ProjectRowChangeEventHandler ProjectRowChanging;
            public event ProjectRowChangeEventHandler ProjectRowChanged;
            public event ProjectRowChangeEventHandler ProjectRowDeleting;
            public event ProjectRowChangeEventHandler ProjectRowDeleted;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ProjectDataTable() {
                this.TableName = "Project";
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
            public global::System.Data.DataColumn SchemaColumn {
                get {
                    return this.columnSchema;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn NameColumn {
                get {
                    return this.columnName;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn DescriptionColumn {
                get {
                    return this.columnDescription;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn GUIDColumn {
                get {
                    return this.columnGUID;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ConfigurationXMLColumn {
                get {
                    return this.columnConfigurationXML;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn Create_DateColumn {
                get {
                    return this.columnCreate_Date;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn Create_UserColumn {
                get {
                    return this.columnCreate_User;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn Last_Edit_DateColumn {
                get {
                    return this.columnLast_Edit_Date;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn Last_Compile_DateColumn {
                get {
                    return this.columnLast_Compile_Date;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn Last_Edit_UserColumn {
                get {
                    return this.columnLast_Edit_User;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn VersionColumn {
                get {
                    return this.columnVersion;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn BinarySchemaColumn {
                get {
                    return this.columnBinarySchema;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn PreferencesColumn {
                get {
                    return this.columnPreferences;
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
            public ProjectRow this[int index] {
                get {
                    return ((ProjectRow)(this.Rows[index]));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddProjectRow(ProjectRow row) {
                this.Rows.Add(row);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ProjectRow FindByID(long ID) {
                return ((ProjectRow)(this.Rows.Find(new object[] {
                            ID})));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                ProjectDataTable cln = ((ProjectDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new ProjectDataTable();
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnID = base.Columns["ID"];
                this.columnSchema = base.Columns["Schema"];
                this.columnName = base.Columns["Name"];
                this.columnDescription = base.Columns["Description"];
                this.columnGUID = base.Columns["GUID"];
                this.columnConfigurationXML = base.Columns["ConfigurationXML"];
                this.columnCreate_Date = base.Columns["Create_Date"];
                this.columnCreate_User = base.Columns["Create_User"];
                this.columnLast_Edit_Date = base.Columns["Last_Edit_Date"];
                this.columnLast_Compile_Date = base.Columns["Last_Compile_Date"];
                this.columnLast_Edit_User = base.Columns["Last_Edit_User"];
                this.columnVersion = base.Columns["Version"];
                this.columnBinarySchema = base.Columns["BinarySchema"];
                this.columnPreferences = base.Columns["Preferences"];
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnID = new global::System.Data.DataColumn("ID", typeof(long), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnID);
                this.columnSchema = new global::System.Data.DataColumn("Schema", typeof(ushort), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSchema);
                this.columnName = new global::System.Data.DataColumn("Name", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnName);
                this.columnDescription = new global::System.Data.DataColumn("Description", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDescription);
                this.columnGUID = new global::System.Data.DataColumn("GUID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnGUID);
                this.columnConfigurationXML = new global::System.Data.DataColumn("ConfigurationXML", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnConfigurationXML);
                this.columnCreate_Date = new global::System.Data.DataColumn("Create_Date", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCreate_Date);
                this.columnCreate_User = new global::System.Data.DataColumn("Create_User", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCreate_User);
                this.columnLast_Edit_Date = new global::System.Data.DataColumn("Last_Edit_Date", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLast_Edit_Date);
                this.columnLast_Compile_Date = new global::System.Data.DataColumn("Last_Compile_Date", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLast_Compile_Date);
                this.columnLast_Edit_User = new global::System.Data.DataColumn("Last_Edit_User", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLast_Edit_User);
                this.columnVersion = new global::System.Data.DataColumn("Version", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnVersion);
                this.columnBinarySchema = new global::System.Data.DataColumn("BinarySchema", typeof(ushort), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnBinarySchema);
                this.columnPreferences = new global::System.Data.DataColumn("Preferences", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPreferences);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnID}, true));
                this.columnID.AutoIncrement = true;
                this.columnID.AutoIncrementSeed = 1;
                this.columnID.AllowDBNull = false;
                this.columnID.Unique = true;
                this.columnSchema.AllowDBNull = false;
                this.columnDescription.MaxLength = 255;
                this.columnBinarySchema.AllowDBNull = false;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ProjectRow NewProjectRow() {
                return ((ProjectRow)(this.NewRow()));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new ProjectRow(builder);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(ProjectRow);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.ProjectRowChanged != null)) {
                    this.ProjectRowChanged(this, new ProjectRowChangeEvent(((ProjectRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.ProjectRowChanging != null)) {
                    this.ProjectRowChanging(this, new ProjectRowChangeEvent(((ProjectRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.ProjectRowDeleted != null)) {
                    this.ProjectRowDeleted(this, new ProjectRowChangeEvent(((ProjectRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.ProjectRowDeleting != null)) {
                    this.ProjectRowDeleting(this, new ProjectRowChangeEvent(((ProjectRow)(e.Row)), e.Action));
                }
            }
        }

        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class FlowChartDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {

            private global::System.Data.DataColumn columnID;
            private global::System.Data.DataColumn columnProject_ID;
            private global::System.Data.DataColumn columnName;
            private global::System.Data.DataColumn columnType;
            private global::System.Data.DataColumn columnExecution_Order;
            private global::System.Data.DataColumn columnExecution_ID;
            private global::System.Data.DataColumn columnVersion;
            private global::System.Data.DataColumn columnZoom_Factor;
            private global::System.Data.DataColumn columnLast_Compile_Date;
            private global::System.Data.DataColumn columnCreate_Date;
            private global::System.Data.DataColumn columnLast_Edit_Date;
            private global::System.Data.DataColumn columnCompiled_Output;
            private global::System.Data.DataColumn columnAutoRouteOnOpen;

            public event FlowChartRowChangeEventHandler FlowChartRowChanging;
            public event FlowChartRowChangeEventHandler FlowChartRowChanged;
            public event FlowChartRowChangeEventHandler FlowChartRowDeleting;
            public event FlowChartRowChangeEventHandler FlowChartRowDeleted;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public FlowChartDataTable() {
                this.TableName = "FlowChart";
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
            public global::System.Data.DataColumn Project_IDColumn {
                get {
                    return this.columnProject_ID;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn NameColumn {
                get {
                    return this.columnName;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn TypeColumn {
                get {
                    return this.columnType;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn Execution_OrderColumn {
                get {
                    return this.columnExecution_Order;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn Execution_IDColumn {
                get {
                    return this.columnExecution_ID;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn VersionColumn {
                get {
                    return this.columnVersion;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn Zoom_FactorColumn {
                get {
                    return this.columnZoom_Factor;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn Last_Compile_DateColumn {
                get {
                    return this.columnLast_Compile_Date;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn Create_DateColumn {
                get {
                    return this.columnCreate_Date;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn Last_Edit_DateColumn {
                get {
                    return this.columnLast_Edit_Date;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn Compiled_OutputColumn {
                get {
                    return this.columnCompiled_Output;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn AutoRouteOnOpenColumn {
                get {
                    return this.columnAutoRouteOnOpen;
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
            public FlowChartRow this[int index] {
                get {
                    return ((FlowChartRow)(this.Rows[index]));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddFlowChartRow(FlowChartRow row) {
                this.Rows.Add(row);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public FlowChartRow FindByID(long ID) {
                return ((FlowChartRow)(this.Rows.Find(new object[] {
                            ID})));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                FlowChartDataTable cln = ((FlowChartDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new FlowChartDataTable();
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnID = base.Columns["ID"];
                this.columnProject_ID = base.Columns["Project_ID"];
                this.columnName = base.Columns["Name"];
                this.columnType = base.Columns["Type"];
                this.columnExecution_Order = base.Columns["Execution_Order"];
                this.columnExecution_ID = base.Columns["Execution_ID"];
                this.columnVersion = base.Columns["Version"];
                this.columnZoom_Factor = base.Columns["Zoom_Factor"];
                this.columnLast_Compile_Date = base.Columns["Last_Compile_Date"];
                this.columnCreate_Date = base.Columns["Create_Date"];
                this.columnLast_Edit_Date = base.Columns["Last_Edit_Date"];
                this.columnCompiled_Output = base.Columns["Compiled_Output"];
                this.columnAutoRouteOnOpen = base.Columns["AutoRouteOnOpen"];
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnID = new global::System.Data.DataColumn("ID", typeof(long), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnID);
                this.columnProject_ID = new global::System.Data.DataColumn("Project_ID", typeof(long), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnProject_ID);
                this.columnName = new global::System.Data.DataColumn("Name", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnName);
                this.columnType = new global::System.Data.DataColumn("Type", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnType);
                this.columnExecution_Order = new global::System.Data.DataColumn("Execution_Order", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnExecution_Order);
                this.columnExecution_ID = new global::System.Data.DataColumn("Execution_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnExecution_ID);
                this.columnVersion = new global::System.Data.DataColumn("Version", typeof(byte), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnVersion);
                this.columnZoom_Factor = new global::System.Data.DataColumn("Zoom_Factor", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnZoom_Factor);
                this.columnLast_Compile_Date = new global::System.Data.DataColumn("Last_Compile_Date", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLast_Compile_Date);
                this.columnCreate_Date = new global::System.Data.DataColumn("Create_Date", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCreate_Date);
                this.columnLast_Edit_Date = new global::System.Data.DataColumn("Last_Edit_Date", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLast_Edit_Date);
                this.columnCompiled_Output = new global::System.Data.DataColumn("Compiled_Output", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCompiled_Output);
                this.columnAutoRouteOnOpen = new global::System.Data.DataColumn("AutoRouteOnOpen", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAutoRouteOnOpen);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnID}, true));
                this.columnID.AutoIncrement = true;
                this.columnID.AutoIncrementSeed = 1;
                this.columnID.AllowDBNull = false;
                this.columnID.Unique = true;
                this.columnType.AllowDBNull = false;
                this.columnAutoRouteOnOpen.AllowDBNull = false;
                this.columnAutoRouteOnOpen.DefaultValue = ((bool)(false));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public FlowChartRow NewFlowChartRow() {
                return ((FlowChartRow)(this.NewRow()));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new FlowChartRow(builder);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(FlowChartRow);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.FlowChartRowChanged != null)) {
                    this.FlowChartRowChanged(this, new FlowChartRowChangeEvent(((FlowChartRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.FlowChartRowChanging != null)) {
                    this.FlowChartRowChanging(this, new FlowChartRowChangeEvent(((FlowChartRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.FlowChartRowDeleted != null)) {
                    this.FlowChartRowDeleted(this, new FlowChartRowChangeEvent(((FlowChartRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.FlowChartRowDeleting != null)) {
                    this.FlowChartRowDeleting(this, new FlowChartRowChangeEvent(((FlowChartRow)(e.Row)), e.Action));
                }
            }
        }

        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class BlockDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {

            private global::System.Data.DataColumn columnID;
            private global::System.Data.DataColumn columnFlowChart_ID;
            private global::System.Data.DataColumn columnBlockType_ID;
            private global::System.Data.DataColumn columnComments;
            private global::System.Data.DataColumn columnNumber;
            private global::System.Data.DataColumn columnRow;
            private global::System.Data.DataColumn columnCol;
            private global::System.Data.DataColumn columnHeight;
            private global::System.Data.DataColumn columnExpression;

            public event BlockRowChangeEventHandler BlockRowChanging;
            public event BlockRowChangeEventHandler BlockRowChanged;
            public event BlockRowChangeEventHandler BlockRowDeleting;
            public event BlockRowChangeEventHandler BlockRowDeleted;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public BlockDataTable() {
                this.TableName = "Block";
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
            public global::System.Data.DataColumn FlowChart_IDColumn {
                get {
                    return this.columnFlowChart_ID;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn BlockType_IDColumn {
                get {
                    return this.columnBlockType_ID;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn CommentsColumn {
                get {
                    return this.columnComments;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn NumberColumn {
                get {
                    return this.columnNumber;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn RowColumn {
                get {
                    return this.columnRow;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ColColumn {
                get {
                    return this.columnCol;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn HeightColumn {
                get {
                    return this.columnHeight;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ExpressionColumn {
                get {
                    return this.columnExpression;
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
            public BlockRow this[int index] {
                get {
                    return ((BlockRow)(this.Rows[index]));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddBlockRow(BlockRow row) {
                this.Rows.Add(row);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public BlockRow FindByID(long ID) {
                return ((BlockRow)(this.Rows.Find(new object[] {
                            ID})));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                BlockDataTable cln = ((BlockDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new BlockDataTable();
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnID = base.Columns["ID"];
                this.columnFlowChart_ID = base.Columns["FlowChart_ID"];
                this.columnBlockType_ID = base.Columns["BlockType_ID"];
                this.columnComments = base.Columns["Comments"];
                this.columnNumber = base.Columns["Number"];
                this.columnRow = base.Columns["Row"];
                this.columnCol = base.Columns["Col"];
                this.columnHeight = base.Columns["Height"];
                this.columnExpression = base.Columns["Expression"];
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnID = new global::System.Data.DataColumn("ID", typeof(long), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnID);
                this.columnFlowChart_ID = new global::System.Data.DataColumn("FlowChart_ID", typeof(long), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnFlowChart_ID);
                this.columnBlockType_ID = new global::System.Data.DataColumn("BlockType_ID", typeof(long), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnBlockType_ID);
                this.columnComments = new global::System.Data.DataColumn("Comments", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnComments);
                this.columnNumber = new global::System.Data.DataColumn("Number", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnNumber);
                this.columnRow = new global::System.Data.DataColumn("Row", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnRow);
                this.columnCol = new global::System.Data.DataColumn("Col", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCol);
                this.columnHeight = new global::System.Data.DataColumn("Height", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnHeight);
                this.columnExpression = new global::System.Data.DataColumn("Expression", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnExpression);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnID}, true));
                this.columnID.AutoIncrement = true;
                this.columnID.AutoIncrementSeed = 1;
                this.columnID.AllowDBNull = false;
                this.columnID.Unique = true;
                this.columnFlowChart_ID.AllowDBNull = false;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public BlockRow NewBlockRow() {
                return ((BlockRow)(this.NewRow()));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new BlockRow(builder);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(BlockRow);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.BlockRowChanged != null)) {
                    this.BlockRowChanged(this, new BlockRowChangeEvent(((BlockRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.BlockRowChanging != null)) {
                    this.BlockRowChanging(this, new BlockRowChangeEvent(((BlockRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.BlockRowDeleted != null)) {
                    this.BlockRowDeleted(this, new BlockRowChangeEvent(((BlockRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.BlockRowDeleting != null)) {
                    this.BlockRowDeleting(this, new BlockRowChangeEvent(((BlockRow)(e.Row)), e.Action));
                }
            }
        }

        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class ConnectionDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {

            private global::System.Data.DataColumn columnID;
            private global::System.Data.DataColumn columnBlock_ID;
            private global::System.Data.DataColumn columnConnectionType_ID;
            private global::System.Data.DataColumn columnConnection_Block_ID;
            private global::System.Data.DataColumn columnSrc_AnchorType_ID;
            private global::System.Data.DataColumn columnDst_AnchorType_ID;
            private global::System.Data.DataColumn columnOne_Scan_Wait;

            public event ConnectionRowChangeEventHandler ConnectionRowChanging;
            public event ConnectionRowChangeEventHandler ConnectionRowChanged;
            public event ConnectionRowChangeEventHandler ConnectionRowDeleting;
            public event ConnectionRowChangeEventHandler ConnectionRowDeleted;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ConnectionDataTable() {
                this.TableName = "Connection";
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
            public global::System.Data.DataColumn Block_IDColumn {
                get {
                    return this.columnBlock_ID;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ConnectionType_IDColumn {
                get {
                    return this.columnConnectionType_ID;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn Connection_Block_IDColumn {
                get {
                    return this.columnConnection_Block_ID;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn Src_AnchorType_IDColumn {
                get {
                    return this.columnSrc_AnchorType_ID;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn Dst_AnchorType_IDColumn {
                get {
                    return this.columnDst_AnchorType_ID;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn One_Scan_WaitColumn {
                get {
                    return this.columnOne_Scan_Wait;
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
            public ConnectionRow this[int index] {
                get {
                    return ((ConnectionRow)(this.Rows[index]));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddConnectionRow(ConnectionRow row) {
                this.Rows.Add(row);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ConnectionRow FindByID(long ID) {
                return ((ConnectionRow)(this.Rows.Find(new object[] {
                            ID})));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                ConnectionDataTable cln = ((ConnectionDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new ConnectionDataTable();
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnID = base.Columns["ID"];
                this.columnBlock_ID = base.Columns["Block_ID"];
                this.columnConnectionType_ID = base.Columns["ConnectionType_ID"];
                this.columnConnection_Block_ID = base.Columns["Connection_Block_ID"];
                this.columnSrc_AnchorType_ID = base.Columns["Src_AnchorType_ID"];
                this.columnDst_AnchorType_ID = base.Columns["Dst_AnchorType_ID"];
                this.columnOne_Scan_Wait = base.Columns["One_Scan_Wait"];
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnID = new global::System.Data.DataColumn("ID", typeof(long), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnID);
                this.columnBlock_ID = new global::System.Data.DataColumn("Block_ID", typeof(long), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnBlock_ID);
                this.columnConnectionType_ID = new global::System.Data.DataColumn("ConnectionType_ID", typeof(long), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnConnectionType_ID);
                this.columnConnection_Block_ID = new global::System.Data.DataColumn("Connection_Block_ID", typeof(long), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnConnection_Block_ID);
                this.columnSrc_AnchorType_ID = new global::System.Data.DataColumn("Src_AnchorType_ID", typeof(long), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSrc_AnchorType_ID);
                this.columnDst_AnchorType_ID = new global::System.Data.DataColumn("Dst_AnchorType_ID", typeof(long), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDst_AnchorType_ID);
                this.columnOne_Scan_Wait = new global::System.Data.DataColumn("One_Scan_Wait", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnOne_Scan_Wait);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnID}, true));
                this.columnID.AutoIncrement = true;
                this.columnID.AutoIncrementSeed = 1;
                this.columnID.AllowDBNull = false;
                this.columnID.Unique = true;
                this.columnBlock_ID.AllowDBNull = false;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ConnectionRow NewConnectionRow() {
                return ((ConnectionRow)(this.NewRow()));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new ConnectionRow(builder);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(ConnectionRow);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.ConnectionRowChanged != null)) {
                    this.ConnectionRowChanged(this, new ConnectionRowChangeEvent(((ConnectionRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.ConnectionRowChanging != null)) {
                    this.ConnectionRowChanging(this, new ConnectionRowChangeEvent(((ConnectionRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.ConnectionRowDeleted != null)) {
                    this.ConnectionRowDeleted(this, new ConnectionRowChangeEvent(((ConnectionRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.ConnectionRowDeleting != null)) {
                    this.ConnectionRowDeleting(this, new ConnectionRowChangeEvent(((ConnectionRow)(e.Row)), e.Action));
                }
            }
        }

        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class ConnectorDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {

            private global::System.Data.DataColumn columnID;
            private global::System.Data.DataColumn columnFlowChart_ID;
            private global::System.Data.DataColumn columnConnector_Number;

            public event ConnectorRowChangeEventHandler ConnectorRowChanging;
            public event ConnectorRowChangeEventHandler ConnectorRowChanged;
            public event ConnectorRowChangeEventHandler ConnectorRowDeleting;
            public event ConnectorRowChangeEventHandler ConnectorRowDeleted;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ConnectorDataTable() {
                this.TableName = "Connector";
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
            public global::System.Data.DataColumn FlowChart_IDColumn {
                get {
                    return this.columnFlowChart_ID;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn Connector_NumberColumn {
                get {
                    return this.columnConnector_Number;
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
            public ConnectorRow this[int index] {
                get {
                    return ((ConnectorRow)(this.Rows[index]));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddConnectorRow(ConnectorRow row) {
                this.Rows.Add(row);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ConnectorRow FindByID(long ID) {
                return ((ConnectorRow)(this.Rows.Find(new object[] {
                            ID})));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                ConnectorDataTable cln = ((ConnectorDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new ConnectorDataTable();
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnID = base.Columns["ID"];
                this.columnFlowChart_ID = base.Columns["FlowChart_ID"];
                this.columnConnector_Number = base.Columns["Connector_Number"];
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnID = new global::System.Data.DataColumn("ID", typeof(long), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnID);
                this.columnFlowChart_ID = new global::System.Data.DataColumn("FlowChart_ID", typeof(long), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnFlowChart_ID);
                this.columnConnector_Number = new global::System.Data.DataColumn("Connector_Number", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnConnector_Number);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnID}, true));
                this.columnID.AutoIncrement = true;
                this.columnID.AutoIncrementSeed = 1;
                this.columnID.AllowDBNull = false;
                this.columnID.Unique = true;
                this.columnFlowChart_ID.AllowDBNull = false;
                this.columnConnector_Number.AllowDBNull = false;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ConnectorRow NewConnectorRow() {
                return ((ConnectorRow)(this.NewRow()));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new ConnectorRow(builder);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(ConnectorRow);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.ConnectorRowChanged != null)) {
                    this.ConnectorRowChanged(this, new ConnectorRowChangeEvent(((ConnectorRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.ConnectorRowChanging != null)) {
                    this.ConnectorRowChanging(this, new ConnectorRowChangeEvent(((ConnectorRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.ConnectorRowDeleted != null)) {
                    this.ConnectorRowDeleted(this, new ConnectorRowChangeEvent(((ConnectorRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.ConnectorRowDeleting != null)) {
                    this.ConnectorRowDeleting(this, new ConnectorRowChangeEvent(((ConnectorRow)(e.Row)), e.Action));
                }
            }
        }

        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class BlockTypeDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {

            private global::System.Data.DataColumn columnID;
            private global::System.Data.DataColumn columnDescription;

            public event BlockTypeRowChangeEventHandler BlockTypeRowChanging;
            public event BlockTypeRowChangeEventHandler BlockTypeRowChanged;
            public event BlockTypeRowChangeEventHandler BlockTypeRowDeleting;
            public event BlockTypeRowChangeEventHandler BlockTypeRowDeleted;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public BlockTypeDataTable() {
                this.TableName = "BlockType";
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
            public global::System.Data.DataColumn DescriptionColumn {
                get {
                    return this.columnDescription;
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
            public BlockTypeRow this[int index] {
                get {
                    return ((BlockTypeRow)(this.Rows[index]));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddBlockTypeRow(BlockTypeRow row) {
                this.Rows.Add(row);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public BlockTypeRow FindByID(long ID) {
                return ((BlockTypeRow)(this.Rows.Find(new object[] {
                            ID})));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                BlockTypeDataTable cln = ((BlockTypeDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new BlockTypeDataTable();
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnID = base.Columns["ID"];
                this.columnDescription = base.Columns["Description"];
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnID = new global::System.Data.DataColumn("ID", typeof(long), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnID);
                this.columnDescription = new global::System.Data.DataColumn("Description", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDescription);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnID}, true));
                this.columnID.AllowDBNull = false;
                this.columnID.Unique = true;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public BlockTypeRow NewBlockTypeRow() {
                return ((BlockTypeRow)(this.NewRow()));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new BlockTypeRow(builder);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(BlockTypeRow);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.BlockTypeRowChanged != null)) {
                    this.BlockTypeRowChanged(this, new BlockTypeRowChangeEvent(((BlockTypeRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.BlockTypeRowChanging != null)) {
                    this.BlockTypeRowChanging(this, new BlockTypeRowChangeEvent(((BlockTypeRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.BlockTypeRowDeleted != null)) {
                    this.BlockTypeRowDeleted(this, new BlockTypeRowChangeEvent(((BlockTypeRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.BlockTypeRowDeleting != null)) {
                    this.BlockTypeRowDeleting(this, new BlockTypeRowChangeEvent(((BlockTypeRow)(e.Row)), e.Action));
                }
            }
        }

        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class ConnectionTypeDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {

            private global::System.Data.DataColumn columnID;
            private global::System.Data.DataColumn columnDescription;

            public event ConnectionTypeRowChangeEventHandler ConnectionTypeRowChanging;
            public event ConnectionTypeRowChangeEventHandler ConnectionTypeRowChanged;
            public event ConnectionTypeRowChangeEventHandler ConnectionTypeRowDeleting;
            public event ConnectionTypeRowChangeEventHandler ConnectionTypeRowDeleted;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ConnectionTypeDataTable() {
                this.TableName = "ConnectionType";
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
            public global::System.Data.DataColumn DescriptionColumn {
                get {
                    return this.columnDescription;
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
            public ConnectionTypeRow this[int index] {
                get {
                    return ((ConnectionTypeRow)(this.Rows[index]));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddConnectionTypeRow(ConnectionTypeRow row) {
                this.Rows.Add(row);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ConnectionTypeRow FindByID(long ID) {
                return ((ConnectionTypeRow)(this.Rows.Find(new object[] {
                            ID})));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                ConnectionTypeDataTable cln = ((ConnectionTypeDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new ConnectionTypeDataTable();
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnID = base.Columns["ID"];
                this.columnDescription = base.Columns["Description"];
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnID = new global::System.Data.DataColumn("ID", typeof(long), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnID);
                this.columnDescription = new global::System.Data.DataColumn("Description", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDescription);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnID}, true));
                this.columnID.AllowDBNull = false;
                this.columnID.Unique = true;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ConnectionTypeRow NewConnectionTypeRow() {
                return ((ConnectionTypeRow)(this.NewRow()));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new ConnectionTypeRow(builder);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(ConnectionTypeRow);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.ConnectionTypeRowChanged != null)) {
                    this.ConnectionTypeRowChanged(this, new ConnectionTypeRowChangeEvent(((ConnectionTypeRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.ConnectionTypeRowChanging != null)) {
                    this.ConnectionTypeRowChanging(this, new ConnectionTypeRowChangeEvent(((ConnectionTypeRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.ConnectionTypeRowDeleted != null)) {
                    this.ConnectionTypeRowDeleted(this, new ConnectionTypeRowChangeEvent(((ConnectionTypeRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.ConnectionTypeRowDeleting != null)) {
                    this.ConnectionTypeRowDeleting(this, new ConnectionTypeRowChangeEvent(((ConnectionTypeRow)(e.Row)), e.Action));
                }
            }
        }

        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class AnchorTypeDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {

            private global::System.Data.DataColumn columnID;
            private global::System.Data.DataColumn columnDescription;

            public event AnchorTypeRowChangeEventHandler AnchorTypeRowChanging;
            public event AnchorTypeRowChangeEventHandler AnchorTypeRowChanged;
            public event AnchorTypeRowChangeEventHandler AnchorTypeRowDeleting;
            public event AnchorTypeRowChangeEventHandler AnchorTypeRowDeleted;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public AnchorTypeDataTable() {
                this.TableName = "AnchorType";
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
            public global::System.Data.DataColumn DescriptionColumn {
                get {
                    return this.columnDescription;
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
            public AnchorTypeRow this[int index] {
                get {
                    return ((AnchorTypeRow)(this.Rows[index]));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddAnchorTypeRow(AnchorTypeRow row) {
                this.Rows.Add(row);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public AnchorTypeRow FindByID(long ID) {
                return ((AnchorTypeRow)(this.Rows.Find(new object[] {
                            ID})));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                AnchorTypeDataTable cln = ((AnchorTypeDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new AnchorTypeDataTable();
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnID = base.Columns["ID"];
                this.columnDescription = base.Columns["Description"];
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnID = new global::System.Data.DataColumn("ID", typeof(long), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnID);
                this.columnDescription = new global::System.Data.DataColumn("Description", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDescription);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnID}, true));
                this.columnID.AllowDBNull = false;
                this.columnID.Unique = true;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public AnchorTypeRow NewAnchorTypeRow() {
                return ((AnchorTypeRow)(this.NewRow()));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new AnchorTypeRow(builder);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(AnchorTypeRow);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.AnchorTypeRowChanged != null)) {
                    this.AnchorTypeRowChanged(this, new AnchorTypeRowChangeEvent(((AnchorTypeRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.AnchorTypeRowChanging != null)) {
                    this.AnchorTypeRowChanging(this, new AnchorTypeRowChangeEvent(((AnchorTypeRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.AnchorTypeRowDeleted != null)) {
                    this.AnchorTypeRowDeleted(this, new AnchorTypeRowChangeEvent(((AnchorTypeRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.AnchorTypeRowDeleting != null)) {
                    this.AnchorTypeRowDeleting(this, new AnchorTypeRowChangeEvent(((AnchorTypeRow)(e.Row)), e.Action));
                }
            }
        }

        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class LineTypeDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {

            private global::System.Data.DataColumn columnID;
            private global::System.Data.DataColumn columnDescription;

            public event LineTypeRowChangeEventHandler LineTypeRowChanging;
            public event LineTypeRowChangeEventHandler LineTypeRowChanged;
            public event LineTypeRowChangeEventHandler LineTypeRowDeleting;
            public event LineTypeRowChangeEventHandler LineTypeRowDeleted;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public LineTypeDataTable() {
                this.TableName = "LineType";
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
            public global::System.Data.DataColumn DescriptionColumn {
                get {
                    return this.columnDescription;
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
            public LineTypeRow this[int index] {
                get {
                    return ((LineTypeRow)(this.Rows[index]));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddLineTypeRow(LineTypeRow row) {
                this.Rows.Add(row);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public LineTypeRow FindByID(long ID) {
                return ((LineTypeRow)(this.Rows.Find(new object[] {
                            ID})));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                LineTypeDataTable cln = ((LineTypeDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new LineTypeDataTable();
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnID = base.Columns["ID"];
                this.columnDescription = base.Columns["Description"];
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnID = new global::System.Data.DataColumn("ID", typeof(long), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnID);
                this.columnDescription = new global::System.Data.DataColumn("Description", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDescription);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnID}, true));
                this.columnID.AllowDBNull = false;
                this.columnID.Unique = true;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public LineTypeRow NewLineTypeRow() {
                return ((LineTypeRow)(this.NewRow()));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new LineTypeRow(builder);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(LineTypeRow);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.LineTypeRowChanged != null)) {
                    this.LineTypeRowChanged(this, new LineTypeRowChangeEvent(((LineTypeRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.LineTypeRowChanging != null)) {
                    this.LineTypeRowChanging(this, new LineTypeRowChangeEvent(((LineTypeRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.LineTypeRowDeleted != null)) {
                    this.LineTypeRowDeleted(this, new LineTypeRowChangeEvent(((LineTypeRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.LineTypeRowDeleting != null)) {
                    this.LineTypeRowDeleting(this, new LineTypeRowChangeEvent(((LineTypeRow)(e.Row)), e.Action));
                }
            }
        }

        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class PointDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {

            private global::System.Data.DataColumn columnID;
            private global::System.Data.DataColumn columnConnector_ID;
            private global::System.Data.DataColumn columnSequence;
            private global::System.Data.DataColumn columnRow;
            private global::System.Data.DataColumn columnCol;
            private global::System.Data.DataColumn columnAnchorType_ID;
            private global::System.Data.DataColumn columnLineType_ID;

            public event PointRowChangeEventHandler PointRowChanging;
            public event PointRowChangeEventHandler PointRowChanged;
            public event PointRowChangeEventHandler PointRowDeleting;
            public event PointRowChangeEventHandler PointRowDeleted;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public PointDataTable() {
                this.TableName = "Point";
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
            public global::System.Data.DataColumn Connector_IDColumn {
                get {
                    return this.columnConnector_ID;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn SequenceColumn {
                get {
                    return this.columnSequence;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn RowColumn {
                get {
                    return this.columnRow;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ColColumn {
                get {
                    return this.columnCol;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn AnchorType_IDColumn {
                get {
                    return this.columnAnchorType_ID;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn LineType_IDColumn {
                get {
                    return this.columnLineType_ID;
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
            public PointRow this[int index] {
                get {
                    return ((PointRow)(this.Rows[index]));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddPointRow(PointRow row) {
                this.Rows.Add(row);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public PointRow FindByID(long ID) {
                return ((PointRow)(this.Rows.Find(new object[] {
                            ID})));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                PointDataTable cln = ((PointDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new PointDataTable();
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnID = base.Columns["ID"];
                this.columnConnector_ID = base.Columns["Connector_ID"];
                this.columnSequence = base.Columns["Sequence"];
                this.columnRow = base.Columns["Row"];
                this.columnCol = base.Columns["Col"];
                this.columnAnchorType_ID = base.Columns["AnchorType_ID"];
                this.columnLineType_ID = base.Columns["LineType_ID"];
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnID = new global::System.Data.DataColumn("ID", typeof(long), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnID);
                this.columnConnector_ID = new global::System.Data.DataColumn("Connector_ID", typeof(long), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnConnector_ID);
                this.columnSequence = new global::System.Data.DataColumn("Sequence", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSequence);
                this.columnRow = new global::System.Data.DataColumn("Row", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnRow);
                this.columnCol = new global::System.Data.DataColumn("Col", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCol);
                this.columnAnchorType_ID = new global::System.Data.DataColumn("AnchorType_ID", typeof(long), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAnchorType_ID);
                this.columnLineType_ID = new global::System.Data.DataColumn("LineType_ID", typeof(long), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLineType_ID);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnID}, true));
                this.columnID.AutoIncrement = true;
                this.columnID.AutoIncrementSeed = 1;
                this.columnID.AllowDBNull = false;
                this.columnID.Unique = true;
                this.columnConnector_ID.AllowDBNull = false;
                this.columnSequence.AllowDBNull = false;
                this.columnRow.AllowDBNull = false;
                this.columnCol.AllowDBNull = false;
                this.columnAnchorType_ID.AllowDBNull = false;
                this.columnLineType_ID.AllowDBNull = false;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public PointRow NewPointRow() {
                return ((PointRow)(this.NewRow()));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new PointRow(builder);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(PointRow);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.PointRowChanged != null)) {
                    this.PointRowChanged(this, new PointRowChangeEvent(((PointRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.PointRowChanging != null)) {
                    this.PointRowChanging(this, new PointRowChangeEvent(((PointRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.PointRowDeleted != null)) {
                    this.PointRowDeleted(this, new PointRowChangeEvent(((PointRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.PointRowDeleting != null)) {
                    this.PointRowDeleting(this, new PointRowChangeEvent(((PointRow)(e.Row)), e.Action));
                }
            }
        }

        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class DataTypeDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {

            private global::System.Data.DataColumn columnID;
            private global::System.Data.DataColumn columnSequence;
            private global::System.Data.DataColumn columnPrefix;
            private global::System.Data.DataColumn columnDescription;

            public event DataTypeRowChangeEventHandler DataTypeRowChanging;
            public event DataTypeRowChangeEventHandler DataTypeRowChanged;
            public event DataTypeRowChangeEventHandler DataTypeRowDeleting;
            public event DataTypeRowChangeEventHandler DataTypeRowDeleted;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public DataTypeDataTable() {
                this.TableName = "DataType";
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
            public global::System.Data.DataColumn SequenceColumn {
                get {
                    return this.columnSequence;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn PrefixColumn {
                get {
                    return this.columnPrefix;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn DescriptionColumn {
                get {
                    return this.columnDescription;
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
            public DataTypeRow this[int index] {
                get {
                    return ((DataTypeRow)(this.Rows[index]));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddDataTypeRow(DataTypeRow row) {
                this.Rows.Add(row);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public DataTypeRow FindByID(long ID) {
                return ((DataTypeRow)(this.Rows.Find(new object[] {
                            ID})));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                DataTypeDataTable cln = ((DataTypeDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new DataTypeDataTable();
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnID = base.Columns["ID"];
                this.columnSequence = base.Columns["Sequence"];
                this.columnPrefix = base.Columns["Prefix"];
                this.columnDescription = base.Columns["Description"];
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnID = new global::System.Data.DataColumn("ID", typeof(long), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnID);
                this.columnSequence = new global::System.Data.DataColumn("Sequence", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSequence);
                this.columnPrefix = new global::System.Data.DataColumn("Prefix", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPrefix);
                this.columnDescription = new global::System.Data.DataColumn("Description", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDescription);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnID}, true));
                this.columnID.AllowDBNull = false;
                this.columnID.Unique = true;
                this.columnSequence.AllowDBNull = false;
                this.columnPrefix.AllowDBNull = false;
                this.columnDescription.AllowDBNull = false;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public DataTypeRow NewDataTypeRow() {
                return ((DataTypeRow)(this.NewRow()));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new DataTypeRow(builder);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(DataTypeRow);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.DataTypeRowChanged != null)) {
                    this.DataTypeRowChanged(this, new DataTypeRowChangeEvent(((DataTypeRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.DataTypeRowChanging != null)) {
                    this.DataTypeRowChanging(this, new DataTypeRowChangeEvent(((DataTypeRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.DataTypeRowDeleted != null)) {
                    this.DataTypeRowDeleted(this, new DataTypeRowChangeEvent(((DataTypeRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.DataTypeRowDeleting != null)) {
                    this.DataTypeRowDeleting(this, new DataTypeRowChangeEvent(((DataTypeRow)(e.Row)), e.Action));
                }
            }
        }

        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class Block_DataItemDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {

            private global::System.Data.DataColumn columnID;
            private global::System.Data.DataColumn columnDataItem_ID;
            private global::System.Data.DataColumn columnBlock_ID;
            private global::System.Data.DataColumn columnDescription;

            public event Block_DataItemRowChangeEventHandler Block_DataItemRowChanging;
            public event Block_DataItemRowChangeEventHandler Block_DataItemRowChanged;
            public event Block_DataItemRowChangeEventHandler Block_DataItemRowDeleting;
            public event Block_DataItemRowChangeEventHandler Block_DataItemRowDeleted;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public Block_DataItemDataTable() {
                this.TableName = "Block_DataItem";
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
            public global::System.Data.DataColumn DataItem_IDColumn {
                get {
                    return this.columnDataItem_ID;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn Block_IDColumn {
                get {
                    return this.columnBlock_ID;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn DescriptionColumn {
                get {
                    return this.columnDescription;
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
            public Block_DataItemRow this[int index] {
                get {
                    return ((Block_DataItemRow)(this.Rows[index]));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddBlock_DataItemRow(Block_DataItemRow row) {
                this.Rows.Add(row);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public Block_DataItemRow FindByID(long ID) {
                return ((Block_DataItemRow)(this.Rows.Find(new object[] {
                            ID})));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                Block_DataItemDataTable cln = ((Block_DataItemDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new Block_DataItemDataTable();
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnID = base.Columns["ID"];
                this.columnDataItem_ID = base.Columns["DataItem_ID"];
                this.columnBlock_ID = base.Columns["Block_ID"];
                this.columnDescription = base.Columns["Description"];
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnID = new global::System.Data.DataColumn("ID", typeof(long), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnID);
                this.columnDataItem_ID = new global::System.Data.DataColumn("DataItem_ID", typeof(long), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDataItem_ID);
                this.columnBlock_ID = new global::System.Data.DataColumn("Block_ID", typeof(long), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnBlock_ID);
                this.columnDescription = new global::System.Data.DataColumn("Description", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDescription);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnID}, true));
                this.columnID.AutoIncrement = true;
                this.columnID.AutoIncrementSeed = 1;
                this.columnID.AllowDBNull = false;
                this.columnID.Unique = true;
                this.columnDataItem_ID.AllowDBNull = false;
                this.columnBlock_ID.AllowDBNull = false;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public Block_DataItemRow NewBlock_DataItemRow() {
                return ((Block_DataItemRow)(this.NewRow()));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new Block_DataItemRow(builder);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(Block_DataItemRow);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.Block_DataItemRowChanged != null)) {
                    this.Block_DataItemRowChanged(this, new Block_DataItemRowChangeEvent(((Block_DataItemRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.Block_DataItemRowChanging != null)) {
                    this.Block_DataItemRowChanging(this, new Block_DataItemRowChangeEvent(((Block_DataItemRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.Block_DataItemRowDeleted != null)) {
                    this.Block_DataItemRowDeleted(this, new Block_DataItemRowChangeEvent(((Block_DataItemRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.Block_DataItemRowDeleting != null)) {
                    this.Block_DataItemRowDeleting(this, new Block_DataItemRowChangeEvent(((Block_DataItemRow)(e.Row)), e.Action));
                }
            }
        }

        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class DataItemDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {

            private global::System.Data.DataColumn columnID;
            private global::System.Data.DataColumn columnDataType_ID;
            private global::System.Data.DataColumn columnLogical_ID;
            private global::System.Data.DataColumn columnTag_Name;
            private global::System.Data.DataColumn columnDescription;
            private global::System.Data.DataColumn columnInitial_Value;
            private global::System.Data.DataColumn columnInitial_Bool_Value;
            private global::System.Data.DataColumn columnRetentive;
            private global::System.Data.DataColumn columnSubType_ID;
            private global::System.Data.DataColumn columnAttributes;

            public event DataItemRowChangeEventHandler DataItemRowChanging;
            public event DataItemRowChangeEventHandler DataItemRowChanged;
            public event DataItemRowChangeEventHandler DataItemRowDeleting;
            public event DataItemRowChangeEventHandler DataItemRowDeleted;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public DataItemDataTable() {
                this.TableName = "DataItem";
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
            public global::System.Data.DataColumn DataType_IDColumn {
                get {
                    return this.columnDataType_ID;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn Logical_IDColumn {
                get {
                    return this.columnLogical_ID;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn Tag_NameColumn {
                get {
                    return this.columnTag_Name;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn DescriptionColumn {
                get {
                    return this.columnDescription;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn Initial_ValueColumn {
                get {
                    return this.columnInitial_Value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn Initial_Bool_ValueColumn {
                get {
                    return this.columnInitial_Bool_Value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn RetentiveColumn {
                get {
                    return this.columnRetentive;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn SubType_IDColumn {
                get {
                    return this.columnSubType_ID;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn AttributesColumn {
                get {
                    return this.columnAttributes;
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
            public DataItemRow this[int index] {
                get {
                    return ((DataItemRow)(this.Rows[index]));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddDataItemRow(DataItemRow row) {
                this.Rows.Add(row);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public DataItemRow FindByID(long ID) {
                return ((DataItemRow)(this.Rows.Find(new object[] {
                            ID})));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                DataItemDataTable cln = ((DataItemDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new DataItemDataTable();
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnID = base.Columns["ID"];
                this.columnDataType_ID = base.Columns["DataType_ID"];
                this.columnLogical_ID = base.Columns["Logical_ID"];
                this.columnTag_Name = base.Columns["Tag_Name"];
                this.columnDescription = base.Columns["Description"];
                this.columnInitial_Value = base.Columns["Initial_Value"];
                this.columnInitial_Bool_Value = base.Columns["Initial_Bool_Value"];
                this.columnRetentive = base.Columns["Retentive"];
                this.columnSubType_ID = base.Columns["SubType_ID"];
                this.columnAttributes = base.Columns["Attributes"];
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnID = new global::System.Data.DataColumn("ID", typeof(long), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnID);
                this.columnDataType_ID = new global::System.Data.DataColumn("DataType_ID", typeof(long), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDataType_ID);
                this.columnLogical_ID = new global::System.Data.DataColumn("Logical_ID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLogical_ID);
                this.columnTag_Name = new global::System.Data.DataColumn("Tag_Name", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTag_Name);
                this.columnDescription = new global::System.Data.DataColumn("Description", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDescription);
                this.columnInitial_Value = new global::System.Data.DataColumn("Initial_Value", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnInitial_Value);
                this.columnInitial_Bool_Value = new global::System.Data.DataColumn("Initial_Bool_Value", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnInitial_Bool_Value);
                this.columnRetentive = new global::System.Data.DataColumn("Retentive", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnRetentive);
                this.columnSubType_ID = new global::System.Data.DataColumn("SubType_ID", typeof(long), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSubType_ID);
                this.columnAttributes = new global::System.Data.DataColumn("Attributes", typeof(uint), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAttributes);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnID}, true));
                this.columnID.AutoIncrement = true;
                this.columnID.AutoIncrementSeed = 1;
                this.columnID.AllowDBNull = false;
                this.columnID.Unique = true;
                this.columnDataType_ID.AllowDBNull = false;
                this.columnTag_Name.AllowDBNull = false;
                this.columnAttributes.AllowDBNull = false;
                this.columnAttributes.DefaultValue = ((uint)(0));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public DataItemRow NewDataItemRow() {
                return ((DataItemRow)(this.NewRow()));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new DataItemRow(builder);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(DataItemRow);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.DataItemRowChanged != null)) {
                    this.DataItemRowChanged(this, new DataItemRowChangeEvent(((DataItemRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.DataItemRowChanging != null)) {
                    this.DataItemRowChanging(this, new DataItemRowChangeEvent(((DataItemRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.DataItemRowDeleted != null)) {
                    this.DataItemRowDeleted(this, new DataItemRowChangeEvent(((DataItemRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.DataItemRowDeleting != null)) {
                    this.DataItemRowDeleting(this, new DataItemRowChangeEvent(((DataItemRow)(e.Row)), e.Action));
                }
            }
        }

        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class SubTypeDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {

            private global::System.Data.DataColumn columnID;
            private global::System.Data.DataColumn columnDescription;

            public event SubTypeRowChangeEventHandler SubTypeRowChanging;
            public event SubTypeRowChangeEventHandler SubTypeRowChanged;
            public event SubTypeRowChangeEventHandler SubTypeRowDeleting;
            public event SubTypeRowChangeEventHandler SubTypeRowDeleted;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public SubTypeDataTable() {
                this.TableName = "SubType";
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
            public global::System.Data.DataColumn DescriptionColumn {
                get {
                    return this.columnDescription;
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
            public SubTypeRow this[int index] {
                get {
                    return ((SubTypeRow)(this.Rows[index]));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddSubTypeRow(SubTypeRow row) {
                this.Rows.Add(row);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public SubTypeRow FindByID(long ID) {
                return ((SubTypeRow)(this.Rows.Find(new object[] {
                            ID})));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                SubTypeDataTable cln = ((SubTypeDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new SubTypeDataTable();
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnID = base.Columns["ID"];
                this.columnDescription = base.Columns["Description"];
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnID = new global::System.Data.DataColumn("ID", typeof(long), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnID);
                this.columnDescription = new global::System.Data.DataColumn("Description", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDescription);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnID}, true));
                this.columnID.AllowDBNull = false;
                this.columnID.Unique = true;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public SubTypeRow NewSubTypeRow() {
                return ((SubTypeRow)(this.NewRow()));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new SubTypeRow(builder);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(SubTypeRow);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.SubTypeRowChanged != null)) {
                    this.SubTypeRowChanged(this, new SubTypeRowChangeEvent(((SubTypeRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.SubTypeRowChanging != null)) {
                    this.SubTypeRowChanging(this, new SubTypeRowChangeEvent(((SubTypeRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.SubTypeRowDeleted != null)) {
                    this.SubTypeRowDeleted(this, new SubTypeRowChangeEvent(((SubTypeRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.SubTypeRowDeleting != null)) {
                    this.SubTypeRowDeleting(this, new SubTypeRowChangeEvent(((SubTypeRow)(e.Row)), e.Action));
                }
            }
        }

        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class FlowChart_NotesDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {

            private global::System.Data.DataColumn columnID;
            private global::System.Data.DataColumn columnFlowChart_ID;
            private global::System.Data.DataColumn columnNote_ID;
            private global::System.Data.DataColumn columnText;
            private global::System.Data.DataColumn columnRow;
            private global::System.Data.DataColumn columnCol;
            private global::System.Data.DataColumn columnBorder;
            private global::System.Data.DataColumn columnAlignment;
            private global::System.Data.DataColumn columnFont;
            private global::System.Data.DataColumn columnLayoutRect;

            public event FlowChart_NotesRowChangeEventHandler FlowChart_NotesRowChanging;
            public event FlowChart_NotesRowChangeEventHandler FlowChart_NotesRowChanged;
            public event FlowChart_NotesRowChangeEventHandler FlowChart_NotesRowDeleting;
            public event FlowChart_NotesRowChangeEventHandler FlowChart_NotesRowDeleted;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public FlowChart_NotesDataTable() {
                this.TableName = "FlowChart_Notes";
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
            public global::System.Data.DataColumn FlowChart_IDColumn {
                get {
                    return this.columnFlowChart_ID;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn Note_IDColumn {
                get {
                    return this.columnNote_ID;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn TextColumn {
                get {
                    return this.columnText;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn RowColumn {
                get {
                    return this.columnRow;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ColColumn {
                get {
                    return this.columnCol;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn BorderColumn {
                get {
                    return this.columnBorder;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn AlignmentColumn {
                get {
                    return this.columnAlignment;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn FontColumn {
                get {
                    return this.columnFont;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn LayoutRectColumn {
                get {
                    return this.columnLayoutRect;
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
            public FlowChart_NotesRow this[int index] {
                get {
                    return ((FlowChart_NotesRow)(this.Rows[index]));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddFlowChart_NotesRow(FlowChart_NotesRow row) {
                this.Rows.Add(row);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public FlowChart_NotesRow FindByID(long ID) {
                return ((FlowChart_NotesRow)(this.Rows.Find(new object[] {
                            ID})));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                FlowChart_NotesDataTable cln = ((FlowChart_NotesDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new FlowChart_NotesDataTable();
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnID = base.Columns["ID"];
                this.columnFlowChart_ID = base.Columns["FlowChart_ID"];
                this.columnNote_ID = base.Columns["Note_ID"];
                this.columnText = base.Columns["Text"];
                this.columnRow = base.Columns["Row"];
                this.columnCol = base.Columns["Col"];
                this.columnBorder = base.Columns["Border"];
                this.columnAlignment = base.Columns["Alignment"];
                this.columnFont = base.Columns["Font"];
                this.columnLayoutRect = base.Columns["LayoutRect"];
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnID = new global::System.Data.DataColumn("ID", typeof(long), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnID);
                this.columnFlowChart_ID = new global::System.Data.DataColumn("FlowChart_ID", typeof(long), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnFlowChart_ID);
                this.columnNote_ID = new global::System.Data.DataColumn("Note_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnNote_ID);
                this.columnText = new global::System.Data.DataColumn("Text", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnText);
                this.columnRow = new global::System.Data.DataColumn("Row", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnRow);
                this.columnCol = new global::System.Data.DataColumn("Col", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCol);
                this.columnBorder = new global::System.Data.DataColumn("Border", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnBorder);
                this.columnAlignment = new global::System.Data.DataColumn("Alignment", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAlignment);
                this.columnFont = new global::System.Data.DataColumn("Font", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnFont);
                this.columnLayoutRect = new global::System.Data.DataColumn("LayoutRect", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLayoutRect);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnID}, true));
                this.columnID.AutoIncrement = true;
                this.columnID.AutoIncrementSeed = 1;
                this.columnID.AllowDBNull = false;
                this.columnID.Unique = true;
                this.columnFlowChart_ID.AllowDBNull = false;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public FlowChart_NotesRow NewFlowChart_NotesRow() {
                return ((FlowChart_NotesRow)(this.NewRow()));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new FlowChart_NotesRow(builder);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(FlowChart_NotesRow);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.FlowChart_NotesRowChanged != null)) {
                    this.FlowChart_NotesRowChanged(this, new FlowChart_NotesRowChangeEvent(((FlowChart_NotesRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.FlowChart_NotesRowChanging != null)) {
                    this.FlowChart_NotesRowChanging(this, new FlowChart_NotesRowChangeEvent(((FlowChart_NotesRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.FlowChart_NotesRowDeleted != null)) {
                    this.FlowChart_NotesRowDeleted(this, new FlowChart_NotesRowChangeEvent(((FlowChart_NotesRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.FlowChart_NotesRowDeleting != null)) {
                    this.FlowChart_NotesRowDeleting(this, new FlowChart_NotesRowChangeEvent(((FlowChart_NotesRow)(e.Row)), e.Action));
                }
            }
        }

        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class Project_ErrorsDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {

            private global::System.Data.DataColumn columnID;
            private global::System.Data.DataColumn columnProject_ID;

            public event Project_ErrorsRowChangeEventHandler Project_ErrorsRowChanging;
            public event Project_ErrorsRowChangeEventHandler Project_ErrorsRowChanged;
            public event Project_ErrorsRowChangeEventHandler Project_ErrorsRowDeleting;
            public event Project_ErrorsRowChangeEventHandler Project_ErrorsRowDeleted;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public Project_ErrorsDataTable() {
                this.TableName = "Project_Errors";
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
            public global::System.Data.DataColumn Project_IDColumn {
                get {
                    return this.columnProject_ID;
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
            public Project_ErrorsRow this[int index] {
                get {
                    return ((Project_ErrorsRow)(this.Rows[index]));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddProject_ErrorsRow(Project_ErrorsRow row) {
                this.Rows.Add(row);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public Project_ErrorsRow FindByID(long ID) {
                return ((Project_ErrorsRow)(this.Rows.Find(new object[] {
                            ID})));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                Project_ErrorsDataTable cln = ((Project_ErrorsDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new Project_ErrorsDataTable();
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnID = base.Columns["ID"];
                this.columnProject_ID = base.Columns["Project_ID"];
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnID = new global::System.Data.DataColumn("ID", typeof(long), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnID);
                this.columnProject_ID = new global::System.Data.DataColumn("Project_ID", typeof(long), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnProject_ID);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnID}, true));
                this.columnID.AutoIncrement = true;
                this.columnID.AutoIncrementSeed = 1;
                this.columnID.AllowDBNull = false;
                this.columnID.Unique = true;
                this.columnProject_ID.AllowDBNull = false;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public Project_ErrorsRow NewProject_ErrorsRow() {
                return ((Project_ErrorsRow)(this.NewRow()));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new Project_ErrorsRow(builder);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(Project_ErrorsRow);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.Project_ErrorsRowChanged != null)) {
                    this.Project_ErrorsRowChanged(this, new Project_ErrorsRowChangeEvent(((Project_ErrorsRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.Project_ErrorsRowChanging != null)) {
                    this.Project_ErrorsRowChanging(this, new Project_ErrorsRowChangeEvent(((Project_ErrorsRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.Project_ErrorsRowDeleted != null)) {
                    this.Project_ErrorsRowDeleted(this, new Project_ErrorsRowChangeEvent(((Project_ErrorsRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.Project_ErrorsRowDeleting != null)) {
                    this.Project_ErrorsRowDeleting(this, new Project_ErrorsRowChangeEvent(((Project_ErrorsRow)(e.Row)), e.Action));
                }
            }
        }

        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class Block_ErrorsDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {

            private global::System.Data.DataColumn columnID;
            private global::System.Data.DataColumn columnBlock_ID;

            public event Block_ErrorsRowChangeEventHandler Block_ErrorsRowChanging;
            public event Block_ErrorsRowChangeEventHandler Block_ErrorsRowChanged;
            public event Block_ErrorsRowChangeEventHandler Block_ErrorsRowDeleting;
            public event Block_ErrorsRowChangeEventHandler Block_ErrorsRowDeleted;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public Block_ErrorsDataTable() {
                this.TableName = "Block_Errors";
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
            public global::System.Data.DataColumn Block_IDColumn {
                get {
                    return this.columnBlock_ID;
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
            public Block_ErrorsRow this[int index] {
                get {
                    return ((Block_ErrorsRow)(this.Rows[index]));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddBlock_ErrorsRow(Block_ErrorsRow row) {
                this.Rows.Add(row);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public Block_ErrorsRow FindByID(long ID) {
                return ((Block_ErrorsRow)(this.Rows.Find(new object[] {
                            ID})));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                Block_ErrorsDataTable cln = ((Block_ErrorsDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new Block_ErrorsDataTable();
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnID = base.Columns["ID"];
                this.columnBlock_ID = base.Columns["Block_ID"];
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnID = new global::System.Data.DataColumn("ID", typeof(long), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnID);
                this.columnBlock_ID = new global::System.Data.DataColumn("Block_ID", typeof(long), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnBlock_ID);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnID}, true));
                this.columnID.AutoIncrement = true;
                this.columnID.AutoIncrementSeed = 1;
                this.columnID.AllowDBNull = false;
                this.columnID.Unique = true;
                this.columnBlock_ID.AllowDBNull = false;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public Block_ErrorsRow NewBlock_ErrorsRow() {
                return ((Block_ErrorsRow)(this.NewRow()));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new Block_ErrorsRow(builder);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(Block_ErrorsRow);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.Block_ErrorsRowChanged != null)) {
                    this.Block_ErrorsRowChanged(this, new Block_ErrorsRowChangeEvent(((Block_ErrorsRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.Block_ErrorsRowChanging != null)) {
                    this.Block_ErrorsRowChanging(this, new Block_ErrorsRowChangeEvent(((Block_ErrorsRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.Block_ErrorsRowDeleted != null)) {
                    this.Block_ErrorsRowDeleted(this, new Block_ErrorsRowChangeEvent(((Block_ErrorsRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.Block_ErrorsRowDeleting != null)) {
                    this.Block_ErrorsRowDeleting(this, new Block_ErrorsRowChangeEvent(((Block_ErrorsRow)(e.Row)), e.Action));
                }
            }
        }

        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class MessageFieldDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {

            private global::System.Data.DataColumn columnID;
            private global::System.Data.DataColumn columnDataItem_ID;
            private global::System.Data.DataColumn columnCell;
            private global::System.Data.DataColumn columnText;

            public event MessageFieldRowChangeEventHandler MessageFieldRowChanging;
            public event MessageFieldRowChangeEventHandler MessageFieldRowChanged;
            public event MessageFieldRowChangeEventHandler MessageFieldRowDeleting;
            public event MessageFieldRowChangeEventHandler MessageFieldRowDeleted;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public MessageFieldDataTable() {
                this.TableName = "MessageField";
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
            public global::System.Data.DataColumn DataItem_IDColumn {
                get {
                    return this.columnDataItem_ID;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn CellColumn {
                get {
                    return this.columnCell;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn TextColumn {
                get {
                    return this.columnText;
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
            public MessageFieldRow this[int index] {
                get {
                    return ((MessageFieldRow)(this.Rows[index]));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddMessageFieldRow(MessageFieldRow row) {
                this.Rows.Add(row);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public MessageFieldRow FindByID(long ID) {
                return ((MessageFieldRow)(this.Rows.Find(new object[] {
                            ID})));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                MessageFieldDataTable cln = ((MessageFieldDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new MessageFieldDataTable();
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnID = base.Columns["ID"];
                this.columnDataItem_ID = base.Columns["DataItem_ID"];
                this.columnCell = base.Columns["Cell"];
                this.columnText = base.Columns["Text"];
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnID = new global::System.Data.DataColumn("ID", typeof(long), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnID);
                this.columnDataItem_ID = new global::System.Data.DataColumn("DataItem_ID", typeof(long), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDataItem_ID);
                this.columnCell = new global::System.Data.DataColumn("Cell", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCell);
                this.columnText = new global::System.Data.DataColumn("Text", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnText);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnID}, true));
                this.columnID.AutoIncrement = true;
                this.columnID.AutoIncrementSeed = 1;
                this.columnID.AllowDBNull = false;
                this.columnID.Unique = true;
                this.columnDataItem_ID.AllowDBNull = false;
                this.columnCell.AllowDBNull = false;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public MessageFieldRow NewMessageFieldRow() {
                return ((MessageFieldRow)(this.NewRow()));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new MessageFieldRow(builder);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(MessageFieldRow);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.MessageFieldRowChanged != null)) {
                    this.MessageFieldRowChanged(this, new MessageFieldRowChangeEvent(((MessageFieldRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.MessageFieldRowChanging != null)) {
                    this.MessageFieldRowChanging(this, new MessageFieldRowChangeEvent(((MessageFieldRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.MessageFieldRowDeleted != null)) {
                    this.MessageFieldRowDeleted(this, new MessageFieldRowChangeEvent(((MessageFieldRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.MessageFieldRowDeleting != null)) {
                    this.MessageFieldRowDeleting(this, new MessageFieldRowChangeEvent(((MessageFieldRow)(e.Row)), e.Action));
                }
            }
        }

        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class SubTypeRow : global::System.Data.DataRow {

            private SubTypeDataTable tableSubType;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal SubTypeRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableSubType = ((SubTypeDataTable)(this.Table));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public long ID {
                get {
                    return ((long)(this[this.tableSubType.IDColumn]));
                }
                set {
                    this[this.tableSubType.IDColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Description {
                get {
                    try {
                        return ((string)(this[this.tableSubType.DescriptionColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Description\' in table \'SubType\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSubType.DescriptionColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsDescriptionNull() {
                return this.IsNull(this.tableSubType.DescriptionColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetDescriptionNull() {
                this[this.tableSubType.DescriptionColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public DataItemRow[] GetDataItemRows() {
                if ((this.Table.ChildRelations["SubType_DataItem"] == null)) {
                    return new DataItemRow[0];
                }
                else {
                    return ((DataItemRow[])(base.GetChildRows(this.Table.ChildRelations["SubType_DataItem"])));
                }
            }
        }

        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class FlowChart_NotesRow : global::System.Data.DataRow {

            private FlowChart_NotesDataTable tableFlowChart_Notes;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal FlowChart_NotesRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableFlowChart_Notes = ((FlowChart_NotesDataTable)(this.Table));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public long ID {
                get {
                    return ((long)(this[this.tableFlowChart_Notes.IDColumn]));
                }
                set {
                    this[this.tableFlowChart_Notes.IDColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public long FlowChart_ID {
                get {
                    return ((long)(this[this.tableFlowChart_Notes.FlowChart_IDColumn]));
                }
                set {
                    this[this.tableFlowChart_Notes.FlowChart_IDColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int Note_ID {
                get {
                    try {
                        return ((int)(this[this.tableFlowChart_Notes.Note_IDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Note_ID\' in table \'FlowChart_Notes\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableFlowChart_Notes.Note_IDColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Text {
                get {
                    try {
                        return ((string)(this[this.tableFlowChart_Notes.TextColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Text\' in table \'FlowChart_Notes\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableFlowChart_Notes.TextColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int Row {
                get {
                    try {
                        return ((int)(this[this.tableFlowChart_Notes.RowColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Row\' in table \'FlowChart_Notes\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableFlowChart_Notes.RowColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int Col {
                get {
                    try {
                        return ((int)(this[this.tableFlowChart_Notes.ColColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Col\' in table \'FlowChart_Notes\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableFlowChart_Notes.ColColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool Border {
                get {
                    try {
                        return ((bool)(this[this.tableFlowChart_Notes.BorderColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Border\' in table \'FlowChart_Notes\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableFlowChart_Notes.BorderColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int Alignment {
                get {
                    try {
                        return ((int)(this[this.tableFlowChart_Notes.AlignmentColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Alignment\' in table \'FlowChart_Notes\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableFlowChart_Notes.AlignmentColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Font {
                get {
                    try {
                        return ((string)(this[this.tableFlowChart_Notes.FontColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Font\' in table \'FlowChart_Notes\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableFlowChart_Notes.FontColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string LayoutRect {
                get {
                    try {
                        return ((string)(this[this.tableFlowChart_Notes.LayoutRectColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'LayoutRect\' in table \'FlowChart_Notes\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableFlowChart_Notes.LayoutRectColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public FlowChartRow FlowChartRow {
                get {
                    return ((FlowChartRow)(this.GetParentRow(this.Table.ParentRelations["FlowChart_FlowChart_Notes"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["FlowChart_FlowChart_Notes"]);
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsNote_IDNull() {
                return this.IsNull(this.tableFlowChart_Notes.Note_IDColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetNote_IDNull() {
                this[this.tableFlowChart_Notes.Note_IDColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsTextNull() {
                return this.IsNull(this.tableFlowChart_Notes.TextColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetTextNull() {
                this[this.tableFlowChart_Notes.TextColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsRowNull() {
                return this.IsNull(this.tableFlowChart_Notes.RowColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetRowNull() {
                this[this.tableFlowChart_Notes.RowColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsColNull() {
                return this.IsNull(this.tableFlowChart_Notes.ColColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetColNull() {
                this[this.tableFlowChart_Notes.ColColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsBorderNull() {
                return this.IsNull(this.tableFlowChart_Notes.BorderColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetBorderNull() {
                this[this.tableFlowChart_Notes.BorderColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsAlignmentNull() {
                return this.IsNull(this.tableFlowChart_Notes.AlignmentColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetAlignmentNull() {
                this[this.tableFlowChart_Notes.AlignmentColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsFontNull() {
                return this.IsNull(this.tableFlowChart_Notes.FontColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetFontNull() {
                this[this.tableFlowChart_Notes.FontColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsLayoutRectNull() {
                return this.IsNull(this.tableFlowChart_Notes.LayoutRectColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetLayoutRectNull() {
                this[this.tableFlowChart_Notes.LayoutRectColumn] = global::System.Convert.DBNull;
            }
        }

        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class Project_ErrorsRow : global::System.Data.DataRow {

            private Project_ErrorsDataTable tableProject_Errors;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal Project_ErrorsRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableProject_Errors = ((Project_ErrorsDataTable)(this.Table));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public long ID {
                get {
                    return ((long)(this[this.tableProject_Errors.IDColumn]));
                }
                set {
                    this[this.tableProject_Errors.IDColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public long Project_ID {
                get {
                    return ((long)(this[this.tableProject_Errors.Project_IDColumn]));
                }
                set {
                    this[this.tableProject_Errors.Project_IDColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ProjectRow ProjectRow {
                get {
                    return ((ProjectRow)(this.GetParentRow(this.Table.ParentRelations["Project_Project_Errors"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["Project_Project_Errors"]);
                }
            }
        }

        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class Block_ErrorsRow : global::System.Data.DataRow {

            private Block_ErrorsDataTable tableBlock_Errors;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal Block_ErrorsRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableBlock_Errors = ((Block_ErrorsDataTable)(this.Table));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public long ID {
                get {
                    return ((long)(this[this.tableBlock_Errors.IDColumn]));
                }
                set {
                    this[this.tableBlock_Errors.IDColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public long Block_ID {
                get {
                    return ((long)(this[this.tableBlock_Errors.Block_IDColumn]));
                }
                set {
                    this[this.tableBlock_Errors.Block_IDColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public BlockRow BlockRow {
                get {
                    return ((BlockRow)(this.GetParentRow(this.Table.ParentRelations["Block_Block_Errors"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["Block_Block_Errors"]);
                }
            }
        }

        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class MessageFieldRow : global::System.Data.DataRow {

            private MessageFieldDataTable tableMessageField;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal MessageFieldRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableMessageField = ((MessageFieldDataTable)(this.Table));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public long ID {
                get {
                    return ((long)(this[this.tableMessageField.IDColumn]));
                }
                set {
                    this[this.tableMessageField.IDColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public long DataItem_ID {
                get {
                    return ((long)(this[this.tableMessageField.DataItem_IDColumn]));
                }
                set {
                    this[this.tableMessageField.DataItem_IDColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int Cell {
                get {
                    return ((int)(this[this.tableMessageField.CellColumn]));
                }
                set {
                    this[this.tableMessageField.CellColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Text {
                get {
                    try {
                        return ((string)(this[this.tableMessageField.TextColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Text\' in table \'MessageField\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableMessageField.TextColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsTextNull() {
                return this.IsNull(this.tableMessageField.TextColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetTextNull() {
                this[this.tableMessageField.TextColumn] = global::System.Convert.DBNull;
            }
        }

        /// <summary>
        ///Row event argument class
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class ProjectRowChangeEvent : global::System.EventArgs {

            private ProjectRow eventRow;

            private global::System.Data.DataRowAction eventAction;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ProjectRowChangeEvent(ProjectRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ProjectRow Row {
                get {
                    return this.eventRow;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }

        /// <summary>
        ///Row event argument class
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class FlowChartRowChangeEvent : global::System.EventArgs {

            private FlowChartRow eventRow;

            private global::System.Data.DataRowAction eventAction;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public FlowChartRowChangeEvent(FlowChartRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public FlowChartRow Row {
                get {
                    return this.eventRow;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }

        /// <summary>
        ///Row event argument class
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class BlockRowChangeEvent : global::System.EventArgs {

            private BlockRow eventRow;

            private global::System.Data.DataRowAction eventAction;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public BlockRowChangeEvent(BlockRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public BlockRow Row {
                get {
                    return this.eventRow;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }

        /// <summary>
        ///Row event argument class
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class ConnectionRowChangeEvent : global::System.EventArgs {

            private ConnectionRow eventRow;

            private global::System.Data.DataRowAction eventAction;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ConnectionRowChangeEvent(ConnectionRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ConnectionRow Row {
                get {
                    return this.eventRow;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }

        /// <summary>
        ///Row event argument class
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class ConnectorRowChangeEvent : global::System.EventArgs {

            private ConnectorRow eventRow;

            private global::System.Data.DataRowAction eventAction;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ConnectorRowChangeEvent(ConnectorRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ConnectorRow Row {
                get {
                    return this.eventRow;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }

        /// <summary>
        ///Row event argument class
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class BlockTypeRowChangeEvent : global::System.EventArgs {

            private BlockTypeRow eventRow;

            private global::System.Data.DataRowAction eventAction;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public BlockTypeRowChangeEvent(BlockTypeRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public BlockTypeRow Row {
                get {
                    return this.eventRow;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }

        /// <summary>
        ///Row event argument class
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class ConnectionTypeRowChangeEvent : global::System.EventArgs {

            private ConnectionTypeRow eventRow;

            private global::System.Data.DataRowAction eventAction;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ConnectionTypeRowChangeEvent(ConnectionTypeRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ConnectionTypeRow Row {
                get {
                    return this.eventRow;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }

        /// <summary>
        ///Row event argument class
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class AnchorTypeRowChangeEvent : global::System.EventArgs {

            private AnchorTypeRow eventRow;

            private global::System.Data.DataRowAction eventAction;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public AnchorTypeRowChangeEvent(AnchorTypeRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public AnchorTypeRow Row {
                get {
                    return this.eventRow;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }

        /// <summary>
        ///Row event argument class
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class LineTypeRowChangeEvent : global::System.EventArgs {

            private LineTypeRow eventRow;

            private global::System.Data.DataRowAction eventAction;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public LineTypeRowChangeEvent(LineTypeRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public LineTypeRow Row {
                get {
                    return this.eventRow;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }

        /// <summary>
        ///Row event argument class
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class PointRowChangeEvent : global::System.EventArgs {

            private PointRow eventRow;

            private global::System.Data.DataRowAction eventAction;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public PointRowChangeEvent(PointRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public PointRow Row {
                get {
                    return this.eventRow;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }

        /// <summary>
        ///Row event argument class
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class DataTypeRowChangeEvent : global::System.EventArgs {

            private DataTypeRow eventRow;

            private global::System.Data.DataRowAction eventAction;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public DataTypeRowChangeEvent(DataTypeRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public DataTypeRow Row {
                get {
                    return this.eventRow;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }

        /// <summary>
        ///Row event argument class
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class Block_DataItemRowChangeEvent : global::System.EventArgs {

            private Block_DataItemRow eventRow;

            private global::System.Data.DataRowAction eventAction;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public Block_DataItemRowChangeEvent(Block_DataItemRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public Block_DataItemRow Row {
                get {
                    return this.eventRow;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }

        /// <summary>
        ///Row event argument class
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class DataItemRowChangeEvent : global::System.EventArgs {

            private DataItemRow eventRow;

            private global::System.Data.DataRowAction eventAction;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public DataItemRowChangeEvent(DataItemRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public DataItemRow Row {
                get {
                    return this.eventRow;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }
    }
}
