/*
 * Keeps one NAM_NAME row in a typed data set and moves it between memory and the database. Load
 * fills the row by IDNAME and adds the ID0 of the object currently linked through OBJECT_NAME. The
 * Name and ShortName setters mark the object as changed, and Save writes a changed row and logs
 * it. AssocNameToObject closes an object's current name link for a language and opens a new one.
 * DS must hold a row before DR or the properties are used; the one-argument constructor or a
 * successful Load provides it.
 */
using System;
using System.Data;
using JamesBase;
using cz.belletix.db;
using cz.belletix.workflow.workflowbase;

namespace cz.belletix.workflow.workflowbase
{
    public class wfName : jmsObject
    {
        #region PROPERTIES

        /// <summary>
        /// Load and createNewDsRow each replace this with a new data set; after a Load that finds
        /// nothing, its table is empty.
        /// </summary>
        public TypedDataSets.tdsName DS;

        public TypedDataSets.tdsName.NAM_NAMERow DR
        {
            // Always row 0, so access fails when DS is null or its table holds no row.
            get { return DS.NAM_NAME[0]; }
        }

        public string Name
        {
            get { return DR.NAME; }
            set
            {
                // The OR keeps the flag set once raised: with NAME "A", setting "B" sets it, and
                // setting "A" again leaves it true.
                mIsChanged |= (value != DR.NAME);

                DR.NAME = value;
            }
        }

        public string ShortName
        {
            get { return DR.SHORTNAME; }
            set
            {
                mIsChanged |= (value != DR.SHORTNAME);

                DR.SHORTNAME = value;
            }
        }

        #endregion

        #region CONSTRUCTORS
        // Constructors

        /// <summary> Creates new workflow object in database (for row ID) </summary>
        /// <param name="LibDb"> Database connection </param>
        /// <param name="ID"> Object ID </param>
        public wfName(DBLib LibDb, long ID)
            : base(LibDb, ID)
        {
        }

        /// <summary> Creates an new empty object. (not saved) </summary>
        /// <param name="LibDb"> Database connection </param>
        public wfName(DBLib LibDb)
            : base(LibDb)
        {
            // Gives an unsaved object its single row, so DR and the setters work without a Load.
            createNewDsRow();
        }

        #endregion

        #region SET DB ENTITY

        protected override void setMyEntity()
        {
            // Becomes base.Entity, the table name that Save passes to InsertOrUpdateRecord.
            mEntity = "NAM_NAME";
        }

        #endregion

        #region OVERRIDES

        protected override void createNewDsRow()
        {
            DS = new TypedDataSets.tdsName();

            TypedDataSets.tdsName.NAM_NAMERow dr = DS.NAM_NAME.NewNAM_NAMERow();
            DS.NAM_NAME.AddNAM_NAMERow(dr);

            ReplaceDBNulls(DS);
        }

        // *** LOAD ***

        /// <summary> Loads all properties for this object from database. </summary>
        /// <returns>Returns true if successful.</returns>
        public override bool Load(long id)
        {
            // Raised before the query runs, so it fires even when no row is found.
            base.CallLoadEvent(this);

            String query;
            ParameterCollection pc;

            query = "SELECT * FROM NAM_NAME WHERE IDNAME = @ID";
            pc = new ParameterCollection(this.mDB);
            pc.AddLong("ID", id);

            DS = new TypedDataSets.tdsName();
            // A fresh data set, so a failed load leaves an empty table rather than the previous
            // row.
            base.DB.FillDataTable(DS.NAM_NAME, query, pc);

            ReplaceDBNulls(DS);

            //if data (1 row) found:
            if (DS.NAM_NAME.Rows.Count == 1)
            {
                // Finds the object linked to this name whose validity window contains the current
                // time.
                query = "SELECT ID0 FROM OBJECT_NAME WHERE IDNAME = @IDNAME AND @NOW BETWEEN VALIDFROM AND VALIDTO";
                pc = new ParameterCollection(mDB);
                pc.AddLong("IDNAME", id);
                pc.AddDateTime("NOW", DateTime.Now);
                DataTable dt = new DataTable();
                mDB.FillDataTable(dt, query, pc);
                // Only the first row is used when several links are valid; with none, ID0 keeps
                // its earlier value.
                if (dt.Rows.Count > 0)
                   DR.ID0 = Convert.ToInt64(dt.Rows[0]["ID0"]);

                
                mID = id;
                mIsLoaded = true;
                return true;

            }
            else
            {
                // Resetting mID means a later Save logs NAME_CREATED and passes ID 0 again.
                mID = 0;
                mIsLoaded = false;
                return false;
            }

        }

        // *** SAVE ***

        [Obsolete("Use method Save(Int64 aIdUser) instead.", true)]
        public override long Save()
        {
            // The obsolete attribute's error flag makes every call to this overload a compile
            // error.
            return 0;
        }

        public long Save(Int64 IdUser)
        {
            // Passes false, so an unchanged object is not written.
            return Save(IdUser, false);
        }

        /// <summary>Stores all properties of this object into database, inserts new row, if no ID was set. </summary>
        public long Save(Int64 IdUser, bool bSaveAlways)
        {
            // Returns 0 without touching the database, which callers can tell from the negative
            // error codes.
            if (!mIsChanged && !bSaveAlways)
                return 0;

            base.CallSaveEvent(this);
            // If the caller already holds a transaction, this method neither commits nor rolls it
            // back.
            bool transactionOpen = base.DB.IsTransactionOpen; // if transaction is running -> not close transaction
            if (!transactionOpen) base.DB.BeginTransaction();

            //INSERT OR UPDATE:
            string sLogOperation;
            // With mIsIDForced, a positive ID still logs as a creation.
            if (mID <= 0 || mIsIDForced)
                sLogOperation = "NAME_CREATED";
            else
                sLogOperation = "NAME_UPDATED";

            ParameterCollection pc;
            pc = new ParameterCollection(base.DB);
            pc.AddString("NAME", this.Name);
            pc.AddString("SHORTNAME", this.ShortName);

            try
            {
                // The key returned for the current mID is stored in both the row and mID, so the
                // next Save targets the same record.
                DR.IDNAME = mDB.InsertOrUpdateRecord(base.Entity, "name", "IDNAME", mID, pc);
                mID = DR.IDNAME;


                // The log is written inside the same transaction, so a log error that reaches the
                // catch also rolls back the record when this method opened it.
                jmsException.MinusCheck(base.SetLog(sLogOperation, IdUser), "Log failed.", this);

                if (!transactionOpen) base.DB.CommitTransaction();
                // Cleared only after success, so a failed save leaves the object dirty for a
                // retry.
                mIsChanged = false;
                return base.ID;

            }
            catch (Exception ex)
            {
                try // pokus o rollback transakce
                {
                    // Only a transaction opened here is rolled back; rollback errors are
                    // swallowed so the original error is kept.
                    if (!transactionOpen) base.DB.RollbackTransaction();
                }
                catch
                {
                }
                this.mLastError = ex;
                // The exception is kept in mLastError; the result is the jmsException's RetId, or
                // -1001 for any other exception.
                return ex is jmsException ? ((jmsException)ex).RetId : -1001;
            }

        }


        #endregion

        #region PROCEDURES

        /// <summary>
        /// associate NAME object with an object with the ID = @aId0 (by object language)
        /// </summary>
        public long AssocNameToObject(Int64 id0, Int64 idLanguage, Int64 IdUser)
        {
            bool transactionOpen = base.DB.IsTransactionOpen; // if transaction is running -> not close transaction
            if (!transactionOpen) base.DB.BeginTransaction();
            try
            {
                // If this exact name, object and language link is currently valid, nothing is
                // changed and its ID is returned.
                String query = "SELECT IDOBJECTNAME FROM OBJECT_NAME WHERE IDNAME = @IDNAME AND IDLANGUAGE = @IDLANGUAGE AND ID0 = @ID0 AND @NOW BETWEEN VALIDFROM AND VALIDTO";
                ParameterCollection pc = new ParameterCollection(mDB);
                pc.AddLong("IDNAME", base.ID);
                pc.AddLong("IDLANGUAGE", idLanguage);
                pc.AddLong("ID0", id0);
                pc.AddDateTime("NOW", DateTime.Now);
                
                DataTable dt = new DataTable();
                mDB.FillDataTable(dt, query, pc);
                if (dt.Rows.Count == 0)
                {
                                        
                    // Closes the object's currently valid name link in this language, one second
                    // before now so the old and new periods do not overlap.
                    query = "UPDATE OBJECT_NAME SET VALIDTO = @VALIDTO WHERE ID0 = @ID0 AND IDLANGUAGE = @IDLANGUAGE AND @NOW BETWEEN VALIDFROM AND VALIDTO";
                    pc = new ParameterCollection(this.mDB);
                    // VALIDTO and NOW come from separate DateTime.Now calls, so they may differ by
                    // a few milliseconds.
                    pc.AddDateTime("VALIDTO", DateTime.Now.AddSeconds(-1d));
                    pc.AddDateTime("NOW", DateTime.Now);
                    pc.AddLong("ID0", id0);
                    pc.AddLong("IDLANGUAGE", idLanguage);
                    this.mDB.ExecuteNonQuery(query, pc);
                    
                    pc = new ParameterCollection(this.mDB);
                    pc.AddLong("ID0", id0);
                    pc.AddLong("IDLANGUAGE", idLanguage);
                    pc.AddLong("IDNAME", base.ID);
                    pc.AddDateTime("VALIDFROM", DateTime.Now);
                    // The new link stays open until wfConst.MaxDate.
                    pc.AddDateTime("VALIDTO", wfConst.MaxDate);
                    long nRetVal = 0;
                    // A key of 0 is passed and the returned key becomes the method's result.
                    nRetVal = this.mDB.InsertOrUpdateRecord("OBJECT_NAME", "objectname", "IDOBJECTNAME", nRetVal, pc);

                    string sLogOperation = "ASSOC_NAME";

                    jmsException.MinusCheck(base.SetLog(sLogOperation, IdUser), "Log failed.", this);

                    if (!transactionOpen) base.DB.CommitTransaction();
                    return nRetVal;
                }
                
                if (!transactionOpen) base.DB.CommitTransaction();
                // This path writes no log entry.
                return (Convert.ToInt64(dt.Rows[0]["IDOBJECTNAME"]));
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
    }
}
