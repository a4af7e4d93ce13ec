/*
 * Static helpers run workflow operations through DBLib: reading active steps, step rules, allowed
 * actions and step lists, and changing processes by creating them, adding or removing steps,
 * adding rules and acting on a step. Most read methods build SQL text, bind NOW to DateTime.Now so
 * only rows valid at this moment match, and fill a DataTable. Write methods hand the real work to
 * wfProcess, wfStep or wfStepRule. AddStep, RemoveStep, CreateProcess and ActStep open a
 * transaction only when none is open, and then commit or roll back only that one and rethrow any
 * exception.
 */
using System;
using cz.belletix.db;
using System.Data;
using System.Collections;

namespace cz.belletix.workflow.workflowbase
{
	public class wfUtils
	{
		/// <summary>
		/// Wraps the id in a one-element array and returns the single result of GetActiveSteps, so
		/// it yields whatever wfProcess.GetActiveStepId gives for that process.
		/// </summary>
		public static long GetActiveStep(DBLib DB, long idProcess)
		{
			long[] process = {idProcess};
			long[] stp = GetActiveSteps(DB,process);
			return stp[0];
		}

		/// <summary>
		/// The result is index-aligned with idProcesses, with one wfProcess.GetActiveStepId call
		/// per id; an empty input gives an empty array.
		/// </summary>
		public static long[] GetActiveSteps(DBLib DB, long[] idProcesses)
		{
			long[] retVal = new long[idProcesses.Length];
			for(int i = 0; i < idProcesses.Length; i++)
				retVal[i] = wfProcess.GetActiveStepId(idProcesses[i],DB);

			return retVal;
		}

		#region Add / Remove Rule

		/// <summary>
		/// Builds one tab-indented RULE element, one line per value, with each value as its
		/// ToString text; the step id comes from column ID0 but is written under the IDSTEP tag.
		/// </summary>
		private static string GenerateRuleXml(DataRow rule)
		{
			string retVal = "\t\t<RULE>\n";

			retVal += String.Format("\t\t\t<IDSTEPRULE>{0}</IDSTEPRULE>\n",rule["IDSTEPRULE"]);
			retVal += String.Format("\t\t\t<IDSTEPRULETEMPLATE>{0}</IDSTEPRULETEMPLATE>\n",rule["IDSTEPRULETEMPLATE"]);
			retVal += String.Format("\t\t\t<IDSTEP>{0}</IDSTEP>\n",rule["ID0"]);
			retVal += String.Format("\t\t\t<RULEDESC>{0}</RULEDESC>\n",rule["RULEDESC"]);
			retVal += String.Format("\t\t\t<MANUALLYEDITED>{0}</MANUALLYEDITED>\n",rule["MANUALLYEDITED"]);
			retVal += "\t\t</RULE>\n";

			return retVal;
		}

		/// <summary>
		/// Groups rule XML by step id: a second row with the same ID0 is appended after a newline,
		/// so two rows for step 5 give key 5 mapped to xml1 + "\n" + xml2.
		/// </summary>
		private static Hashtable CreateRulesInfo(DataTable rules)
		{
			Hashtable retVal = new Hashtable();
			foreach(DataRow row in rules.Rows)
				if(retVal.ContainsKey(Convert.ToInt64(row["ID0"])))
					retVal[Convert.ToInt64(row["ID0"])] = retVal[Convert.ToInt64(row["ID0"])] + "\n" + GenerateRuleXml(row);
				else
					retVal.Add(Convert.ToInt64(row["ID0"]),GenerateRuleXml(row));
			return retVal;
		}

		/// <summary>
		/// Makes one RuleDescription per row, in row order; Convert.ToInt64 throws if
		/// IDSTEPRULETEMPLATE is DBNull.
		/// </summary>
		private static ArrayList CreateRuleDescriptions(DataTable rules)
		{
			ArrayList retVal = new ArrayList();
			foreach(DataRow row in rules.Rows)
			{
				RuleDescription rDesc = new RuleDescription();
				rDesc.IdStepRuleTemplate = Convert.ToInt64(row["IDSTEPRULETEMPLATE"]);
				rDesc.ruleDesc = GenerateRuleXml(row);
				retVal.Add(rDesc);
			}
			return retVal;
		}

		private static DataTable GetStepRulesTable(DBLib DB, long[] idSteps)
		{			
			// An empty id list returns a table with no columns and sends no query, since "IN ( )"
			// would not be valid SQL.
			if(idSteps.Length == 0)
				return new DataTable();

			string stepIdStr = string.Empty;
			// Joins the ids with commas and drops the trailing one, so {3, 7} becomes "3,7," and
			// then "3,7".
			for(int i = 0; i < idSteps.Length; i++)
				stepIdStr += idSteps[i].ToString() + ",";
			stepIdStr = stepIdStr.Substring(0,stepIdStr.Length - 1);
			
			// The ids are written straight into the SQL because they are longs; only NOW is bound
			// as a parameter.
			string sqlCmd = 
				"SELECT IDSTEPRULE, IDSTEPRULETEMPLATE, ID0, RULEDESC, MANUALLYEDITED " +
				"FROM STEPRULE " +
				"WHERE ID0 IN ( " + stepIdStr + " ) " +
				"AND @NOW BETWEEN VALIDFROM AND VALIDTO";

			ParameterCollection prms = new ParameterCollection(DB);
			prms.AddDateTime("NOW",DateTime.Now);

			DataTable rules = new DataTable();
			DB.FillDataTable(rules,sqlCmd,prms);

			return rules;
		}

		/// <summary>
		/// Reads the rules valid now for the given steps and turns each into a RuleDescription
		/// carrying its template id and generated XML.
		/// </summary>
		public static RuleDescription[] GetStepRuleDescriptions(DBLib DB, long[] idSteps)
		{
			DataTable rules = GetStepRulesTable(DB,idSteps);
			ArrayList ruleDescs = CreateRuleDescriptions(rules);
			return (RuleDescription[])ruleDescs.ToArray(typeof(RuleDescription));
		}


		#endregion // Add / Remove Rule

		/// <summary>
		/// Runs two queries on the step's template: the user groups allowed to act now, then the
		/// action types valid now with their names in the given language.
		/// </summary>
		public static wfActionInfo[] GetActions(DBLib DB, long idStep, string codeLanguage)
		{
			// get ids of user groups where user is the part of...
			string sqlCmd = 
				"SELECT DISTINCT AUGTA.IDUSERGROUP " +
				"FROM STEP S " +
				"JOIN ALLOWEDUSERGROUPTOACT AUGTA ON (S.IDSTEPTEMPLATE = AUGTA.IDSTEPTEMPLATE) " +
				"WHERE S.IDSTEP = @IDSTEP " +
				"AND @NOW BETWEEN AUGTA.VALIDFROM AND AUGTA.VALIDTO";

			ParameterCollection prms = new ParameterCollection(DB);
			prms.AddLong("IDSTEP",idStep);
			prms.AddDateTime("NOW",DateTime.Now);

			DataTable dta = new DataTable();
			DB.FillDataTable(dta,sqlCmd,prms);

			// This one array object is shared by every returned wfActionInfo, so a change made
			// through one action is seen by all.
			long[] idUserGroupsAllowed = new long[dta.Rows.Count];
			int idx = 0;
			foreach(DataRow row in dta.Rows)
				idUserGroupsAllowed[idx++] = Convert.ToInt64(row["IDUSERGROUP"]);
			
			// get allowed action type
			sqlCmd = 
				"SELECT L.CODE, GetObjectName(L.IDLIST,@CODELANG,@NOW) NAME " +
					"FROM STEP S " +
					"JOIN STEPACTIONTEMPLATE SAT ON (S.IDSTEPTEMPLATE = SAT.IDSTEPTEMPLATE) " +
					"JOIN LIST L ON ( SAT.IDACTTYPE = L.IDLIST ) " +
					"WHERE S.IDSTEP = @IDSTEP " +
					"AND @NOW BETWEEN SAT.VALIDFROM AND SAT.VALIDTO";

			prms = new ParameterCollection(DB);
			prms.AddLong("IDSTEP",idStep);
			// codeLanguage must have at least two characters; a shorter string makes Substring
			// throw and a null one throws before any query.
			prms.AddString("CODELANG",codeLanguage.Substring(0,2));
			prms.AddDateTime("NOW",DateTime.Now);

			dta = new DataTable();
			DB.FillDataTable(dta,sqlCmd,prms);

			wfActionInfo[] retVal = new wfActionInfo[dta.Rows.Count];
			idx = 0;
			foreach(DataRow row in dta.Rows)
			{
				wfActionInfo actionInfo = new wfActionInfo();				
				actionInfo.ActionCode = row["CODE"].ToString();
				actionInfo.ActionName = row["NAME"].ToString();
				actionInfo.IdUserGroupsAllowed = idUserGroupsAllowed;
				retVal[idx++] = actionInfo;
			}
			return retVal;
		}

		public static DataSet[] GetSteps(DBLib DB, long IdProcess, bool includeCanceled)
		{
			long[] process = {IdProcess};
			return GetSteps(DB,process,includeCanceled);
		}

		/// <summary>
		/// Returns one DataSet per process id, in the same order, each holding the single table
		/// from wfProcess.GetProcessSteps.
		/// </summary>
		public static DataSet[] GetSteps(DBLib DB, long[] idProcesses, bool includeCanceled)
		{
			DataSet[] retSet = new DataSet[idProcesses.Length];

			DataTable dta;
			for(int i = 0; i < idProcesses.Length; i++)
			{
				wfProcess p = new wfProcess(DB,idProcesses[i]);
				dta = p.GetProcessSteps(includeCanceled);
				retSet[i] = new DataSet();
				retSet[i].Tables.Add(dta);			
			}
			
			return retSet;
		}

		/// <summary>
		/// addStepRule - creates and saves instance of StepRule class
		/// </summary>
		/// <param name="DB">reference to DBLib</param>
		public static void AddStepRule(DBLib DB, long idStep, string ruleDesc, long idUser)
		{
			// The prefix pads the month to two characters with a space, so month 3 gives "/ 3/",
			// and the sequence is asked for per prefix.
			DateTime now = DateTime.Now;
			string prefix = "SR/" + now.Year.ToString() + "/" + now.Month.ToString().PadLeft(2,' ') + "/";
			wfStepRule stepRule = new wfStepRule(DB);
			long seq = wfObject.GetSequenceNextVal(DB,prefix);
			// long.MinValue is the no-value marker used in this class, as GetStepsToAdd also
			// shows.
			stepRule.IdStepRuleTemplate = long.MinValue;
			stepRule.Id0 = idStep;
			// The sequence number is space-padded to six characters, so 42 becomes "    42".
			stepRule.Code = prefix + seq.ToString().PadLeft(6,' ');
			stepRule.RuleDesc = ruleDesc;
			stepRule.ValidFrom = now;
			stepRule.ValidTo = wfConst.MaxDate;

			// No transaction is opened here, so a failed Save is thrown as its stored error inside
			// whatever transaction the caller holds.
			if(stepRule.Save(idUser) < 0)
				throw stepRule.LastError;
		}

		/// <summary>
		/// Lists the step templates that follow the active step's template in the template sequence
		/// and are not yet in the process in state INSERT, ordered by their place in that chain.
		/// </summary>
		public static DataSet GetStepsToAdd(DBLib DB, long idProcess)
		{
			// get all steps, that are currently defined
			string sqlCmd = 
				"SELECT DISTINCT IDSTEPTEMPLATE " +
				"FROM STEP " +
				"WHERE IDPROCESS = @IDPROCESS " +
				"AND GetObjectStateCode(IDSTEP, @NOW) = @STATECODE";

			ParameterCollection prms = new ParameterCollection(DB);
			prms.AddInt("IDPROCESS",idProcess);
			prms.AddString("STATECODE","INSERT");
			prms.AddDateTime("NOW",DateTime.Now);

			DataTable currentSteps = new DataTable();
			DB.FillDataTable(currentSteps,sqlCmd,prms);

			// now get next step
			string stepToAdd = string.Empty;
			string orderByExpression = string.Empty;
			long idCurrentStepTemplate = long.MinValue;

			// With no active step the walk below never starts and an empty table with no columns
			// is returned.
			long idActiveStep = wfProcess.GetActiveStepId(idProcess,DB);
			if(idActiveStep != long.MinValue)
			{
				wfStep currentStep = new wfStep(DB,idActiveStep);
				idCurrentStepTemplate = currentStep.IdStepTemplate;
			}

			int orderCounter = 0;
			// The walk stops only when a template has no successor valid now.
			while(idCurrentStepTemplate != long.MinValue)
			{
				sqlCmd =
				"SELECT IDSTEPTEMPLATEAFTER " +
				"FROM STEPTEMPLATESEQUENCE " +
				"WHERE IDSTEPTEMPLATEBEFORE = @IDSTEP " +
				"AND @NOW BETWEEN VALIDFROM AND VALIDTO";

				prms = new ParameterCollection(DB);
				prms.AddInt("IDSTEP",idCurrentStepTemplate);				
				prms.AddDateTime("NOW",DateTime.Now);

				DataTable nextStep = new DataTable();
				DB.FillDataTable(nextStep, sqlCmd, prms);

				if(nextStep.Rows.Count > 0)
				{
					// Only the first successor row is followed; any further rows for the same
					// template are ignored.
					idCurrentStepTemplate = Convert.ToInt64(nextStep.Rows[0]["IDSTEPTEMPLATEAFTER"]);
					DataRow[] exists = currentSteps.Select("IDSTEPTEMPLATE = " + idCurrentStepTemplate.ToString());
					if(exists.Length == 0){ // we can add this step
						stepToAdd += idCurrentStepTemplate + ", ";
						// Builds value and position pairs for DECODE; if templates 12 and 15 are
						// missing, this gives "12, 0, 15, 1, " and the ORDER BY becomes
						// DECODE(IDSTEPTEMPLATE, 12, 0, 15, 1, 99), keeping chain order.
						orderByExpression += idCurrentStepTemplate + ", " + orderCounter.ToString() + ", ";
						orderCounter++;
					}
				}else{
					idCurrentStepTemplate = long.MinValue;
				}
			}
			DataSet stepDs = new DataSet();
			DataTable stepTable = new DataTable();
			stepDs.Tables.Add(stepTable);

			if(stepToAdd.Length > 0)
			{
				sqlCmd =
					"SELECT IDSTEPTEMPLATE, IDSTEPGROUPTEMPLATE, GetObjectName(IDSTEPTEMPLATE, @CODELANG, @NOW) " +
					"FROM STEPTEMPLATE " +
					"WHERE IDSTEPTEMPLATE IN (" + stepToAdd.TrimEnd(',', ' ') + ") " +
					"ORDER BY DECODE(IDSTEPTEMPLATE, " + orderByExpression + "99)";

				prms = new ParameterCollection(DB);
				// Uses the configured default language rather than a caller-supplied code, with no
				// two-character cut.
				prms.AddString("CODELANG", GetDefaultLanguage());
				prms.AddDateTime("NOW", DateTime.Now);

				DB.FillDataTable(stepTable, sqlCmd, prms);
			}

			return stepDs;
		}		

		/// <summary>
		/// Adds each template code in array order inside one transaction and passes the same rule
		/// array to every call, so one failure undoes all additions made here.
		/// </summary>
		public static void AddStep(DBLib DB, long idProcess, string[] CodeStepTemplate, RuleDescription[] ruleDescriptions, long idUser)
		{
			bool tranOpen = DB.IsTransactionOpen;
			if(!tranOpen) DB.BeginTransaction();

			try
			{
				for(int i = 0; i < CodeStepTemplate.Length; i++)
				{
					wfProcess.AddStepToProcess(DB,idProcess,CodeStepTemplate[i],ruleDescriptions,idUser);
				}

				if(!tranOpen) DB.CommitTransaction();
			}
			catch
			{
				if(!tranOpen) DB.RollbackTransaction();
				throw;
			}
		}

		/// <summary>
		/// Removes each template code in array order inside one transaction, so one failure undoes
		/// all removals made here.
		/// </summary>
		public static void RemoveStep(DBLib DB, long idProcess, string[] CodeStepTemplate, long idUser)
		{						
			bool tranOpen = DB.IsTransactionOpen;
			if(!tranOpen) DB.BeginTransaction();

			try
			{
				for(int i = 0; i < CodeStepTemplate.Length; i++)
				{				
					wfProcess.RemoveStep(DB,idProcess,CodeStepTemplate[i],idUser);
				}

				if(!tranOpen) DB.CommitTransaction();
			}
			catch
			{
				if(!tranOpen) DB.RollbackTransaction();
				throw;
			}
		}

		/// <summary>
		/// Creates a process in state INSERT from the template with the given code valid now and
		/// returns its new ID after the commit.
		/// </summary>
		public static long CreateProcess(DBLib DB, string codeProcessTemplate, RuleDescription[] ruleInstances, long idUser)
		{
			bool tranOpen = DB.IsTransactionOpen;
			if(!tranOpen) DB.BeginTransaction();

			try
			{
				string sqlCmd = "SELECT IDPROCESSTEMPLATE FROM PROCESSTEMPLATE WHERE CODE = @CODE AND @NOW BETWEEN VALIDFROM AND VALIDTO";
				ParameterCollection prms = new ParameterCollection(DB);
				prms.AddString("CODE",codeProcessTemplate);
				prms.AddDateTime("NOW",DateTime.Now);
				DataTable tempProcess = new DataTable();
				DB.FillDataTable(tempProcess,sqlCmd,prms);

				wfProcess process = new wfProcess(DB);
				// With no matching template Rows[0] throws, and with several the first row is
				// used.
				process.IdProcessTemplate = Convert.ToInt64(tempProcess.Rows[0]["IDPROCESSTEMPLATE"]);
				process.instanceRules = ruleInstances;
				process.IdAuthor = idUser;
				process.StateCode = "INSERT";
				// A negative Save result is turned into the stored error and thrown, so the commit
				// below is skipped and a transaction opened here is rolled back.
				if(process.Save(idUser) < 0) throw process.LastError;

				if(!tranOpen) DB.CommitTransaction();
			
				return process.ID;
			}
			catch
			{
				if(!tranOpen) DB.RollbackTransaction();
				throw;
			}
		}

		/// <summary>
		/// Nested queries pick the process template by code, then its step templates valid now with
		/// GENERATE = 'Y', then their rule templates valid now; ID0 is returned as IDSTEPTEMPLATE.
		/// </summary>
		public static DataSet GetProcesTemplateRules(DBLib DB, string codeProcessTemplate)
		{
			string sqlCmd = 
				"SELECT IDSTEPRULETEMPLATE, ID0 IDSTEPTEMPLATE, RULEDESC " + 
				"FROM STEPRULETEMPLATE " +
				"WHERE ID0 IN (" +
				"SELECT IDSTEPTEMPLATE " + 
				"FROM STEPTEMPLATE " +
				"WHERE IDPROCESSTEMPLATE = (" +
				"SELECT IDPROCESSTEMPLATE " +
				"FROM PROCESSTEMPLATE " +
				"WHERE CODE = @CODE " +
				"AND @NOW BETWEEN VALIDFROM AND VALIDTO) " +
				"AND @NOW BETWEEN VALIDFROM AND VALIDTO " +
				"AND GENERATE = 'Y') " +
				"AND @NOW BETWEEN VALIDFROM AND VALIDTO";

			ParameterCollection prms = new ParameterCollection(DB);
			prms.AddString("CODE",codeProcessTemplate);
			prms.AddDateTime("NOW",DateTime.Now);
			DataTable stepRuleTemplateTable = new DataTable();
			DB.FillDataTable(stepRuleTemplateTable,sqlCmd,prms);

			DataSet retVal = new DataSet();
			retVal.Tables.Add(stepRuleTemplateTable);
			return retVal;
		}

		/// <summary>
		/// ROWNUM=1 keeps at most one row; with no matching process Rows[0] throws, and no validity
		/// date is checked here.
		/// </summary>
		public static string GetProcessTemplateCode(DBLib DB, long idProcess)
		{
			ParameterCollection prms = new ParameterCollection(DB);
			prms.AddLong("IDPROCESS",idProcess);
			DataTable tbl = new DataTable();
			DB.FillDataTable(tbl,"SELECT PRT.CODE "+ 
				"FROM PROCESSTEMPLATE PRT " +
				"JOIN PROCESS PR ON PR.IDPROCESSTEMPLATE = PRT.IDPROCESSTEMPLATE "+
				"WHERE PR.IDPROCESS = @IDPROCESS AND ROWNUM=1",prms);
			return tbl.Rows[0]["CODE"].ToString();
		}

		/// <summary>
		/// Like GetProcesTemplateRules but for one step template code and without the GENERATE
		/// filter.
		/// </summary>
		public static DataSet GetStepTemplateRules(DBLib DB, string codeStepTemplate)
		{
			string sqlCmd = 
				"SELECT IDSTEPRULETEMPLATE, ID0 IDSTEPTEMPLATE, RULEDESC " + 
				"FROM STEPRULETEMPLATE " +
				"WHERE ID0 IN (" +
				"SELECT IDSTEPTEMPLATE " + 
				"FROM STEPTEMPLATE " +
				"WHERE CODE = @CODE " +
				"AND @NOW BETWEEN VALIDFROM AND VALIDTO) " +
				"AND @NOW BETWEEN VALIDFROM AND VALIDTO";

			ParameterCollection prms = new ParameterCollection(DB);
			prms.AddString("CODE",codeStepTemplate);
			prms.AddDateTime("NOW",DateTime.Now);
			DataTable stepRuleTemplateTable = new DataTable();
			DB.FillDataTable(stepRuleTemplateTable,sqlCmd,prms);

			DataSet retVal = new DataSet();
			retVal.Tables.Add(stepRuleTemplateTable);
			return retVal;
		}

		public static StepActionResult ActStep(DBLib DB, long idProcess, string codeStepTemplate, string codeActType, Hashtable actionAttributes, long idUser, bool ignoreRights, bool setOwner = true)
		{
			bool tranIsOpen = DB.IsTransactionOpen;
			if(!tranIsOpen)
				DB.BeginTransaction();

			try
			{
				// first we need to find the step, which should be acted
				string sqlCmd = 
					"SELECT S.IDSTEP " +
					"FROM STEP S " +
					"JOIN STEPTEMPLATE ST ON (S.IDSTEPTEMPLATE = ST.IDSTEPTEMPLATE) " +
					"WHERE S.IDPROCESS = @IDPROCESS " +
					"AND ST.CODE = @CODE " +
					"AND GetObjectStateCode(S.IDSTEP, @NOW) = @STATECODE";

				ParameterCollection prms = new ParameterCollection(DB);
				prms.AddLong("IDPROCESS",idProcess);
				prms.AddString("CODE",codeStepTemplate);
				prms.AddString("STATECODE","INPROCESS");
				prms.AddDateTime("NOW",DateTime.Now);
				DataTable tempStep = new DataTable();
				DB.FillDataTable(tempStep,sqlCmd,prms);

				// Precondition: exactly one step of this template must be INPROCESS for the process.
				// With no such step, Rows[0] throws and a transaction opened above is rolled back.
				wfStep step = new wfStep(DB,Convert.ToInt64(tempStep.Rows[0]["IDSTEP"]));
				// Each action casts its values from actionAttributes, so a missing key passes
				// null, and a null table throws for OPEN, NEXT and BACK.
				StepActionResult retVal;
				switch(codeActType)
				{
					case "OPEN":
						// OPEN leaves the owner unchanged; CLOSE and BACK always make idUser the
						// owner first, and NEXT does so only when setOwner is true.
						retVal = step.OpenStep(idUser,(long[])actionAttributes[wfActionAttributeType.IdStepOwners],ignoreRights);
						break;
					case "CLOSE":
						step.SetStepOwner(idUser,idUser);
						retVal = step.CloseStep(idUser,ignoreRights);
						break;
					case "NEXT":
						if(setOwner) step.SetStepOwner(idUser,idUser);
						retVal = step.MoveOnNextStep(idUser,(long[])actionAttributes[wfActionAttributeType.IdStepOwners],ignoreRights);
						break;
					case "BACK":
						step.SetStepOwner(idUser,idUser);
						retVal = step.MoveBackOnSteps(
							idUser,
							(long[])actionAttributes[wfActionAttributeType.IdStepOwners],
							(string)actionAttributes[wfActionAttributeType.CodeStepTemplateReturnTo],
							ignoreRights,
							(RuleDescription[])actionAttributes[wfActionAttributeType.RuleDescriptions]);
						break;
					default:
						// An unknown action code is not an exception, so the transaction is still
						// committed and UNKNOWN_ACTION is returned.
						retVal = StepActionResult.UNKNOWN_ACTION;
						break;
				}
				if(!tranIsOpen) DB.CommitTransaction();

				return retVal;
			}
			catch
			{
				if(!tranIsOpen) DB.RollbackTransaction();
				throw;
			}
		}

		/// <summary>
		/// Scans in order and returns the ruleDesc of the first rule whose template id matches, or
		/// an empty string when none does.
		/// </summary>
		public static string LocateRule(RuleDescription[] rules, long idStepTemplateRule)
		{
			RuleDescription rule;
			for(int i = 0; i < rules.Length; i++)
			{
				rule = rules[i];
				if(rule.IdStepRuleTemplate == idStepTemplateRule)
					return rule.ruleDesc;
			}
			return string.Empty;
		}

		/// <summary>
		/// Falls back to "CZ" when the DEFAULT_LANGUAGE app setting is missing or empty.
		/// </summary>
		private static string GetDefaultLanguage()
		{
			string language = System.Configuration.ConfigurationManager.AppSettings["DEFAULT_LANGUAGE"];			
			if(language == string.Empty || language == null)
				return "CZ";
			else
				return language;
		}

		/// <summary>
		/// Reads the template name in the given language with no validity filter on STEPTEMPLATE;
		/// codeLang needs at least two characters.
		/// </summary>
		public static string GetStepTemplateName(DBLib DB, string stepTemplateCode, string codeLang)
		{
			string sqlCmd = "SELECT GetObjectName(IDSTEPTEMPLATE, @CL, @NOW) FROM STEPTEMPLATE WHERE CODE = @CODE";
			ParameterCollection prms = new ParameterCollection(DB);
			prms.AddString("CODE",stepTemplateCode);
			prms.AddString("CL",codeLang.Substring(0,2));
			prms.AddDateTime("NOW",DateTime.Now);
			return DB.GetResult(sqlCmd,prms);
		}
	}

	/// <summary>
	/// ActStep itself produces only UNKNOWN_ACTION; other values are passed through from the wfStep
	/// calls it makes.
	/// </summary>
	public enum StepActionResult
	{
		ACTION_OK					,
		INVALID_STEP_STATE			,
		USER_NOT_STEP_OWNER		,
		UNABLE_FIND_NEXT_STEP	,
		UNKNOWN_ACTION				,
		UNSPECIFIED_ERROR
	}
}
