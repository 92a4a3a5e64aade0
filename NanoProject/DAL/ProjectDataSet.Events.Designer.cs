namespace NanoProject.DAL {
    using System;
    

    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    public partial class ProjectDataSet : global::System.Data.DataSet {
        
        public delegate void ProjectRowChangeEventHandler(object sender, ProjectRowChangeEvent e);
        
        public delegate void DataItemRowChangeEventHandler(object sender, DataItemRowChangeEvent e);
        
        public delegate void BlockTypeRowChangeEventHandler(object sender, BlockTypeRowChangeEvent e);
        
        public delegate void BlockRowChangeEventHandler(object sender, BlockRowChangeEvent e);
        
        public delegate void LineTypeRowChangeEventHandler(object sender, LineTypeRowChangeEvent e);
        
        public delegate void PointRowChangeEventHandler(object sender, PointRowChangeEvent e);
        
        public delegate void FlowChartRowChangeEventHandler(object sender, FlowChartRowChangeEvent e);
        
        public delegate void Project_ErrorsRowChangeEventHandler(object sender, Project_ErrorsRowChangeEvent e);
        
        public delegate void DataTypeRowChangeEventHandler(object sender, DataTypeRowChangeEvent e);
        
        public delegate void AnchorTypeRowChangeEventHandler(object sender, AnchorTypeRowChangeEvent e);
        
        public delegate void Block_ErrorsRowChangeEventHandler(object sender, Block_ErrorsRowChangeEvent e);
        
        public delegate void FlowChart_NotesRowChangeEventHandler(object sender, FlowChart_NotesRowChangeEvent e);
        
        public delegate void ConnectionTypeRowChangeEventHandler(object sender, ConnectionTypeRowChangeEvent e);
        
        public delegate void ConnectionRowChangeEventHandler(object sender, ConnectionRowChangeEvent e);
        
        public delegate void ConnectorRowChangeEventHandler(object sender, ConnectorRowChangeEvent e);
        
        public delegate void MessageFieldRowChangeEventHandler(object sender, MessageFieldRowChangeEvent e);
        
        public delegate void Block_DataItemRowChangeEventHandler(object sender, Block_DataItemRowChangeEvent e);
        
        public delegate void SubTypeRowChangeEventHandler(object sender, SubTypeRowChangeEvent e);
        
        /// <summary>
        ///Row event argument class
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class SubTypeRowChangeEvent : global::System.EventArgs {
            
            private SubTypeRow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public SubTypeRowChangeEvent(SubTypeRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public SubTypeRow Row {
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
        public class FlowChart_NotesRowChangeEvent : global::System.EventArgs {
            
            private FlowChart_NotesRow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public FlowChart_NotesRowChangeEvent(FlowChart_NotesRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public FlowChart_NotesRow Row {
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
        public class Project_ErrorsRowChangeEvent : global::System.EventArgs {
            
            private Project_ErrorsRow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public Project_ErrorsRowChangeEvent(Project_ErrorsRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public Project_ErrorsRow Row {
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
        public class Block_ErrorsRowChangeEvent : global::System.EventArgs {
            
            private Block_ErrorsRow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public Block_ErrorsRowChangeEvent(Block_ErrorsRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public Block_ErrorsRow Row {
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
        public class MessageFieldRowChangeEvent : global::System.EventArgs {
            
            private MessageFieldRow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public MessageFieldRowChangeEvent(MessageFieldRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public MessageFieldRow Row {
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
