/*
 * Wraps one STEPTEMPLATE record in a single-row typed dataset and walks the STEPSEQUENCETEMPLATE
 * links between step templates. It follows the same change-flag, Load and transactional Save
 * pattern as wfStepSequence, except that name and state are not table columns. Load computes them
 * with database functions for the current time and language, and Save stores them through
 * SetObjectName and SetObjectState once the row ID is known. Navigation methods read the
 * successor, the predecessor, the process template's first step and a step's depth from that first
 * step, each judged against links valid at the current time.
 */
using System;
using System.Data;
using JamesBase;
using cz.belletix.db;
using cz.belletix.workflow.workflowbase.TypedDataSets;

namespace cz.belletix.workflow.workflowbase
{
  internal class wfStepTemplate:wfObject
  {   
    #region member variables
    public tdsStepTemplate DS;
    #endregion

    #region public properties
    /// <summary>
    /// Row 0 only. The table is empty after a failed Load, and any property read then throws.
    /// </summary>
    public tdsStepTemplate.STEPTEMPLATERow DR
    {
      get { return DS.STEPTEMPLATE[0]; }
    }

    public String Name
    {
      get { return DR.NAME; }
      set
      {
        mIsChanged = mIsChanged || value != DR.NAME;
        DR.NAME = value;
      }
    }

    public String Code
    {
      get { return DR.CODE; }
      set
      {
        mIsChanged = mIsChanged || value != DR.CODE;
        DR.CODE = value;
      }
    }

    public Int64 IdProcessTemplate 
    {
      get { return DR.IDPROCESSTEMPLATE; }
      set
      {
        mIsChanged = mIsChanged || value != DR.IDPROCESSTEMPLATE;
        DR.IDPROCESSTEMPLATE = value;
      }
    }

    public Int64 IdStepGroupTemplate
    {
      get { return DR.IDSTEPGROUPTEMPLATE; }
      set
      {
        mIsChanged = mIsChanged || value != DR.IDSTEPGROUPTEMPLATE;
        DR.IDSTEPGROUPTEMPLATE = value;
      }
    }

    public String StateCode
    {
      get { return DR.STATECODE; }
      set
      {
        mIsChanged = mIsChanged || value != DR.STATECODE;
        DR.STATECODE = value;
      }
    }
    
    public String RuleSetDefinition
    {
      get { return DR.RULESETDEFINITION; }
      set
      {
        mIsChanged = mIsChanged || value != DR.RULESETDEFINITION;
        DR.RULESETDEFINITION = value;
      }
    }

    public DateTime ValidFrom
    {
      get { return DR.VALIDFROM; }
      set
      {
        mIsChanged = mIsChanged || value != DR.VALIDFROM;
        DR.VALIDFROM = value;
      }
    }

    public DateTime ValidTo
    {
      get { return DR.VALIDTO; }
      set
      {
        mIsChanged = mIsChanged || value != DR.VALIDTO;
        DR.VALIDTO = value;
      }
    }
    #endregion

    #region constructors
    public wfStepTemplate(DBLib LibDb,Int64 ID)
      : base(LibDb,ID)
    {
    }

    public wfStepTemplate(DBLib LibDb) 
      : base(LibDb)
    {
      createNewDsRow();      
    }
    #endregion

    #region protected functions
    protected override void setMyEntity()
    {
      mEntity = "StepTemplate";
    }

    protected override void createNewDsRow()
    {
      DS = new tdsStepTemplate();
      tdsStepTemplate.STEPTEMPLATERow dr = DS.STEPTEMPLATE.NewSTEPTEMPLATERow();
      DS.STEPTEMPLATE.AddSTEPTEMPLATERow(dr);      
      jmsObject.ReplaceDBNulls(DS);      
    }
    #endregion

    #region public functions
    public override bool Load(long id)
    {
      CallLoadEvent(this);
      // NAME and STATECODE come from database functions evaluated at @NOW (and, for the name, in
      // mCodeLanguage), so the same ID can load different values at different times.
      String qry = @"
SELECT IDSTEPTEMPLATE, 
       IDPROCESSTEMPLATE, 
       IDSTEPGROUPTEMPLATE, 
       RULESETDEFINITION, 
       CODE, 
       VALIDFROM, 
       VALIDTO,
       GetObjectStateCode(IDSTEPTEMPLATE, @NOW) STATECODE,
       GetObjectName(IDSTEPTEMPLATE, @CODELANG, @NOW) NAME
  FROM STEPTEMPLATE 
 WHERE IDSTEPTEMPLATE = @ID";
      ParameterCollection qp = new ParameterCollection(mDB);
      qp.AddLong("ID", id);
      qp.AddString("CODELANG", mCodeLanguage);
      qp.AddDateTime("NOW", DateTime.Now);
      DS = new tdsStepTemplate();
      base.DB.FillDataTable(DS.STEPTEMPLATE, qry, qp);
      jmsObject.ReplaceDBNulls(DS);
      // Exactly one row means loaded. Otherwise mID resets to 0 and a later Save logs a creation.
      if (DS.STEPTEMPLATE.Rows.Count == 1)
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

    [Obsolete("Use method Save(Int64 aIdUser) instead.",true)]
    public override Int64 Save()
    {
      return 0;
    }

    public Int64 Save(Int64 IdUser)
    {
      return Save(IdUser, false);
    }

    public Int64 Save(Int64 IdUser, Boolean bSaveAlways)
    {
      // Returns 0 without touching the database when nothing changed and bSaveAlways is false.
      if (!mIsChanged && !bSaveAlways)
        return 0;
      CallSaveEvent(this);

      // Only a transaction opened here is committed or rolled back. A transaction the caller
      // already opened is left to the caller.
      Boolean wasOpenTrans = base.DB.IsTransactionOpen;
      if (!wasOpenTrans)
        base.DB.BeginTransaction();
      String sLogOperation;
      if (mID > 0 && !mIsIDForced)
        sLogOperation = "STEPTEMPLATE_UPDATED";
      else
        sLogOperation = "STEPTEMPLATE_CREATED";
      // Name and StateCode are left out of the row columns. They are written after the insert or
      // update because they need the record ID.
      ParameterCollection cp = new ParameterCollection(base.DB);
      cp.AddLong("IDPROCESSTEMPLATE", IdProcessTemplate);
      cp.AddLong("IDSTEPGROUPTEMPLATE", IdStepGroupTemplate);      
      cp.AddString("CODE", Code);      
      cp.AddString("RULESETDEFINITION", RuleSetDefinition);
      cp.AddDateTime("VALIDFROM", ValidFrom);
      cp.AddDateTime("VALIDTO", ValidTo);
      try
      {
        DR.IDSTEPTEMPLATE = mDB.InsertOrUpdateRecord(base.Entity, "steptemplate", "IDSTEPTEMPLATE", mID, cp);
        mID = DR.IDSTEPTEMPLATE;
        jmsException.MinusCheck(SetLog(sLogOperation, IdUser), "Log failed.", this);
        SetObjectName(Name, IdUser);
        // If this step throws, the catch rolls back the row, the log and the name together when
        // this method opened the transaction.
        jmsException.MinusCheck(SetObjectState(StateCode, IdUser), "State failed.", this);
        if (!wasOpenTrans)
          base.DB.CommitTransaction();
        // Cleared only after a successful commit, so a failed save stays dirty.
        mIsChanged = false;
        return base.ID;
      }
      catch (Exception ex)
      { 
        try
        {
          if (!wasOpenTrans) base.DB.RollbackTransaction();
        }
        catch
        { }
        mLastError = ex;
        // A failure returns the jmsException's RetId, or -1001 for any other exception, with the
        // exception kept in mLastError.
        return (ex is jmsException) ? ((jmsException)ex).RetId : -1001;
      }
    }

    public Int64 GetNextStepTemplateId(Boolean skipCanceled)
    {
      return GetNextStepTemplateId(skipCanceled, String.Empty);
    }    

    /// <summary>
    /// Returns the successor ID only when exactly one valid link qualifies; none or several give
    /// Int64.MinValue. For example, a step with two current successors returns MinValue unless
    /// codeNextStepTemplate names one of them.
    /// </summary>
    public Int64 GetNextStepTemplateId(Boolean skipCanceled, String codeNextStepTemplate)
    {
      String qry = String.Empty;

      // An empty code skips the join to STEPTEMPLATE, so a successor with any code matches.
      if (codeNextStepTemplate != String.Empty)
        qry = @"
SELECT SQT.IDSTEPTEMPLATEAFTER 
  FROM STEPSEQUENCETEMPLATE SQT JOIN STEPTEMPLATE ST ON (SQT.IDSTEPTEMPLATEAFTER = ST.IDSTEPTEMPLATE)
 WHERE SQT.IDSTEPTEMPLATEBEFORE = @ID 
   AND @NOW BETWEEN SQT.VALIDFROM AND SQT.VALIDTO 
   AND ST.CODE = @STEPTEMPLATECODE";
      else
        qry = @"
SELECT SQT.IDSTEPTEMPLATEAFTER 
  FROM STEPSEQUENCETEMPLATE SQT 
 WHERE SQT.IDSTEPTEMPLATEBEFORE = @ID 
   AND @NOW BETWEEN SQT.VALIDFROM AND SQT.VALIDTO";

      ParameterCollection qp = new ParameterCollection(base.DB);
      qp.AddLong("ID", base.ID);
      qp.AddDateTime("NOW", DateTime.Now);
      if (codeNextStepTemplate != String.Empty)
        qp.AddString("STEPTEMPLATECODE", codeNextStepTemplate);
      if (skipCanceled)
      {
        // Appended after the WHERE clause, so it adds one more AND condition that drops successors
        // whose current state is CANCELED.
        qry += " AND GetObjectStateCode(SQT.IDSTEPTEMPLATEAFTER, @NOW) <> @STATECODE";
        qp.AddString("STATECODE", "CANCELED"); 
      }

      DataTable dt = new DataTable();
      base.DB.FillDataTable(dt, qry, qp);
      if (dt.Rows.Count == 1)
        return Convert.ToInt64(dt.Rows[0]["IDSTEPTEMPLATEAFTER"]);
      else
        return Int64.MinValue;
    }

    /// <summary>
    /// Same single-match rule as GetNextStepTemplateId: no predecessor, or several, give
    /// Int64.MinValue. There is no code filter here.
    /// </summary>
    public Int64 GetPreviousStepId(Boolean skipCanceled)
    {
      String qry = @"
SELECT IDSTEPTEMPLATEBEFORE 
  FROM STEPSEQUENCETEMPLATE 
 WHERE IDSTEPTEMPLATEAFTER = @ID 
   AND @NOW BETWEEN VALIDFROM AND VALIDTO";
      ParameterCollection qp = new ParameterCollection(base.DB);
      qp.AddLong("ID", base.ID);
      qp.AddDateTime("NOW", DateTime.Now);
      if (skipCanceled)
      {
        qry += " AND GetObjectStateCode(IDSTEPTEMPLATEBEFORE, @NOW) <> @STATECODE";
        qp.AddString("STATECODE", "CANCELED");
      }

      DataTable dt = new DataTable();
      base.DB.FillDataTable(dt, qry, qp);
      if (dt.Rows.Count == 1)
        return Convert.ToInt64(dt.Rows[0]["IDSTEPTEMPLATEBEFORE"]);
      else
        return Int64.MinValue;
    }

    public Int64 GetFirstTemplateStepId()
    {
      return GetFirstTemplateStepId(DB, IdProcessTemplate);
    }

    /// <summary>
    /// Static, so level lookups can use it without a loaded object. An unknown process template
    /// leaves no row, and Rows[0] throws.
    /// </summary>
    public static Int64 GetFirstTemplateStepId(DBLib DB, long idProcessTemplate)
    {
      String qry = "SELECT IDFIRSTSTEPTEMPLATE FROM PROCESSTEMPLATE WHERE IDPROCESSTEMPLATE = @ID";
      ParameterCollection qp = new ParameterCollection(DB);
      qp.AddLong("ID", idProcessTemplate);
      DataTable dt = new DataTable();
      DB.FillDataTable(dt, qry, qp);
      return Convert.ToInt64(dt.Rows[0]["IDFIRSTSTEPTEMPLATE"]);
    }

    public Int16 GetStepTemplateLevel()
    {
      return GetStepTemplateLevel(base.DB, base.ID, IdProcessTemplate);
    }

    /// <summary>
    /// Finds the depth of idStepTemplate in the chain that starts at the process template's first
    /// step. The chain is not started at idStepTemplate itself, which is only looked up in the
    /// result.
    /// </summary>
    public static Int16 GetStepTemplateLevel(DBLib DB, Int64 idStepTemplate, Int64 idProcessTemplate)
    {
      // The hierarchical START WITH / CONNECT BY walk gives the first step level 1 and each
      // successor one more. For a first step A linked A to B to C, B gets 2 and C gets 3. UNION
      // drops duplicate ID and level pairs.
      String qry = @"
SELECT IDSTEPTEMPLATE, 1 LEV
  FROM STEPTEMPLATE 
 WHERE IDSTEPTEMPLATE = @ID
 UNION 
SELECT IDSTEPTEMPLATEAFTER IDSTEPTEMPLATE, LEVEL + 1 LEV
  FROM STEPSEQUENCETEMPLATE SQ
 START WITH IDSTEPTEMPLATEBEFORE = @ID AND @NOW BETWEEN SQ.VALIDFROM AND SQ.VALIDTO
 CONNECT BY PRIOR IDSTEPTEMPLATEAFTER = IDSTEPTEMPLATEBEFORE AND @NOW BETWEEN SQ.VALIDFROM AND SQ.VALIDTO";
      ParameterCollection qp = new ParameterCollection(DB);
      qp.AddLong("ID", GetFirstTemplateStepId(DB, idProcessTemplate));
      qp.AddDateTime("NOW", DateTime.Now);
      DataTable dt = new DataTable();
      DB.FillDataTable(dt, qry, qp);
      // A step not reachable from the first step yields no row and returns Int16.MaxValue. A step
      // reached at several depths takes whichever matching row comes first.
      DataRow[] dra = dt.Select("IDSTEPTEMPLATE = " + idStepTemplate);
      if (dra.Length == 0)
        return Int16.MaxValue;
      else
        return Convert.ToInt16(dra[0]["LEV"]);
    } 
    #endregion
  }
}
