/*
 * Plain data holder for an action code, a name and user-group IDs.
 */
using System;
using cz.belletix.db;

namespace cz.belletix.workflow.workflowbase
{
  public class wfActionInfo
  {
    public String ActionCode;
    public String ActionName;    
    public Int64 [] IdUserGroupsAllowed;
  }  
}
