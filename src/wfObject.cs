using System;
using System.Data;
using JamesBase;
using cz.belletix.db;
using cz.belletix.workflow.workflowbase;


namespace cz.belletix.workflow.workflowbase
{
    /// <summary>
    /// Base for workflow objects with a language code used to store translated names and with
    /// time-bounded states.
    /// </summary>
    public abstract class wfObject : jmsObject
    {
        /// <summary> Kod jazyka: pr. CZ </summary>
        protected string mCodeLanguage = DefaultLanguage;

        #region CONSTRUCTORS

        public wfObject(DBLib LibDb, long ID)
            : base(LibDb, ID)
        {
            mCodeLanguage = DefaultLanguage;
        }

        public wfObject(DBLib LibDb)
            : base(LibDb)
        {
            mCodeLanguage = DefaultLanguage;
        }

        public wfObject(DBLib LibDb, long ID, string codeLanguage)
            : base(LibDb)
        {
            this.mCodeLanguage = codeLanguage;
            // Loaded here, once the language is set, and not by the base constructor.
            Load(ID);
        }

        public wfObject(DBLib LibDb, string codeLanguage)
            : base(LibDb)
        {
            this.mCodeLanguage = codeLanguage;
        }

        #endregion

        #region PROPERTIES

        /// <summary> Defaultní kod jazyka pro překlady objektů když není nastaveno ID nebo kod jazyka. </summary>
        protected static string DefaultLanguage
        {
            get
            {
                string DLan = System.Configuration.ConfigurationManager.AppSettings["DEFAULT_LANGUAGE"];
                // Missing or empty DEFAULT_LANGUAGE setting falls back to "CZ".
                return (DLan == string.Empty || DLan == null) ? "CZ" : DLan;
            }
        }

        #endregion

        #region PROCEDURES & FUNCTIONS

        /// <summary> Uloží název objektu v jazyce nastaveném pro tento objekt (this.mCodeLanguage) </summary>
        public long SetObjectName(String objectName, Int64 IdUser)
        {
            //get ID language from code language:
            long idLanguage = wfList.GetIdLanguage(this.mDB, this.mCodeLanguage);
            // GetIdLanguage signals an unknown code with long.MinValue; this throw is not caught
            // here and reaches the caller.
            if (idLanguage == long.MinValue)
                throw new Exception("Unknown language code \"" + this.mCodeLanguage + "\"");

            //find stored name for this language
            String query = "SELECT IDNAME FROM OBJECT_NAME WHERE ID0 = @ID0 AND IDLANGUAGE = @IDLANGUAGE AND @NOW BETWEEN VALIDFROM AND VALIDTO";
            ParameterCollection pc = new ParameterCollection(mDB);
            pc.AddLong("ID0", this.ID);
            pc.AddLong("IDLANGUAGE", idLanguage);
            pc.AddDateTime("NOW", DateTime.Now);
            DataTable dt = new DataTable();
            mDB.FillDataTable(dt, query, pc);

            wfName o;
            // Reuses the name already linked for this language so the text is updated in place
            // instead of adding a second name row.
            if (dt.Rows.Count > 0)
                o = new wfName(this.mDB, Convert.ToInt64(dt.Rows[0]["IDNAME"]));
            else
                o = new wfName(this.mDB);
            o.Name = objectName;
            // Save returns 0 when the name text did not change; the link step below still runs in
            // that case.
            long ret = o.Save(IdUser);

            // A failed save only records the error; the link is still attempted, so the final
            // return may be a negative save code after a successful link.
            if (ret < 0)
                this.mLastError = o.LastError;
            
            //associate name with this object:
            long newId = o.AssocNameToObject(this.ID, idLanguage, IdUser);
            if (newId < 0)
            {
                this.mLastError = o.LastError;
                return newId;
            }

            return ret;
        }

        /// <summary> Nastavi stav objektu v daném case </summary>
        public long SetObjectState(string stateCode, Int64 IdUser)
        {
            bool transactionOpen = base.DB.IsTransactionOpen; // if transaction is running -> not close transaction
            if (!transactionOpen) base.DB.BeginTransaction();
            try
            {
                long idStavu = wfList.GetIdState(this.mDB, stateCode);
                // Thrown inside try, so an unknown state code becomes return value -1001 rather
                // than an exception.
                if (idStavu == long.MinValue)
                    throw new Exception("Unknown object state code \"" + stateCode + "\"");

                string query = "SELECT IDOBJECTSTATE FROM OBJECT_STATE WHERE ID0 = @ID0 AND IDSTATETYPE = @IDSTATETYPE AND @NOW BETWEEN VALIDFROM AND VALIDTO";
                ParameterCollection pc = new ParameterCollection(mDB);
                pc.AddLong("ID0", this.ID);
                pc.AddLong("IDSTATETYPE", idStavu);
                pc.AddDateTime("NOW", DateTime.Now);
                DataTable dt = new DataTable();
                mDB.FillDataTable(dt, query, pc);
                // Same state already valid now: returns its ID without touching validity periods.
                if (dt.Rows.Count == 0)
                {
                    long nRetVal = 0;
                    // Ends every state of this object valid now, whatever its type, one second
                    // before now; an object holds one valid state at a time.
                    query = "UPDATE OBJECT_STATE SET VALIDTO = @VALIDTO WHERE ID0 = @ID0 AND @NOW BETWEEN VALIDFROM AND VALIDTO";
                    pc = new ParameterCollection(mDB);
                    pc.AddLong("ID0", this.ID);
                    pc.AddDateTime("VALIDTO", DateTime.Now.AddSeconds(-1d));
                    pc.AddDateTime("NOW", DateTime.Now);
                    this.mDB.ExecuteNonQuery(query, pc);

                    pc = new ParameterCollection(mDB);
                    pc.AddLong("ID0", this.ID);
                    pc.AddLong("IDSTATETYPE", idStavu);
                    pc.AddDateTime("VALIDFROM", DateTime.Now);
                    pc.AddDateTime("VALIDTO", wfConst.MaxDate);
                    nRetVal = mDB.InsertOrUpdateRecord("OBJECT_STATE", "objectstate", "IDOBJECTSTATE", nRetVal, pc);
                    if (!transactionOpen) base.DB.CommitTransaction();
                    return nRetVal;

                }
                //pocet > 0
                if (!transactionOpen) base.DB.CommitTransaction();
                return (Convert.ToInt64(dt.Rows[0]["IDOBJECTSTATE"]));

            }
            catch (Exception ex)
            {
                try // pokus o rollback transakce
                {
                    if (!transactionOpen) base.DB.RollbackTransaction();
                }
                catch
                {
                }
                this.mLastError = ex;
                return ex is jmsException ? ((jmsException)ex).RetId : -1001;
            }
        }

        #endregion

        #region STATIC PROCEDURES

        /// <summary> Get next value of specific sequence code </summary>
        public static long GetSequenceNextVal(DBLib db, string code)
        {
            long nRetVal;

            bool transactionOpen = db.IsTransactionOpen; // if transaction is running -> not close transaction
            if (!transactionOpen) db.BeginTransaction();

            try
            {
                // FOR UPDATE locks the code's row until commit so concurrent callers get distinct
                // numbers; the value is computed before the increment so both match. Example:
                // CurrentValue 41 returns 42 and stores 42.
                string query = "SELECT (CurrentValue + 1) CurrVal FROM SequenceCode WHERE Code = @CODE FOR UPDATE";
                ParameterCollection pc = new ParameterCollection(db);
                pc.AddString("CODE", code);
                DataTable dt = new DataTable();
                db.FillDataTable(dt, query, pc);
                // With no row the first value is 1; two callers inserting the same new code at once
                // are not serialized by the row lock.
                if (dt.Rows.Count > 0)
                {
                    query = "UPDATE SequenceCode SET CurrentValue = CurrentValue + 1 WHERE Code = @CODE";
                    pc = new ParameterCollection(db);
                    pc.AddString("CODE", code);
                    db.ExecuteNonQuery(query, pc);
                    nRetVal = Convert.ToInt64(dt.Rows[0]["CurrVal"]);
                }
                else
                {
                    query = "INSERT INTO SequenceCode (Code, CurrentValue) VALUES (@CODE, @VAL)";
                    pc = new ParameterCollection(db);
                    pc.AddString("CODE", code);
                    pc.AddLong("VAL", 1);
                    db.ExecuteNonQuery(query, pc);
                    nRetVal = 1;
                }
                if (!transactionOpen) db.CommitTransaction();
                return nRetVal;
            }
            catch
            {
                if (!transactionOpen) db.RollbackTransaction();
                throw;
            }
        }

        /// <summary> Get object's name valid fot NOW in the specific idLanguage </summary>
        public static string GetObjectName(DBLib DB, long idProcessTemplate, string codelang)
        {
            string query = "select GetObjectName( @idprocesstemplate, @codelang, @NOW) NAME from dual";
            ParameterCollection pc = new ParameterCollection(DB);
            pc.AddLong("idprocesstemplate", idProcessTemplate);
            pc.AddString("codelang", codelang);
            pc.AddDateTime("NOW", DateTime.Now);

            DataTable dt = new DataTable();
            DB.FillDataTable(dt, query, pc);
            // Relies on the database function GetObjectName and on the query from dual always
            // returning one row.
            return Convert.ToString(dt.Rows[0]["NAME"]);
        }

        /// <summary> Set record's log with IdPlace = null (for LogTypeCode use constants from wfConst)</summary>
        /// <param name="id0">ID related object</param>
        /// <param name="operation">Operation type - code or ID of the relevant Log type (for example of use constants in wfConst)</param>
        /// <param name="idUser">user id</param>
        /// <param name="note">further info</param>
        /// <param name="result">operation result</param>
        /// <param name="db">db entity</param>
        /// <returns>Returns ID of the new log</returns>
        public static long SetLog(long id0, string operation, Int64 idUser, string note, long result, long idPlace, DBLib db)
        {
            bool transactionOpen = db.IsTransactionOpen; // if transaction is running -> not close transaction
            if (!transactionOpen) db.BeginTransaction();
            try
            {
                // A missing or non-positive object ID is reported as code -1099.
                if (id0 <= 0) throw new jmsException("ID = {0}", -1099, null);
                jmsLog s = new jmsLog(db);
                s.DateTime = DateTime.Now;
                s.Id0 = id0;
                s.Operation = operation;
                // Non-positive user or place IDs are stored as long.MinValue, which this library
                // uses as "not set".
                s.IdUser = (idUser > 0) ? idUser : long.MinValue;
                s.IdPlace = (idPlace > 0) ? idPlace : long.MinValue;
                s.Note = note;
                jmsException.MinusCheck(s.Save(), "SAVE LOG", s);

                if (!transactionOpen) db.CommitTransaction();
                return s.ID;
            }
            catch (Exception ex)
            {
                try // pokus o rollback transakce
                {
                    if (!transactionOpen) db.RollbackTransaction();
                }
                catch
                {
                }
                // Unlike the instance methods, no error is kept; the caller gets only the negative
                // code.
                return (ex is jmsException) ? ((jmsException)ex).RetId : -1001;
            }
        }

        /// <summary> Set record's log with default IdPlace (for LogTypeCode use constants from wfConst)</summary>
        /// <param name="id0">ID related object</param>
        /// <param name="operation">Operation type - code or ID of the relevant Log type (for example of use constants in wfConst)</param>
        /// <param name="idUser">user id</param>
        /// <param name="db">db entity</param>
        /// <returns>Returns ID of the new log</returns>
        public static long SetLog(long id0, string operation, Int64 idUser, DBLib db)
        {
            // The note is empty and place 0 becomes "not set" through the rule above.
            return SetLog(id0, operation, idUser, "", long.MinValue, 0, db);//defaultní IdPlace = 0 pokud neplatně zadáno
        }


        #endregion
    }
}
