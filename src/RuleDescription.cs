using System;

namespace cz.belletix.workflow.workflowbase
{
  /// <summary>
  /// A rule text for the rule template IdStepRuleTemplate.
  /// </summary>
  public class RuleDescription
  {
    public Int64 IdStepRuleTemplate;
    public String ruleDesc;
  }
}
