/*
 * Maps one STEPGROUP record, which links a process and a group template, onto a one-row typed
 * dataset with a name that depends on the language. Load reads the code and ids from the table and
 * the name through GetObjectName. Save stores the code and ids with InsertOrUpdateRecord, then
 * writes the log and the name through SetObjectName in the same transaction. Setters mark the
 * object as changed, and Save clears that mark only after the commit.
 */
using System;
using cz.belletix.db;
using JamesBase;
using cz.belletix.workflow.workflowbase.TypedDataSets;


namespace cz.belletix.workflow.workflowbase
{
  class wfStepGroup : wfObject
  {
    public tdsStepGroup DS;

    #region Property
    public tdsStepGroup.STEPGROUPRow DR
    {
      get { return DS.STEPGROUP[0]; }
    }

    /// <summary>
    /// Name is not a STEPGROUP column here: Load fills it through GetObjectName and Save writes it
    /// through SetObjectName, so it is left out of the insert parameters.
    /// </summary>
    public string Name
    {
      get { return DR.NAME; }
      set { mIsChanged = (mIsChanged || value != DR.NAME); DR.NAME = value; }
    }

    public string Code
    {
      get { return DR.CODE; }
      set { mIsChanged = (mIsChanged || value != DR.CODE); DR.CODE = value; }
    }

    public Int64 IdStepGroupTemplate
    {
      get { return DR.IDSTEPGROUPTEMPLATE; }
      set { mIsChanged = (mIsChanged || value != DR.IDSTEPGROUPTEMPLATE); DR.IDSTEPGROUPTEMPLATE = value; }
    }

    public Int64 IdProcess
    {
      get { return DR.IDPROCESS; }
      set { mIsChanged = (mIsChanged || value != DR.IDPROCESS); DR.IDPROCESS = value; }
    }
    #endregion Property

    #region CTOR
    public wfStepGroup(DBLib LibDb, Int64 ID)
      : base(LibDb, ID)
    {
    }
    public wfStepGroup(DBLib LibDb)
      : base(LibDb)
    {
      // Only the constructor without an id builds the blank row, so a new group has a row 0 for
      // the setters to write into.
      createNewDsRow();
    }
    #endregion CTOR

    #region Virtual
    protected override void setMyEntity()
    {
      mEntity = "StepGroup";
    }

    protected override void createNewDsRow()
    {
      DS = new tdsStepGroup();
      tdsStepGroup.STEPGROUPRow xDRow = DS.STEPGROUP.NewSTEPGROUPRow();
      DS.STEPGROUP.AddSTEPGROUPRow(xDRow);
      ReplaceDBNulls(DS);
    }

    public override bool Load(long id)
    {
      CallLoadEvent(this);

      // The name is looked up for mCodeLanguage at the moment of loading, which is passed as @NOW.
      string xSQL = @"SELECT IDSTEPGROUP,
                             IDSTEPGROUPTEMPLATE,
                             CODE,
                             IDPROCESS,
                             GetObjectName(IDSTEPGROUP, @CODELANG, @NOW) NAME
                        FROM STEPGROUP
                       WHERE IDSTEPGROUP = @ID";

      ParameterCollection xPars = new ParameterCollection(mDB);
      xPars.AddLong("ID", id);
      xPars.AddString("CODELANG", mCodeLanguage);
      xPars.AddDateTime("NOW", DateTime.Now);

      // The earlier dataset, including any unsaved edits, is discarded here.
      DS = new tdsStepGroup();
      DB.FillDataTable(DS.STEPGROUP, xSQL, xPars);

      ReplaceDBNulls(DS);

      // If the query does not return exactly one row, Load returns false with mID reset to 0, and
      // DR cannot be read afterwards.
      if (DS.STEPGROUP.Rows.Count == 1)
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
      // No setter changed a value and no forced write was asked for, so nothing is written and 0
      // is returned.
      if (!mIsChanged && !bSaveAlways)
        return 0;

      CallSaveEvent(this);

      // A transaction already open in the caller is joined and left for the caller to finish; this
      // method commits or rolls back only a transaction it began itself.
      bool xIsTransOpen = DB.IsTransactionOpen;

      if (!xIsTransOpen)
        DB.BeginTransaction();

      string xLogType;
      if (mID <= 0 || mIsIDForced)
        xLogType = "STEPGROUP_CREATED";
      else
        xLogType = "STEPGROUP_UPDATED";

      ParameterCollection xPars = new ParameterCollection(DB);
      xPars.AddLong("IDSTEPGROUPTEMPLATE", IdStepGroupTemplate);
      xPars.AddString("CODE", Code);
      xPars.AddLong("IDPROCESS", IdProcess);

      try
      {
        DR.IDSTEPGROUP = mDB.InsertOrUpdateRecord(Entity, "stepgroup", "IDSTEPGROUP", mID, xPars);

        mID = DR.IDSTEPGROUP;

        jmsException.MinusCheck(SetLog(xLogType, IdUser), "Log failed.", this);
        // Runs after mID holds the new key, so the name is attached to the saved record. Its
        // return value is not checked.
        SetObjectName(Name, IdUser);

        if (!xIsTransOpen)
          DB.CommitTransaction();
        mIsChanged = false;
        return ID;
      }
      catch (Exception ex)
      {
        // Any failure rolls back a transaction opened here, not the caller's; rollback errors
        // are ignored.
        try { if (!xIsTransOpen) DB.RollbackTransaction(); }
        catch { }
        mLastError = ex;
        // The exception is kept in mLastError and mIsChanged stays set. The result is RetId for a
        // jmsException, otherwise -1001.
        return ex is jmsException ? ((jmsException)ex).RetId : -1001;
      }
    }

    #endregion Saves
  }

}
