/*
 * Tests wfUtils.CreateProcess against the shared demo database: one test builds a process from the
 * REQUEST template and checks the copied rows through wfProcess, GetSteps and direct SQL, the
 * other checks that an unknown template throws and writes nothing.
 */
using System;
using System.Data;
using System.Linq;
using cz.belletix.workflow.workflowbase;
using Xunit;

namespace tests
{
    public class CreateProcessTests
    {
        [Fact]
        public void CreateProcessCopiesTheTemplate()
        {
            var db = Db.Open();
            var rule = new RuleDescription { IdStepRuleTemplate = 1052, ruleDesc = "Checked by two reviewers." };
            long idProcess = Db.CreateProcess(db, rule);

            var process = new wfProcess(db, idProcess);
            Assert.True(process.IsLoaded);
            DateTime now = DateTime.Now;
            // The month is left-padded with spaces to width 2, so month 3 gives "/ 3/"; the
            // trailing number may also carry leading spaces.
            Assert.Matches("^AP/" + now.Year + "/" + now.Month.ToString().PadLeft(2, ' ') + "/ *[0-9]+$", process.Code);
            Assert.Equal(1001, process.IdProcessTemplate);
            Assert.Equal("Žádost", process.Name);
            Assert.Equal("INSERT", process.StateCode);

            Assert.Equal(2, Db.Count(db, "SELECT COUNT(*) FROM STEPGROUP WHERE IDPROCESS = @ID", idProcess));
            // Three steps, all still in state INSERT, since the process was only created and no
            // step was opened.
            Assert.Equal("SUBMIT:INSERT REVIEW:INSERT APPROVE:INSERT", Db.Chain(db, idProcess));
            Assert.Equal(new[] { "Podání", "Kontrola", "Schválení" }, Db.Steps(db, idProcess).Select(r => (string)r["STEPNAME"]));
            const string ofSteps = " IN (SELECT IDSTEP FROM STEP WHERE IDPROCESS = @ID)";
            // Three chained steps need two links, so each side of STEPSEQUENCE has two rows
            // pointing into this process.
            Assert.Equal(2, Db.Count(db, "SELECT COUNT(*) FROM STEPSEQUENCE WHERE IDSTEPAFTER" + ofSteps, idProcess));
            Assert.Equal(2, Db.Count(db, "SELECT COUNT(*) FROM STEPSEQUENCE WHERE IDSTEPBEFORE" + ofSteps, idProcess));
            Assert.Equal(new[] { 5L, 3L, 2L }, Db.Query(db, "SELECT DAYS FROM STEPINTERVAL WHERE IDSTEP" + ofSteps + " ORDER BY IDSTEP", idProcess)
                .Rows.Cast<DataRow>().Select(r => Convert.ToInt64(r[0])));
            // Ordered by ID0, the text passed for rule template 1052 shows up on the second step.
            Assert.Equal(new[] { "The request form is attached.", "Checked by two reviewers.", "The budget covers the request." },
                Db.Query(db, "SELECT RULEDESC FROM STEPRULE WHERE ID0" + ofSteps + " ORDER BY ID0", idProcess).Rows.Cast<DataRow>().Select(r => (string)r[0]));
        }

        [Fact]
        public void CreateProcessWithAnUnknownTemplateThrowsAndWritesNothing()
        {
            var db = Db.Open();
            long before = Db.Count(db, "SELECT COUNT(*) FROM PROCESS", 0);
            Assert.ThrowsAny<Exception>(() => wfUtils.CreateProcess(db, "NO_SUCH_TEMPLATE", new RuleDescription[0], Db.User));
            Assert.False(db.IsTransactionOpen);
            // A new connection counts only committed rows, so a write left uncommitted on db would
            // not be seen.
            Assert.Equal(before, Db.Count(Db.Open(), "SELECT COUNT(*) FROM PROCESS", 0));
        }
    }
}
