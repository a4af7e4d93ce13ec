namespace cz.belletix.workflow.workflowbase.TypedDataSets {
    
    
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class tdsStepTemplate : global::System.Data.DataSet {
        
        private STEPTEMPLATEDataTable tableSTEPTEMPLATE;

        public tdsStepTemplate() {
            this.tableSTEPTEMPLATE = new STEPTEMPLATEDataTable();
            base.Tables.Add(this.tableSTEPTEMPLATE);
        }

        public STEPTEMPLATEDataTable STEPTEMPLATE {
            get {
                return this.tableSTEPTEMPLATE;
            }
        }

        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        public partial class STEPTEMPLATEDataTable : global::System.Data.TypedTableBase<STEPTEMPLATERow> {
            private global::System.Data.DataColumn columnIDSTEPTEMPLATE;
            private global::System.Data.DataColumn columnIDPROCESSTEMPLATE;
            private global::System.Data.DataColumn columnIDSTEPGROUPTEMPLATE;
            private global::System.Data.DataColumn columnRULESETDEFINITION;
            private global::System.Data.DataColumn columnCODE;
            private global::System.Data.DataColumn columnVALIDFROM;
            private global::System.Data.DataColumn columnVALIDTO;
            private global::System.Data.DataColumn columnSTATECODE;
            private global::System.Data.DataColumn columnNAME;

            public STEPTEMPLATEDataTable() {
                this.TableName = "STEPTEMPLATE";
                this.columnIDSTEPTEMPLATE = new global::System.Data.DataColumn("IDSTEPTEMPLATE", typeof(long));
                base.Columns.Add(this.columnIDSTEPTEMPLATE);
                this.columnIDPROCESSTEMPLATE = new global::System.Data.DataColumn("IDPROCESSTEMPLATE", typeof(long));
                base.Columns.Add(this.columnIDPROCESSTEMPLATE);
                this.columnIDSTEPGROUPTEMPLATE = new global::System.Data.DataColumn("IDSTEPGROUPTEMPLATE", typeof(long));
                base.Columns.Add(this.columnIDSTEPGROUPTEMPLATE);
                this.columnRULESETDEFINITION = new global::System.Data.DataColumn("RULESETDEFINITION", typeof(string));
                base.Columns.Add(this.columnRULESETDEFINITION);
                this.columnCODE = new global::System.Data.DataColumn("CODE", typeof(string));
                base.Columns.Add(this.columnCODE);
                this.columnVALIDFROM = new global::System.Data.DataColumn("VALIDFROM", typeof(global::System.DateTime));
                base.Columns.Add(this.columnVALIDFROM);
                this.columnVALIDTO = new global::System.Data.DataColumn("VALIDTO", typeof(global::System.DateTime));
                base.Columns.Add(this.columnVALIDTO);
                this.columnSTATECODE = new global::System.Data.DataColumn("STATECODE", typeof(string));
                base.Columns.Add(this.columnSTATECODE);
                this.columnNAME = new global::System.Data.DataColumn("NAME", typeof(string));
                base.Columns.Add(this.columnNAME);
            }

            public global::System.Data.DataColumn IDSTEPTEMPLATEColumn {
                get {
                    return this.columnIDSTEPTEMPLATE;
                }
            }

            public global::System.Data.DataColumn IDPROCESSTEMPLATEColumn {
                get {
                    return this.columnIDPROCESSTEMPLATE;
                }
            }

            public global::System.Data.DataColumn IDSTEPGROUPTEMPLATEColumn {
                get {
                    return this.columnIDSTEPGROUPTEMPLATE;
                }
            }

            public global::System.Data.DataColumn RULESETDEFINITIONColumn {
                get {
                    return this.columnRULESETDEFINITION;
                }
            }

            public global::System.Data.DataColumn CODEColumn {
                get {
                    return this.columnCODE;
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

            public STEPTEMPLATERow this[int index] {
                get {
                    return ((STEPTEMPLATERow)(this.Rows[index]));
                }
            }

            public STEPTEMPLATERow NewSTEPTEMPLATERow() {
                return ((STEPTEMPLATERow)(this.NewRow()));
            }

            public void AddSTEPTEMPLATERow(STEPTEMPLATERow row) {
                this.Rows.Add(row);
            }

            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new STEPTEMPLATERow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(STEPTEMPLATERow);
            }
        }

        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class STEPTEMPLATERow : global::System.Data.DataRow {

            private STEPTEMPLATEDataTable tableSTEPTEMPLATE;

            internal STEPTEMPLATERow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableSTEPTEMPLATE = ((STEPTEMPLATEDataTable)(this.Table));
            }

            public long IDSTEPTEMPLATE {
                get {
                    try {
                        return ((long)(this[this.tableSTEPTEMPLATE.IDSTEPTEMPLATEColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IDSTEPTEMPLATE\' in table \'STEPTEMPLATE\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSTEPTEMPLATE.IDSTEPTEMPLATEColumn] = value;
                }
            }

            public long IDPROCESSTEMPLATE {
                get {
                    try {
                        return ((long)(this[this.tableSTEPTEMPLATE.IDPROCESSTEMPLATEColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IDPROCESSTEMPLATE\' in table \'STEPTEMPLATE\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSTEPTEMPLATE.IDPROCESSTEMPLATEColumn] = value;
                }
            }

            public long IDSTEPGROUPTEMPLATE {
                get {
                    try {
                        return ((long)(this[this.tableSTEPTEMPLATE.IDSTEPGROUPTEMPLATEColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IDSTEPGROUPTEMPLATE\' in table \'STEPTEMPLATE\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSTEPTEMPLATE.IDSTEPGROUPTEMPLATEColumn] = value;
                }
            }

            public string RULESETDEFINITION {
                get {
                    try {
                        return ((string)(this[this.tableSTEPTEMPLATE.RULESETDEFINITIONColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'RULESETDEFINITION\' in table \'STEPTEMPLATE\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSTEPTEMPLATE.RULESETDEFINITIONColumn] = value;
                }
            }

            public string CODE {
                get {
                    try {
                        return ((string)(this[this.tableSTEPTEMPLATE.CODEColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'CODE\' in table \'STEPTEMPLATE\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSTEPTEMPLATE.CODEColumn] = value;
                }
            }

            public global::System.DateTime VALIDFROM {
                get {
                    try {
                        return ((global::System.DateTime)(this[this.tableSTEPTEMPLATE.VALIDFROMColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'VALIDFROM\' in table \'STEPTEMPLATE\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSTEPTEMPLATE.VALIDFROMColumn] = value;
                }
            }

            public global::System.DateTime VALIDTO {
                get {
                    try {
                        return ((global::System.DateTime)(this[this.tableSTEPTEMPLATE.VALIDTOColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'VALIDTO\' in table \'STEPTEMPLATE\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSTEPTEMPLATE.VALIDTOColumn] = value;
                }
            }

            public string STATECODE {
                get {
                    try {
                        return ((string)(this[this.tableSTEPTEMPLATE.STATECODEColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'STATECODE\' in table \'STEPTEMPLATE\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSTEPTEMPLATE.STATECODEColumn] = value;
                }
            }

            public string NAME {
                get {
                    try {
                        return ((string)(this[this.tableSTEPTEMPLATE.NAMEColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'NAME\' in table \'STEPTEMPLATE\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSTEPTEMPLATE.NAMEColumn] = value;
                }
            }
        }
    }
}
