/*
 * Holds one STEPINTERVAL record that ties a step to an interval template and an action type, with
 * a day count, an interval type code, a manual flag and a validity range. Load reads every column
 * by id into a one-row typed dataset. The setters edit that row and flag changes. Save sends all
 * the fields back through InsertOrUpdateRecord and logs a creation or an update. No name or
 * language lookup is involved, so Load binds only the id.
 */
using System;
using cz.belletix.db;
using JamesBase;
using cz.belletix.workflow.workflowbase.TypedDataSets;


namespace cz.belletix.workflow.workflowbase
{
  class wfStepInterval : wfObject
  {
    public tdsStepInterval DS;

    #region Property
    public tdsStepInterval.STEPINTERVALRow DR
    {
      get { return DS.STEPINTERVAL[0]; }
    }

    public Int64 IdStep
    {
      get { return DR.IDSTEP; }
      set { mIsChanged = (mIsChanged || value != DR.IDSTEP); DR.IDSTEP = value; }
    }

    public Int64 IdStepIntervalTemplate
    {
      get { return DR.IDSTEPINTERVALTEMPLATE; }
      set { mIsChanged = (mIsChanged || value != DR.IDSTEPINTERVALTEMPLATE); DR.IDSTEPINTERVALTEMPLATE = value; }
    }

    public Int64 IdActType
    {
      get { return DR.IDACTTYPE; }
      set { mIsChanged = (mIsChanged || value != DR.IDACTTYPE); DR.IDACTTYPE = value; }
    }

    /// <summary>
    /// Stored as Int16 and passed to the database through AddInt, which widens the value without
    /// loss.
    /// </summary>
    public Int16 Days
    {
      get { return DR.DAYS; }
      set { mIsChanged = (mIsChanged || value != DR.DAYS); DR.DAYS = value; }
    }

    public string CodeIntervalType
    {
      get { return DR.CODEINTERVALTYPE; }
      set { mIsChanged = (mIsChanged || value != DR.CODEINTERVALTYPE); DR.CODEINTERVALTYPE = value; }
    }

    /// <summary>
    /// The column holds "Y" or "N", and only an exact "Y" reads as true, so a stored "y" or an
    /// empty value reads as false. The change check compares booleans, so setting false over a
    /// stored "X" rewrites it to "N" without marking the object as changed.
    /// </summary>
    public bool Manually
    {
      get { return DR.MANUALLY == "Y"; }
      set { mIsChanged = (mIsChanged || value != (DR.MANUALLY == "Y")); DR.MANUALLY = value ? "Y" : "N"; }
    }

    public DateTime ValidFrom
    {
      get { return DR.VALIDFROM; }
      // ValidFrom and ValidTo are stored exactly as given; no ordering between them is enforced
      // here.
      set { mIsChanged = (mIsChanged || value != DR.VALIDFROM); DR.VALIDFROM = value; }
    }

    public DateTime ValidTo
    {
      get { return DR.VALIDTO; }
      set { mIsChanged = (mIsChanged || value != DR.VALIDTO); DR.VALIDTO = value; }
    }

    #endregion Property

    #region CTOR
    public wfStepInterval(DBLib LibDb, Int64 ID)
      : base(LibDb, ID)
    {
    }
    public wfStepInterval(DBLib LibDb)
      : base(LibDb)
    {
      // The blank row is created only in this constructor, so a new interval can be filled in
      // through the setters before Save.
      createNewDsRow();
    }
    #endregion CTOR

    #region Virtual
    protected override void setMyEntity()
    {
      mEntity = "StepInterval";
    }

    protected override void createNewDsRow()
    {
      DS = new tdsStepInterval();
      tdsStepInterval.STEPINTERVALRow xDRow = DS.STEPINTERVAL.NewSTEPINTERVALRow();
      DS.STEPINTERVAL.AddSTEPINTERVALRow(xDRow);
      ReplaceDBNulls(DS);
    }

    public override bool Load(long id)
    {
      CallLoadEvent(this);

      // Every field is a plain STEPINTERVAL column, so no language or time parameter is bound.
      string xSQL = @"SELECT IDSTEPINTERVAL,
                             IDSTEP,
                             IDSTEPINTERVALTEMPLATE,
                             CODEINTERVALTYPE,
                             DAYS,
                             MANUALLY,
                             VALIDFROM,
                             VALIDTO,
                             IDACTTYPE
                        FROM STEPINTERVAL
                       WHERE IDSTEPINTERVAL = @ID";

      ParameterCollection xPars = new ParameterCollection(mDB);
      xPars.AddLong("ID", id);

      // Replaces the previous dataset, so edits made before this Load are dropped.
      DS = new tdsStepInterval();
      DB.FillDataTable(DS.STEPINTERVAL, xSQL, xPars);

      ReplaceDBNulls(DS);

      // Anything other than exactly one row makes Load return false and resets mID to 0.
      if (DS.STEPINTERVAL.Rows.Count == 1)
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
      // When nothing changed and bSaveAlways is false, Save returns 0 and skips the save event and
      // the transaction.
      if (!mIsChanged && !bSaveAlways)
        return 0;

      CallSaveEvent(this);

      bool xIsTransOpen = DB.IsTransactionOpen;

      if (!xIsTransOpen)
        DB.BeginTransaction();

      string xLogType;
      // A non-positive id, or a forced id, is logged as STEPINTERVAL_CREATED, and anything else as
      // STEPINTERVAL_UPDATED.
      if (mID <= 0 || mIsIDForced)
        xLogType = "STEPINTERVAL_CREATED";
      else
        xLogType = "STEPINTERVAL_UPDATED";

      ParameterCollection xPars = new ParameterCollection(DB);
      xPars.AddLong("IDSTEP", IdStep);
      xPars.AddLong("IDSTEPINTERVALTEMPLATE", IdStepIntervalTemplate);
      xPars.AddLong("IDACTTYPE", IdActType);
      xPars.AddInt("DAYS", Days);
      xPars.AddString("CODEINTERVALTYPE", CodeIntervalType);
      // The flag is converted back to "Y" or "N", so a stored value other than those two is
      // normalised on the next save.
      xPars.AddString("MANUALLY", Manually ? "Y" : "N");
      xPars.AddDateTime("VALIDFROM", ValidFrom);
      xPars.AddDateTime("VALIDTO", ValidTo);

      try
      {
        // The key from InsertOrUpdateRecord is copied into the row and mID before logging, so the
        // log refers to the stored record.
        DR.IDSTEPINTERVAL = mDB.InsertOrUpdateRecord(Entity, "stepinterval", "IDSTEPINTERVAL", mID, xPars);

        mID = DR.IDSTEPINTERVAL;

        jmsException.MinusCheck(SetLog(xLogType, IdUser), "Log failed.", this);

        if (!xIsTransOpen)
          DB.CommitTransaction();
        mIsChanged = false;
        return ID;
      }
      catch (Exception ex)
      {
        // Only a transaction opened here is rolled back, and rollback errors are ignored.
        try { if (!xIsTransOpen) DB.RollbackTransaction(); }
        catch { }
        mLastError = ex;
        // The result is negative on failure, either RetId or -1001, and mIsChanged stays true so
        // the edits can be saved again.
        return ex is jmsException ? ((jmsException)ex).RetId : -1001;
      }
    }

    #endregion Saves
  }

}
