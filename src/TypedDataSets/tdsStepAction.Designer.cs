namespace cz.belletix.workflow.workflowbase.TypedDataSets {
    
    
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class tdsStepAction : global::System.Data.DataSet {
        
        private STEPACTIONDataTable tableSTEPACTION;

        public tdsStepAction() {
            this.tableSTEPACTION = new STEPACTIONDataTable();
            base.Tables.Add(this.tableSTEPACTION);
        }

        public STEPACTIONDataTable STEPACTION {
            get {
                return this.tableSTEPACTION;
            }
        }

        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        public partial class STEPACTIONDataTable : global::System.Data.TypedTableBase<STEPACTIONRow> {
            private global::System.Data.DataColumn columnIDSTEPACTION;
            private global::System.Data.DataColumn columnIDSTEP;
            private global::System.Data.DataColumn columnIDACTTYPE;
            private global::System.Data.DataColumn columnIDUSER;
            private global::System.Data.DataColumn columnCODEACTTYPE;
            private global::System.Data.DataColumn columnNAMEACTTYPE;
            private global::System.Data.DataColumn columnACTIONDATE;

            public STEPACTIONDataTable() {
                this.TableName = "STEPACTION";
                this.columnIDSTEPACTION = new global::System.Data.DataColumn("IDSTEPACTION", typeof(long));
                base.Columns.Add(this.columnIDSTEPACTION);
                this.columnIDSTEP = new global::System.Data.DataColumn("IDSTEP", typeof(long));
                base.Columns.Add(this.columnIDSTEP);
                this.columnIDACTTYPE = new global::System.Data.DataColumn("IDACTTYPE", typeof(long));
                base.Columns.Add(this.columnIDACTTYPE);
                this.columnIDUSER = new global::System.Data.DataColumn("IDUSER", typeof(long));
                base.Columns.Add(this.columnIDUSER);
                this.columnCODEACTTYPE = new global::System.Data.DataColumn("CODEACTTYPE", typeof(string));
                base.Columns.Add(this.columnCODEACTTYPE);
                this.columnNAMEACTTYPE = new global::System.Data.DataColumn("NAMEACTTYPE", typeof(string));
                base.Columns.Add(this.columnNAMEACTTYPE);
                this.columnACTIONDATE = new global::System.Data.DataColumn("ACTIONDATE", typeof(global::System.DateTime));
                base.Columns.Add(this.columnACTIONDATE);
            }

            public global::System.Data.DataColumn IDSTEPACTIONColumn {
                get {
                    return this.columnIDSTEPACTION;
                }
            }

            public global::System.Data.DataColumn IDSTEPColumn {
                get {
                    return this.columnIDSTEP;
                }
            }

            public global::System.Data.DataColumn IDACTTYPEColumn {
                get {
                    return this.columnIDACTTYPE;
                }
            }

            public global::System.Data.DataColumn IDUSERColumn {
                get {
                    return this.columnIDUSER;
                }
            }

            public global::System.Data.DataColumn CODEACTTYPEColumn {
                get {
                    return this.columnCODEACTTYPE;
                }
            }

            public global::System.Data.DataColumn NAMEACTTYPEColumn {
                get {
                    return this.columnNAMEACTTYPE;
                }
            }

            public global::System.Data.DataColumn ACTIONDATEColumn {
                get {
                    return this.columnACTIONDATE;
                }
            }

            public STEPACTIONRow this[int index] {
                get {
                    return ((STEPACTIONRow)(this.Rows[index]));
                }
            }

            public STEPACTIONRow NewSTEPACTIONRow() {
                return ((STEPACTIONRow)(this.NewRow()));
            }

            public void AddSTEPACTIONRow(STEPACTIONRow row) {
                this.Rows.Add(row);
            }

            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new STEPACTIONRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(STEPACTIONRow);
            }
        }

        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class STEPACTIONRow : global::System.Data.DataRow {

            private STEPACTIONDataTable tableSTEPACTION;

            internal STEPACTIONRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableSTEPACTION = ((STEPACTIONDataTable)(this.Table));
            }

            public long IDSTEPACTION {
                get {
                    try {
                        return ((long)(this[this.tableSTEPACTION.IDSTEPACTIONColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IDSTEPACTION\' in table \'STEPACTION\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSTEPACTION.IDSTEPACTIONColumn] = value;
                }
            }

            public long IDSTEP {
                get {
                    try {
                        return ((long)(this[this.tableSTEPACTION.IDSTEPColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IDSTEP\' in table \'STEPACTION\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSTEPACTION.IDSTEPColumn] = value;
                }
            }

            public long IDACTTYPE {
                get {
                    try {
                        return ((long)(this[this.tableSTEPACTION.IDACTTYPEColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IDACTTYPE\' in table \'STEPACTION\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSTEPACTION.IDACTTYPEColumn] = value;
                }
            }

            public long IDUSER {
                get {
                    try {
                        return ((long)(this[this.tableSTEPACTION.IDUSERColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IDUSER\' in table \'STEPACTION\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSTEPACTION.IDUSERColumn] = value;
                }
            }

            public string CODEACTTYPE {
                get {
                    try {
                        return ((string)(this[this.tableSTEPACTION.CODEACTTYPEColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'CODEACTTYPE\' in table \'STEPACTION\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSTEPACTION.CODEACTTYPEColumn] = value;
                }
            }

            public string NAMEACTTYPE {
                get {
                    try {
                        return ((string)(this[this.tableSTEPACTION.NAMEACTTYPEColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'NAMEACTTYPE\' in table \'STEPACTION\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSTEPACTION.NAMEACTTYPEColumn] = value;
                }
            }

            public global::System.DateTime ACTIONDATE {
                get {
                    try {
                        return ((global::System.DateTime)(this[this.tableSTEPACTION.ACTIONDATEColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ACTIONDATE\' in table \'STEPACTION\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSTEPACTION.ACTIONDATEColumn] = value;
                }
            }
        }
    }
}
