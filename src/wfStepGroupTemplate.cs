/*
 * Loads and saves one STEPGROUPTEMPLATE record through a single-row typed dataset that carries
 * only a code and a name. The code goes to the table through InsertOrUpdateRecord. The name is
 * read with GetObjectName in the current language and written with SetObjectName once the record
 * has its id. Save runs inside the caller's transaction if one is open, otherwise in its own.
 */
using System;
using cz.belletix.db;
using JamesBase;
using cz.belletix.workflow.workflowbase.TypedDataSets;

namespace cz.belletix.workflow.workflowbase
{
  class wfStepGroupTemplate : wfObject
  {
    public tdsStepGroupTemplate DS;

    #region Property
    /// <summary>
    /// Row 0 exists only after createNewDsRow or after a Load that returned true.
    /// </summary>
    public tdsStepGroupTemplate.STEPGROUPTEMPLATERow DR
    {
      get { return DS.STEPGROUPTEMPLATE[0]; }
    }

    public string Name
    {
      get { return DR.NAME; }
      // Assigning the name it already has does not mark the object as changed.
      set { mIsChanged = (mIsChanged || value != DR.NAME); DR.NAME = value; }
    }

    public string Code
    {
      get { return DR.CODE; }
      set { mIsChanged = (mIsChanged || value != DR.CODE); DR.CODE = value; }
    }
    #endregion Property

    #region CTOR
    public wfStepGroupTemplate(DBLib LibDb, Int64 ID)
      : base(LibDb, ID)
    {
    }
    public wfStepGroupTemplate(DBLib LibDb)
      : base(LibDb)
    {
      // Builds the blank row that a new template's setters and Save work on.
      createNewDsRow();
    }
    #endregion CTOR

    #region Virtual
    protected override void setMyEntity()
    {
      mEntity = "StepGroupTemplate";
    }

    protected override void createNewDsRow()
    {
      DS = new tdsStepGroupTemplate();
      tdsStepGroupTemplate.STEPGROUPTEMPLATERow xDRow = DS.STEPGROUPTEMPLATE.NewSTEPGROUPTEMPLATERow();
      DS.STEPGROUPTEMPLATE.AddSTEPGROUPTEMPLATERow(xDRow);
      ReplaceDBNulls(DS);
     }

    public override bool Load(long id)
    {
      CallLoadEvent(this);

      // Only CODE comes from the table itself; NAME is computed for the record id and
      // mCodeLanguage at the current time.
      string xSQL = @"SELECT IDSTEPGROUPTEMPLATE,
                             CODE,
                             GetObjectName(IDSTEPGROUPTEMPLATE, @CODELANG, @NOW) NAME
                        FROM STEPGROUPTEMPLATE
                       WHERE IDSTEPGROUPTEMPLATE = @ID";

      ParameterCollection xPars = new ParameterCollection(mDB);
      xPars.AddLong("ID", id);
      xPars.AddString("CODELANG", mCodeLanguage);
      xPars.AddDateTime("NOW", DateTime.Now);

      DS = new tdsStepGroupTemplate();
      DB.FillDataTable(DS.STEPGROUPTEMPLATE, xSQL, xPars);

      ReplaceDBNulls(DS);

      // Zero rows reset mID to 0 and leave the object not loaded, with an empty table behind DR.
      if (DS.STEPGROUPTEMPLATE.Rows.Count == 1)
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

    [Obsolete("Use method Save(Int64 aIdUser) instead.", true)]
    public override Int64 Save()
    {
      // The error flag on Obsolete makes any call to this overload a compile error.
      return 0;
    }

    #endregion Virtual

    #region Saves

    public Int64 Save(Int64 IdUser)
    {
      return Save(IdUser, false);
    }

    public Int64 Save(Int64 IdUser, bool bSaveAlways)
    {
      if (!mIsChanged && !bSaveAlways)
        return 0;

      CallSaveEvent(this);

      bool xIsTransOpen = DB.IsTransactionOpen;

      if (!xIsTransOpen)
        DB.BeginTransaction();

      string xLogType;
      // A non-positive id, or a forced one, produces the CREATED log type; otherwise it is
      // UPDATED.
      if (mID <= 0 || mIsIDForced)
        xLogType = "STEPGROUPTEMPLATE_CREATED";
      else
        xLogType = "STEPGROUPTEMPLATE_UPDATED";

      ParameterCollection xPars = new ParameterCollection(DB);
      // CODE is the only column sent; the name follows separately through SetObjectName once the
      // id is known.
      xPars.AddString("CODE", Code);

      try
      {
        DR.IDSTEPGROUPTEMPLATE = mDB.InsertOrUpdateRecord(Entity, "stepgrouptemplate", "IDSTEPGROUPTEMPLATE", mID, xPars);

        mID = DR.IDSTEPGROUPTEMPLATE;

        jmsException.MinusCheck(SetLog(xLogType, IdUser), "Log failed.", this);
        // If this step or the log step throws, the catch below undoes the insert as well, provided
        // this call opened the transaction.
        SetObjectName(Name, IdUser);

        if (!xIsTransOpen)
          DB.CommitTransaction();
        mIsChanged = false;
        return ID;
      }
      catch (Exception ex)
      {
        // Rollback applies only when this call began the transaction, and a rollback that itself
        // fails is ignored, so the original exception is the one recorded.
        try { if (!xIsTransOpen) DB.RollbackTransaction(); }
        catch { }
        mLastError = ex;
        // Failure yields a negative code: RetId from a jmsException, or -1001 for any other
        // exception.
        return ex is jmsException ? ((jmsException)ex).RetId : -1001;
      }
    }

    #endregion Saves
  }

}
