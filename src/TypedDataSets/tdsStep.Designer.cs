namespace cz.belletix.workflow.workflowbase.TypedDataSets {
    
    
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class tdsStep : global::System.Data.DataSet {
        
        private STEPDataTable tableSTEP;

        public tdsStep() {
            this.tableSTEP = new STEPDataTable();
            base.Tables.Add(this.tableSTEP);
        }

        public STEPDataTable STEP {
            get {
                return this.tableSTEP;
            }
        }

        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        public partial class STEPDataTable : global::System.Data.TypedTableBase<STEPRow> {
            private global::System.Data.DataColumn columnIDSTEP;
            private global::System.Data.DataColumn columnIDSTEPTEMPLATE;
            private global::System.Data.DataColumn columnIDPROCESS;
            private global::System.Data.DataColumn columnIDSTEPGROUP;
            private global::System.Data.DataColumn columnCODE;
            private global::System.Data.DataColumn columnSTATECODE;
            private global::System.Data.DataColumn columnNAME;

            public STEPDataTable() {
                this.TableName = "STEP";
                this.columnIDSTEP = new global::System.Data.DataColumn("IDSTEP", typeof(long));
                base.Columns.Add(this.columnIDSTEP);
                this.columnIDSTEPTEMPLATE = new global::System.Data.DataColumn("IDSTEPTEMPLATE", typeof(long));
                base.Columns.Add(this.columnIDSTEPTEMPLATE);
                this.columnIDPROCESS = new global::System.Data.DataColumn("IDPROCESS", typeof(long));
                base.Columns.Add(this.columnIDPROCESS);
                this.columnIDSTEPGROUP = new global::System.Data.DataColumn("IDSTEPGROUP", typeof(long));
                base.Columns.Add(this.columnIDSTEPGROUP);
                this.columnCODE = new global::System.Data.DataColumn("CODE", typeof(string));
                base.Columns.Add(this.columnCODE);
                this.columnSTATECODE = new global::System.Data.DataColumn("STATECODE", typeof(string));
                base.Columns.Add(this.columnSTATECODE);
                this.columnNAME = new global::System.Data.DataColumn("NAME", typeof(string));
                base.Columns.Add(this.columnNAME);
            }

            public global::System.Data.DataColumn IDSTEPColumn {
                get {
                    return this.columnIDSTEP;
                }
            }

            public global::System.Data.DataColumn IDSTEPTEMPLATEColumn {
                get {
                    return this.columnIDSTEPTEMPLATE;
                }
            }

            public global::System.Data.DataColumn IDPROCESSColumn {
                get {
                    return this.columnIDPROCESS;
                }
            }

            public global::System.Data.DataColumn IDSTEPGROUPColumn {
                get {
                    return this.columnIDSTEPGROUP;
                }
            }

            public global::System.Data.DataColumn CODEColumn {
                get {
                    return this.columnCODE;
                }
            }

            public global::System.Data.DataColumn STATECODEColumn {
                get {
                    return this.columnSTATECODE;
                }
            }

            public global::System.Data.DataColumn NAMEColumn {
                get {
                    return this.columnNAME;
                }
            }

            public STEPRow this[int index] {
                get {
                    return ((STEPRow)(this.Rows[index]));
                }
            }

            public STEPRow NewSTEPRow() {
                return ((STEPRow)(this.NewRow()));
            }

            public void AddSTEPRow(STEPRow row) {
                this.Rows.Add(row);
            }

            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new STEPRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(STEPRow);
            }
        }

        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class STEPRow : global::System.Data.DataRow {

            private STEPDataTable tableSTEP;

            internal STEPRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableSTEP = ((STEPDataTable)(this.Table));
            }

            public long IDSTEP {
                get {
                    try {
                        return ((long)(this[this.tableSTEP.IDSTEPColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IDSTEP\' in table \'STEP\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSTEP.IDSTEPColumn] = value;
                }
            }

            public long IDSTEPTEMPLATE {
                get {
                    try {
                        return ((long)(this[this.tableSTEP.IDSTEPTEMPLATEColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IDSTEPTEMPLATE\' in table \'STEP\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSTEP.IDSTEPTEMPLATEColumn] = value;
                }
            }

            public long IDPROCESS {
                get {
                    try {
                        return ((long)(this[this.tableSTEP.IDPROCESSColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IDPROCESS\' in table \'STEP\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSTEP.IDPROCESSColumn] = value;
                }
            }

            public long IDSTEPGROUP {
                get {
                    try {
                        return ((long)(this[this.tableSTEP.IDSTEPGROUPColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IDSTEPGROUP\' in table \'STEP\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSTEP.IDSTEPGROUPColumn] = value;
                }
            }

            public string CODE {
                get {
                    try {
                        return ((string)(this[this.tableSTEP.CODEColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'CODE\' in table \'STEP\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSTEP.CODEColumn] = value;
                }
            }

            public string STATECODE {
                get {
                    try {
                        return ((string)(this[this.tableSTEP.STATECODEColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'STATECODE\' in table \'STEP\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSTEP.STATECODEColumn] = value;
                }
            }

            public string NAME {
                get {
                    try {
                        return ((string)(this[this.tableSTEP.NAMEColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'NAME\' in table \'STEP\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSTEP.NAMEColumn] = value;
                }
            }
        }
    }
}
