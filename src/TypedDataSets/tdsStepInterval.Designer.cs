namespace cz.belletix.workflow.workflowbase.TypedDataSets {
    
    
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class tdsStepInterval : global::System.Data.DataSet {
        
        private STEPINTERVALDataTable tableSTEPINTERVAL;

        public tdsStepInterval() {
            this.tableSTEPINTERVAL = new STEPINTERVALDataTable();
            base.Tables.Add(this.tableSTEPINTERVAL);
        }

        public STEPINTERVALDataTable STEPINTERVAL {
            get {
                return this.tableSTEPINTERVAL;
            }
        }

        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        public partial class STEPINTERVALDataTable : global::System.Data.TypedTableBase<STEPINTERVALRow> {
            private global::System.Data.DataColumn columnIDSTEPINTERVAL;
            private global::System.Data.DataColumn columnIDSTEP;
            private global::System.Data.DataColumn columnIDSTEPINTERVALTEMPLATE;
            private global::System.Data.DataColumn columnCODEINTERVALTYPE;
            private global::System.Data.DataColumn columnDAYS;
            private global::System.Data.DataColumn columnMANUALLY;
            private global::System.Data.DataColumn columnVALIDFROM;
            private global::System.Data.DataColumn columnVALIDTO;
            private global::System.Data.DataColumn columnIDACTTYPE;

            public STEPINTERVALDataTable() {
                this.TableName = "STEPINTERVAL";
                this.columnIDSTEPINTERVAL = new global::System.Data.DataColumn("IDSTEPINTERVAL", typeof(long));
                base.Columns.Add(this.columnIDSTEPINTERVAL);
                this.columnIDSTEP = new global::System.Data.DataColumn("IDSTEP", typeof(long));
                base.Columns.Add(this.columnIDSTEP);
                this.columnIDSTEPINTERVALTEMPLATE = new global::System.Data.DataColumn("IDSTEPINTERVALTEMPLATE", typeof(long));
                base.Columns.Add(this.columnIDSTEPINTERVALTEMPLATE);
                this.columnCODEINTERVALTYPE = new global::System.Data.DataColumn("CODEINTERVALTYPE", typeof(string));
                base.Columns.Add(this.columnCODEINTERVALTYPE);
                this.columnDAYS = new global::System.Data.DataColumn("DAYS", typeof(short));
                base.Columns.Add(this.columnDAYS);
                this.columnMANUALLY = new global::System.Data.DataColumn("MANUALLY", typeof(string));
                base.Columns.Add(this.columnMANUALLY);
                this.columnVALIDFROM = new global::System.Data.DataColumn("VALIDFROM", typeof(global::System.DateTime));
                base.Columns.Add(this.columnVALIDFROM);
                this.columnVALIDTO = new global::System.Data.DataColumn("VALIDTO", typeof(global::System.DateTime));
                base.Columns.Add(this.columnVALIDTO);
                this.columnIDACTTYPE = new global::System.Data.DataColumn("IDACTTYPE", typeof(long));
                base.Columns.Add(this.columnIDACTTYPE);
            }

            public global::System.Data.DataColumn IDSTEPINTERVALColumn {
                get {
                    return this.columnIDSTEPINTERVAL;
                }
            }

            public global::System.Data.DataColumn IDSTEPColumn {
                get {
                    return this.columnIDSTEP;
                }
            }

            public global::System.Data.DataColumn IDSTEPINTERVALTEMPLATEColumn {
                get {
                    return this.columnIDSTEPINTERVALTEMPLATE;
                }
            }

            public global::System.Data.DataColumn CODEINTERVALTYPEColumn {
                get {
                    return this.columnCODEINTERVALTYPE;
                }
            }

            public global::System.Data.DataColumn DAYSColumn {
                get {
                    return this.columnDAYS;
                }
            }

            public global::System.Data.DataColumn MANUALLYColumn {
                get {
                    return this.columnMANUALLY;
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

            public global::System.Data.DataColumn IDACTTYPEColumn {
                get {
                    return this.columnIDACTTYPE;
                }
            }

            public STEPINTERVALRow this[int index] {
                get {
                    return ((STEPINTERVALRow)(this.Rows[index]));
                }
            }

            public STEPINTERVALRow NewSTEPINTERVALRow() {
                return ((STEPINTERVALRow)(this.NewRow()));
            }

            public void AddSTEPINTERVALRow(STEPINTERVALRow row) {
                this.Rows.Add(row);
            }

            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new STEPINTERVALRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(STEPINTERVALRow);
            }
        }

        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class STEPINTERVALRow : global::System.Data.DataRow {

            private STEPINTERVALDataTable tableSTEPINTERVAL;

            internal STEPINTERVALRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableSTEPINTERVAL = ((STEPINTERVALDataTable)(this.Table));
            }

            public long IDSTEPINTERVAL {
                get {
                    try {
                        return ((long)(this[this.tableSTEPINTERVAL.IDSTEPINTERVALColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IDSTEPINTERVAL\' in table \'STEPINTERVAL\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSTEPINTERVAL.IDSTEPINTERVALColumn] = value;
                }
            }

            public long IDSTEP {
                get {
                    try {
                        return ((long)(this[this.tableSTEPINTERVAL.IDSTEPColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IDSTEP\' in table \'STEPINTERVAL\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSTEPINTERVAL.IDSTEPColumn] = value;
                }
            }

            public long IDSTEPINTERVALTEMPLATE {
                get {
                    try {
                        return ((long)(this[this.tableSTEPINTERVAL.IDSTEPINTERVALTEMPLATEColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IDSTEPINTERVALTEMPLATE\' in table \'STEPINTERVAL\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSTEPINTERVAL.IDSTEPINTERVALTEMPLATEColumn] = value;
                }
            }

            public string CODEINTERVALTYPE {
                get {
                    try {
                        return ((string)(this[this.tableSTEPINTERVAL.CODEINTERVALTYPEColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'CODEINTERVALTYPE\' in table \'STEPINTERVAL\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSTEPINTERVAL.CODEINTERVALTYPEColumn] = value;
                }
            }

            public short DAYS {
                get {
                    try {
                        return ((short)(this[this.tableSTEPINTERVAL.DAYSColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'DAYS\' in table \'STEPINTERVAL\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSTEPINTERVAL.DAYSColumn] = value;
                }
            }

            public string MANUALLY {
                get {
                    try {
                        return ((string)(this[this.tableSTEPINTERVAL.MANUALLYColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'MANUALLY\' in table \'STEPINTERVAL\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSTEPINTERVAL.MANUALLYColumn] = value;
                }
            }

            public global::System.DateTime VALIDFROM {
                get {
                    try {
                        return ((global::System.DateTime)(this[this.tableSTEPINTERVAL.VALIDFROMColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'VALIDFROM\' in table \'STEPINTERVAL\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSTEPINTERVAL.VALIDFROMColumn] = value;
                }
            }

            public global::System.DateTime VALIDTO {
                get {
                    try {
                        return ((global::System.DateTime)(this[this.tableSTEPINTERVAL.VALIDTOColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'VALIDTO\' in table \'STEPINTERVAL\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSTEPINTERVAL.VALIDTOColumn] = value;
                }
            }

            public long IDACTTYPE {
                get {
                    try {
                        return ((long)(this[this.tableSTEPINTERVAL.IDACTTYPEColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IDACTTYPE\' in table \'STEPINTERVAL\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSTEPINTERVAL.IDACTTYPEColumn] = value;
                }
            }
        }
    }
}
