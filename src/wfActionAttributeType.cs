/*
 * Three public static string fields holding uppercase keys for action attribute types.
 */
using System;

namespace cz.belletix.workflow.workflowbase
{
  public class wfActionAttributeType
  {
    public static String IdStepOwners = "IDNEXTSTEPOWNERS";
    public static String CodeStepTemplateReturnTo = "CODESTEPTEMPLATERETURNTO";
    public static String RuleDescriptions = "RULEDESCIRPTIONS";
  }
}
