/*
 * Xunit tests for lookups on templates and rules: the actions a step offers, rule descriptions of
 * steps, the templates a process can still add, and template names and rules by code. Rule
 * descriptions come back as tagged text whose IDSTEP, IDSTEPRULE and RULEDESC tags the tests read
 * with substring checks and a regex.
 */
using System;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using cz.belletix.workflow.workflowbase;
using Xunit;

namespace tests
{
    public class RuleAndLookupTests
    {
        [Fact]
        public void GetActionsGivesTheTemplatesActionTypesNamedInTheLanguageWithTheAllowedUserGroups()
        {
            var db = Db.Open();
            long idProcess = Db.CreateProcess(db);
            long idSubmit = Db.StepId(db, idProcess, "SUBMIT"), idReview = Db.StepId(db, idProcess, "REVIEW");

            // Action names follow the requested language; the lists are sorted before comparing,
            // so only their content is checked.
            Assert.Equal(new[] { "CLOSE Uzavřít", "NEXT Další krok" }, wfUtils.GetActions(db, idSubmit, "CZ").Select(a => a.ActionCode + " " + a.ActionName).OrderBy(a => a));
            Assert.Equal(new[] { "BACK Return", "NEXT Next step" }, wfUtils.GetActions(db, idReview, "EN").Select(a => a.ActionCode + " " + a.ActionName).OrderBy(a => a));
            Assert.All(wfUtils.GetActions(db, idReview, "EN"), a => Assert.Equal(new[] { 501L, 502L }, a.IdUserGroupsAllowed.OrderBy(g => g)));
        }

        [Fact]
        public void AnAddedRuleIsValidNowAndLoadsBack()
        {
            var db = Db.Open();
            long idProcess = Db.CreateProcess(db);
            long idSubmit = Db.StepId(db, idProcess, "SUBMIT"), idReview = Db.StepId(db, idProcess, "REVIEW");

            // A rule added directly, not from a template, reports IdStepRuleTemplate as
            // long.MinValue.
            wfUtils.AddStepRule(db, idSubmit, "Signed by the applicant.", Db.User);

            RuleDescription[] rules = wfUtils.GetStepRuleDescriptions(db, new[] { idSubmit, idReview });
            // The added rule plus two more on these two steps.
            Assert.Equal(3, rules.Length);
            RuleDescription added = rules.Single(r => r.IdStepRuleTemplate == long.MinValue);
            Assert.Contains("<RULEDESC>Signed by the applicant.</RULEDESC>", added.ruleDesc);
            Assert.Contains("<IDSTEP>" + idSubmit + "</IDSTEP>", added.ruleDesc);

            // The rule id is read from the IDSTEPRULE tag to load the rule itself.
            var rule = new wfStepRule(db, long.Parse(Regex.Match(added.ruleDesc, "<IDSTEPRULE>([0-9]+)<").Groups[1].Value));
            Assert.True(rule.IsLoaded);
            Assert.Equal(idSubmit, rule.Id0);
            Assert.Equal("Signed by the applicant.", rule.RuleDesc);
            // Its code starts with SR/ and the current year, and it stays valid until
            // wfConst.MaxDate.
            Assert.StartsWith("SR/" + DateTime.Now.Year + "/", rule.Code);
            Assert.Equal(wfConst.MaxDate, rule.ValidTo);
            // No step ids give an empty array.
            Assert.Empty(wfUtils.GetStepRuleDescriptions(db, new long[0]));
        }

        [Fact]
        public void GetStepsToAddListsTheLaterTemplatesWithoutAnInsertedStepInChainOrder()
        {
            var db = Db.Open();
            long idProcess = Db.StartProcess(db);
            // On a started process only template 1024 is offered, because the later templates
            // already have inserted steps.
            Assert.Equal(new[] { 1024L }, TemplatesToAdd(db, idProcess));

            System.Threading.Thread.Sleep(1100); // RemoveStep ends sequences as of one second ago.
            wfUtils.RemoveStep(db, idProcess, new[] { "REVIEW" }, Db.User);
            // With REVIEW removed, its template 1022 is offered again, ahead of 1024.
            Assert.Equal(new[] { 1022L, 1024L }, TemplatesToAdd(db, idProcess));

            // A process with no step in process offers nothing.
            Assert.Empty(TemplatesToAdd(db, Db.CreateProcess(db)));
        }

        /// <summary>
        /// Keeps the order GetStepsToAdd returns, so the order is part of each assertion.
        /// </summary>
        static long[] TemplatesToAdd(cz.belletix.db.DBLib db, long idProcess)
        {
            return wfUtils.GetStepsToAdd(db, idProcess).Tables[0].Rows.Cast<DataRow>().Select(r => Convert.ToInt64(r["IDSTEPTEMPLATE"])).ToArray();
        }

        [Fact]
        public void TemplateLookUps()
        {
            var db = Db.Open();
            long idProcess = Db.CreateProcess(db);

            Assert.Equal(new[] { 1051L, 1052L, 1053L }, RuleTemplates(wfUtils.GetProcesTemplateRules(db, "REQUEST")));
            Assert.Equal(new[] { 1054L }, RuleTemplates(wfUtils.GetStepTemplateRules(db, "ARCHIVE")));
            Assert.Equal("The documents are filed.", wfUtils.GetStepTemplateRules(db, "ARCHIVE").Tables[0].Rows[0]["RULEDESC"]);
            Assert.Equal("REQUEST", wfUtils.GetProcessTemplateCode(db, idProcess));
            Assert.Equal("Review", wfUtils.GetStepTemplateName(db, "REVIEW", "EN"));
            Assert.Equal("Kontrola", wfUtils.GetStepTemplateName(db, "REVIEW", "CZ"));
        }

        /// <summary>
        /// Sorted, so only the set of rule template ids is compared.
        /// </summary>
        static long[] RuleTemplates(DataSet rules)
        {
            return rules.Tables[0].Rows.Cast<DataRow>().Select(r => Convert.ToInt64(r["IDSTEPRULETEMPLATE"])).OrderBy(r => r).ToArray();
        }
    }
}
