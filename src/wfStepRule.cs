/*
 * Keeps one STEPRULE record in a single-row typed dataset: a rule template id, Id0, a code, a rule
 * description, a manually-edited flag and a validity range. Load selects the record by id. Save
 * writes every field back with InsertOrUpdateRecord and logs it, either in the caller's open
 * transaction or in one of its own. The class is declared public, so it can be used outside its
 * assembly.
 */
using System;
using cz.belletix.db;
using JamesBase;
using cz.belletix.workflow.workflowbase.TypedDataSets;

namespace cz.belletix.workflow.workflowbase
{
  public class wfStepRule : wfObject
  {
    public tdsStepRule DS;

    #region Property
    public tdsStepRule.STEPRULERow DR
    {
      // Valid only once a row exists, either from createNewDsRow or from a Load that returned
      // true.
      get { return DS.STEPRULE[0]; }
    }

    public Int64 IdStepRuleTemplate
    {
      get { return DR.IDSTEPRULETEMPLATE; }
      // Each setter raises mIsChanged only on a real change and never clears it; only a successful
      // Save does that.
      set { mIsChanged = (mIsChanged || value != DR.IDSTEPRULETEMPLATE); DR.IDSTEPRULETEMPLATE = value; }
    }

    public Int64 Id0
    {
      get { return DR.ID0; }
      set { mIsChanged = (mIsChanged || value != DR.ID0); DR.ID0 = value; }
    }

    public string Code
    {
      get { return DR.CODE; }
      set { mIsChanged = (mIsChanged || value != DR.CODE); DR.CODE = value; }
    }

    public string RuleDesc
    {
      get { return DR.RULEDESC; }
      set { mIsChanged = (mIsChanged || value != DR.RULEDESC); DR.RULEDESC = value; }
    }

    public bool ManuallyEdited
    {
      get { return DR.MANUALLYEDITED == "Y"; }
      // Backed by a "Y"/"N" column: only exactly "Y" reads as true. Setting false over a stored
      // "X" writes "N" but leaves mIsChanged unchanged, because both sides compare as false.
      set { mIsChanged = (mIsChanged || value != (DR.MANUALLYEDITED == "Y")); DR.MANUALLYEDITED = value ? "Y" : "N"; }
    }

    public DateTime ValidFrom
    {
      get { return DR.VALIDFROM; }
      set { mIsChanged = (mIsChanged || value != DR.VALIDFROM); DR.VALIDFROM = value; }
    }

    public DateTime ValidTo
    {
      get { return DR.VALIDTO; }
      set { mIsChanged = (mIsChanged || value != DR.VALIDTO); DR.VALIDTO = value; }
    }
    #endregion Property

    #region CTOR
    public wfStepRule(DBLib LibDb, Int64 ID)
      : base(LibDb, ID)
    {
    }
    public wfStepRule(DBLib LibDb)
      : base(LibDb)
    {
      // This constructor alone adds the blank row, giving a new rule a row 0 to edit.
      createNewDsRow();
    }
    #endregion CTOR

    #region Virtual
    protected override void setMyEntity()
    {
      mEntity = "StepRule";
    }

    protected override void createNewDsRow()
    {
      DS = new tdsStepRule();
      tdsStepRule.STEPRULERow xDRow = DS.STEPRULE.NewSTEPRULERow();
      DS.STEPRULE.AddSTEPRULERow(xDRow);
      ReplaceDBNulls(DS);
     }

    public override bool Load(long id)
    {
      CallLoadEvent(this);

      // STEPRULE carries no name lookup, so only the id parameter is bound.
      string xSQL = @"SELECT IDSTEPRULE,
                             IDSTEPRULETEMPLATE,
                             ID0,
                             CODE,
                             RULEDESC,
                             MANUALLYEDITED,
                             VALIDFROM,
                             VALIDTO
                        FROM STEPRULE
                       WHERE IDSTEPRULE = @ID";

      ParameterCollection xPars = new ParameterCollection(mDB);
      xPars.AddLong("ID", id);

      // A fresh dataset is created for every Load, so earlier unsaved edits are discarded.
      DS = new tdsStepRule();
      DB.FillDataTable(DS.STEPRULE, xSQL, xPars);

      ReplaceDBNulls(DS);

      // Without exactly one row, mID goes back to 0 and Load returns false.
      if (DS.STEPRULE.Rows.Count == 1)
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
      // Calling this overload is a compile error because of the Obsolete error flag; saving needs
      // a user id.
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
      // Returns 0 with no database work when nothing changed, unless bSaveAlways forces the write.
      if (!mIsChanged && !bSaveAlways)
        return 0;

      CallSaveEvent(this);

      // Remembers whether the caller already has a transaction, so that commit and rollback below
      // happen only for one begun here.
      bool xIsTransOpen = DB.IsTransactionOpen;

      if (!xIsTransOpen)
        DB.BeginTransaction();

      string xLogType;
      // A non-positive or forced id selects STEPRULE_CREATED for the log; otherwise
      // STEPRULE_UPDATED is used.
      if (mID <= 0 || mIsIDForced)
        xLogType = "STEPRULE_CREATED";
      else
        xLogType = "STEPRULE_UPDATED";

      ParameterCollection xPars = new ParameterCollection(DB);
      xPars.AddLong("IDSTEPRULETEMPLATE", IdStepRuleTemplate);
      xPars.AddLong("ID0", Id0);
      xPars.AddString("CODE", Code);
      xPars.AddString("RULEDESC", RuleDesc);
      // The flag is written as "Y" or "N" regardless of what the row held before.
      xPars.AddString("MANUALLYEDITED", ManuallyEdited ? "Y" : "N");
      xPars.AddDateTime("VALIDFROM", ValidFrom);
      xPars.AddDateTime("VALIDTO", ValidTo);

      try
      {
        // The new or existing key is written to the row and to mID before the log call, which
        // needs the id of the record.
        DR.IDSTEPRULE = mDB.InsertOrUpdateRecord(Entity, "steprule", "IDSTEPRULE", mID, xPars);

        mID = DR.IDSTEPRULE;

        jmsException.MinusCheck(SetLog(xLogType, IdUser), "Log failed.", this);

        if (!xIsTransOpen)
          DB.CommitTransaction();
        mIsChanged = false;
        return ID;
      }
      catch (Exception ex)
      {
        // Rolls back only a transaction opened here; rollback errors are swallowed so the first
        // error is kept.
        try { if (!xIsTransOpen) DB.RollbackTransaction(); }
        catch { }
        mLastError = ex;
        // mLastError keeps the exception and mIsChanged stays set. The caller receives RetId from
        // a jmsException or -1001 for any other exception.
        return ex is jmsException ? ((jmsException)ex).RetId : -1001;
      }
    }

    #endregion Saves
  }

}
