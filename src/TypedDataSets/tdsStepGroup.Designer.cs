namespace cz.belletix.workflow.workflowbase.TypedDataSets {
    
    
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class tdsStepGroup : global::System.Data.DataSet {
        
        private STEPGROUPDataTable tableSTEPGROUP;

        public tdsStepGroup() {
            this.tableSTEPGROUP = new STEPGROUPDataTable();
            base.Tables.Add(this.tableSTEPGROUP);
        }

        public STEPGROUPDataTable STEPGROUP {
            get {
                return this.tableSTEPGROUP;
            }
        }

        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        public partial class STEPGROUPDataTable : global::System.Data.TypedTableBase<STEPGROUPRow> {
            private global::System.Data.DataColumn columnIDSTEPGROUP;
            private global::System.Data.DataColumn columnIDSTEPGROUPTEMPLATE;
            private global::System.Data.DataColumn columnCODE;
            private global::System.Data.DataColumn columnIDPROCESS;
            private global::System.Data.DataColumn columnNAME;

            public STEPGROUPDataTable() {
                this.TableName = "STEPGROUP";
                this.columnIDSTEPGROUP = new global::System.Data.DataColumn("IDSTEPGROUP", typeof(long));
                base.Columns.Add(this.columnIDSTEPGROUP);
                this.columnIDSTEPGROUPTEMPLATE = new global::System.Data.DataColumn("IDSTEPGROUPTEMPLATE", typeof(long));
                base.Columns.Add(this.columnIDSTEPGROUPTEMPLATE);
                this.columnCODE = new global::System.Data.DataColumn("CODE", typeof(string));
                base.Columns.Add(this.columnCODE);
                this.columnIDPROCESS = new global::System.Data.DataColumn("IDPROCESS", typeof(long));
                base.Columns.Add(this.columnIDPROCESS);
                this.columnNAME = new global::System.Data.DataColumn("NAME", typeof(string));
                base.Columns.Add(this.columnNAME);
            }

            public global::System.Data.DataColumn IDSTEPGROUPColumn {
                get {
                    return this.columnIDSTEPGROUP;
                }
            }

            public global::System.Data.DataColumn IDSTEPGROUPTEMPLATEColumn {
                get {
                    return this.columnIDSTEPGROUPTEMPLATE;
                }
            }

            public global::System.Data.DataColumn CODEColumn {
                get {
                    return this.columnCODE;
                }
            }

            public global::System.Data.DataColumn IDPROCESSColumn {
                get {
                    return this.columnIDPROCESS;
                }
            }

            public global::System.Data.DataColumn NAMEColumn {
                get {
                    return this.columnNAME;
                }
            }

            public STEPGROUPRow this[int index] {
                get {
                    return ((STEPGROUPRow)(this.Rows[index]));
                }
            }

            public STEPGROUPRow NewSTEPGROUPRow() {
                return ((STEPGROUPRow)(this.NewRow()));
            }

            public void AddSTEPGROUPRow(STEPGROUPRow row) {
                this.Rows.Add(row);
            }

            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new STEPGROUPRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(STEPGROUPRow);
            }
        }

        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class STEPGROUPRow : global::System.Data.DataRow {

            private STEPGROUPDataTable tableSTEPGROUP;

            internal STEPGROUPRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableSTEPGROUP = ((STEPGROUPDataTable)(this.Table));
            }

            public long IDSTEPGROUP {
                get {
                    try {
                        return ((long)(this[this.tableSTEPGROUP.IDSTEPGROUPColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IDSTEPGROUP\' in table \'STEPGROUP\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSTEPGROUP.IDSTEPGROUPColumn] = value;
                }
            }

            public long IDSTEPGROUPTEMPLATE {
                get {
                    try {
                        return ((long)(this[this.tableSTEPGROUP.IDSTEPGROUPTEMPLATEColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IDSTEPGROUPTEMPLATE\' in table \'STEPGROUP\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSTEPGROUP.IDSTEPGROUPTEMPLATEColumn] = value;
                }
            }

            public string CODE {
                get {
                    try {
                        return ((string)(this[this.tableSTEPGROUP.CODEColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'CODE\' in table \'STEPGROUP\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSTEPGROUP.CODEColumn] = value;
                }
            }

            public long IDPROCESS {
                get {
                    try {
                        return ((long)(this[this.tableSTEPGROUP.IDPROCESSColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IDPROCESS\' in table \'STEPGROUP\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSTEPGROUP.IDPROCESSColumn] = value;
                }
            }

            public string NAME {
                get {
                    try {
                        return ((string)(this[this.tableSTEPGROUP.NAMEColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'NAME\' in table \'STEPGROUP\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSTEPGROUP.NAMEColumn] = value;
                }
            }
        }
    }
}
