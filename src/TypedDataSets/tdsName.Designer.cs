namespace cz.belletix.workflow.workflowbase.TypedDataSets {
    
    
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    [global::System.Serializable()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.ComponentModel.ToolboxItem(true)]
    [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedDataSetSchema")]
    [global::System.Xml.Serialization.XmlRootAttribute("tdsName")]
    [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.DataSet")]
    public partial class tdsName : global::System.Data.DataSet {
        
        private NAM_NAMEDataTable tableNAM_NAME;

        public tdsName() {
            this.tableNAM_NAME = new NAM_NAMEDataTable();
            base.Tables.Add(this.tableNAM_NAME);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
        public NAM_NAMEDataTable NAM_NAME {
            get {
                return this.tableNAM_NAME;
            }
        }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
        public delegate void NAM_NAMERowChangeEventHandler(object sender, NAM_NAMERowChangeEvent e);

        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        public partial class NAM_NAMEDataTable : global::System.Data.TypedTableBase<NAM_NAMERow> {
            private global::System.Data.DataColumn columnID0;
            private global::System.Data.DataColumn columnNAME;
            private global::System.Data.DataColumn columnSHORTNAME;
            private global::System.Data.DataColumn columnIDNAME;

            public NAM_NAMEDataTable() {
                this.TableName = "NAM_NAME";
                this.columnID0 = new global::System.Data.DataColumn("ID0", typeof(long));
                base.Columns.Add(this.columnID0);
                this.columnNAME = new global::System.Data.DataColumn("NAME", typeof(string));
                base.Columns.Add(this.columnNAME);
                this.columnSHORTNAME = new global::System.Data.DataColumn("SHORTNAME", typeof(string));
                base.Columns.Add(this.columnSHORTNAME);
                this.columnIDNAME = new global::System.Data.DataColumn("IDNAME", typeof(long));
                base.Columns.Add(this.columnIDNAME);
            }

            public global::System.Data.DataColumn ID0Column {
                get {
                    return this.columnID0;
                }
            }

            public global::System.Data.DataColumn NAMEColumn {
                get {
                    return this.columnNAME;
                }
            }

            public global::System.Data.DataColumn SHORTNAMEColumn {
                get {
                    return this.columnSHORTNAME;
                }
            }

            public global::System.Data.DataColumn IDNAMEColumn {
                get {
                    return this.columnIDNAME;
                }
            }

            public NAM_NAMERow this[int index] {
                get {
                    return ((NAM_NAMERow)(this.Rows[index]));
                }
            }

            public NAM_NAMERow NewNAM_NAMERow() {
                return ((NAM_NAMERow)(this.NewRow()));
            }

            public void AddNAM_NAMERow(NAM_NAMERow row) {
                this.Rows.Add(row);
            }

            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new NAM_NAMERow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(NAM_NAMERow);
            }
        }

        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class NAM_NAMERow : global::System.Data.DataRow {
            
            private NAM_NAMEDataTable tableNAM_NAME;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            internal NAM_NAMERow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableNAM_NAME = ((NAM_NAMEDataTable)(this.Table));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public long ID0 {
                get {
                    try {
                        return ((long)(this[this.tableNAM_NAME.ID0Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ID0\' in table \'NAM_NAME\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableNAM_NAME.ID0Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public string NAME {
                get {
                    if ((this.IsNAMENull())) {
                        return null;
                    }
                    else {
                        return ((string)(this[this.tableNAM_NAME.NAMEColumn]));
                    }
                }
                set {
                    this[this.tableNAM_NAME.NAMEColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public string SHORTNAME {
                get {
                    if ((this.IsSHORTNAMENull())) {
                        return null;
                    }
                    else {
                        return ((string)(this[this.tableNAM_NAME.SHORTNAMEColumn]));
                    }
                }
                set {
                    this[this.tableNAM_NAME.SHORTNAMEColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public long IDNAME {
                get {
                    try {
                        return ((long)(this[this.tableNAM_NAME.IDNAMEColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Methods not typed due to the Column \'IDNAME\' has been used by another field, or n" +
                                "ot allow Null.", e);
                    }
                }
                set {
                    this[this.tableNAM_NAME.IDNAMEColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public bool IsNAMENull() {
                return this.IsNull(this.tableNAM_NAME.NAMEColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public bool IsSHORTNAMENull() {
                return this.IsNull(this.tableNAM_NAME.SHORTNAMEColumn);
            }
        }
        
        /// <summary>
        ///Row event argument class
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
        public class NAM_NAMERowChangeEvent : global::System.EventArgs {
            
            private NAM_NAMERow eventRow;

            private global::System.Data.DataRowAction eventAction;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public NAM_NAMERowChangeEvent(NAM_NAMERow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public NAM_NAMERow Row {
                get {
                    return this.eventRow;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public global::System.Data.DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }
    }
}

#pragma warning restore 1591
