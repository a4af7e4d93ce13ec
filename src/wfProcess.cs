using System;
using System.Linq;
using cz.belletix.db;
using JamesBase;
using System.Data;

namespace cz.belletix.workflow.workflowbase
{
    /// <summary>
    /// Processworkflowbase
    /// </summary>
    public class wfProcess: wfObject
    {
        ///<summary>
        /// process wfStepGroup
        ///</summary>
        public DataTable StepGroups
        {
            // The table is loaded on first read and then kept for the life of this object, so rows
            // saved later are not seen. CreateProcess relies on this order: it must not read
            // StepGroups before the step groups are saved, or the cache would hold an empty table.
            get
            {
                if (mStepGroups == null)
                {
                    string sSql = "SELECT IDSTEPGROUP, IDSTEPGROUPTEMPLATE, IDPROCESS, CODE FROM STEPGROUP WHERE IDPROCESS = @ID";

                    ParameterCollection p = new ParameterCollection(mDB);
                    p.AddLong("ID", ID);

                    mStepGroups = new DataTable();
                    mDB.FillDataTable(mStepGroups, sSql, p);
                }

                // The cached table holds every step group of the process, and no validity or state
                // filter is applied.
                return mStepGroups;
            }
        }
        private DataTable mStepGroups = null;
        ///<summary>
        /// process wfSteps
        ///</summary>
        public DataTable Steps
        {
            get
            {
                if (mSteps == null)
                {
                    // Canceled steps are left out. State is evaluated at the current time, so a
                    // step canceled earlier no longer maps.
                    string sSql = "SELECT IDSTEP, IDSTEPTEMPLATE, IDPROCESS, IDSTEPGROUP, CODE FROM STEP " +
                         "WHERE IDPROCESS = @ID AND GetObjectStateCode(IDSTEP, @NOW) <> @STATECODE";

                    ParameterCollection p = new ParameterCollection(mDB);
                    p.AddLong("ID", ID);
                    p.AddString("STATECODE", "CANCELED");
                    p.AddDateTime("NOW", DateTime.Now);

                    // The first read caches the table. In CreateProcess, MapStep first reads it
                    // only after every step has been saved, so all new steps are included.
                    mSteps = new DataTable();
                    mDB.FillDataTable(mSteps, sSql, p);
                }

                return mSteps;
            }
        }
        private DataTable mSteps = null;
        ///<summary>
        /// process wfStepSequences
        ///</summary>
        public DataTable StepSequences
        {
            get
            {
                if (mStepSequences == null)
                {
                    // A sequence is kept if either end belongs to a step of this process that is
                    // not canceled. It must also be valid now, so sequences closed by RemoveStep
                    // drop out.
                    string sSql = "SELECT IDSTEPSEQUENCE, IDSTEPBEFORE, IDSTEPAFTER FROM STEPSEQUENCE WHERE " +
                        "(IDSTEPBEFORE IN (SELECT IDSTEP FROM STEP WHERE IDPROCESS = @ID AND GetObjectStateCode(IDSTEP, @NOW) <> @STATECODE) " +
                        "OR IDSTEPAFTER IN (SELECT IDSTEP FROM STEP WHERE IDPROCESS = @ID AND GetObjectStateCode(IDSTEP, @NOW) <> @STATECODE)) " +
                        "AND @NOW BETWEEN VALIDFROM AND VALIDTO";

                    ParameterCollection p = new ParameterCollection(mDB);
                    p.AddLong("ID", ID);
                    p.AddString("STATECODE", "CANCELED");
                    p.AddDateTime("NOW", DateTime.Now);

                    mStepSequences = new DataTable();
                    mDB.FillDataTable(mStepSequences, sSql, p);
                }

                return mStepSequences;
            }
        }
        private DataTable mStepSequences = null;

        /// <summary>
        /// These are per-instance rule texts. When LocateRule finds one for a rule template, it
        /// replaces that template's RULEDESC in CreateProcess.
        /// </summary>
        public RuleDescription[] instanceRules;

        ///<summary>
        /// TypedDataSet
        ///</summary>
        public cz.belletix.workflow.workflowbase.TypedDataSets.tdsProcess DS;
        ///<summary>
        /// DS - provides tdsProcess.PROCESSRow;
        ///</summary>
        public cz.belletix.workflow.workflowbase.TypedDataSets.tdsProcess.PROCESSRow DR
        {
            get
            {
                // This assumes the dataset holds exactly one PROCESS row. createNewDsRow adds one,
                // and Load only succeeds when the query returns one.
                return DS.PROCESS[0];
            }
        }

        /// <summary>
        /// idProcessTemplate
        /// Process template ID
        /// </summary>
        public Int64 IdProcessTemplate
        {
            get
            {
                return DR.IDPROCESSTEMPLATE;
            }
            set
            {
                // The flag is sticky. Once any property changes it stays true until Save succeeds,
                // even if a later set restores the old value.
                mIsChanged = mIsChanged || value != DR.IDPROCESSTEMPLATE;
                DR.IDPROCESSTEMPLATE = value;
            }
        }

        /// <summary>
        /// idAuthor
        /// User ID
        /// </summary>
        public Int64 IdAuthor
        {

            get
            {
                return DR.IDAUTHOR;
            }
            set
            {
                mIsChanged = mIsChanged || value != DR.IDAUTHOR;
                DR.IDAUTHOR = value;
            }
        }

        /// <summary>
        /// Code
        /// </summary>
        public string Code
        {
            get
            {
                return DR.CODE;
            }
            set
            {
                mIsChanged = mIsChanged || value != DR.CODE;
                DR.CODE = value;
            }
        }

        /// <summary>
        /// StateCode
        /// </summary>
        public string StateCode
        {
            get
            {
                return DR.STATECODE;
            }
            set
            {
                mIsChanged = mIsChanged || value != DR.STATECODE;
                DR.STATECODE = value;
            }
        }

        /// <summary>
        /// Name
        /// </summary>
        public string Name
        {
            get
            {
                return DR.NAME;
            }
            set
            {
                mIsChanged = mIsChanged || value != DR.NAME;
                DR.NAME = value;
            }
        }

        
        #region constructors

        /// <summary>
        /// Constructor
        /// Loads the object from DB. The object will be blocked
        /// </summary>
        /// <param name="LibDb"></param>
        /// <param name="ID">ID</param>
        public wfProcess(DBLib LibDb, Int64 ID)
            : base(LibDb, ID)
        {
        }

        /// <summary>
        /// Constructor
        /// Creates a new instance of this class. There's no record in DB yet. The object will be blocked
        /// </summary>
        /// <param name="LibDb"></param>
        public wfProcess(DBLib LibDb)
            : base(LibDb)
        {
            // A new object needs a row at once, because every property goes through DR.
            createNewDsRow();
        }

        /// <summary>
        /// Constructor
        /// Loads the object from DB. The object will be blocked
        /// </summary>
        /// <param name="LibDb"></param>
        /// <param name="ID">ID</param>
        /// <param name="codeLanguage">CodeLanguage</param>
        public wfProcess(DBLib LibDb, Int64 ID, string codeLanguage)
            : base(LibDb, ID, codeLanguage)
        {
        }

        /// <summary>
        /// Constructor
        /// Creates a new instance of this class. There's no record in DB yet. The object will be blocked
        /// </summary>
        /// <param name="LibDb"></param>
        /// <param name="codeLanguage">CodeLanguage</param>
        public wfProcess(DBLib LibDb, string codeLanguage)
            : base(LibDb, codeLanguage)
        {
            createNewDsRow();
        }

        #endregion constructors

        #region override
        ///<summary>
        /// Set the DB table used by this object.
        ///</summary>
        protected override void setMyEntity()
        {
            mEntity = "PROCESS";
        }

        ///<summary>
        /// Createsnew row to the dataset
        ///</summary>
        protected override void createNewDsRow()
        {
            // A fresh dataset is built, so any earlier row is dropped and PROCESS always holds a
            // single row.
            DS = new cz.belletix.workflow.workflowbase.TypedDataSets.tdsProcess();

            cz.belletix.workflow.workflowbase.TypedDataSets.tdsProcess.PROCESSRow row = DS.PROCESS.NewPROCESSRow();
            DS.PROCESS.AddPROCESSRow(row);

            // DB nulls are replaced right after the row is added. The typed getters then do not
            // throw on columns that were never set.
            JamesBase.jmsObject.ReplaceDBNulls(DS);

        }

        #endregion override

        #region public methods
        /// <summary>
        /// Loads the object from DB.
        /// </summary>
        /// <param name="id">ID</param>
        /// <returns>success flag</returns>
        public override bool Load(Int64 id)
        {

            CallLoadEvent(this);

            // STATECODE and NAME are not columns. They are computed for the current time and
            // language, so the same process can load different values later.
            string sSql = @"SELECT IDPROCESS, IDPROCESSTEMPLATE, CODE, IDAUTHOR, " +
                "GetObjectStateCode(IDPROCESS, @NOW) STATECODE, GetObjectName(IDPROCESS, @CODELANG, @NOW) NAME FROM PROCESS WHERE IDPROCESS = @ID";

            ParameterCollection p = new ParameterCollection(mDB);
            p.AddLong("ID", id);
            p.AddString("CODELANG", mCodeLanguage);
            p.AddDateTime("NOW", DateTime.Now);

            DS = new cz.belletix.workflow.workflowbase.TypedDataSets.tdsProcess();
            // A missing ID yields zero rows, which the count check below treats as failure.
            DB.FillDataTable(DS.PROCESS, sSql, p);


            jmsObject.ReplaceDBNulls(DS);

            // Only exactly one row counts as loaded. Otherwise the ID is reset to 0, so a
            // following Save would insert a new process.
            if (DS.PROCESS.Rows.Count == 1)
            {
                mID = id;
                mIsLoaded = true;
                return true;
            }
            else
            {
                mID = 0;
                mIsLoaded = false;
                return false;
            }
        }

        /// <summary>
        /// Do not use!!! Use Save(long IdUser) instead
        /// Returns 0 without saving.
        /// </summary>
        [Obsolete("Use method Save(Int64 aIdUser) instead.", true)]
        public override Int64 Save()
        {
            return 0;
        }

        /// <summary>
        /// Saves the contents of this object. If the primary key is not > 0, a new record will be created in the DB
        /// and the primary key will be set to a new value, else UPDATE of current DB record.
        /// </summary>
        /// <param name="IdUser"></param>
        /// <returns>object ID or Error ID</returns>
        public Int64 Save(Int64 IdUser)
        {
            return Save(IdUser, false);
        }

        /// <summary>
        /// Saves the contents of this object.
        /// </summary>
        /// <param name="IdUser"></param>
        /// <param name="bSaveAlways">Parameter determines whether the Save() function is to be executed even if no changes to this object vere made</param>
        /// <returns></returns>
        public Int64 Save(Int64 IdUser, bool bSaveAlways)
        {
            // Returns 0 without touching the DB when nothing changed, unless bSaveAlways is set. A
            // caller cannot tell this 0 from a real ID through the return value alone.
            if (!mIsChanged && !bSaveAlways) return 0;

            CallSaveEvent(this);

            // A transaction opened by the caller is joined and left for the caller to commit. Only
            // a transaction opened here is committed here.
            bool bIsTransactionOpened = DB.IsTransactionOpen;
            if (!bIsTransactionOpened) DB.BeginTransaction();

            try
            {
                // Case INSERT of new object <= 0
                if (mID <= 0 || mIsIDForced)
                    CreateProcess(IdUser);
                else
                {
                    ParameterCollection p = new ParameterCollection(mDB);
                    p.AddLong("IDPROCESSTEMPLATE", IdProcessTemplate);
                    p.AddString("CODE", Code);
                    p.AddLong("IDAUTHOR", IdAuthor);
                    mDB.InsertOrUpdateRecord(Entity, "process", "IDPROCESS", mID, p);
                }

                // Name and state are stored through separate calls rather than as PROCESS columns,
                // which matches how Load reads them back through functions. An unknown state code
                // fails the save.
                SetObjectName(Name, IdUser);
                jmsException.MinusCheck(SetObjectState(StateCode, IdUser), "State failed.", this);

                if (!bIsTransactionOpened) DB.CommitTransaction();

                // Cleared only after a commit, so a failed save can be retried.
                mIsChanged = false;
                return ID;
            }
            catch (Exception exc)
            {
                try
                {
                    // Only a transaction opened here is rolled back here; a caller's is left to the
                    // caller. A failed rollback is swallowed so the original exception is kept.
                    if (!bIsTransactionOpened) DB.RollbackTransaction();
                }
                catch { }

                mLastError = exc;
                // Failures come back as negative-style codes instead of exceptions. A jmsException
                // supplies its own RetId, and anything else gives -1001. The exception itself is
                // kept in mLastError.
                return (exc is jmsException)?((jmsException)exc).RetId:-1001;
            }
        }

        /// <summary>
        /// idStepGroupTemplate, idStepGroup
        /// </summary>
        /// <param name="idStepGroupTemplate"></param>
        /// <returns></returns>
        public Int64 MapStepGroup(Int64 idStepGroupTemplate)
        {
            // Returns long.MinValue when the template has no group in this process or has more
            // than one.
            DataRow[] rows = StepGroups.Select("IDSTEPGROUPTEMPLATE = " + idStepGroupTemplate);
            if (rows.Length == 1)
                return Convert.ToInt64(rows[0]["IDSTEPGROUP"]);
            else
                return long.MinValue;
        }

        /// <summary>
        /// idStepTemplate, idStep
        /// </summary>
        /// <param name="idStepTemplate"></param>
        /// <returns></returns>
        public Int64 MapStep(Int64 idStepTemplate)
        {
            // Canceled steps are not in Steps, so a template whose only step was canceled maps to
            // long.MinValue.
            DataRow[] rows = Steps.Select("IDSTEPTEMPLATE = " + idStepTemplate);
            if (rows.Length == 1)
                return Convert.ToInt64(rows[0]["IDSTEP"]);
            else
                return long.MinValue;
        }

        /// <summary>
        /// idStep's
        /// </summary>
        /// <param name="idStepTemplateBefore"></param>
        /// <param name="idStepTemplateAfter"></param>
        /// <returns></returns>
        public Int64 MapStepSequence(Int64 idStepTemplateBefore, Int64 idStepTemplateAfter)
        {
            // If either template does not map, long.MinValue goes into the filter and no row
            // matches, so the result is long.MinValue.
            Int64 idStepBefore = MapStep(idStepTemplateBefore);
            Int64 idStepAfter = MapStep(idStepTemplateAfter);

            DataRow[] rows = StepSequences.Select("IDSTEPBEFORE = " + idStepBefore + " AND IDSTEPAFTER = " + idStepAfter);
            if (rows.Length == 1)
                return Convert.ToInt64(rows[0]["IDSTEPSEQUENCE"]);
            else
                return long.MinValue;
        }

        /// <summary>
        /// Convert tempate to ==> Process
        /// creates new wfStepGroup from wfStepGroupTemplate
        /// creates new wfStep from wfStepTemplate
        /// creates new wfStepSequence from wfStepTemplateSequence
        /// creates new wfStepInterval from wfStepIntervalTemplate
        /// creates new wfStepRule from wfStepRuleTemplate
        /// </summary>
        /// <param name="IdUser"></param>
        /// <returns></returns>
        public Int64 CreateProcess(Int64 IdUser)
        {
            // The process name is copied from the template in the current language and overwrites
            // any name set before.
            Name = GetObjectName(DB, IdProcessTemplate, mCodeLanguage);

            ParameterCollection p;

            #region Set process ID
            //---------------------------------------------
            //-------GENERATE PROCESS CODE START ----------
            string sPrefix = "AP/" + DateTime.Now.Year.ToString() + "/" + DateTime.Now.Month.ToString().PadLeft(2, ' ') + "/";
            Int64 idSequence = GetSequenceNextVal(DB, sPrefix);
            //--------GENERATE PROCESS CODE END -----------
            //----------------------------------------------

            p = new ParameterCollection(mDB);
            p.AddLong("IDPROCESSTEMPLATE", IdProcessTemplate);
            // The sequence number is left-padded with spaces to six characters. Value 42 gives "
            // 42", so the full code ends "/ 3/    42". Numbers of seven or more digits are not
            // cut.
            p.AddString("CODE", sPrefix + idSequence.ToString().PadLeft(6, ' '));
            p.AddLong("IDAUTHOR", IdAuthor);

            // The insert must come first. Every object created below needs the new process ID.
            DR.IDPROCESS = mDB.InsertOrUpdateRecord(Entity, "process", "IDPROCESS", mID, p);
            mID = DR.IDPROCESS;
            #endregion

            #region Log process creation
            // MinusCheck throws on a negative log result, which aborts the whole build through
            // Save's catch.
            jmsException.MinusCheck(SetLog("PROCESS_CREATED", IdUser), "Log failed.", this);
            #endregion

            #region Create step groups
            // A group is created only if at least one of its step templates is generated and valid
            // now. DISTINCT gives one group per template even when several steps share it.
            string sGetStepGroups = "SELECT IDSTEPGROUPTEMPLATE, GetObjectName(IDSTEPGROUPTEMPLATE, @CODELANG, @NOW) NAME FROM STEPGROUPTEMPLATE WHERE " +
                "IDSTEPGROUPTEMPLATE IN (SELECT DISTINCT IDSTEPGROUPTEMPLATE FROM STEPTEMPLATE WHERE IDPROCESSTEMPLATE = @IDTEMPLATE AND @NOW BETWEEN VALIDFROM AND VALIDTO AND GENERATE = 'Y')";

            p = new ParameterCollection(mDB);
            p.AddString("CODELANG", mCodeLanguage);
            p.AddLong("IDTEMPLATE", IdProcessTemplate);
            p.AddDateTime("NOW", DateTime.Now);

            DataTable dtStepGroupTemplate = new DataTable();
            mDB.FillDataTable(dtStepGroupTemplate, sGetStepGroups, p);

            //---------------------------------------------
            //-------GENERATE SPGROUP CODE START ----------
            sPrefix = "SG/" + DateTime.Now.Year.ToString() + "/" + DateTime.Now.Month.ToString().PadLeft(2, ' ') + "/";
            //--------GENERATE SPGROUP CODE END -----------
            //----------------------------------------------

            foreach (DataRow rSg in dtStepGroupTemplate.Rows)
            {
                // Each group takes its own sequence value, so codes stay unique within the month
                // prefix.
                idSequence = GetSequenceNextVal(mDB, sPrefix);

                wfStepGroup wfsg = new wfStepGroup(mDB);
                wfsg.IdStepGroupTemplate = Convert.ToInt64(rSg["IDSTEPGROUPTEMPLATE"]);
                wfsg.Code = sPrefix + idSequence.ToString().PadLeft(6, ' ');
                wfsg.Name = rSg["NAME"].ToString();
                wfsg.IdProcess = ID;
                // Any failed child save throws. Save catches it and rolls back everything created
                // so far, including the process row.
                if (wfsg.Save(IdUser) < 0) throw wfsg.LastError;
            }
            #endregion

            #region Create steps
            // This uses the same filter as the group query, so every step's group template has a
            // group created above.
            string sGetStepTemplates = "SELECT IDSTEPTEMPLATE, IDSTEPGROUPTEMPLATE, GetObjectName(IDSTEPTEMPLATE, @CODELANG, @NOW) NAME FROM STEPTEMPLATE WHERE IDPROCESSTEMPLATE = @IDTEMPLATE AND @NOW BETWEEN VALIDFROM AND VALIDTO AND GENERATE = 'Y'";

            p = new ParameterCollection(mDB);
            p.AddString("CODELANG", mCodeLanguage);
            p.AddLong("IDTEMPLATE", IdProcessTemplate);
            p.AddDateTime("NOW", DateTime.Now);

            DataTable dtStepTemplates = new DataTable();
            mDB.FillDataTable(dtStepTemplates, sGetStepTemplates, p);

            //---------------------------------------------
            //---------GENERATE SP CODE START ----------
            sPrefix = "S/" + DateTime.Now.Year.ToString() + "/" + DateTime.Now.Month.ToString().PadLeft(2, ' ') + "/";
            //-------GENERATE SP CODE END -----------
            //----------------------------------------------

            foreach (DataRow rS in dtStepTemplates.Rows)
            {
                idSequence = GetSequenceNextVal(mDB, sPrefix);

                wfStep wfs = new wfStep(mDB);
                wfs.IdStepTemplate = Convert.ToInt64(rS["IDSTEPTEMPLATE"]);
                wfs.IdProcess = ID;
                // This is the first read of StepGroups, so it now caches all the groups just
                // saved.
                wfs.IdStepGroup = MapStepGroup(Convert.ToInt64(rS["IDSTEPGROUPTEMPLATE"]));
                wfs.Name = rS["NAME"].ToString();
                wfs.Code = sPrefix + idSequence.ToString().PadLeft(6, ' ');
                // New steps start in INSERT. RemoveStep only removes steps still in that state.
                wfs.StateCode = "INSERT";
                if (wfs.Save(IdUser) < 0) throw wfs.LastError;
            }
            #endregion

            #region Create stepsequences
            // The template sequences with either end generated are read. One whose other end has
            // no step (MapStep gives long.MinValue) is not copied.
            string sGetStepSequenceTemplates = "SELECT IDSTEPTEMPLATEBEFORE, IDSTEPTEMPLATEAFTER FROM STEPTEMPLATESEQUENCE WHERE " +
                "(IDSTEPTEMPLATEBEFORE IN (SELECT IDSTEPTEMPLATE FROM STEPTEMPLATE WHERE IDPROCESSTEMPLATE = @IDTEMPLATE " +
                    "AND @NOW BETWEEN VALIDFROM AND VALIDTO AND GENERATE = 'Y') " +
                "OR IDSTEPTEMPLATEAFTER IN (SELECT IDSTEPTEMPLATE FROM STEPTEMPLATE WHERE IDPROCESSTEMPLATE = @IDTEMPLATE " +
                    "AND @NOW BETWEEN VALIDFROM AND VALIDTO AND GENERATE = 'Y')) " +
                "AND @NOW BETWEEN VALIDFROM AND VALIDTO";

            p = new ParameterCollection(mDB);
            p.AddLong("IDTEMPLATE", IdProcessTemplate);
            p.AddDateTime("NOW", DateTime.Now);

            DataTable dtStepSequenceTemplates = new DataTable();
            mDB.FillDataTable(dtStepSequenceTemplates, sGetStepSequenceTemplates, p);

            foreach (DataRow rSs in dtStepSequenceTemplates.Rows)
            {
                wfStepSequence wfss = new wfStepSequence(mDB);
                // The first MapStep here loads the Steps cache, which must happen after all steps
                // above are saved.
                wfss.IdStepBefore = MapStep(Convert.ToInt64(rSs["IDSTEPTEMPLATEBEFORE"]));
                wfss.IdStepAfter = MapStep(Convert.ToInt64(rSs["IDSTEPTEMPLATEAFTER"]));
                if (wfss.IdStepBefore == long.MinValue || wfss.IdStepAfter == long.MinValue) continue;
                // Sequences are valid from now with no end date. RemoveStep ends them by moving
                // VALIDTO back.
                wfss.ValidFrom = DateTime.Now;
                wfss.ValidTo = wfConst.MaxDate;
                if (wfss.Save(IdUser) < 0) throw wfss.LastError;
            }
            #endregion

            #region Create stepsintervals
            string sGetStepProcessIntervalTemplates = "SELECT IDSTEPINTERVALTEMPLATE, IDSTEPTEMPLATE, IDACTTYPE, " +
                "CODEINTERVALTYPE, DAYS FROM STEPINTERVALTEMPLATE WHERE IDSTEPTEMPLATE IN (SELECT IDSTEPTEMPLATE FROM " +
                "STEPTEMPLATE WHERE IDPROCESSTEMPLATE = @IDTEMPLATE AND @NOW BETWEEN VALIDFROM AND VALIDTO AND GENERATE = 'Y') " +
                "AND @NOW BETWEEN VALIDFROM AND VALIDTO";

            p = new ParameterCollection(mDB);
            p.AddLong("IDTEMPLATE", IdProcessTemplate);
            p.AddDateTime("NOW", DateTime.Now);

            DataTable dtStepIntervalTemplates = new DataTable();
            mDB.FillDataTable(dtStepIntervalTemplates, sGetStepProcessIntervalTemplates, p);

            foreach (DataRow rSt in dtStepIntervalTemplates.Rows)
            {
                wfStepInterval wfsi = new wfStepInterval(mDB);
                wfsi.IdStep = MapStep(Convert.ToInt64(rSt["IDSTEPTEMPLATE"]));
                wfsi.IdStepIntervalTemplate = Convert.ToInt64(rSt["IDSTEPINTERVALTEMPLATE"]);
                wfsi.CodeIntervalType = rSt["CODEINTERVALTYPE"].ToString();
                // DAYS is converted to Int16, so a template value outside -32768..32767 throws and
                // rolls back the build.
                wfsi.Days = Convert.ToInt16(rSt["DAYS"]);
                wfsi.Manually = false;
                wfsi.IdActType = Convert.ToInt64(rSt["IDACTTYPE"]);
                wfsi.ValidFrom = DateTime.Now;
                wfsi.ValidTo = wfConst.MaxDate;
                if (wfsi.Save(IdUser) < 0) throw wfsi.LastError;
            }
            #endregion

            #region Create Steprules
            // ID0 holds a step template ID in templates. Below it is mapped to the new step's ID.
            string sGetStepRules = "SELECT IDSTEPRULETEMPLATE, ID0, RULEDESC FROM STEPRULETEMPLATE WHERE " +
                "ID0 IN (SELECT IDSTEPTEMPLATE FROM STEPTEMPLATE WHERE IDPROCESSTEMPLATE = @IDTEMPLATE AND @NOW BETWEEN VALIDFROM AND VALIDTO AND GENERATE = 'Y') " +
                "AND @NOW BETWEEN VALIDFROM AND VALIDTO";

            //---------------------------------------------
            //-------GENERATE SPRULE CODE START ----------
            sPrefix = "SR/" + DateTime.Now.Year.ToString() + "/" + DateTime.Now.Month.ToString().PadLeft(2, ' ') + "/";
            //--------GENERATE SPRULE CODE END -----------
            //----------------------------------------------

            p = new ParameterCollection(mDB);
            p.AddLong("IDTEMPLATE", IdProcessTemplate);
            p.AddDateTime("NOW", DateTime.Now);

            DataTable dtStepRuleTemplates = new DataTable();
            mDB.FillDataTable(dtStepRuleTemplates, sGetStepRules, p);
            foreach (DataRow rSr in dtStepRuleTemplates.Rows)
            {
                wfStepRule wfsr = new wfStepRule(mDB);
                // The code is taken before the rule is saved, so a failed save still uses up a
                // sequence value.
                idSequence = GetSequenceNextVal(mDB, sPrefix);
                wfsr.IdStepRuleTemplate = Convert.ToInt64(rSr["IDSTEPRULETEMPLATE"]);
                wfsr.Id0 = MapStep(Convert.ToInt64(rSr["ID0"]));
                wfsr.Code = sPrefix + idSequence.ToString().PadLeft(6, ' ');
                string instanceRule = wfUtils.LocateRule(instanceRules, wfsr.IdStepRuleTemplate);
                // A non-empty instance rule wins over the template text. An empty result from
                // LocateRule falls back to RULEDESC.
                if (instanceRule != string.Empty) wfsr.RuleDesc = instanceRule; else wfsr.RuleDesc = rSr["RULEDESC"].ToString();
                wfsr.ManuallyEdited = false;
                wfsr.ValidFrom = DateTime.Now;
                wfsr.ValidTo = wfConst.MaxDate;
                if (wfsr.Save(IdUser) < 0) throw wfsr.LastError;
            }
            #endregion

            return ID;
        }

        /// <summary>
        /// get active id
        /// </summary>
        /// <param name="db"></param>
        /// <returns></returns>
        public static Int64 GetActiveStepId(Int64 idProcess, DBLib db)
        {
            // Exactly one step in INPROCESS counts as active. None or several give long.MinValue.
            string sSql = "SELECT IDSTEP FROM STEP WHERE IDPROCESS = @ID AND GetObjectStateCode(IDSTEP, @NOW) = @STATECODE";
            ParameterCollection p = new ParameterCollection(db);
            p.AddLong("ID", idProcess);
            p.AddString("STATECODE", "INPROCESS");
            p.AddDateTime("NOW", DateTime.Now);

            DataTable dtResult = new DataTable();
            db.FillDataTable(dtResult, sSql, p);

            if (dtResult.Rows.Count == 1)
                return Convert.ToInt64(dtResult.Rows[0]["IDSTEP"]);
            else
                return long.MinValue;
        }

        /// <summary>
        /// returns the active step
        /// </summary>
        /// <returns></returns>
        public Int64 GetActiveStepId()
        {
            return GetActiveStepId(ID, DB);
        }

        /// <summary>
        /// Adds another step after the last step following the active step
        /// This method is useful to add something to the workflow while it is being run
        /// Database of provided DB object must be already opened and the process today must be active
        /// </summary>
        /// <param name="DB">DB object - already opened to the router DB from which the process belongs to</param>
        /// <param name="idProcess">ID of process where step should be added</param>
        /// <param name="codeStepTemplate">code of the step template</param>
        /// <param name="instanceRules"></param>
        /// <param name="idUser">Logged user id</param>
        /// <returns>ID of the added step</returns>
        public static Int64 AddStepToProcess(DBLib DB, Int64 idProcess, string codeStepTemplate, RuleDescription[] instanceRules, Int64 idUser)
        {
            // The same transaction rule as Save applies. The caller's transaction is joined and
            // not committed here. On failure only a transaction opened here is rolled back, and
            // the exception goes on to the caller.
            bool isTransactionOpened = DB.IsTransactionOpen;

            string sPrefix;
            Int64 idSequence;

            if (!isTransactionOpened) DB.BeginTransaction();

            try
            {
                string sSql = "SELECT ST.IDSTEPTEMPLATE FROM PROCESS P JOIN STEPTEMPLATE ST ON (P.IDPROCESSTEMPLATE = ST.IDPROCESSTEMPLATE) WHERE " +
                    "P.IDPROCESS = @IDPROCESS AND ST.CODE = @STEPTEMPLATECODE AND @NOW BETWEEN ST.VALIDFROM AND ST.VALIDTO";

                ParameterCollection p = new ParameterCollection(DB);
                p.AddLong("IDPROCESS", idProcess);
                p.AddString("STEPTEMPLATECODE", codeStepTemplate);
                p.AddDateTime("NOW", DateTime.Now);

                DataTable dtResult = new DataTable();
                DB.FillDataTable(dtResult, sSql, p);

                // Rows[0] throws when the code does not match a template of this process that is valid
                // now.
                wfStepTemplate StepTemplate = new wfStepTemplate(DB, Convert.ToInt64(dtResult.Rows[0]["IDSTEPTEMPLATE"]));

                sSql = "SELECT IDSTEPGROUP FROM STEPGROUP WHERE IDPROCESS = @IDPROCESS AND IDSTEPGROUPTEMPLATE = @IDSTEPGROUPTEMPLATE";

                p = new ParameterCollection(DB);
                p.AddLong("IDPROCESS", idProcess);
                p.AddLong("IDSTEPGROUPTEMPLATE", StepTemplate.IdStepGroupTemplate);

                dtResult = new DataTable();
                DB.FillDataTable(dtResult, sSql, p);

                Int64 idStepGroup = long.MinValue;
                // One timestamp is used for codes and validity, so the rows created in one call share
                // the same moment.
                DateTime dNow = DateTime.Now;

                // The step group is reused if the process already has one for this template. Otherwise
                // one is created, named from the group template.
                if (dtResult.Rows.Count == 0)
                {
                    wfStepGroupTemplate wfsgt = new wfStepGroupTemplate(DB, StepTemplate.IdStepGroupTemplate);

                    //---------------------------------------------
                    //---------GENERATE SPGROUP CODE START ----------
                    sPrefix = "SG/" + dNow.Year.ToString() + "/" + dNow.Month.ToString().PadLeft(2, ' ') + "/";
                    idSequence = GetSequenceNextVal(DB, sPrefix);
                    //--------GENERATE SPGROUP CODE END -----------
                    //----------------------------------------------

                    wfStepGroup wfsg = new wfStepGroup(DB);
                    wfsg.IdStepGroupTemplate = StepTemplate.IdStepGroupTemplate;
                    wfsg.Code = sPrefix + idSequence.ToString().PadLeft(6, ' ');
                    wfsg.Name = wfsgt.Name;
                    wfsg.IdProcess = idProcess;
                    if (wfsg.Save(idUser) < 0) throw wfsg.LastError;

                    idStepGroup = wfsg.ID;
                }
                else
                    idStepGroup = Convert.ToInt64(dtResult.Rows[0]["IDSTEPGROUP"]);

                //---------------------------------------------
                //---------GENERATE SP CODE START ----------
                sPrefix = "S/" + dNow.Year.ToString() + "/" + dNow.Month.ToString().PadLeft(2, ' ') + "/";
                idSequence = GetSequenceNextVal(DB, sPrefix);
                //--------GENERATE SP CODE END -----------
                //----------------------------------------------

                wfStep wfs = new wfStep(DB);
                wfs.IdStepTemplate = StepTemplate.ID;
                wfs.IdProcess = idProcess;
                wfs.IdStepGroup = idStepGroup;
                wfs.Name = StepTemplate.Name;
                wfs.Code = sPrefix + idSequence.ToString().PadLeft(6, ' ');
                wfs.StateCode = "INSERT";
                if (wfs.Save(idUser) < 0) throw wfs.LastError;

                // Only the intervals and rules of this one template are copied, with the same fields
                // as in CreateProcess.
                sSql = "SELECT IDSTEPINTERVALTEMPLATE, IDACTTYPE, CODEINTERVALTYPE, DAYS FROM STEPINTERVALTEMPLATE WHERE IDSTEPTEMPLATE = @IDSTEPTEMPLATE " +
                    "AND @NOW BETWEEN VALIDFROM AND VALIDTO";

                p = new ParameterCollection(DB);
                p.AddLong("IDSTEPTEMPLATE", wfs.IdStepTemplate);
                p.AddDateTime("NOW", DateTime.Now);

                dtResult = new DataTable();
                DB.FillDataTable(dtResult, sSql, p);

                foreach (DataRow rS in dtResult.Rows)
                {
                    wfStepInterval wfsi = new wfStepInterval(DB);
                    wfsi.IdStep = wfs.ID;
                    wfsi.IdStepIntervalTemplate = Convert.ToInt64(rS["IDSTEPINTERVALTEMPLATE"]);
                    wfsi.CodeIntervalType = rS["CODEINTERVALTYPE"].ToString();
                    wfsi.Days = Convert.ToInt16(rS["DAYS"]);
                    wfsi.Manually = false;
                    wfsi.IdActType = Convert.ToInt64(rS["IDACTTYPE"]);
                    wfsi.ValidFrom = dNow;
                    wfsi.ValidTo = wfConst.MaxDate;
                    if (wfsi.Save(idUser) < 0) throw wfsi.LastError;
                }
                //---------------Create stepsintervals - END --

                //----------------Create Steprules ------------
                sSql = "SELECT IDSTEPRULETEMPLATE, ID0, RULEDESC FROM STEPRULETEMPLATE WHERE ID0 = @IDSTEPTEMPLATE AND @NOW BETWEEN VALIDFROM AND VALIDTO";

                //---------------------------------------------
                //---------GENERATE SPRULE CODE START ----------
                sPrefix = "SR/" + dNow.Year.ToString() + "/" + dNow.Month.ToString().PadLeft(2, ' ') + "/";
                //--------GENERATE SPRULE CODE END -----------
                //----------------------------------------------

                p = new ParameterCollection(DB);
                p.AddLong("IDSTEPTEMPLATE", wfs.IdStepTemplate);
                p.AddDateTime("NOW", DateTime.Now);

                dtResult = new DataTable();
                DB.FillDataTable(dtResult, sSql, p);

                foreach (DataRow rSr in dtResult.Rows)
                {
                    wfStepRule wfsr = new wfStepRule(DB);
                    idSequence = GetSequenceNextVal(DB, sPrefix);
                    wfsr.IdStepRuleTemplate = Convert.ToInt64(rSr["IDSTEPRULETEMPLATE"]);
                    // Id0 points straight at the new step, so no template mapping is needed here.
                    wfsr.Id0 = wfs.ID;
                    wfsr.Code = sPrefix + idSequence.ToString().PadLeft(6, ' ');
                    string instanceRule = wfUtils.LocateRule(instanceRules, wfsr.IdStepRuleTemplate);
                    if (instanceRule != string.Empty) wfsr.RuleDesc = instanceRule; else wfsr.RuleDesc = rSr["RULEDESC"].ToString();
                    wfsr.ManuallyEdited = false;
                    wfsr.ValidFrom = dNow;
                    wfsr.ValidTo = wfConst.MaxDate;
                    if (wfsr.Save(idUser) < 0) throw wfsr.LastError;
                }
                //---------------Create Steprules - END --

                //---------------Create stepsequences------ 

                //Find the last step following the active step
                // The walk starts from the active step and follows next steps until none is left. The
                // new step is then linked after the last one found. With no further steps, it goes
                // right after the active step.
                Int64 idActual = GetActiveStepId(idProcess, DB);
                Int64 iCurr = idActual;
                while ((iCurr = wfStep.GetNextStepId(DB, iCurr, true)) != long.MinValue)
                {
                    idActual = iCurr;
                }

                wfStepSequence wfss = new wfStepSequence(DB);
                wfss.IdStepBefore = idActual;
                wfss.IdStepAfter = wfs.ID;
                wfss.ValidFrom = dNow;
                wfss.ValidTo = wfConst.MaxDate;
                // Only one sequence is added, so the new step becomes the new end of the chain.
                if (wfss.Save(idUser) < 0) throw wfss.LastError;
                //---------------Create stepsequences - END 

                if (!isTransactionOpened) DB.CommitTransaction();

                return wfs.ID;
            }
            catch
            {
                if (!isTransactionOpened) DB.RollbackTransaction();
                throw;
            }
        }

        /// <summary>
        /// Remove THE STEP if it's in state INSERT
        /// And also connect previous step with the next step
        /// </summary>
        /// <param name="DB">DBLib with opened conection</param>
        /// <param name="idProcess">process id</param>
        /// <param name="codeStepTemplate">step template code</param>
        /// <param name="idUser">user id</param>
        public static void RemoveStep(DBLib DB, Int64 idProcess, string codeStepTemplate, Int64 idUser)
        {
            bool isTransactionOpened = DB.IsTransactionOpen;
            if (!isTransactionOpened) DB.BeginTransaction();

            try
            {
                // Only a step still in INSERT state can be removed. Rows[0] throws when no such step
                // exists for the template code.
                string sSql = "SELECT S.IDSTEP FROM PROCESS P JOIN STEPTEMPLATE ST ON (P.IDPROCESSTEMPLATE = ST.IDPROCESSTEMPLATE) " +
                    "JOIN STEP S ON (P.IDPROCESS = S.IDPROCESS AND ST.IDSTEPTEMPLATE = S.IDSTEPTEMPLATE) WHERE P.IDPROCESS = @IDPROCESS AND ST.CODE = @STEPTEMPLATECODE " +
                    "AND @NOW BETWEEN ST.VALIDFROM AND ST.VALIDTO AND GetObjectStateCode(S.IDSTEP, @NOW) = @STATECODE";

                ParameterCollection p = new ParameterCollection(DB);
                p.AddLong("IDPROCESS", idProcess);
                p.AddString("STEPTEMPLATECODE", codeStepTemplate);
                p.AddString("STATECODE", "INSERT");
                p.AddDateTime("NOW", DateTime.Now);

                DataTable dtResult = new DataTable();
                DB.FillDataTable(dtResult, sSql, p);

                //create step for temporary manipulation...
                wfStep wfs = new wfStep(DB, Convert.ToInt64(dtResult.Rows[0]["IDSTEP"]));

                Int64 idBefore, idAfter;
                // Both neighbours must be read before the step's sequences are closed below, because
                // after that they can no longer be found.
                idBefore = wfs.GetPreviousStepId(true);
                idAfter = wfs.GetNextStepId(true);

                wfs.SetObjectState("CANCELED", idUser);

                #region CANCEL STEP SEQUENCES
                sSql = "UPDATE STEPSEQUENCE SET VALIDTO = @NOW WHERE (IDSTEPBEFORE = @ID OR IDSTEPAFTER = @ID) " +
                                 "AND @NOW BETWEEN VALIDFROM AND VALIDTO";

                p = new ParameterCollection(DB);
                p.AddLong("ID", wfs.ID);
                // VALIDTO is set one second in the past, so the closed sequences already fail the
                // "@NOW BETWEEN" checks made right after.
                p.AddDateTime("NOW", DateTime.Now.AddSeconds(-1));
                DB.ExecuteNonQuery(sSql, p);
                #endregion

                //Create new if there are one before and one after step -before and after the about to be removed! This step is about to be removed...
                if (idBefore > 0 && idAfter > 0)
                {
                    wfStepSequence wfss = new wfStepSequence(DB);
                    wfss.IdStepBefore = idBefore;
                    wfss.IdStepAfter = idAfter;
                    wfss.ValidFrom = DateTime.Now;
                    wfss.ValidTo = wfConst.MaxDate;
                    if (wfss.Save(idUser) < 0) throw wfss.LastError;
                }

                if (!isTransactionOpened) DB.CommitTransaction();
            }
            catch
            {
                if (!isTransactionOpened) DB.RollbackTransaction();
                throw;
            }
        }

        /// <summary>
        /// idFirst step
        /// </summary>
        /// <param name="db"></param>
        /// <returns></returns>
        public static Int64 GetFirstStepId(DBLib DB, Int64 idProcess)
        {
            // The first step is the one no sequence valid now points to. Rows[0] throws when no
            // step qualifies.
            string sSql = "SELECT AUX.IDSTEP FROM " +
                "(SELECT IDSTEP FROM STEP WHERE IDPROCESS = @IDPROCESS AND GetObjectStateCode(IDSTEP, @NOW) != 'CANCELED'" +
                "MINUS SELECT S.IDSTEP FROM STEP S JOIN STEPSEQUENCE SQ ON (S.IDSTEP = SQ.IDSTEPAFTER) " +
                "WHERE S.IDPROCESS = @IDPROCESS AND @NOW BETWEEN SQ.VALIDFROM AND SQ.VALIDTO ) AUX ";

            ParameterCollection p = new ParameterCollection(DB);
            p.AddLong("IDPROCESS", idProcess);
            p.AddDateTime("NOW", DateTime.Now);

            DataTable dtResult = new DataTable();
            DB.FillDataTable(dtResult, sSql, p);

            //should be only one result - otherwise throws exception
            return Convert.ToInt64(dtResult.Rows[0]["IDSTEP"]);
        }

        /// <summary>
        /// return list of steps of this process
        /// </summary>
        /// <returns></returns>
        public DataTable GetProcessSteps(bool includeCanceled)
        {
            Int64 idFirstStep = GetFirstStepId(mDB, ID);

            // The CONNECT BY walk follows only sequences valid now, starting at the first step.
            // LEV gives the order along the chain, and the result is sorted by it.
            string sSql = "SELECT S.IDSTEP, S.CODE, ST.IDSTEPTEMPLATE, ST.CODE STEPTEMPLATECODE, SG.IDSTEPGROUP, SG.IDSTEPGROUPTEMPLATE, STG.CODE STEPGROUPTEMPLATECODE, " +
                "GetObjectName(S.IDSTEP, @CODELANGUAGE, @NOW) STEPNAME, GetObjectName(SG.IDSTEPGROUP, @CODELANGUAGE, @NOW) STEPGROUPNAME, GetObjectStateCode(S.IDSTEP, @NOW) STATECODE, " +
                "GetObjectStateName(S.IDSTEP, @CODELANGUAGE, @NOW) STATENAME, COALESCE( SO.IDUSER, @DEFAULTOWNER) IDOWNER FROM ( " +
                "SELECT IDSTEP, 1 LEV FROM STEP WHERE IDSTEP = @IDFIRSTSTEP UNION " +
                "SELECT IDSTEPAFTER, LEVEL + 1 LEV FROM STEPSEQUENCE START WITH IDSTEPBEFORE = @IDFIRSTSTEP AND @NOW BETWEEN VALIDFROM AND VALIDTO " +
                "CONNECT BY PRIOR IDSTEPAFTER = IDSTEPBEFORE AND @NOW BETWEEN VALIDFROM AND VALIDTO" +
                ") AUX JOIN STEP S ON (AUX.IDSTEP = S.IDSTEP) " +
                "JOIN STEPTEMPLATE ST ON (S.IDSTEPTEMPLATE = ST.IDSTEPTEMPLATE) " +
                "JOIN STEPGROUP SG ON (S.IDSTEPGROUP = SG.IDSTEPGROUP) " +
                "JOIN STEPGROUPTEMPLATE STG ON (SG.IDSTEPGROUPTEMPLATE = STG.IDSTEPGROUPTEMPLATE) " +
                "LEFT OUTER JOIN STEPOWNER SO ON (AUX.IDSTEP = SO.IDSTEP AND @NOW BETWEEN SO.VALIDFROM AND SO.VALIDTO)";

            ParameterCollection p = new ParameterCollection(DB);
            p.AddString("CODELANGUAGE", mCodeLanguage);
            p.AddLong("IDFIRSTSTEP", idFirstStep);
            // Steps without a current owner get long.MinValue as IDOWNER instead of null.
            p.AddLong("DEFAULTOWNER", long.MinValue);
            p.AddDateTime("NOW", DateTime.Now);

            if (!includeCanceled)
            {
                // The filter is appended after the final join, so it applies to the whole joined
                // result.
                sSql += " WHERE GetObjectStateCode(S.IDSTEP, @NOW) != @STATECODE";
                p.AddString("STATECODE", "CANCELED");
            }
            sSql += " ORDER BY AUX.LEV";

            DataTable dtResult = new DataTable();
            DB.FillDataTable(dtResult, sSql, p);

            return dtResult;
        }
        #endregion
    }
}
