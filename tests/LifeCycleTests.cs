/*
 * Xunit tests that drive a workflow process through its step life cycle on a database opened by
 * Db.Open, checking each result code and the state it leaves. Each test opens its own database and
 * builds a process from the same template. Db.CreateProcess leaves every step in INSERT, while
 * Db.StartProcess also puts SUBMIT in INPROCESS. The tests then act on steps by template code
 * through wfUtils.ActStep, or directly through wfStep and wfProcess. Results are read back as
 * Db.Chain strings of TEMPLATE:STATE pairs in chain order, as Db.Actions strings of logged action
 * codes, and as owner lists, so a refused or failing call can be shown to have changed none of
 * them.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using cz.belletix.workflow.workflowbase;
using Xunit;

namespace tests
{
    public class LifeCycleTests
    {
        /// <summary>
        /// Builds the attribute table that ActStep reads, holding only the owner ids under
        /// IdStepOwners; tests add more keys, such as the template to return to, when an action
        /// needs them.
        /// </summary>
        static Hashtable Owners(params long[] owners)
        {
            return new Hashtable { { wfActionAttributeType.IdStepOwners, owners } };
        }

        [Fact]
        public void OpeningTheFirstStepStartsTheProcess()
        {
            var db = Db.Open();
            long idProcess = Db.CreateProcess(db);
            long idFirst = wfProcess.GetFirstStepId(db, idProcess);

            // With the last argument false the fresh step is refused as INVALID_STEP_STATE; with
            // true the same step opens, starts the process and gets both users as owners.
            Assert.Equal(StepActionResult.INVALID_STEP_STATE, new wfStep(db, idFirst).OpenStep(Db.User, new[] { Db.User }, false));
            Assert.Equal(StepActionResult.ACTION_OK, new wfStep(db, idFirst).OpenStep(Db.User, new[] { Db.User, Db.Reviewer }, true));

            // Only the opened step moves to INPROCESS; the later steps stay INSERT.
            Assert.Equal("SUBMIT:INPROCESS REVIEW:INSERT APPROVE:INSERT", Db.Chain(db, idProcess));
            Assert.Equal(new[] { Db.User, Db.Reviewer }, wfStep.getStepOwners(db, idProcess, "SUBMIT").OrderBy(o => o));
            // A single OPEN entry shows that the refused first call logged nothing.
            Assert.Equal("OPEN", Db.Actions(db, idFirst));
            Assert.Equal(idFirst, new wfProcess(db, idProcess).GetActiveStepId());
        }

        [Fact]
        public void NextClosesTheStepAndOpensTheNextForTheGivenOwners()
        {
            var db = Db.Open();
            long idProcess = Db.StartProcess(db);
            long idSubmit = Db.StepId(db, idProcess, "SUBMIT");

            // NEXT by the current owner closes SUBMIT, logs NEXT after OPEN, and opens REVIEW
            // owned only by the owners in the attributes, not by the acting user.
            Assert.Equal(StepActionResult.ACTION_OK, wfUtils.ActStep(db, idProcess, "SUBMIT", "NEXT", Owners(Db.Reviewer), Db.User, false));

            Assert.Equal("SUBMIT:CLOSED REVIEW:INPROCESS APPROVE:INSERT", Db.Chain(db, idProcess));
            Assert.Equal("OPEN NEXT", Db.Actions(db, idSubmit));
            Assert.Equal(new[] { Db.Reviewer }, wfStep.getStepOwners(db, idProcess, "REVIEW"));
        }

        [Fact]
        public void NextRefusesAUserWhoIsNotAnOwnerWhenOwnershipIsNotTaken()
        {
            var db = Db.Open();
            long idProcess = Db.StartProcess(db);

            // With the extra false argument, Manager, who does not own SUBMIT, is refused with
            // USER_NOT_STEP_OWNER and the chain stays as started.
            Assert.Equal(StepActionResult.USER_NOT_STEP_OWNER, wfUtils.ActStep(db, idProcess, "SUBMIT", "NEXT", Owners(Db.Reviewer), Db.Manager, false, false));
            Assert.Equal("SUBMIT:INPROCESS REVIEW:INSERT APPROVE:INSERT", Db.Chain(db, idProcess));
        }

        [Fact]
        public void NextWithoutANextStepChangesNothing()
        {
            var db = Db.Open();
            long idProcess = Db.StartProcess(db);
            // Move the process on to APPROVE, the last step of the chain.
            wfUtils.ActStep(db, idProcess, "SUBMIT", "NEXT", Owners(Db.Reviewer), Db.User, false);
            wfUtils.ActStep(db, idProcess, "REVIEW", "NEXT", Owners(Db.Manager), Db.Reviewer, false);

            // NEXT on the last step finds no successor and leaves APPROVE in process rather than
            // closing it.
            Assert.Equal(StepActionResult.UNABLE_FIND_NEXT_STEP, wfUtils.ActStep(db, idProcess, "APPROVE", "NEXT", Owners(Db.User), Db.Manager, false));
            Assert.Equal("SUBMIT:CLOSED REVIEW:CLOSED APPROVE:INPROCESS", Db.Chain(db, idProcess));
        }

        [Fact]
        public void MoveOnNextStepGoesOnlyToTheNamedNextStepTemplate()
        {
            var db = Db.Open();
            long idProcess = Db.StartProcess(db);
            var submit = new wfStep(db, Db.StepId(db, idProcess, "SUBMIT"));

            // Naming APPROVE, two steps ahead, fails without any change, so the following call
            // naming the immediate next template, REVIEW, still succeeds.
            Assert.Equal(StepActionResult.UNABLE_FIND_NEXT_STEP, submit.MoveOnNextStep(Db.User, new[] { Db.Reviewer }, "APPROVE", false));
            Assert.Equal(StepActionResult.ACTION_OK, submit.MoveOnNextStep(Db.User, new[] { Db.Reviewer }, "REVIEW", false));
            Assert.Equal("SUBMIT:CLOSED REVIEW:INPROCESS APPROVE:INSERT", Db.Chain(db, idProcess));
        }

        [Fact]
        public void CloseClosesTheStep()
        {
            var db = Db.Open();
            long idProcess = Db.StartProcess(db);

            // CLOSE needs no attributes; it closes SUBMIT without opening REVIEW.
            Assert.Equal(StepActionResult.ACTION_OK, wfUtils.ActStep(db, idProcess, "SUBMIT", "CLOSE", new Hashtable(), Db.User, false));

            Assert.Equal("SUBMIT:CLOSED REVIEW:INSERT APPROVE:INSERT", Db.Chain(db, idProcess));
            Assert.Equal("OPEN CLOSE", Db.Actions(db, Db.StepId(db, idProcess, "SUBMIT")));
        }

        [Fact]
        public void BackCancelsTheStepsFromTheReturnedToStepAndOpensTheirCopies()
        {
            var db = Db.Open();
            long idProcess = Db.StartProcess(db);
            // Advance to APPROVE, keeping the ids of the first REVIEW and APPROVE steps so they
            // can be checked after BACK.
            wfUtils.ActStep(db, idProcess, "SUBMIT", "NEXT", Owners(Db.Reviewer), Db.User, false);
            long idReview = Db.StepId(db, idProcess, "REVIEW"), idApprove = Db.StepId(db, idProcess, "APPROVE");
            wfUtils.ActStep(db, idProcess, "REVIEW", "NEXT", Owners(Db.Manager), Db.Reviewer, false);
            var attributes = Owners(Db.Reviewer);
            // BACK reads the template to return to and the rule descriptions for the new copies
            // from these keys.
            attributes[wfActionAttributeType.CodeStepTemplateReturnTo] = "REVIEW";
            // The text given for rule template 1052 should end up on the copied REVIEW step.
            attributes[wfActionAttributeType.RuleDescriptions] = new[] { new RuleDescription { IdStepRuleTemplate = 1052, ruleDesc = "Check the budget too." } };

            Assert.Equal(StepActionResult.ACTION_OK, wfUtils.ActStep(db, idProcess, "APPROVE", "BACK", attributes, Db.Manager, false));

            // REVIEW, the step returned to, is in process again and APPROVE is back to INSERT,
            // while SUBMIT, before the return point, stays closed.
            Assert.Equal("SUBMIT:CLOSED REVIEW:INPROCESS APPROVE:INSERT", Db.Chain(db, idProcess));
            long idNewReview = Db.StepId(db, idProcess, "REVIEW"), idNewApprove = Db.StepId(db, idProcess, "APPROVE");
            // Both steps from REVIEW onward are new rows; the originals stay in the database as
            // CANCELED and drop out of the chain.
            Assert.NotEqual(idReview, idNewReview);
            Assert.NotEqual(idApprove, idNewApprove);
            Assert.Equal("CANCELED", new wfStep(db, idReview).StateCode);
            Assert.Equal("CANCELED", new wfStep(db, idApprove).StateCode);
            Assert.Equal(new[] { Db.Reviewer }, wfStep.getStepOwners(db, idProcess, "REVIEW"));
            RuleDescription[] rules = wfUtils.GetStepRuleDescriptions(db, new[] { idNewReview, idNewApprove });
            // Each copy has rule descriptions tagged with its own new step id: REVIEW carries the
            // supplied text under 1052, and APPROVE carries text under 1053 that was not in the
            // attributes.
            Assert.Contains(rules, r => r.IdStepRuleTemplate == 1052 && r.ruleDesc.Contains("<IDSTEP>" + idNewReview + "</IDSTEP>") && r.ruleDesc.Contains("Check the budget too."));
            Assert.Contains(rules, r => r.IdStepRuleTemplate == 1053 && r.ruleDesc.Contains("<IDSTEP>" + idNewApprove + "</IDSTEP>") && r.ruleDesc.Contains("The budget covers the request."));
            Assert.Equal(idNewReview, wfUtils.GetActiveStep(db, idProcess));
        }

        [Fact]
        public void BackCopiesOnlyTheGeneratedStepsAndKeepsThemLinked()
        {
            var db = Db.Open();
            long idProcess = Db.StartProcess(db);
            // Append ARCHIVE and a second APPROVE after the template chain, so the process has
            // five steps before the return.
            wfUtils.AddStep(db, idProcess, new[] { "ARCHIVE", "APPROVE" }, new RuleDescription[0], Db.User);
            wfUtils.ActStep(db, idProcess, "SUBMIT", "NEXT", Owners(Db.Reviewer), Db.User, false);
            var attributes = Owners(Db.User);
            attributes[wfActionAttributeType.CodeStepTemplateReturnTo] = "SUBMIT";
            attributes[wfActionAttributeType.RuleDescriptions] = new RuleDescription[0];

            // Returning from REVIEW to SUBMIT leaves no ARCHIVE in the chain afterwards, while
            // both APPROVE steps reappear in INSERT after REVIEW.
            Assert.Equal(StepActionResult.ACTION_OK, wfUtils.ActStep(db, idProcess, "REVIEW", "BACK", attributes, Db.Reviewer, false));

            Assert.Equal("SUBMIT:INPROCESS REVIEW:INSERT APPROVE:INSERT APPROVE:INSERT", Db.Chain(db, idProcess));
        }

        [Fact]
        public void BackToATemplateWithoutAStepThrowsAndChangesNothing()
        {
            var db = Db.Open();
            long idProcess = Db.StartProcess(db);
            var attributes = Owners(Db.User);
            // ARCHIVE has no step in this process.
            attributes[wfActionAttributeType.CodeStepTemplateReturnTo] = "ARCHIVE";

            // The exception must undo everything: the chain, the owners and the action log are
            // then checked to be exactly as started.
            Assert.ThrowsAny<Exception>(() => wfUtils.ActStep(db, idProcess, "SUBMIT", "BACK", attributes, Db.Reviewer, false));

            Assert.Equal("SUBMIT:INPROCESS REVIEW:INSERT APPROVE:INSERT", Db.Chain(db, idProcess));
            Assert.Equal(new[] { Db.User }, wfStep.getStepOwners(db, idProcess, "SUBMIT"));
            Assert.Equal("OPEN", Db.Actions(db, Db.StepId(db, idProcess, "SUBMIT")));
        }

        [Fact]
        public void OpenAddsOwnersToTheStepInProcessAndAnUnknownActionChangesNothing()
        {
            var db = Db.Open();
            long idProcess = Db.StartProcess(db);

            // OPEN on a step already in process adds the given owner to the existing one and logs
            // a second OPEN.
            Assert.Equal(StepActionResult.ACTION_OK, wfUtils.ActStep(db, idProcess, "SUBMIT", "OPEN", Owners(Db.Reviewer), Db.User, false));
            // A code that is not a step action returns UNKNOWN_ACTION, logs nothing and changes no
            // owners.
            Assert.Equal(StepActionResult.UNKNOWN_ACTION, wfUtils.ActStep(db, idProcess, "SUBMIT", "APPROVE", Owners(Db.Manager), Db.User, false));

            Assert.Equal("SUBMIT:INPROCESS REVIEW:INSERT APPROVE:INSERT", Db.Chain(db, idProcess));
            Assert.Equal(new[] { Db.User, Db.Reviewer }, wfStep.getStepOwners(db, idProcess, "SUBMIT").OrderBy(o => o));
            Assert.Equal("OPEN OPEN", Db.Actions(db, Db.StepId(db, idProcess, "SUBMIT")));
            // NEXT on REVIEW, which is not in process, throws; the next assert shows the failing
            // call does not leave a transaction open on the connection.
            Assert.ThrowsAny<Exception>(() => wfUtils.ActStep(db, idProcess, "REVIEW", "NEXT", Owners(Db.Manager), Db.User, false));
            Assert.False(db.IsTransactionOpen);
        }

        [Fact]
        public void AddStepAppendsStepsAfterTheLastOneWithTheirGroupIntervalsAndRules()
        {
            var db = Db.Open();
            long idProcess = Db.StartProcess(db);
            var rule = new RuleDescription { IdStepRuleTemplate = 1054, ruleDesc = "File the documents twice." };

            // Two ARCHIVE steps are appended after APPROVE, each taking its group, interval and
            // rule from the template, with the one rule description supplied.
            wfUtils.AddStep(db, idProcess, new[] { "ARCHIVE", "ARCHIVE" }, new[] { rule }, Db.User);

            Assert.Equal("SUBMIT:INPROCESS REVIEW:INSERT APPROVE:INSERT ARCHIVE:INSERT ARCHIVE:INSERT", Db.Chain(db, idProcess));
            DataRow[] steps = Db.Steps(db, idProcess);
            // Index 4 is the second ARCHIVE, matching the chain order shown above.
            DataRow archive = steps[4];
            Assert.Equal(new object[] { "Spisovna", 1013L }, new[] { archive["STEPGROUPNAME"], archive["IDSTEPGROUPTEMPLATE"] });
            // Both appended ARCHIVE steps share one step group.
            Assert.Equal(steps[3]["IDSTEPGROUP"], archive["IDSTEPGROUP"]);
            long idArchive = Convert.ToInt64(archive["IDSTEP"]);
            // The appended step's interval is expected to hold 10 days.
            Assert.Equal(10, Db.Count(db, "SELECT DAYS FROM STEPINTERVAL WHERE IDSTEP = @ID", idArchive));
            Assert.Contains("<RULEDESC>File the documents twice.</RULEDESC>", wfUtils.GetStepRuleDescriptions(db, new[] { idArchive }).Single().ruleDesc);

            // One unknown template code fails the whole call: the valid ARCHIVE before it is not
            // added, the count stays 5 and no transaction is left open.
            Assert.ThrowsAny<Exception>(() => wfUtils.AddStep(db, idProcess, new[] { "ARCHIVE", "NO_SUCH_TEMPLATE" }, new RuleDescription[0], Db.User));
            Assert.False(db.IsTransactionOpen);
            Assert.Equal(5, Db.Steps(db, idProcess).Length);
            Assert.ThrowsAny<Exception>(() => wfProcess.AddStepToProcess(db, idProcess, "NO_SUCH_TEMPLATE", new RuleDescription[0], Db.User));
            Assert.False(db.IsTransactionOpen);
        }

        [Fact]
        public void RemoveStepCancelsAnInsertedStepAndLinksItsNeighbours()
        {
            var db = Db.Open();
            // idNew is only created, not started, so its SUBMIT is still INSERT for the last
            // removal.
            long idProcess = Db.StartProcess(db), idNew = Db.CreateProcess(db);
            wfUtils.AddStep(db, idProcess, new[] { "ARCHIVE" }, new RuleDescription[0], Db.User);
            long idReview = Db.StepId(db, idProcess, "REVIEW");
            // RemoveStep ends the step's sequences as of one second ago: they must be older than that.
            System.Threading.Thread.Sleep(1100);

            // Removing REVIEW cancels it and links SUBMIT directly to APPROVE, as GetNextStepId
            // confirms below.
            wfUtils.RemoveStep(db, idProcess, new[] { "REVIEW" }, Db.User);

            Assert.Equal("SUBMIT:INPROCESS APPROVE:INSERT ARCHIVE:INSERT", Db.Chain(db, idProcess));
            Assert.Equal(3, Db.Steps(db, idProcess).Length);
            Assert.Equal("CANCELED", new wfStep(db, idReview).StateCode);
            Assert.Equal(Db.StepId(db, idProcess, "APPROVE"), wfStep.GetNextStepId(db, Db.StepId(db, idProcess, "SUBMIT"), true));
            // SUBMIT is in process and cannot be removed; both the list form and the single-step
            // form throw without leaving a transaction open.
            Assert.ThrowsAny<Exception>(() => wfUtils.RemoveStep(db, idProcess, new[] { "SUBMIT" }, Db.User));
            Assert.False(db.IsTransactionOpen);
            Assert.ThrowsAny<Exception>(() => wfProcess.RemoveStep(db, idProcess, "SUBMIT", Db.User));
            Assert.False(db.IsTransactionOpen);

            // On the unstarted process SUBMIT can be removed, which leaves REVIEW first.
            wfUtils.RemoveStep(db, idNew, new[] { "SUBMIT" }, Db.User);
            Assert.Equal("REVIEW:INSERT APPROVE:INSERT", Db.Chain(db, idNew));
        }

        [Fact]
        public void GetStepsListsEachProcessInChainOrderWithCanceledStepsOnlyWhenAsked()
        {
            var db = Db.Open();
            long idStarted = Db.StartProcess(db), idNew = Db.CreateProcess(db);
            // Cancel REVIEW of the new process so the default listing has to leave it out.
            new wfStep(db, Db.StepId(db, idNew, "REVIEW")).SetObjectState("CANCELED", Db.User);

            DataSet[] steps = wfUtils.GetSteps(db, new[] { idStarted, idNew }, false);

            Assert.Equal(2, steps.Length);
            DataRow submit = steps[0].Tables[0].Rows[0];
            // Row 0 of the started process is SUBMIT, with its names, its state and its current
            // owner.
            Assert.Equal(new object[] { "SUBMIT", "Podání", "Příprava", "INPROCESS", "Rozpracováno", Db.User },
                new[] { submit["STEPTEMPLATECODE"], submit["STEPNAME"], submit["STEPGROUPNAME"], submit["STATECODE"], submit["STATENAME"], submit["IDOWNER"] });
            // A step with no owner reports long.MinValue.
            Assert.Equal(long.MinValue, steps[0].Tables[0].Rows[1]["IDOWNER"]);
            Assert.Equal("SUBMIT:INSERT APPROVE:INSERT", Db.Chain(db, idNew));
            // The third argument makes Db.Chain include canceled steps in their place in the
            // chain.
            Assert.Equal("SUBMIT:INSERT REVIEW:CANCELED APPROVE:INSERT", Db.Chain(db, idNew, true));
        }

        [Fact]
        public void TheActiveStepIsTheStepInProcessOrNone()
        {
            var db = Db.Open();
            long idStarted = Db.StartProcess(db), idNew = Db.CreateProcess(db);

            // One entry per process in input order; a process with no step in process gives
            // long.MinValue.
            Assert.Equal(new[] { Db.StepId(db, idStarted, "SUBMIT"), long.MinValue }, wfUtils.GetActiveSteps(db, new[] { idStarted, idNew }));
            Assert.Equal(long.MinValue, wfUtils.GetActiveStep(db, idNew));
        }
    }
}
