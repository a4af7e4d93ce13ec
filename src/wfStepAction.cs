/*
 * Keeps one STEPACTION record in a one-row typed dataset. A new instance starts from a blank row,
 * Load fills that row from STEPACTION joined with LIST, and Save writes it back with
 * InsertOrUpdateRecord and then logs it. The setters edit the row and raise mIsChanged, which Save
 * checks first and clears only after a successful commit. Save uses the caller's open transaction
 * or runs in its own, and it reports failures as negative codes instead of throwing.
 */
using System;
using cz.belletix.db;
using JamesBase;
using cz.belletix.workflow.workflowbase.TypedDataSets;


namespace cz.belletix.workflow.workflowbase
{
  class wfStepAction : wfObject
  {
    public tdsStepAction DS;

    #region Property
    /// <summary>
    /// Always returns row 0, so it can be read only after createNewDsRow or after a Load that found
    /// the record. After a failed Load the table is empty and there is no row 0 to return.
    /// </summary>
    public tdsStepAction.STEPACTIONRow DR
    {
      get { return DS.STEPACTION[0]; }
    }

    public Int64 IdStep
    {
      get { return DR.IDSTEP; }
      // A setter raises mIsChanged only when the new value differs, and it never lowers the flag.
      // Assigning the stored value again leaves an unchanged object unchanged.
      set { mIsChanged = (mIsChanged || value != DR.IDSTEP); DR.IDSTEP = value; }
    }

    public Int64 IdActType
    {
      get { return DR.IDACTTYPE; }
      set { mIsChanged = (mIsChanged || value != DR.IDACTTYPE); DR.IDACTTYPE = value; }
    }

    public Int64 IdUser
    {
      get { return DR.IDUSER; }
      set { mIsChanged = (mIsChanged || value != DR.IDUSER); DR.IDUSER = value; }
    }

    /// <summary>
    /// Filled only by Load through the LIST join and never sent by Save, so it has no setter.
    /// </summary>
    public string CodeActType
    {
      get { return DR.CODEACTTYPE; }
    }

    public string NameActType
    {
      get { return DR.NAMEACTTYPE; }
    }

    public DateTime ActionDate
    {
      get { return DR.ACTIONDATE; }
      set { mIsChanged = (mIsChanged || value != DR.ACTIONDATE); DR.ACTIONDATE = value; }
    }

    #endregion Property

    #region CTOR
    public wfStepAction(DBLib LibDb, Int64 ID)
      : base(LibDb, ID)
    {
    }
    public wfStepAction(DBLib LibDb)
      : base(LibDb)
    {
      // Unlike the overload that takes an id, this constructor creates the blank row here, so DR
      // and the setters work on a new object before its first Save.
      createNewDsRow();
    }
    #endregion CTOR

    #region Virtual
    protected override void setMyEntity()
    {
      mEntity = "StepAction";
    }

    protected override void createNewDsRow()
    {
      DS = new tdsStepAction();
      tdsStepAction.STEPACTIONRow xDRow = DS.STEPACTION.NewSTEPACTIONRow();
      DS.STEPACTION.AddSTEPACTIONRow(xDRow);
      ReplaceDBNulls(DS);
    }

    public override bool Load(long id)
    {
      CallLoadEvent(this);

      // The inner JOIN drops a STEPACTION row whose IDACTTYPE has no match in LIST, so Load then
      // returns false even though the record exists. NAMEACTTYPE is resolved for mCodeLanguage at
      // the moment of loading.
      string xSQL = @"SELECT A.IDSTEPACTION,
                             A.IDSTEP,
                             A.IDACTTYPE,
                             A.IDUSER,
                             AT.CODE CODEACTTYPE,
                             GetObjectName(A.IDACTTYPE, @CODELANG, @NOW) NAMEACTTYPE,
                             A.ACTIONDATE
                        FROM STEPACTION A
                        JOIN LIST AT ON (A.IDACTTYPE = AT.IDLIST)
                       WHERE IDSTEPACTION = @ID";

      ParameterCollection xPars = new ParameterCollection(mDB);
      xPars.AddLong("ID", id);
      xPars.AddString("CODELANG", mCodeLanguage);
      xPars.AddDateTime("NOW", DateTime.Now);

      // A fresh dataset replaces the old one, so unsaved edits are lost, while mIsChanged keeps
      // whatever value it had.
      DS = new tdsStepAction();
      DB.FillDataTable(DS.STEPACTION, xSQL, xPars);

      ReplaceDBNulls(DS);

      if (DS.STEPACTION.Rows.Count == 1)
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
    /// Marked obsolete with the error flag set, so any call to it fails to compile and callers must
    /// use the overloads that take a user id.
    /// </summary>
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
      // When nothing changed and bSaveAlways is false, Save returns 0 without touching the
      // database.
      if (!mIsChanged && !bSaveAlways)
        return 0;

      CallSaveEvent(this);

      bool xIsTransOpen = DB.IsTransactionOpen;

      if (!xIsTransOpen)
        DB.BeginTransaction();

      string xLogType;
      // An id of zero or less, or a forced id, is logged as a creation; any other id is logged as
      // an update.
      if (mID <= 0 || mIsIDForced)
        xLogType = "STEPACTION_CREATED";
      else
        xLogType = "STEPACTION_UPDATED";

      ParameterCollection xPars = new ParameterCollection(DB);
      xPars.AddLong("IDSTEP", IdStep);
      xPars.AddLong("IDACTTYPE", IdActType);
      // IdUser here is the parameter, which hides the property of the same name, so the IDUSER
      // column receives the saving user's id rather than the property value.
      xPars.AddLong("IDUSER", IdUser);
      // ACTIONDATE is taken from the clock at save time, not from the ActionDate property.
      xPars.AddDateTime("ACTIONDATE", DateTime.Now);

      try
      {
        // The returned key goes into both the row and mID before logging, so the log entry and any
        // later Save refer to the record just written.
        DR.IDSTEPACTION = mDB.InsertOrUpdateRecord(Entity, "stepaction", "IDSTEPACTION", mID, xPars);

        mID = DR.IDSTEPACTION;

        jmsException.MinusCheck(SetLog(xLogType, IdUser), "Log failed.", this);

        if (!xIsTransOpen)
          DB.CommitTransaction();
        mIsChanged = false;
        return ID;
      }
      catch (Exception ex)
      {
        // Only a transaction opened here is rolled back; a failed rollback is swallowed so the
        // original error is returned.
        try { if (!xIsTransOpen) DB.RollbackTransaction(); }
        catch { }
        mLastError = ex;
        // mIsChanged stays true after a failure, so a later Save tries again. A jmsException
        // supplies its RetId as the result; any other exception gives -1001.
        return ex is jmsException ? ((jmsException)ex).RetId : -1001;
      }
    }

    #endregion Saves
  }

}
