/*
 * Wraps one STEPSEQUENCE record, a before/after pair of step IDs with a validity window, in a
 * single-row typed dataset. Setters write into that row and raise the change flag that Save
 * checks. Load refills the dataset by ID. Save inserts or updates the row, logs the operation and
 * commits, inside a transaction it opens only when none is already open.
 */
using System;
using JamesBase;
using cz.belletix.db;
using cz.belletix.workflow.workflowbase.TypedDataSets;

namespace cz.belletix.workflow.workflowbase
{
  internal class wfStepSequence:wfObject
  {
    #region member variables
    public tdsStepSequence DS;
    #endregion

    #region public properties
    /// <summary>
    /// Always row 0. After a Load that found no row the table is empty, and reading any property
    /// then throws.
    /// </summary>
    public tdsStepSequence.STEPSEQUENCERow DR
    {
      get { return DS.STEPSEQUENCE[0]; }
    }

    public Int64 IdStepBefore
    {
      get { return DR.IDSTEPBEFORE; }
      set
      {
        // The OR keeps the flag set once any value differed, so changing 5 to 7 and back to 5
        // still counts as a change.
        mIsChanged = mIsChanged || value != DR.IDSTEPBEFORE;
        DR.IDSTEPBEFORE = value;
      }
    }

    public Int64 IdStepAfter
    {
      get { return DR.IDSTEPAFTER; }
      set
      {
        mIsChanged = mIsChanged || value != DR.IDSTEPAFTER;
        DR.IDSTEPAFTER = value;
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
    public wfStepSequence(DBLib LibDb, Int64 ID)
      : base(LibDb, ID)
    {
    }

    public wfStepSequence(DBLib LibDb)
      : base(LibDb)
    {
      createNewDsRow();
    }
    #endregion

    #region protected functions
    protected override void setMyEntity()
    {
      mEntity = "StepSequence";
    }

    protected override void createNewDsRow()
    {
      DS = new tdsStepSequence();
      tdsStepSequence.STEPSEQUENCERow dr = DS.STEPSEQUENCE.NewSTEPSEQUENCERow();
      DS.STEPSEQUENCE.AddSTEPSEQUENCERow(dr);
      jmsObject.ReplaceDBNulls(DS);
    }
    #endregion

    #region public functions
    public override bool Load(Int64 id)
    {
      CallLoadEvent(this);
      String qry = @"
SELECT IDSTEPSEQUENCE,
       IDSTEPBEFORE, 
       IDSTEPAFTER, 
       VALIDFROM, 
       VALIDTO 
  FROM STEPSEQUENCE 
 WHERE IDSTEPSEQUENCE = @ID";
      ParameterCollection qp = new ParameterCollection(mDB);
      qp.AddLong("ID", id);
      DS = new tdsStepSequence();
      base.DB.FillDataTable(DS.STEPSEQUENCE, qry, qp);
      jmsObject.ReplaceDBNulls(DS);
      // Only exactly one row counts as loaded. Otherwise mID drops to 0, so a later Save logs a
      // creation.
      if (DS.STEPSEQUENCE.Rows.Count == 1)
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

    public Int64 Save(Int64 IdUser)
    {
      return Save(IdUser, false);
    }

    public Int64 Save(Int64 IdUser,Boolean bSaveAlways)
    {
      // Returns 0 without touching the database when nothing changed, unless bSaveAlways forces
      // the write. Success returns the record ID.
      if (!mIsChanged && !bSaveAlways)
        return 0;
      CallSaveEvent(this);

      // A transaction that is already open belongs to the caller and is neither committed nor
      // rolled back here, so this save can join a larger unit of work.
      Boolean wasOpenTrans = base.DB.IsTransactionOpen;
      if (!wasOpenTrans)
        base.DB.BeginTransaction();
      String sLogOperation;
      if (mID > 0 && !mIsIDForced)
        sLogOperation = "STEPSEQUENCE_UPDATED";
      else
        sLogOperation = "STEPSEQUENCE_CREATED";
      ParameterCollection cp = new ParameterCollection(base.DB);
      cp.AddLong("IDSTEPBEFORE", IdStepBefore);
      cp.AddLong("IDSTEPAFTER", IdStepAfter);
      cp.AddDateTime("VALIDFROM", ValidFrom);
      cp.AddDateTime("VALIDTO", ValidTo);
      try
      {
        // The returned ID is written back to the row and to mID, so a second Save passes that ID
        // and logs an update.
        DR.IDSTEPSEQUENCE = mDB.InsertOrUpdateRecord(base.Entity, "stepsequence", "IDSTEPSEQUENCE", mID, cp);
        mID = DR.IDSTEPSEQUENCE;
        jmsException.MinusCheck(SetLog(sLogOperation, IdUser), "Log failed.", this);
        if (!wasOpenTrans)
          base.DB.CommitTransaction();
        // Cleared only after the commit, so a failed save leaves the object dirty and a retry
        // writes again.
        mIsChanged = false;
        return base.ID;
      }
      catch (Exception ex)
      {
        try
        {
          // Only a transaction opened here is rolled back; a failed rollback is swallowed so the
          // first error is the one kept.
          if (!wasOpenTrans) base.DB.RollbackTransaction();
        }
        catch
        { }
        mLastError = ex;
        return (ex is jmsException) ? ((jmsException)ex).RetId : -1001;
      }
    }
    #endregion
  }
}
