/*
 * Wraps one row of the STEP table as a workflow step and moves that step through its life cycle.
 * Property setters write into a typed data set row and raise a shared change flag. Save reads that
 * flag to decide whether to write the row, then records a log entry, the name and the state
 * against the resulting ID; Load reads name and state back through database functions evaluated at
 * the current time. The other methods query STEPSEQUENCE, STEPOWNER and the template tables, each
 * filtered to rows valid now. OpenStep, CloseStep, MoveOnNextStep and MoveBackOnSteps combine
 * these queries: each records a step action, changes object states, and begins a transaction only
 * when none is already open.
 */
using System;
using System.Data;

using JamesBase;
using cz.belletix.db;
using cz.belletix.workflow.workflowbase.TypedDataSets;

namespace cz.belletix.workflow.workflowbase
{
	public class wfStep : wfObject
	{

		/// <summary>
		/// Holds the step as a one-row STEP table. Load and createNewDsRow both replace it with a
		/// new instance, so any reference kept to an earlier DS or row stops tracking this object.
		/// </summary>
		public tdsStep DS;
		/// <summary>
		/// Every property reads and writes row 0 of DS.STEP. Properties are therefore usable only
		/// while that table holds a row: after the constructor without an ID, or after a Load that
		/// returned true.
		/// </summary>
		public tdsStep.STEPRow DR
		{
			get { return DS.STEP[0]; }
		}

		/// <summary>
		/// Name is not a STEP column. Load computes it with GetObjectName in the language
		/// mCodeLanguage, and Save stores it through SetObjectName.
		/// </summary>
		public string Name
		{
			get { return DR.NAME; }
			set
			{
				// The flag only goes from false to true here, and only a successful Save clears
				// it. Assigning the value already held leaves it unchanged: Name "A" set to "A"
				// keeps it false, while setting it to "B" makes it true.
				mIsChanged = mIsChanged || value != DR.NAME;
				DR.NAME = value;
			}
		}

		public string Code
		{
			get { return DR.CODE; }
			set
			{
				mIsChanged = mIsChanged || value != DR.CODE;
				DR.CODE = value;
			}
		}

		public long IdStepTemplate
		{
			get { return DR.IDSTEPTEMPLATE; }
			set
			{
				mIsChanged = mIsChanged || value != DR.IDSTEPTEMPLATE;
				DR.IDSTEPTEMPLATE = value;
			}
		}

		public long IdProcess
		{
			get { return DR.IDPROCESS; }
			set
			{
				mIsChanged = mIsChanged || value != DR.IDPROCESS;
				DR.IDPROCESS = value;
			}
		}

		public long IdStepGroup
		{
			get { return DR.IDSTEPGROUP; }
			set
			{
				mIsChanged = mIsChanged || value != DR.IDSTEPGROUP;
				DR.IDSTEPGROUP = value;
			}
		}

		/// <summary>
		/// StateCode is not a STEP column either. Load computes it with GetObjectStateCode, and
		/// Save passes it to SetObjectState.
		/// </summary>
		public string StateCode
		{
			get { return DR.STATECODE; }
			set
			{
				mIsChanged = mIsChanged || value != DR.STATECODE;
				DR.STATECODE = value;
			}
		}



		#region Constructors

		public wfStep(DBLib LibDb, long ID)
			: base(LibDb, ID)
		{
		}

		/// <summary>
		/// Builds an in-memory row so the properties can be set on a step that is not yet in the
		/// database. MoveBackOnSteps uses this to create its step copies.
		/// </summary>
		public wfStep(DBLib LibDb)
			: base(LibDb)
		{
			createNewDsRow();
		}

		#endregion Constructors

		// Entity name (table name) for database operations and eventual audit 
		protected override void setMyEntity()
		{
			// Save passes this entity name as the first argument of InsertOrUpdateRecord.
			mEntity = "Step";
		}

		protected override void createNewDsRow()
		{
			DS = new tdsStep();
			tdsStep.STEPRow DR = DS.STEP.NewSTEPRow();

			DS.STEP.AddSTEPRow(DR);
            // ReplaceDBNulls runs after the row is added, as Load does after filling, so both ways
            // of obtaining DS leave it in the same form.
            jmsObject.ReplaceDBNulls(DS);
        }


        public override bool Load(long id)
        {
            // The load event is raised before the query, whether or not the step is found.
            CallLoadEvent(this);

            // Name and state are evaluated at @NOW, so Load returns the values valid at the moment
            // of the call rather than stored columns.
            string sql = "SELECT IDSTEP, IDSTEPTEMPLATE, IDPROCESS, IDSTEPGROUP, CODE, " +
              "GetObjectStateCode(IDSTEP, @NOW) STATECODE, GetObjectName(IDSTEP, @CODELANG, @NOW) NAME" +
              " FROM STEP " +
              "WHERE IDSTEP = @ID";

            ParameterCollection aParams = new ParameterCollection(mDB);
            aParams.AddLong("ID", id);
            aParams.AddString("CODELANG", mCodeLanguage);
            aParams.AddDateTime("NOW", DateTime.Now);

            DS = new tdsStep();

            DB.FillDataTable(DS.STEP, sql, aParams);
            jmsObject.ReplaceDBNulls(DS);

            // Only exactly one row counts as found. Otherwise mID becomes 0 and IsLoaded false,
            // and DS.STEP is left with whatever the query returned.
            if (DS.STEP.Rows.Count == 1)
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



        // do not use generic method
		[Obsolete("Use method Save(Int64 aIdUser) instead.", true)]
		public override long Save()
		{
			return 0;
		}

        /// <summary>
        /// Writes only when a property changed since the last successful save; the overload below
        /// describes the return values.
        /// </summary>
        public long Save(long IdUser)
		{
            return Save(IdUser, false);
        }

		/// <summary>
		/// Returns the step ID on success. It returns 0 without touching the database when nothing
		/// changed and bSaveAlways is false, and a negative code on failure. Callers such as
		/// MoveBackOnSteps treat any negative result as failure and throw LastError.
		/// </summary>
		public long Save(long IdUser, bool bSaveAlways)
		{
          if (!(mIsChanged || bSaveAlways)) return 0;
          CallSaveEvent(this);

          // If the caller already holds a transaction, this method neither commits nor rolls back;
          // that is left to the caller.
          bool IsInTransaction = DB.IsTransactionOpen;
          if (!IsInTransaction) DB.BeginTransaction();

          string Op = "STEP_UPDATED";
          // Example: a new object with mID 0 logs STEP_CREATED, while a loaded step with ID 57
          // logs STEP_UPDATED unless mIsIDForced is set.
          if (mID <= 0 || mIsIDForced)
          {
            Op = "STEP_CREATED";
          }

          // Only these four STEP columns go to InsertOrUpdateRecord. Name and StateCode are
          // written separately once the ID is known.
          ParameterCollection P = new ParameterCollection(DB);
          P.AddLong("IDSTEPTEMPLATE", IdStepTemplate);
          P.AddLong("IDPROCESS", IdProcess);
          P.AddLong("IDSTEPGROUP", IdStepGroup);
          P.AddString("CODE", Code);

          try
		  {
            // mID is passed as the record key. The returned key is copied to the row and to mID,
            // so after a first save the object refers to the inserted row.
            DR.IDSTEP = mDB.InsertOrUpdateRecord(Entity, "step", "IDSTEP", mID, P);

            mID = DR.IDSTEP;

            // The log, name and state are written after the insert so they refer to the new ID. A
            // negative log or state result throws, so the row insert is rolled back with it.
            jmsException.MinusCheck(SetLog(Op, IdUser), "Log failed.", this);
            SetObjectName(Name, IdUser);
            jmsException.MinusCheck(SetObjectState(StateCode, IdUser), "State failed.", this);

            if (!IsInTransaction) DB.CommitTransaction();
            // Cleared only after every write succeeded. A failed save leaves the flag set, so a
            // later call writes again.
            mIsChanged = false;
            return base.ID;
          }
		  catch(Exception ex)
		  {
            // On failure only a transaction opened here is rolled back. The error is then
            // returned, not thrown: a jmsException's RetId, otherwise -1001.
            try { if (!IsInTransaction) DB.RollbackTransaction(); } 
			catch { }
            mLastError = ex;
            return (ex is jmsException) ? ((jmsException)ex).RetId : -1001;
		  } 
		}

		public long GetNextStepId(bool skipCanceled)
		{
			return GetNextStepId(skipCanceled, String.Empty);
		}

		public static long GetNextStepId(DBLib DB, long idStep, bool skipCanceled)
		{
			return GetNextStepId(DB, idStep, skipCanceled, String.Empty);
		}

		/// <summary>
		/// Instance overloads use this step's own ID.
		/// </summary>
		public long GetNextStepId(bool skipCanceled, string codeNextStepTemplate)
		{

			return GetNextStepId(DB, ID, skipCanceled, codeNextStepTemplate);
		}

		/// <summary>
		/// Returns the successor's ID only when exactly one current STEPSEQUENCE link leaves idStep
		/// and passes the filters. No match and several matches both give Int64.MinValue, which
		/// callers test for.
		/// </summary>
		public static long GetNextStepId(DBLib DB, long idStep, bool skipCanceled, string codeNextStepTemplate)
		{
			string SQL = string.Empty;
			// With a template code, the query joins through STEP to STEPTEMPLATE and keeps only
			// successors whose template CODE equals it. An empty string means any template.
			if(codeNextStepTemplate != string.Empty)
				SQL = "SELECT SQ.IDSTEPAFTER FROM STEPSEQUENCE SQ JOIN STEP S ON (SQ.IDSTEPAFTER = S.IDSTEP) JOIN STEPTEMPLATE ST ON (S.IDSTEPTEMPLATE = ST.IDSTEPTEMPLATE) WHERE SQ.IDSTEPBEFORE = @ID AND @NOW BETWEEN SQ.VALIDFROM AND SQ.VALIDTO AND ST.CODE = @STEPTEMPLATECODE";
			else
				SQL = "SELECT SQ.IDSTEPAFTER FROM STEPSEQUENCE SQ WHERE SQ.IDSTEPBEFORE = @ID AND @NOW BETWEEN SQ.VALIDFROM AND SQ.VALIDTO";

			ParameterCollection P = new ParameterCollection(DB);
			P.AddLong("ID", idStep);
			P.AddDateTime("NOW", DateTime.Now);
			if(codeNextStepTemplate != string.Empty)
				P.AddString("STEPTEMPLATECODE", codeNextStepTemplate);
			// Appended after the WHERE clause, so it adds one more AND condition in either query
			// form. The canceled state is checked at the same @NOW.
			if(skipCanceled)
			{
				SQL += " AND GetObjectStateCode(IDSTEPAFTER, @NOW) <> @STATECODE";
				P.AddString("STATECODE", "CANCELED");
			}
			
			DataTable dt = new DataTable();
			DB.FillDataTable(dt, SQL, P);
			if(dt.Rows.Count == 1)
				return Convert.ToInt64(dt.Rows[0]["IDSTEPAFTER"]);
			else
				return Int64.MinValue;
		}

		/// <summary>
		/// Mirrors GetNextStepId backwards, without a template filter. It returns Int64.MinValue
		/// unless exactly one current predecessor passes.
		/// </summary>
		public long GetPreviousStepId(bool skipCanceled)
		{
			string SQL = "SELECT IDSTEPBEFORE FROM STEPSEQUENCE WHERE IDSTEPAFTER = @ID AND @NOW BETWEEN VALIDFROM AND VALIDTO";
			ParameterCollection P = new ParameterCollection(DB);
			P.AddLong("ID", base.ID);
			P.AddDateTime("NOW", DateTime.Now);
			if(skipCanceled)
			{
				SQL += " AND GetObjectStateCode(IDSTEPBEFORE, @NOW) <> @STATECODE";
				P.AddString("STATECODE", "CANCELED");
			}
			
			DataTable dt = new DataTable();
			DB.FillDataTable(dt, SQL, P);
			if(dt.Rows.Count == 1)
				return Convert.ToInt64(dt.Rows[0]["IDSTEPBEFORE"]);
			else
				return Int64.MinValue;
		}

		/// <summary>
		/// Idempotent for current owners. If idUserOwner already has a STEPOWNER row valid now for
		/// this step, that row's ID is returned and nothing is inserted. Otherwise a row valid from
		/// now until wfConst.MaxDate is inserted.
		/// </summary>
		public long AddStepOwner(long idUserOwner, long idUser)
		{
			bool IsInTransaction = DB.IsTransactionOpen;
			if (!IsInTransaction) DB.BeginTransaction();

			try
			{
				// 1] get true/false user belongs to owner
				string SQL = @"SELECT IDSTEPOWNER FROM STEPOWNER WHERE IDSTEP = @IDSTEP AND IDUSER = @IDUSER AND @NOW BETWEEN VALIDFROM AND VALIDTO";
				ParameterCollection P = new ParameterCollection(DB);
				P.AddLong("IDSTEP", base.ID);
				P.AddLong("IDUSER", idUserOwner);
				P.AddDateTime("NOW", DateTime.Now);

				DataTable dt = new DataTable();
				DB.FillDataTable(dt, SQL, P);
				if(dt.Rows.Count > 0)
				{
					// The early return still commits, because a transaction opened here has to be
					// ended on every path.
					if (!IsInTransaction) DB.CommitTransaction();
					return Convert.ToInt64(dt.Rows[0]["IDSTEPOWNER"]);
				}
				long idStepOwner = 0;
				P = new ParameterCollection(DB);
				P.AddLong("IDSTEP", base.ID);
				P.AddLong("IDUSER", idUserOwner);
				P.AddDateTime("VALIDFROM", DateTime.Now);
				P.AddDateTime("VALIDTO", wfConst.MaxDate);
				// idStepOwner is 0 when passed in. The key returned is the new row's ID.
				idStepOwner = DB.InsertOrUpdateRecord("StepOwner", "stepowner", "IdStepOwner", idStepOwner, P);
				if (!IsInTransaction) DB.CommitTransaction();
				return idStepOwner;
			}
			catch
			{
				// Rolls back only a transaction opened here, then rethrows the original exception
				// to the caller.
				if (!IsInTransaction) DB.RollbackTransaction();
				throw;
			}
		}

		/// <summary>
		/// Makes idUserOwner the only current owner. Every other current owner row is closed, then
		/// AddStepOwner adds the given user or keeps that user's existing row.
		/// </summary>
		public long SetStepOwner(long idUserOwner, long idUser)
		{
			bool IsInTransaction = DB.IsTransactionOpen;
			if (!IsInTransaction) DB.BeginTransaction();
			try
			{
				// 1] end datum platnosti userů, co nejsou onwerama
				string SQL = @"UPDATE STEPOWNER SET VALIDTO = @VALIDTO WHERE IDSTEP = @IDSTEP AND @NOW BETWEEN VALIDFROM AND VALIDTO AND IDUSER <> @IDUSER";
				ParameterCollection P = new ParameterCollection(DB);
				P.AddLong("IDSTEP", base.ID);
				P.AddLong("IDUSER", idUserOwner);
				// VALIDTO is set one second before now, so the closed rows fail "@NOW BETWEEN
				// VALIDFROM AND VALIDTO" in later queries. Example: at 10:00:00 they end at
				// 09:59:59.
				P.AddDateTime("VALIDTO", DateTime.Now.AddSeconds(-1));
				P.AddDateTime("NOW", DateTime.Now);
				DB.ExecuteNonQuery(SQL, P);

				// AddStepOwner finds the transaction opened above already open, so it neither
				// commits nor rolls back itself. The commit below covers both the closing and the
				// adding.
				long idStepOwner = AddStepOwner(idUserOwner, idUser);
				if (!IsInTransaction) DB.CommitTransaction();
				return idStepOwner;
			}
			catch
			{
				if (!IsInTransaction) DB.RollbackTransaction();
				throw;
			}
		}

		/// <summary>
		/// Returns the current owners as a one-column IDUSER table, which is empty when the step
		/// has none.
		/// </summary>
		public DataTable getStepOwners()
		{
			string SQL = @"SELECT IDUSER FROM STEPOWNER WHERE IDSTEP = @IDSTEP AND @NOW BETWEEN VALIDFROM AND VALIDTO";
			ParameterCollection P = new ParameterCollection(DB);
			P.AddLong("IDSTEP", base.ID);
			P.AddDateTime("NOW", DateTime.Now);
			DataTable dt = new DataTable();
			DB.FillDataTable(dt, SQL, P);
			return dt;
		}

		/// <summary>
		/// Groups come from the step's template, not from the step itself. DISTINCT collapses
		/// duplicates, and the array is empty when no group is currently allowed.
		/// </summary>
		public static long[] getAllowedUserGroupsToAct(DBLib DB, long idStep)
		{
			string SQL = @"SELECT DISTINCT AUGTA.IDUSERGROUP
						FROM STEP S
						JOIN ALLOWEDUSERGROUPTOACT AUGTA ON (S.IDSTEPTEMPLATE = AUGTA.IDSTEPTEMPLATE)
						WHERE S.IDSTEP = @IDSTEP
						AND @NOW BETWEEN AUGTA.VALIDFROM AND AUGTA.VALIDTO";
			ParameterCollection P = new ParameterCollection(DB);
			P.AddLong("IDSTEP", idStep);
			P.AddDateTime("NOW", DateTime.Now);
			DataTable dt = new DataTable();
			DB.FillDataTable(dt, SQL, P);
			long[] value = new long[dt.Rows.Count];
			int i = 0;
			foreach (DataRow dr in dt.Rows)
			{
				value[i] = Convert.ToInt64(dr["IDUSERGROUP"]);
				i++;
			}
			return value;
		}

		/// <summary>
		/// Same lookup keyed directly by template code, so it works before any step of that
		/// template exists.
		/// </summary>
		public static long[] getAllowedUserGroupsToAct(DBLib aDb, string aStepTemplateCode)
		{
			string SQL = @"SELECT DISTINCT AUGTA.IDUSERGROUP
						FROM STEPTEMPLATE S
						JOIN ALLOWEDUSERGROUPTOACT AUGTA ON (S.IDSTEPTEMPLATE = AUGTA.IDSTEPTEMPLATE)
						WHERE S.CODE = @STEPCODE
						AND @NOW BETWEEN AUGTA.VALIDFROM AND AUGTA.VALIDTO";
			ParameterCollection P = new ParameterCollection(aDb);
			P.AddString("STEPCODE", aStepTemplateCode);
			P.AddDateTime("NOW", DateTime.Now);
			DataTable dt = new DataTable();
			aDb.FillDataTable(dt, SQL, P);
			long[] value = new long[dt.Rows.Count];
			int i = 0;
			foreach (DataRow dr in dt.Rows)
			{
				value[i] = Convert.ToInt64(dr["IDUSERGROUP"]);
				i++;
			}
			return value;
		}

		/// <summary>
		/// Collects the current owners of every non-canceled step with that template in the
		/// process. A user appears once per matching owner row, so the same ID can repeat. Rows
		/// with the latest VALIDTO come first.
		/// </summary>
		public static long[] getStepOwners(DBLib DB, long idProcess, string CodeStepTemplate)
		{
			string SQL = @"SELECT SO.IDUSER FROM STEP S 
							JOIN STEPTEMPLATE ST ON (S.IDSTEPTEMPLATE = ST.IDSTEPTEMPLATE)
							JOIN STEPOWNER SO ON (S.IDSTEP = SO.IDSTEP) 
							WHERE S.IDPROCESS = @IDPROCESS AND ST.CODE = @STEPTEMPLATECODE 
								AND GetObjectStateCode(S.IDSTEP, @NOW) != @STATECANCELED
								AND @NOW BETWEEN SO.VALIDFROM AND SO.VALIDTO
							ORDER BY SO.VALIDTO DESC, SO.VALIDFROM DESC ";
			ParameterCollection P = new ParameterCollection(DB);
			P.AddLong("IDPROCESS", idProcess);
			P.AddString("STEPTEMPLATECODE", CodeStepTemplate);
			P.AddString("STATECANCELED", "CANCELED");
			P.AddDateTime("NOW", DateTime.Now);
			DataTable dt = new DataTable();
			DB.FillDataTable(dt, SQL, P);
			long[] value = new long[dt.Rows.Count];
			int i = 0;
			foreach(DataRow dr in dt.Rows)
			{
				value[i] = Convert.ToInt64(dr["IDUSER"]);
				i++;
			}
			return value;
		}

		/// <summary>
		/// Needs at least one current owner row, since it reads row 0 without checking the count.
		/// With several rows it returns the first one the database yields, as the query has no
		/// ORDER BY.
		/// </summary>
		public static long getStepOwner(DBLib DB, long idStep)
		{
			string SQL = @"SELECT * FROM STEPOWNER WHERE IDSTEP IN (@IDSTEP) AND @NOW BETWEEN VALIDFROM AND VALIDTO";
			ParameterCollection P = new ParameterCollection(DB);
			P.AddLong("IDSTEP", idStep);
			P.AddDateTime("NOW", DateTime.Now);
			DataTable dt = new DataTable();
			DB.FillDataTable(dt, SQL, P);
			return Convert.ToInt64(dt.Rows[0]["IDUSER"]);
		}

		/// <summary>
		/// Returns an empty string when the step is not loaded, or when its template does not have
		/// exactly one row valid now.
		/// </summary>
		public string getCodeStepTemplate()
		{
			string value = string.Empty;
			if (IsLoaded)
			{
				string SQL = "SELECT CODE FROM STEPTEMPLATE WHERE IDSTEPTEMPLATE = @id AND @now BETWEEN VALIDFROM AND VALIDTO ";
				ParameterCollection P = new ParameterCollection(DB);
				P.AddLong("id", this.IdStepTemplate);
				P.AddDateTime("NOW", DateTime.Now);
				DataTable dt = new DataTable();
				DB.FillDataTable(dt, SQL, P);
				if(dt.Rows.Count == 1)
				{
					value = Convert.ToString(dt.Rows[0]["CODE"]);
				}
			}
			return value;
		}

		/// <summary>
		/// Jestli uzivatel 'idUser' ma ripravneni na rozpracovany step
		/// </summary>
		/// <param name="idUser"></param>
		/// <returns></returns>
		public bool CanUserActStep(long idUser)
		{
			// is step currently available for user
			string SQL = @"SELECT COUNT(1) CNT FROM STEPOWNER WHERE IDSTEP = @IDSTEP AND IDUSER = @IDUSER AND @NOW BETWEEN VALIDFROM AND VALIDTO";
			ParameterCollection P = new ParameterCollection(DB);
			P.AddLong("IDSTEP", base.ID);
			P.AddLong("IDUSER", idUser);
			P.AddDateTime("NOW", DateTime.Now);

			DataTable dt = new DataTable();
			DB.FillDataTable(dt, SQL, P);
			return Convert.ToInt64(dt.Rows[0]["CNT"]) > 0;
		}


		/// <summary>
		/// Only the exact code "INPROCESS" counts. The comparison is ordinal and case-sensitive.
		/// </summary>
		public bool CanStepBeActed()
		{
			if (StateCode == "INPROCESS") return true;
			return false;
		}

		/// <summary>
		/// Unlike Save, failure here throws: a negative save result raises the action's LastError.
		/// The act type is resolved from its code through wfList.GetIdActType.
		/// </summary>
		public long InsertStepAction(string codeActType, long IdUser)
		{
			wfStepAction DO = new wfStepAction(DB);
			DO.IdStep = base.ID;
			DO.IdUser = IdUser;
			DO.IdActType = wfList.GetIdActType(DB, codeActType);
			DO.ActionDate = DateTime.Now;
			long idStepAction = DO.Save(IdUser);
			if (idStepAction < 0) throw DO.LastError;
			return idStepAction;
		}

		/// <summary>
		/// Otevření kroku a nastavení noových uživatelů
		/// </summary>
		/// <param name="idUser"></param>
		/// <param name="idStepOwners"></param>
		/// <param name="ignoreRights">Ignorovat práva</param>
		/// <returns></returns>
		public StepActionResult OpenStep(long idUser, long[] idStepOwners, bool ignoreRights)
		{
			try
			{
				if (!ignoreRights)
				{
					if (!CanStepBeActed()) return StepActionResult.INVALID_STEP_STATE;
				}
				bool IsInTransaction = DB.IsTransactionOpen;
				if (!IsInTransaction) DB.BeginTransaction();

				// 1] Open this step - insert step action to Insert
				InsertStepAction("OPEN", idUser);
				SetObjectState("INPROCESS", idUser);

				// 3] set new IdStepUsers
				for (int i = 0; i < idStepOwners.Length; i++)
				{
					if (!(AddStepOwner(idStepOwners[i], idUser) >= 0)) throw base.LastError;
				}
				if (!IsInTransaction) DB.CommitTransaction();
				return StepActionResult.ACTION_OK;
			}
			catch (System.Exception e)
			{
				try { DB.RollbackTransaction(); } catch { }
				// The rethrown exception keeps the message and carries the original as its inner
				// exception.
				throw new Exception(e.Message, e);
			}

		}

		/// <summary>
		/// Without ignoreRights the step must be INPROCESS and idUser must be one of its current
		/// owners; either failure returns a result code without writing anything.
		/// </summary>
		public StepActionResult CloseStep(long idUser, bool ignoreRights)
		{
			try
			{
				if (!ignoreRights)
				{
					if (!CanStepBeActed()) return StepActionResult.INVALID_STEP_STATE;
					if (!CanUserActStep(idUser)) return StepActionResult.USER_NOT_STEP_OWNER;
				}

				bool IsInTransaction = DB.IsTransactionOpen;
				if (!IsInTransaction) DB.BeginTransaction();

				// 1] close this step - insert step action to Close
				InsertStepAction("CLOSE", idUser);
				SetObjectState("CLOSED", idUser);

				if (!IsInTransaction) DB.CommitTransaction();
				return StepActionResult.ACTION_OK;
			}
			catch (System.Exception e)
			{
				try { DB.RollbackTransaction(); } catch { }
				throw new Exception(e.Message, e);
			}

		}


		/// <summary>
		/// Přechod kroku na následující
		/// </summary>
		/// <param name="idUser"></param>
		/// <param name="idNextStepOwners">nové uživatele</param>
		/// <returns></returns>
		public StepActionResult MoveOnNextStep(long idUser, long[] idNextStepOwners, bool ignoreRights)
		{
			return MoveOnNextStep(idUser, idNextStepOwners, string.Empty, ignoreRights);
		}

		/// <summary>
		/// Přechod kroku na následující
		/// </summary>
		/// <param name="idUser"></param>
		/// <param name="idNextStepOwners">nové uživatele</param>
		/// <param name="codeNextStepTemplate"></param>
		/// <returns></returns>
		public StepActionResult MoveOnNextStep(long idUser, long[] idNextStepOwners, string codeNextStepTemplate, bool ignoreRights)
		{
			try
			{
				if (!ignoreRights)
				{
					if (!CanStepBeActed()) return StepActionResult.INVALID_STEP_STATE;
					if (!CanUserActStep(idUser)) return StepActionResult.USER_NOT_STEP_OWNER;
				}

				// Canceled successors are skipped and, when codeNextStepTemplate is non-empty,
				// only that template is accepted. This runs before any transaction opens, so a
				// missing successor returns without writing.
				long IdNextStep = GetNextStepId(true, codeNextStepTemplate);
				wfStep NextStep = new wfStep(DB, IdNextStep);
				// Both tests are needed. MinValue means there is no single successor link, and
				// IsLoaded false means the linked ID has no loadable STEP row.
				if (IdNextStep == Int64.MinValue || NextStep.IsLoaded == false) return StepActionResult.UNABLE_FIND_NEXT_STEP;

				bool IsInTransaction = DB.IsTransactionOpen;
				if (!IsInTransaction) DB.BeginTransaction();

				InsertStepAction("NEXT", idUser);
				// The current step is closed before the next one opens, in the same transaction,
				// so a failed open rolls back the close too.
				SetObjectState("CLOSED", idUser);

				// ignoreRights is true because the next step is not INPROCESS yet and idUser need
				// not own it. Its owners come from idNextStepOwners.
				StepActionResult openResult = NextStep.OpenStep(idUser, idNextStepOwners, true);
				if(openResult != StepActionResult.ACTION_OK)
					throw new Exception("Can not Open Next Step: " + openResult.ToString());

				if (!IsInTransaction) DB.CommitTransaction();
				return StepActionResult.ACTION_OK;
			}
			catch (System.Exception e)
			{
				try { DB.RollbackTransaction(); } catch { }
				throw new Exception(e.Message, e);
			}
		}

		#region Navraty

		/// <summary>
		/// Returns the process to an earlier step. The target is not reopened but copied into a new
		/// step. Every later step along the old sequence is canceled and, where its template
		/// allows, copied. The copy of the target is then opened for idBackStepOwners. All work
		/// shares one transaction and one StartTime, which gives every new link, rule and interval
		/// the same VALIDFROM.
		/// </summary>
		public StepActionResult MoveBackOnSteps(long idUser, long[] idBackStepOwners, string codeStepTemplateReturnTo, bool ignoreRights, RuleDescription[] rules)
		{
			// StartTime fixes one moment for codes and validity bounds. Queries still use
			// DateTime.Now at each call.
			DateTime StartTime = DateTime.Now;
			try
			{
				if (!ignoreRights)
				{
					if (!CanStepBeActed()) return StepActionResult.INVALID_STEP_STATE;
					if (!CanUserActStep(idUser)) return StepActionResult.USER_NOT_STEP_OWNER;
				}

				bool IsInTransaction = DB.IsTransactionOpen;
				if (!IsInTransaction) DB.BeginTransaction();


				#region 0] Zacatek transakce

				InsertStepAction("BACK", idUser);
				#endregion 0

				#region 1] V sekvenci najdu
				//	1a] canceled krok typu backtemplatecode
				//	1b] nenacanceled spjeti s inprocess
				//	1c] spjeti s nejnovejsim datumem platnosti

				string SQL = @"SELECT S.IDSTEP
								FROM STEP S JOIN STEPTEMPLATE ST ON (S.IDSTEPTEMPLATE = ST.IDSTEPTEMPLATE) 
								JOIN OBJECT_STATE OS ON OS.ID0 = S.IDSTEP AND @NOW BETWEEN OS.VALIDFROM AND OS.VALIDTO
								WHERE S.IDPROCESS = (SELECT IDPROCESS FROM STEP WHERE IDSTEP = @IDCURRENTSTEP) 
								AND ST.CODE = @STEPTEMPLATECODE 
								ORDER BY DECODE(GetObjectStateCode(S.IDSTEP, @NOW), 'INPROCESS', 1, 'CLOSED', 2, 3), OS.VALIDFROM DESC";
				ParameterCollection P = new ParameterCollection(DB);
				P.AddLong("IDCURRENTSTEP", base.ID);
				P.AddString("STEPTEMPLATECODE", codeStepTemplateReturnTo);
				P.AddDateTime("NOW", DateTime.Now);
				DataTable dt = new DataTable();
				DB.FillDataTable(dt, SQL, P);
				// Among steps of this process with template codeStepTemplateReturnTo, DECODE ranks
				// INPROCESS first, CLOSED second and other states last, newest state row first
				// within a rank. Row 0 is taken, so at least one such step must exist.
				long IdReturnToStep = Convert.ToInt64(dt.Rows[0]["IDSTEP"]);
				#endregion 1

				#region 2] zjistim nasledujici krok od kam se vratim
				SQL = "SELECT IDSTEPAFTER FROM STEPSEQUENCE WHERE IDSTEPBEFORE = @IDSTEP AND @NOW BETWEEN VALIDFROM AND VALIDTO AND GetObjectStateCode(IDSTEPAFTER, @NOW) != 'CANCELED'";
				P = new ParameterCollection(DB);
				P.AddLong("IDSTEP", IdReturnToStep);
				P.AddDateTime("NOW", DateTime.Now);

				DataTable dtNext = new DataTable();
				DB.FillDataTable(dtNext, SQL, P);

				long idNextStep = Int64.MinValue;
				// Only the first non-canceled successor is kept. MinValue means the target was
				// last in its chain, and the loop below then does not run.
				if (dtNext.Rows.Count > 0) idNextStep = Convert.ToInt64(dtNext.Rows[0]["IDSTEPAFTER"]);
				#endregion 2

				#region 3] Pokud pokracuji dale, zacanceluji nasledujici kroky, vytvorim jeden novy krok, prevezmu. poslednim ukoncenym krokem je novy krok
				// a) pokud existuje nasledujici zacanceluji kroky, naseldujici kroky nastavim na canceled
				// i) kroky         
				SQL = "SELECT IDSTEPSEQUENCE, IDSTEPBEFORE FROM STEPSEQUENCE WHERE IDSTEPAFTER = @IDSTEP AND @NOW BETWEEN VALIDFROM AND VALIDTO AND GetObjectStateCode(IDSTEPAFTER, @NOW) != 'CANCELED'";
				P = new ParameterCollection(DB);
				P.AddLong("IDSTEP", IdReturnToStep);
				P.AddDateTime("NOW", DateTime.Now);

				DataTable dtSeq = new DataTable();
				DB.FillDataTable(dtSeq, SQL, P);

				// The current link into the target is redirected to the copy further on. MinValue
				// in both means the target has no current predecessor.
				long IdStepBef = Int64.MinValue; long IdSeqBef = Int64.MinValue;
				if (dtSeq.Rows.Count > 0)
				{
					IdStepBef = Convert.ToInt64(dtSeq.Rows[0]["IDSTEPBEFORE"]);
					IdSeqBef = Convert.ToInt64(dtSeq.Rows[0]["IDSTEPSEQUENCE"]);
				}

				// Zkopiruji krok
				string stepCode = "S/" + StartTime.Year + "/" + StartTime.Month.ToString().PadLeft(2, ' ') + "/";
				wfStep ReturnToStep = new wfStep(DB, IdReturnToStep);
				wfStep ReturnedStep = new wfStep(mDB);
				// One sno is drawn per new step and reused below for that step's rule codes.
				long sno = wfObject.GetSequenceNextVal(mDB, stepCode);
				ReturnedStep.IdStepTemplate = ReturnToStep.IdStepTemplate;
				ReturnedStep.IdProcess = ReturnToStep.IdProcess;
				ReturnedStep.IdStepGroup = ReturnToStep.IdStepGroup;
				ReturnedStep.Name = ReturnToStep.Name;
				ReturnedStep.Code = stepCode + sno.ToString().PadLeft(6, ' ');
				// State INSERT is stored by Save through SetObjectState; OpenStep later moves the
				// copy to INPROCESS.
				ReturnedStep.StateCode = "INSERT";
				long NewIdStep = ReturnedStep.Save(idUser);
				// Save reports failure as a negative code rather than throwing. Converting it to
				// an exception here sends control to the catch, which rolls back.
				if (NewIdStep < 0) throw ReturnedStep.LastError;

				if (IdSeqBef != Int64.MinValue)
				{
					// invalidace
					SQL = "UPDATE STEPSEQUENCE SET VALIDTO = @VALIDTO WHERE IDSTEPSEQUENCE = @IDSEQ";
					P = new ParameterCollection(DB);
					// The old link ends one second before StartTime and the new one starts at
					// StartTime, so at any moment only one of them is valid.
					P.AddDateTime("VALIDTO", StartTime.AddSeconds(-1));
					P.AddLong("IDSEQ", IdSeqBef);
					DB.ExecuteNonQuery(SQL, P);

					// nova
					wfStepSequence NewSeq = new wfStepSequence(mDB);
					NewSeq.IdStepBefore = IdStepBef;
					NewSeq.IdStepAfter = NewIdStep;
					NewSeq.ValidFrom = StartTime;
					NewSeq.ValidTo = wfConst.MaxDate;
					if (NewSeq.Save(idUser) < 0) throw NewSeq.LastError;
				}
				// Canceling the target makes every lookup that filters out canceled steps reach
				// the copy instead.
				ReturnToStep.SetObjectState("CANCELED", idUser);

				// ii) Pravidla
				long pomIdNextStep = idNextStep;
				long pomIdStep = IdReturnToStep;
				long pomIdNewStep = NewIdStep;
				// zkopiruji pravidla nejnovejsiho spjeti se zmenenym datumem platnosti
				SQL = "SELECT IDSTEPRULETEMPLATE, ID0, RULEDESC, MANUALLYEDITED FROM STEPRULE WHERE ID0 = @IDSTEP AND @NOW BETWEEN VALIDFROM AND VALIDTO";
				P = new ParameterCollection(mDB);
				P.AddLong("IDSTEP", IdReturnToStep);
				P.AddDateTime("NOW", DateTime.Now);
				DataTable dtRul = new DataTable();
				mDB.FillDataTable(dtRul, SQL, P);
				
				// Rule codes take the SR prefix with the same sno as the step copy, so all rules
				// copied for one step share one code.
				stepCode = "SR/" + StartTime.Year + "/" + StartTime.Month.ToString().PadLeft(2, ' ') + "/";
				foreach(DataRow r in dtRul.Rows)
				{
					wfStepRule SR = new wfStepRule(mDB);
					SR.IdStepRuleTemplate = Convert.ToInt64(r["IDSTEPRULETEMPLATE"]);
					SR.Id0 = NewIdStep;
					SR.Code = stepCode + sno.ToString().PadLeft(6, ' ');
					// A non-empty text that LocateRule finds in rules for this rule template
					// replaces the stored RULEDESC; otherwise the old text is kept.
					string pomRule = wfUtils.LocateRule(rules, SR.IdStepRuleTemplate);
					if (pomRule != string.Empty)
						SR.RuleDesc = pomRule; 
					else 
						SR.RuleDesc = r["RULEDESC"].ToString();
					SR.ManuallyEdited = r["MANUALLYEDITED"].ToString() == "Y";
					SR.ValidFrom = StartTime;
					SR.ValidTo = wfConst.MaxDate;
					if (SR.Save(idUser) < 0) throw SR.LastError;
				}
				// b) Pokud bylo naseldujici a ma se cylus opakovat, Zkopiruji pomoci jednoho kroku (TemplateObjectHistoryState.Reopened pro sekvenci .. kroky projdou opakovane) 
				while (pomIdNextStep != Int64.MinValue)
				{
					stepCode = "S/" + StartTime.Year + "/" + StartTime.Month.ToString().PadLeft(2, ' ') + "/";
					//ukoncim seznam naasledujici sekvenci
					SQL = "UPDATE STEPSEQUENCE SET VALIDTO = @VALIDTO WHERE IDSTEPBEFORE = @IDBEF AND IDSTEPAFTER = @IDAFT AND @NOW BETWEEN VALIDFROM AND VALIDTO";
					P = new ParameterCollection(DB);
					P.AddDateTime("VALIDTO", StartTime.AddSeconds(-1));
					P.AddLong("IDBEF", pomIdStep); // nasledujci krok canceluji
					P.AddLong("IDAFT", pomIdNextStep);
					P.AddDateTime("NOW", DateTime.Now);
					DB.ExecuteNonQuery(SQL, P);

					// krok canceluji	

					wfStep wfPomStep = new wfStep(mDB, pomIdNextStep);
					wfPomStep.SetObjectState("CANCELED", idUser);
					// vytvorim novy
					SQL = "SELECT GENERATE FROM STEPTEMPLATE WHERE IDSTEPTEMPLATE = @IDT";
					P = new ParameterCollection(DB);
					P.AddLong("IDT", wfPomStep.IdStepTemplate);
					// Only templates flagged GENERATE = 'Y' get a replacement step. Other steps
					// are canceled without one, and the next pass links from the step generated
					// before.
					bool bGenerateNextAfter = (DB.GetResult(SQL, P) == "Y");

					long pomIdGeneratedStep = Int64.MinValue;
					if (bGenerateNextAfter)
					{
						wfStep NxtStep = new wfStep(mDB);
						sno = wfObject.GetSequenceNextVal(mDB, stepCode);
						NxtStep.IdStepTemplate = wfPomStep.IdStepTemplate;
						NxtStep.IdProcess = IdProcess;
						NxtStep.IdStepGroup = wfPomStep.IdStepGroup;
						NxtStep.Name = wfPomStep.Name;
						NxtStep.Code = stepCode + sno.ToString().PadLeft(6, ' ');
						NxtStep.StateCode = "INSERT";
						pomIdGeneratedStep = NxtStep.Save(idUser);
						if (pomIdGeneratedStep < 0) throw NxtStep.LastError;
						// ii] vazby
						wfStepSequence NewSequence = new wfStepSequence(mDB);
						NewSequence.IdStepBefore = pomIdNewStep;
						NewSequence.IdStepAfter = pomIdGeneratedStep;
						NewSequence.ValidFrom = StartTime;
						NewSequence.ValidTo = wfConst.MaxDate;
						if (NewSequence.Save(idUser) < 0) throw NewSequence.LastError;
						// iv] intervaly
						SQL = "SELECT CODEINTERVALTYPE, IDACTTYPE, IDSTEPINTERVALTEMPLATE, DAYS, MANUALLY FROM STEPINTERVAL WHERE IDSTEP = @IDSTEP AND @NOW BETWEEN VALIDFROM AND VALIDTO";
						P = new ParameterCollection(mDB);
						// Intervals and rules are read from the old step and attached to its
						// generated copy, with validity restarting at StartTime.
						P.AddLong("IDSTEP", pomIdNextStep);
						P.AddDateTime("NOW", DateTime.Now);
						dtRul = new DataTable();
						mDB.FillDataTable(dtRul, SQL, P);
						foreach (DataRow r in dtRul.Rows)
						{
							wfStepInterval OI = new wfStepInterval(mDB);
							OI.IdStep = NewSequence.IdStepAfter;
							OI.IdStepIntervalTemplate = Convert.ToInt64(r["IDSTEPINTERVALTEMPLATE"]);
							OI.CodeIntervalType = r["CODEINTERVALTYPE"].ToString();
							// DAYS is narrowed to Int16. A stored value outside -32768 to 32767
							// makes Convert throw OverflowException, and the catch rolls back the
							// whole return.
							OI.Days = Convert.ToInt16(r["DAYS"]);
							OI.Manually = r["MANUALLY"].ToString() == "Y";
							OI.IdActType = Convert.ToInt64(r["IDACTTYPE"]);
							OI.ValidFrom = StartTime;
							OI.ValidTo = wfConst.MaxDate;
							if (OI.Save(idUser) < 0) throw OI.LastError;
						}
						// v]  pravidla
						SQL = "SELECT IDSTEPRULETEMPLATE, ID0, RULEDESC, MANUALLYEDITED FROM STEPRULE WHERE ID0 = @IDSTEP AND @NOW BETWEEN VALIDFROM AND VALIDTO";
						P = new ParameterCollection(mDB);
						P.AddLong("IDSTEP", pomIdNextStep);
						P.AddDateTime("NOW", DateTime.Now);
						dtRul = new DataTable();
						mDB.FillDataTable(dtRul, SQL, P);
						
						stepCode = "SR/" + StartTime.Year + "/" + StartTime.Month.ToString().PadLeft(2, ' ') + "/";
						foreach (DataRow r in dtRul.Rows)
						{
							wfStepRule SR = new wfStepRule(mDB);
							SR.IdStepRuleTemplate = Convert.ToInt64(r["IDSTEPRULETEMPLATE"]);
							SR.Id0 = pomIdGeneratedStep;
							SR.Code = stepCode + sno.ToString().PadLeft(6, ' ');
							string pomRule = wfUtils.LocateRule(rules, SR.IdStepRuleTemplate);
							if (pomRule != string.Empty)
								SR.RuleDesc = pomRule; 
							else 
								SR.RuleDesc = r["RULEDESC"].ToString();
							SR.ManuallyEdited = r["MANUALLYEDITED"].ToString() == "Y";
							SR.ValidFrom = StartTime;
							SR.ValidTo = wfConst.MaxDate;
							if (SR.Save(idUser) < 0) throw SR.LastError;
						}
					}
					// najdu nasledujici
					SQL = "SELECT IDSTEPAFTER FROM STEPSEQUENCE WHERE IDSTEPBEFORE = @IDSTEP AND @NOW BETWEEN VALIDFROM AND VALIDTO AND GetObjectStateCode(IDSTEPAFTER, @NOW) != 'CANCELED'";
					P = new ParameterCollection(DB);
					P.AddLong("IDSTEP", pomIdNextStep);
					P.AddDateTime("NOW", DateTime.Now);

					DataTable dtPomNext = new DataTable();
					DB.FillDataTable(dtPomNext, SQL, P);
					long pomNextId = Int64.MinValue;
					if (dtPomNext.Rows.Count > 0) pomNextId = Convert.ToInt64(dtPomNext.Rows[0]["IDSTEPAFTER"]);

					// The next pass links from the last generated step.
					pomIdStep = pomIdNextStep;
					if (pomIdGeneratedStep != Int64.MinValue) pomIdNewStep = pomIdGeneratedStep;
					if (pomNextId != Int64.MinValue)
						pomIdNextStep = pomNextId;
					else
						pomIdNextStep = Int64.MinValue;
				}
				#endregion 3

				#region 4] Aktualni krok uzavru, poslednimu otevru (tzn. prevedu na 'INPROCESS') 
				// a) aktualni krok uzavru
				this.SetObjectState("CANCELED", idUser); // jelikoz pokracuji ukoncim i aktualni krok.

				// b) prevezmu/ovmim krok
				StepActionResult OpenResult = ReturnedStep.OpenStep(idUser, idBackStepOwners, true);
				// A result other than ACTION_OK is returned to the caller after the rollback, not
				// thrown.
				if (OpenResult != StepActionResult.ACTION_OK)
				{
					try { DB.RollbackTransaction(); } catch { }
					return OpenResult;
				}

				// konec transakce
				if (!IsInTransaction) DB.CommitTransaction();
				return StepActionResult.ACTION_OK;
				#endregion 4
			}
			catch (System.Exception e)
			{
				try { DB.RollbackTransaction(); } catch { }
				throw new Exception(e.Message, e);
			}
		}

		#endregion Navraty

	}
}
