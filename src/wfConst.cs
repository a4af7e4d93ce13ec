using System;

namespace cz.belletix.workflow.workflowbase
{
  /// <summary>
  /// Constants shared by the workflow objects.
  /// </summary>
  public class wfConst
  {
    /// <summary> The open end of a validity period. </summary>
    public static readonly DateTime MaxDate = new DateTime(9999, 12, 31);
  }
}
