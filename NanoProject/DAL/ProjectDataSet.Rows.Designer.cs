namespace NanoProject.DAL {

    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    public partial class ProjectDataSet : global::System.Data.DataSet {

        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class ConnectionRow : global::System.Data.DataRow {

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public long ConnectionType_ID {
                get {
                    try {
                        return ((long)(this[this.tableConnection.ConnectionType_IDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ConnectionType_ID\' in table \'Connection\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableConnection.ConnectionType_IDColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public long Connection_Block_ID {
                get {
                    try {
                        return ((long)(this[this.tableConnection.Connection_Block_IDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Connection_Block_ID\' in table \'Connection\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableConnection.Connection_Block_IDColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public long Src_AnchorType_ID {
                get {
                    try {
                        return ((long)(this[this.tableConnection.Src_AnchorType_IDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Src_AnchorType_ID\' in table \'Connection\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableConnection.Src_AnchorType_IDColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public long Dst_AnchorType_ID {
                get {
                    try {
                        return ((long)(this[this.tableConnection.Dst_AnchorType_IDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Dst_AnchorType_ID\' in table \'Connection\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableConnection.Dst_AnchorType_IDColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool One_Scan_Wait {
                get {
                    try {
                        return ((bool)(this[this.tableConnection.One_Scan_WaitColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'One_Scan_Wait\' in table \'Connection\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableConnection.One_Scan_WaitColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public BlockRow BlockRow {
                get {
                    return ((BlockRow)(this.GetParentRow(this.Table.ParentRelations["Block_Connection"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["Block_Connection"]);
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ConnectionTypeRow ConnectionTypeRow {
                get {
                    return ((ConnectionTypeRow)(this.GetParentRow(this.Table.ParentRelations["Connection_Connection_Type"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["Connection_Connection_Type"]);
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public AnchorTypeRow AnchorTypeRowByAnchorType_Connection {
                get {
                    return ((AnchorTypeRow)(this.GetParentRow(this.Table.ParentRelations["AnchorType_Connection"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["AnchorType_Connection"]);
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public AnchorTypeRow AnchorTypeRowByAnchorType_Connection1 {
                get {
                    return ((AnchorTypeRow)(this.GetParentRow(this.Table.ParentRelations["AnchorType_Connection1"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["AnchorType_Connection1"]);
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsConnectionType_IDNull() {
                return this.IsNull(this.tableConnection.ConnectionType_IDColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetConnectionType_IDNull() {
                this[this.tableConnection.ConnectionType_IDColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsConnection_Block_IDNull() {
                return this.IsNull(this.tableConnection.Connection_Block_IDColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetConnection_Block_IDNull() {
                this[this.tableConnection.Connection_Block_IDColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsSrc_AnchorType_IDNull() {
                return this.IsNull(this.tableConnection.Src_AnchorType_IDColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetSrc_AnchorType_IDNull() {
                this[this.tableConnection.Src_AnchorType_IDColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsDst_AnchorType_IDNull() {
                return this.IsNull(this.tableConnection.Dst_AnchorType_IDColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetDst_AnchorType_IDNull() {
                this[this.tableConnection.Dst_AnchorType_IDColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsOne_Scan_WaitNull() {
                return this.IsNull(this.tableConnection.One_Scan_WaitColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetOne_Scan_WaitNull() {
                this[this.tableConnection.One_Scan_WaitColumn] = global::System.Convert.DBNull;
            }
        }

        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class ConnectorRow : global::System.Data.DataRow {
            
            private ConnectorDataTable tableConnector;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal ConnectorRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableConnector = ((ConnectorDataTable)(this.Table));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public long ID {
                get {
                    return ((long)(this[this.tableConnector.IDColumn]));
                }
                set {
                    this[this.tableConnector.IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public long FlowChart_ID {
                get {
                    return ((long)(this[this.tableConnector.FlowChart_IDColumn]));
                }
                set {
                    this[this.tableConnector.FlowChart_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int Connector_Number {
                get {
                    return ((int)(this[this.tableConnector.Connector_NumberColumn]));
                }
                set {
                    this[this.tableConnector.Connector_NumberColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public FlowChartRow FlowChartRow {
                get {
                    return ((FlowChartRow)(this.GetParentRow(this.Table.ParentRelations["FlowChart_Segment"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["FlowChart_Segment"]);
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public PointRow[] GetPointRows() {
                if ((this.Table.ChildRelations["Point_Connector"] == null)) {
                    return new PointRow[0];
                }
                else {
                    return ((PointRow[])(base.GetChildRows(this.Table.ChildRelations["Point_Connector"])));
                }
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class BlockTypeRow : global::System.Data.DataRow {
            
            private BlockTypeDataTable tableBlockType;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal BlockTypeRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableBlockType = ((BlockTypeDataTable)(this.Table));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public long ID {
                get {
                    return ((long)(this[this.tableBlockType.IDColumn]));
                }
                set {
                    this[this.tableBlockType.IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Description {
                get {
                    try {
                        return ((string)(this[this.tableBlockType.DescriptionColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Description\' in table \'BlockType\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableBlockType.DescriptionColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsDescriptionNull() {
                return this.IsNull(this.tableBlockType.DescriptionColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetDescriptionNull() {
                this[this.tableBlockType.DescriptionColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public BlockRow[] GetBlockRows() {
                if ((this.Table.ChildRelations["Block_Block_Type"] == null)) {
                    return new BlockRow[0];
                }
                else {
                    return ((BlockRow[])(base.GetChildRows(this.Table.ChildRelations["Block_Block_Type"])));
                }
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class ConnectionTypeRow : global::System.Data.DataRow {
            
            private ConnectionTypeDataTable tableConnectionType;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal ConnectionTypeRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableConnectionType = ((ConnectionTypeDataTable)(this.Table));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public long ID {
                get {
                    return ((long)(this[this.tableConnectionType.IDColumn]));
                }
                set {
                    this[this.tableConnectionType.IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Description {
                get {
                    try {
                        return ((string)(this[this.tableConnectionType.DescriptionColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Description\' in table \'ConnectionType\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableConnectionType.DescriptionColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsDescriptionNull() {
                return this.IsNull(this.tableConnectionType.DescriptionColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetDescriptionNull() {
                this[this.tableConnectionType.DescriptionColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ConnectionRow[] GetConnectionRows() {
                if ((this.Table.ChildRelations["Connection_Connection_Type"] == null)) {
                    return new ConnectionRow[0];
                }
                else {
                    return ((ConnectionRow[])(base.GetChildRows(this.Table.ChildRelations["Connection_Connection_Type"])));
                }
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class AnchorTypeRow : global::System.Data.DataRow {
            
            private AnchorTypeDataTable tableAnchorType;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal AnchorTypeRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableAnchorType = ((AnchorTypeDataTable)(this.Table));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public long ID {
                get {
                    return ((long)(this[this.tableAnchorType.IDColumn]));
                }
                set {
                    this[this.tableAnchorType.IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Description {
                get {
                    try {
                        return ((string)(this[this.tableAnchorType.DescriptionColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Description\' in table \'AnchorType\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableAnchorType.DescriptionColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsDescriptionNull() {
                return this.IsNull(this.tableAnchorType.DescriptionColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetDescriptionNull() {
                this[this.tableAnchorType.DescriptionColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public PointRow[] GetPointRows() {
                if ((this.Table.ChildRelations["AnchorType_Point"] == null)) {
                    return new PointRow[0];
                }
                else {
                    return ((PointRow[])(base.GetChildRows(this.Table.ChildRelations["AnchorType_Point"])));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ConnectionRow[] GetConnectionRowsByAnchorType_Connection() {
                if ((this.Table.ChildRelations["AnchorType_Connection"] == null)) {
                    return new ConnectionRow[0];
                }
                else {
                    return ((ConnectionRow[])(base.GetChildRows(this.Table.ChildRelations["AnchorType_Connection"])));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ConnectionRow[] GetConnectionRowsByAnchorType_Connection1() {
                if ((this.Table.ChildRelations["AnchorType_Connection1"] == null)) {
                    return new ConnectionRow[0];
                }
                else {
                    return ((ConnectionRow[])(base.GetChildRows(this.Table.ChildRelations["AnchorType_Connection1"])));
                }
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class LineTypeRow : global::System.Data.DataRow {
            
            private LineTypeDataTable tableLineType;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal LineTypeRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableLineType = ((LineTypeDataTable)(this.Table));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public long ID {
                get {
                    return ((long)(this[this.tableLineType.IDColumn]));
                }
                set {
                    this[this.tableLineType.IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Description {
                get {
                    try {
                        return ((string)(this[this.tableLineType.DescriptionColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Description\' in table \'LineType\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableLineType.DescriptionColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsDescriptionNull() {
                return this.IsNull(this.tableLineType.DescriptionColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetDescriptionNull() {
                this[this.tableLineType.DescriptionColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public PointRow[] GetPointRows() {
                if ((this.Table.ChildRelations["LineType_Point"] == null)) {
                    return new PointRow[0];
                }
                else {
                    return ((PointRow[])(base.GetChildRows(this.Table.ChildRelations["LineType_Point"])));
                }
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class PointRow : global::System.Data.DataRow {
            
            private PointDataTable tablePoint;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal PointRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tablePoint = ((PointDataTable)(this.Table));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public long ID {
                get {
                    return ((long)(this[this.tablePoint.IDColumn]));
                }
                set {
                    this[this.tablePoint.IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public long Connector_ID {
                get {
                    return ((long)(this[this.tablePoint.Connector_IDColumn]));
                }
                set {
                    this[this.tablePoint.Connector_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int Sequence {
                get {
                    return ((int)(this[this.tablePoint.SequenceColumn]));
                }
                set {
                    this[this.tablePoint.SequenceColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int Row {
                get {
                    return ((int)(this[this.tablePoint.RowColumn]));
                }
                set {
                    this[this.tablePoint.RowColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int Col {
                get {
                    return ((int)(this[this.tablePoint.ColColumn]));
                }
                set {
                    this[this.tablePoint.ColColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public long AnchorType_ID {
                get {
                    return ((long)(this[this.tablePoint.AnchorType_IDColumn]));
                }
                set {
                    this[this.tablePoint.AnchorType_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public long LineType_ID {
                get {
                    return ((long)(this[this.tablePoint.LineType_IDColumn]));
                }
                set {
                    this[this.tablePoint.LineType_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ConnectorRow ConnectorRow {
                get {
                    return ((ConnectorRow)(this.GetParentRow(this.Table.ParentRelations["Point_Connector"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["Point_Connector"]);
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public LineTypeRow LineTypeRow {
                get {
                    return ((LineTypeRow)(this.GetParentRow(this.Table.ParentRelations["LineType_Point"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["LineType_Point"]);
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public AnchorTypeRow AnchorTypeRow {
                get {
                    return ((AnchorTypeRow)(this.GetParentRow(this.Table.ParentRelations["AnchorType_Point"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["AnchorType_Point"]);
                }
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class DataTypeRow : global::System.Data.DataRow {
            
            private DataTypeDataTable tableDataType;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal DataTypeRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableDataType = ((DataTypeDataTable)(this.Table));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public long ID {
                get {
                    return ((long)(this[this.tableDataType.IDColumn]));
                }
                set {
                    this[this.tableDataType.IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int Sequence {
                get {
                    return ((int)(this[this.tableDataType.SequenceColumn]));
                }
                set {
                    this[this.tableDataType.SequenceColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Prefix {
                get {
                    return ((string)(this[this.tableDataType.PrefixColumn]));
                }
                set {
                    this[this.tableDataType.PrefixColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Description {
                get {
                    return ((string)(this[this.tableDataType.DescriptionColumn]));
                }
                set {
                    this[this.tableDataType.DescriptionColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public DataItemRow[] GetDataItemRows() {
                if ((this.Table.ChildRelations["FK_DataType_DataItem"] == null)) {
                    return new DataItemRow[0];
                }
                else {
                    return ((DataItemRow[])(base.GetChildRows(this.Table.ChildRelations["FK_DataType_DataItem"])));
                }
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class Block_DataItemRow : global::System.Data.DataRow {
            
            private Block_DataItemDataTable tableBlock_DataItem;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal Block_DataItemRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableBlock_DataItem = ((Block_DataItemDataTable)(this.Table));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public long ID {
                get {
                    return ((long)(this[this.tableBlock_DataItem.IDColumn]));
                }
                set {
                    this[this.tableBlock_DataItem.IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public long DataItem_ID {
                get {
                    return ((long)(this[this.tableBlock_DataItem.DataItem_IDColumn]));
                }
                set {
                    this[this.tableBlock_DataItem.DataItem_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public long Block_ID {
                get {
                    return ((long)(this[this.tableBlock_DataItem.Block_IDColumn]));
                }
                set {
                    this[this.tableBlock_DataItem.Block_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Description {
                get {
                    try {
                        return ((string)(this[this.tableBlock_DataItem.DescriptionColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Description\' in table \'Block_DataItem\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableBlock_DataItem.DescriptionColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public BlockRow BlockRow {
                get {
                    return ((BlockRow)(this.GetParentRow(this.Table.ParentRelations["FK_Block_DataItem_Block"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["FK_Block_DataItem_Block"]);
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public DataItemRow DataItemRow {
                get {
                    return ((DataItemRow)(this.GetParentRow(this.Table.ParentRelations["FK_DataItem_Block_DataItem"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["FK_DataItem_Block_DataItem"]);
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsDescriptionNull() {
                return this.IsNull(this.tableBlock_DataItem.DescriptionColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetDescriptionNull() {
                this[this.tableBlock_DataItem.DescriptionColumn] = global::System.Convert.DBNull;
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class DataItemRow : global::System.Data.DataRow {
            
            private DataItemDataTable tableDataItem;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal DataItemRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableDataItem = ((DataItemDataTable)(this.Table));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public long ID {
                get {
                    return ((long)(this[this.tableDataItem.IDColumn]));
                }
                set {
                    this[this.tableDataItem.IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public long DataType_ID {
                get {
                    return ((long)(this[this.tableDataItem.DataType_IDColumn]));
                }
                set {
                    this[this.tableDataItem.DataType_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Logical_ID {
                get {
                    try {
                        return ((string)(this[this.tableDataItem.Logical_IDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Logical_ID\' in table \'DataItem\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDataItem.Logical_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Tag_Name {
                get {
                    return ((string)(this[this.tableDataItem.Tag_NameColumn]));
                }
                set {
                    this[this.tableDataItem.Tag_NameColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Description {
                get {
                    try {
                        return ((string)(this[this.tableDataItem.DescriptionColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Description\' in table \'DataItem\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDataItem.DescriptionColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Initial_Value {
                get {
                    try {
                        return ((string)(this[this.tableDataItem.Initial_ValueColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Initial_Value\' in table \'DataItem\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDataItem.Initial_ValueColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool Initial_Bool_Value {
                get {
                    try {
                        return ((bool)(this[this.tableDataItem.Initial_Bool_ValueColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Initial_Bool_Value\' in table \'DataItem\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDataItem.Initial_Bool_ValueColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool Retentive {
                get {
                    try {
                        return ((bool)(this[this.tableDataItem.RetentiveColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Retentive\' in table \'DataItem\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDataItem.RetentiveColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public long SubType_ID {
                get {
                    try {
                        return ((long)(this[this.tableDataItem.SubType_IDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'SubType_ID\' in table \'DataItem\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDataItem.SubType_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public uint Attributes {
                get {
                    return ((uint)(this[this.tableDataItem.AttributesColumn]));
                }
                set {
                    this[this.tableDataItem.AttributesColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public DataTypeRow DataTypeRow {
                get {
                    return ((DataTypeRow)(this.GetParentRow(this.Table.ParentRelations["FK_DataType_DataItem"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["FK_DataType_DataItem"]);
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public SubTypeRow SubTypeRow {
                get {
                    return ((SubTypeRow)(this.GetParentRow(this.Table.ParentRelations["SubType_DataItem"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["SubType_DataItem"]);
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsLogical_IDNull() {
                return this.IsNull(this.tableDataItem.Logical_IDColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetLogical_IDNull() {
                this[this.tableDataItem.Logical_IDColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsDescriptionNull() {
                return this.IsNull(this.tableDataItem.DescriptionColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetDescriptionNull() {
                this[this.tableDataItem.DescriptionColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsInitial_ValueNull() {
                return this.IsNull(this.tableDataItem.Initial_ValueColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetInitial_ValueNull() {
                this[this.tableDataItem.Initial_ValueColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsInitial_Bool_ValueNull() {
                return this.IsNull(this.tableDataItem.Initial_Bool_ValueColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetInitial_Bool_ValueNull() {
                this[this.tableDataItem.Initial_Bool_ValueColumn] = global::System.Convert.DBNull;
            }
        }
    }
}

#pragma warning restore 1591
