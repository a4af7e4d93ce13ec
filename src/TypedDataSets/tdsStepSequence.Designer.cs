namespace cz.belletix.workflow.workflowbase.TypedDataSets {
    
    
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class tdsStepSequence : global::System.Data.DataSet {
        
        private STEPSEQUENCEDataTable tableSTEPSEQUENCE;

        public tdsStepSequence() {
            this.tableSTEPSEQUENCE = new STEPSEQUENCEDataTable();
            base.Tables.Add(this.tableSTEPSEQUENCE);
        }

        public STEPSEQUENCEDataTable STEPSEQUENCE {
            get {
                return this.tableSTEPSEQUENCE;
            }
        }

        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        public partial class STEPSEQUENCEDataTable : global::System.Data.TypedTableBase<STEPSEQUENCERow> {
            private global::System.Data.DataColumn columnIDSTEPSEQUENCE;
            private global::System.Data.DataColumn columnIDSTEPBEFORE;
            private global::System.Data.DataColumn columnIDSTEPAFTER;
            private global::System.Data.DataColumn columnVALIDFROM;
            private global::System.Data.DataColumn columnVALIDTO;

            public STEPSEQUENCEDataTable() {
                this.TableName = "STEPSEQUENCE";
                this.columnIDSTEPSEQUENCE = new global::System.Data.DataColumn("IDSTEPSEQUENCE", typeof(long));
                base.Columns.Add(this.columnIDSTEPSEQUENCE);
                this.columnIDSTEPBEFORE = new global::System.Data.DataColumn("IDSTEPBEFORE", typeof(long));
                base.Columns.Add(this.columnIDSTEPBEFORE);
                this.columnIDSTEPAFTER = new global::System.Data.DataColumn("IDSTEPAFTER", typeof(long));
                base.Columns.Add(this.columnIDSTEPAFTER);
                this.columnVALIDFROM = new global::System.Data.DataColumn("VALIDFROM", typeof(global::System.DateTime));
                base.Columns.Add(this.columnVALIDFROM);
                this.columnVALIDTO = new global::System.Data.DataColumn("VALIDTO", typeof(global::System.DateTime));
                base.Columns.Add(this.columnVALIDTO);
            }

            public global::System.Data.DataColumn IDSTEPSEQUENCEColumn {
                get {
                    return this.columnIDSTEPSEQUENCE;
                }
            }

            public global::System.Data.DataColumn IDSTEPBEFOREColumn {
                get {
                    return this.columnIDSTEPBEFORE;
                }
            }

            public global::System.Data.DataColumn IDSTEPAFTERColumn {
                get {
                    return this.columnIDSTEPAFTER;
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

            public STEPSEQUENCERow this[int index] {
                get {
                    return ((STEPSEQUENCERow)(this.Rows[index]));
                }
            }

            public STEPSEQUENCERow NewSTEPSEQUENCERow() {
                return ((STEPSEQUENCERow)(this.NewRow()));
            }

            public void AddSTEPSEQUENCERow(STEPSEQUENCERow row) {
                this.Rows.Add(row);
            }

            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new STEPSEQUENCERow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(STEPSEQUENCERow);
            }
        }

        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class STEPSEQUENCERow : global::System.Data.DataRow {

            private STEPSEQUENCEDataTable tableSTEPSEQUENCE;

            internal STEPSEQUENCERow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableSTEPSEQUENCE = ((STEPSEQUENCEDataTable)(this.Table));
            }

            public long IDSTEPSEQUENCE {
                get {
                    try {
                        return ((long)(this[this.tableSTEPSEQUENCE.IDSTEPSEQUENCEColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IDSTEPSEQUENCE\' in table \'STEPSEQUENCE\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSTEPSEQUENCE.IDSTEPSEQUENCEColumn] = value;
                }
            }

            public long IDSTEPBEFORE {
                get {
                    try {
                        return ((long)(this[this.tableSTEPSEQUENCE.IDSTEPBEFOREColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IDSTEPBEFORE\' in table \'STEPSEQUENCE\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSTEPSEQUENCE.IDSTEPBEFOREColumn] = value;
                }
            }

            public long IDSTEPAFTER {
                get {
                    try {
                        return ((long)(this[this.tableSTEPSEQUENCE.IDSTEPAFTERColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IDSTEPAFTER\' in table \'STEPSEQUENCE\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSTEPSEQUENCE.IDSTEPAFTERColumn] = value;
                }
            }

            public global::System.DateTime VALIDFROM {
                get {
                    try {
                        return ((global::System.DateTime)(this[this.tableSTEPSEQUENCE.VALIDFROMColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'VALIDFROM\' in table \'STEPSEQUENCE\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSTEPSEQUENCE.VALIDFROMColumn] = value;
                }
            }

            public global::System.DateTime VALIDTO {
                get {
                    try {
                        return ((global::System.DateTime)(this[this.tableSTEPSEQUENCE.VALIDTOColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'VALIDTO\' in table \'STEPSEQUENCE\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSTEPSEQUENCE.VALIDTOColumn] = value;
                }
            }
        }
    }
}
