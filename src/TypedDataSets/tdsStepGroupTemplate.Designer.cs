namespace cz.belletix.workflow.workflowbase.TypedDataSets {
    
    
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class tdsStepGroupTemplate : global::System.Data.DataSet {
        
        private STEPGROUPTEMPLATEDataTable tableSTEPGROUPTEMPLATE;

        public tdsStepGroupTemplate() {
            this.tableSTEPGROUPTEMPLATE = new STEPGROUPTEMPLATEDataTable();
            base.Tables.Add(this.tableSTEPGROUPTEMPLATE);
        }

        public STEPGROUPTEMPLATEDataTable STEPGROUPTEMPLATE {
            get {
                return this.tableSTEPGROUPTEMPLATE;
            }
        }

        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        public partial class STEPGROUPTEMPLATEDataTable : global::System.Data.TypedTableBase<STEPGROUPTEMPLATERow> {
            private global::System.Data.DataColumn columnIDSTEPGROUPTEMPLATE;
            private global::System.Data.DataColumn columnCODE;
            private global::System.Data.DataColumn columnNAME;

            public STEPGROUPTEMPLATEDataTable() {
                this.TableName = "STEPGROUPTEMPLATE";
                this.columnIDSTEPGROUPTEMPLATE = new global::System.Data.DataColumn("IDSTEPGROUPTEMPLATE", typeof(long));
                base.Columns.Add(this.columnIDSTEPGROUPTEMPLATE);
                this.columnCODE = new global::System.Data.DataColumn("CODE", typeof(string));
                base.Columns.Add(this.columnCODE);
                this.columnNAME = new global::System.Data.DataColumn("NAME", typeof(string));
                base.Columns.Add(this.columnNAME);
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

            public global::System.Data.DataColumn NAMEColumn {
                get {
                    return this.columnNAME;
                }
            }

            public STEPGROUPTEMPLATERow this[int index] {
                get {
                    return ((STEPGROUPTEMPLATERow)(this.Rows[index]));
                }
            }

            public STEPGROUPTEMPLATERow NewSTEPGROUPTEMPLATERow() {
                return ((STEPGROUPTEMPLATERow)(this.NewRow()));
            }

            public void AddSTEPGROUPTEMPLATERow(STEPGROUPTEMPLATERow row) {
                this.Rows.Add(row);
            }

            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new STEPGROUPTEMPLATERow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(STEPGROUPTEMPLATERow);
            }
        }

        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class STEPGROUPTEMPLATERow : global::System.Data.DataRow {

            private STEPGROUPTEMPLATEDataTable tableSTEPGROUPTEMPLATE;

            internal STEPGROUPTEMPLATERow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableSTEPGROUPTEMPLATE = ((STEPGROUPTEMPLATEDataTable)(this.Table));
            }

            public long IDSTEPGROUPTEMPLATE {
                get {
                    try {
                        return ((long)(this[this.tableSTEPGROUPTEMPLATE.IDSTEPGROUPTEMPLATEColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IDSTEPGROUPTEMPLATE\' in table \'STEPGROUPTEMPLATE\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSTEPGROUPTEMPLATE.IDSTEPGROUPTEMPLATEColumn] = value;
                }
            }

            public string CODE {
                get {
                    try {
                        return ((string)(this[this.tableSTEPGROUPTEMPLATE.CODEColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'CODE\' in table \'STEPGROUPTEMPLATE\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSTEPGROUPTEMPLATE.CODEColumn] = value;
                }
            }

            public string NAME {
                get {
                    try {
                        return ((string)(this[this.tableSTEPGROUPTEMPLATE.NAMEColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'NAME\' in table \'STEPGROUPTEMPLATE\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSTEPGROUPTEMPLATE.NAMEColumn] = value;
                }
            }
        }
    }
}
