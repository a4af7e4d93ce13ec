using System;
using System.Data;
using cz.belletix.db;

namespace cz.belletix.workflow.workflowbase
{
  /// <summary>
  /// Look-ups of LIST rows (languages, object states, action types) by their code.
  /// </summary>
  public class wfList
  {
    public static long GetIdLanguage(DBLib DB, string code)
    {
      return GetIdList(DB, "LANGUAGE", code);
    }

    public static long GetIdState(DBLib DB, string code)
    {
      return GetIdList(DB, "STATE", code);
    }

    public static long GetIdActType(DBLib DB, string code)
    {
      return GetIdList(DB, "ACTTYPE", code);
    }

    /// <summary> The IDLIST of the row of that type and code; long.MinValue where there is none. </summary>
    private static long GetIdList(DBLib DB, string listType, string code)
    {
      ParameterCollection pc = new ParameterCollection(DB);
      pc.AddString("LISTTYPE", listType);
      pc.AddString("CODE", code);
      DataTable dt = new DataTable();
      DB.FillDataTable(dt, "SELECT IDLIST FROM LIST WHERE LISTTYPE = @LISTTYPE AND CODE = @CODE", pc);
      return dt.Rows.Count > 0 ? Convert.ToInt64(dt.Rows[0]["IDLIST"]) : long.MinValue;
    }
  }
}
