namespace cz.belletix.workflow.workflowbase.TypedDataSets {
    
    
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class tdsStepRule : global::System.Data.DataSet {
        
        private STEPRULEDataTable tableSTEPRULE;

        public tdsStepRule() {
            this.tableSTEPRULE = new STEPRULEDataTable();
            base.Tables.Add(this.tableSTEPRULE);
        }

        public STEPRULEDataTable STEPRULE {
            get {
                return this.tableSTEPRULE;
            }
        }

        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        public partial class STEPRULEDataTable : global::System.Data.TypedTableBase<STEPRULERow> {
            private global::System.Data.DataColumn columnIDSTEPRULE;
            private global::System.Data.DataColumn columnIDSTEPRULETEMPLATE;
            private global::System.Data.DataColumn columnID0;
            private global::System.Data.DataColumn columnCODE;
            private global::System.Data.DataColumn columnRULEDESC;
            private global::System.Data.DataColumn columnMANUALLYEDITED;
            private global::System.Data.DataColumn columnVALIDFROM;
            private global::System.Data.DataColumn columnVALIDTO;

            public STEPRULEDataTable() {
                this.TableName = "STEPRULE";
                this.columnIDSTEPRULE = new global::System.Data.DataColumn("IDSTEPRULE", typeof(long));
                base.Columns.Add(this.columnIDSTEPRULE);
                this.columnIDSTEPRULETEMPLATE = new global::System.Data.DataColumn("IDSTEPRULETEMPLATE", typeof(long));
                base.Columns.Add(this.columnIDSTEPRULETEMPLATE);
                this.columnID0 = new global::System.Data.DataColumn("ID0", typeof(long));
                base.Columns.Add(this.columnID0);
                this.columnCODE = new global::System.Data.DataColumn("CODE", typeof(string));
                base.Columns.Add(this.columnCODE);
                this.columnRULEDESC = new global::System.Data.DataColumn("RULEDESC", typeof(string));
                base.Columns.Add(this.columnRULEDESC);
                this.columnMANUALLYEDITED = new global::System.Data.DataColumn("MANUALLYEDITED", typeof(string));
                base.Columns.Add(this.columnMANUALLYEDITED);
                this.columnVALIDFROM = new global::System.Data.DataColumn("VALIDFROM", typeof(global::System.DateTime));
                base.Columns.Add(this.columnVALIDFROM);
                this.columnVALIDTO = new global::System.Data.DataColumn("VALIDTO", typeof(global::System.DateTime));
                base.Columns.Add(this.columnVALIDTO);
            }

            public global::System.Data.DataColumn IDSTEPRULEColumn {
                get {
                    return this.columnIDSTEPRULE;
                }
            }

            public global::System.Data.DataColumn IDSTEPRULETEMPLATEColumn {
                get {
                    return this.columnIDSTEPRULETEMPLATE;
                }
            }

            public global::System.Data.DataColumn ID0Column {
                get {
                    return this.columnID0;
                }
            }

            public global::System.Data.DataColumn CODEColumn {
                get {
                    return this.columnCODE;
                }
            }

            public global::System.Data.DataColumn RULEDESCColumn {
                get {
                    return this.columnRULEDESC;
                }
            }

            public global::System.Data.DataColumn MANUALLYEDITEDColumn {
                get {
                    return this.columnMANUALLYEDITED;
                }
            }

            public global::System.Data.DataColumn VALIDFROMColumn {
                get {
                    return this.columnVALIDFROM;
                }
            }

            public global::System.Data.DataColumn VALIDTOColumn {
                get {
                    return this.columnVALIDTO;
                }
            }

            public STEPRULERow this[int index] {
                get {
                    return ((STEPRULERow)(this.Rows[index]));
                }
            }

            public STEPRULERow NewSTEPRULERow() {
                return ((STEPRULERow)(this.NewRow()));
            }

            public void AddSTEPRULERow(STEPRULERow row) {
                this.Rows.Add(row);
            }

            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new STEPRULERow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(STEPRULERow);
            }
        }

        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class STEPRULERow : global::System.Data.DataRow {

            private STEPRULEDataTable tableSTEPRULE;

            internal STEPRULERow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableSTEPRULE = ((STEPRULEDataTable)(this.Table));
            }

            public long IDSTEPRULE {
                get {
                    try {
                        return ((long)(this[this.tableSTEPRULE.IDSTEPRULEColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IDSTEPRULE\' in table \'STEPRULE\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSTEPRULE.IDSTEPRULEColumn] = value;
                }
            }

            public long IDSTEPRULETEMPLATE {
                get {
                    try {
                        return ((long)(this[this.tableSTEPRULE.IDSTEPRULETEMPLATEColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IDSTEPRULETEMPLATE\' in table \'STEPRULE\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSTEPRULE.IDSTEPRULETEMPLATEColumn] = value;
                }
            }

            public long ID0 {
                get {
                    try {
                        return ((long)(this[this.tableSTEPRULE.ID0Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ID0\' in table \'STEPRULE\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSTEPRULE.ID0Column] = value;
                }
            }

            public string CODE {
                get {
                    try {
                        return ((string)(this[this.tableSTEPRULE.CODEColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'CODE\' in table \'STEPRULE\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSTEPRULE.CODEColumn] = value;
                }
            }

            public string RULEDESC {
                get {
                    try {
                        return ((string)(this[this.tableSTEPRULE.RULEDESCColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'RULEDESC\' in table \'STEPRULE\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSTEPRULE.RULEDESCColumn] = value;
                }
            }

            public string MANUALLYEDITED {
                get {
                    try {
                        return ((string)(this[this.tableSTEPRULE.MANUALLYEDITEDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'MANUALLYEDITED\' in table \'STEPRULE\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSTEPRULE.MANUALLYEDITEDColumn] = value;
                }
            }

            public global::System.DateTime VALIDFROM {
                get {
                    try {
                        return ((global::System.DateTime)(this[this.tableSTEPRULE.VALIDFROMColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'VALIDFROM\' in table \'STEPRULE\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSTEPRULE.VALIDFROMColumn] = value;
                }
            }

            public global::System.DateTime VALIDTO {
                get {
                    try {
                        return ((global::System.DateTime)(this[this.tableSTEPRULE.VALIDTOColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'VALIDTO\' in table \'STEPRULE\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSTEPRULE.VALIDTOColumn] = value;
                }
            }
        }
    }
}
