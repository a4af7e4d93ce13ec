namespace cz.belletix.workflow.workflowbase.TypedDataSets {
    
    
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class tdsProcess : global::System.Data.DataSet {
        
        private PROCESSDataTable tablePROCESS;

        public tdsProcess() {
            this.tablePROCESS = new PROCESSDataTable();
            base.Tables.Add(this.tablePROCESS);
        }

        public PROCESSDataTable PROCESS {
            get {
                return this.tablePROCESS;
            }
        }

        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        public partial class PROCESSDataTable : global::System.Data.TypedTableBase<PROCESSRow> {
            private global::System.Data.DataColumn columnIDPROCESS;
            private global::System.Data.DataColumn columnIDPROCESSTEMPLATE;
            private global::System.Data.DataColumn columnCODE;
            private global::System.Data.DataColumn columnIDAUTHOR;
            private global::System.Data.DataColumn columnSTATECODE;
            private global::System.Data.DataColumn columnNAME;

            public PROCESSDataTable() {
                this.TableName = "PROCESS";
                this.columnIDPROCESS = new global::System.Data.DataColumn("IDPROCESS", typeof(long));
                base.Columns.Add(this.columnIDPROCESS);
                this.columnIDPROCESSTEMPLATE = new global::System.Data.DataColumn("IDPROCESSTEMPLATE", typeof(long));
                base.Columns.Add(this.columnIDPROCESSTEMPLATE);
                this.columnCODE = new global::System.Data.DataColumn("CODE", typeof(string));
                base.Columns.Add(this.columnCODE);
                this.columnIDAUTHOR = new global::System.Data.DataColumn("IDAUTHOR", typeof(long));
                base.Columns.Add(this.columnIDAUTHOR);
                this.columnSTATECODE = new global::System.Data.DataColumn("STATECODE", typeof(string));
                base.Columns.Add(this.columnSTATECODE);
                this.columnNAME = new global::System.Data.DataColumn("NAME", typeof(string));
                base.Columns.Add(this.columnNAME);
            }

            public global::System.Data.DataColumn IDPROCESSColumn {
                get {
                    return this.columnIDPROCESS;
                }
            }

            public global::System.Data.DataColumn IDPROCESSTEMPLATEColumn {
                get {
                    return this.columnIDPROCESSTEMPLATE;
                }
            }

            public global::System.Data.DataColumn CODEColumn {
                get {
                    return this.columnCODE;
                }
            }

            public global::System.Data.DataColumn IDAUTHORColumn {
                get {
                    return this.columnIDAUTHOR;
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

            public PROCESSRow this[int index] {
                get {
                    return ((PROCESSRow)(this.Rows[index]));
                }
            }

            public PROCESSRow NewPROCESSRow() {
                return ((PROCESSRow)(this.NewRow()));
            }

            public void AddPROCESSRow(PROCESSRow row) {
                this.Rows.Add(row);
            }

            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new PROCESSRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(PROCESSRow);
            }
        }

        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class PROCESSRow : global::System.Data.DataRow {

            private PROCESSDataTable tablePROCESS;

            internal PROCESSRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tablePROCESS = ((PROCESSDataTable)(this.Table));
            }

            public long IDPROCESS {
                get {
                    try {
                        return ((long)(this[this.tablePROCESS.IDPROCESSColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IDPROCESS\' in table \'PROCESS\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePROCESS.IDPROCESSColumn] = value;
                }
            }

            public long IDPROCESSTEMPLATE {
                get {
                    try {
                        return ((long)(this[this.tablePROCESS.IDPROCESSTEMPLATEColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IDPROCESSTEMPLATE\' in table \'PROCESS\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePROCESS.IDPROCESSTEMPLATEColumn] = value;
                }
            }

            public string CODE {
                get {
                    try {
                        return ((string)(this[this.tablePROCESS.CODEColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'CODE\' in table \'PROCESS\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePROCESS.CODEColumn] = value;
                }
            }

            public long IDAUTHOR {
                get {
                    try {
                        return ((long)(this[this.tablePROCESS.IDAUTHORColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IDAUTHOR\' in table \'PROCESS\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePROCESS.IDAUTHORColumn] = value;
                }
            }

            public string STATECODE {
                get {
                    try {
                        return ((string)(this[this.tablePROCESS.STATECODEColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'STATECODE\' in table \'PROCESS\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePROCESS.STATECODEColumn] = value;
                }
            }

            public string NAME {
                get {
                    try {
                        return ((string)(this[this.tablePROCESS.NAMEColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'NAME\' in table \'PROCESS\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePROCESS.NAMEColumn] = value;
                }
            }
        }
    }
}
