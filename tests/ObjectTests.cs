/*
 * Xunit tests for the stored workflow objects: processes and steps that load and save, step owners
 * and rights, names per language, object states, sequence codes and the log. Each test opens its
 * own database with Db.Open and builds a process from a template. Results are checked both through
 * the objects and with direct SQL counts of the rows valid at @NOW.
 */
using System;
using System.Data;
using System.Linq;
using cz.belletix.workflow.workflowbase;
using Xunit;

namespace tests
{
    public class ObjectTests
    {
        [Fact]
        public void AProcessAndAStepLoadAndSaveTheirStateAndName()
        {
            var db = Db.Open();
            long idProcess = Db.CreateProcess(db);
            long idStep = Db.StepId(db, idProcess, "REVIEW");

            // Loaded with language EN, so Name reads and writes the EN name.
            var process = new wfProcess(db, idProcess, "EN");
            process.StateCode = "INPROCESS";
            process.Name = "Holiday request";
            process.Code = "AP/HOLIDAY/1";
            process.IdAuthor = Db.Manager;
            // Save returns the object id when it stores a change.
            Assert.Equal(idProcess, process.Save(Db.User));
            var step = new wfStep(db, idStep);
            step.StateCode = "CLOSED";
            step.Name = "Review by the head";
            Assert.Equal(idStep, step.Save(Db.User));

            process = new wfProcess(db, idProcess, "EN");
            Assert.Equal(new object[] { 1001L, Db.Manager, "INPROCESS", "Holiday request", "AP/HOLIDAY/1" }, new object[] { process.IdProcessTemplate, process.IdAuthor, process.StateCode, process.Name, process.Code });
            // Without a language the name is the same as the CZ one, untouched by the EN save.
            Assert.Equal("Žádost", new wfProcess(db, idProcess).Name);
            step = new wfStep(db, idStep);
            Assert.Equal(new object[] { idStep, 1022L, idProcess, "CLOSED", "Review by the head" }, new object[] { step.DR.IDSTEP, step.IdStepTemplate, step.IdProcess, step.StateCode, step.Name });
            // Saving again with nothing changed returns 0.
            Assert.Equal(0, step.Save(Db.User));
            // An id with no row gives an object with IsLoaded false rather than an exception.
            Assert.False(new wfProcess(db, -5).IsLoaded);
            Assert.False(new wfStep(db, -5).IsLoaded);
        }

        [Fact]
        public void StepOwnersAndRights()
        {
            var db = Db.Open();
            long idProcess = Db.StartProcess(db);
            var submit = new wfStep(db, Db.StepId(db, idProcess, "SUBMIT"));
            var review = new wfStep(db, Db.StepId(db, idProcess, "REVIEW"));

            // Adding the same owner twice gives the same result both times, and the owner list
            // then holds Reviewer once.
            Assert.Equal(submit.AddStepOwner(Db.Reviewer, Db.User), submit.AddStepOwner(Db.Reviewer, Db.User));
            Assert.Equal(new[] { Db.User, Db.Reviewer }, submit.getStepOwners().Rows.Cast<DataRow>().Select(r => Convert.ToInt64(r["IDUSER"])).OrderBy(o => o));
            // SetStepOwner replaces all owners with the one user, unlike AddStepOwner.
            submit.SetStepOwner(Db.Manager, Db.User);
            Assert.Equal(new[] { Db.Manager }, wfStep.getStepOwners(db, idProcess, "SUBMIT"));
            Assert.Equal(Db.Manager, wfStep.getStepOwner(db, submit.ID));
            Assert.True(submit.CanUserActStep(Db.Manager));
            Assert.False(submit.CanUserActStep(Db.User));

            // Only the step in process can be acted; REVIEW is still INSERT.
            Assert.True(submit.CanStepBeActed());
            Assert.False(review.CanStepBeActed());
            // Allowed user groups can be looked up both by step id and by template code.
            Assert.Equal(new[] { 500L }, wfStep.getAllowedUserGroupsToAct(db, submit.ID));
            Assert.Equal(new[] { 501L, 502L }, wfStep.getAllowedUserGroupsToAct(db, "REVIEW").OrderBy(g => g));
            Assert.Equal("REVIEW", review.getCodeStepTemplate());
            Assert.Equal(review.ID, submit.GetNextStepId(true));
            Assert.Equal(submit.ID, review.GetPreviousStepId(true));
            // The first step has no previous step and reports long.MinValue.
            Assert.Equal(long.MinValue, submit.GetPreviousStepId(true));
        }

        [Fact]
        public void AnObjectHasOneNamePerLanguageReplacedInPlace()
        {
            var db = Db.Open();
            long idProcess = Db.CreateProcess(db);
            var process = new wfProcess(db, idProcess, "EN");

            long idName = process.SetObjectName("Holiday request", Db.User);
            // A second name in the same language reuses the name id, so the name is replaced in
            // place and the count below finds a single valid row.
            Assert.Equal(idName, process.SetObjectName("Sick leave", Db.User));

            Assert.Equal("Sick leave", wfObject.GetObjectName(db, idProcess, "EN"));
            Assert.Equal("Žádost", wfObject.GetObjectName(db, idProcess, "CZ"));
            var name = new wfName(db, idName);
            Assert.Equal(new object[] { "Sick leave", idProcess }, new object[] { name.Name, name.DR.ID0 });
            Assert.Equal(1, Db.Count(db, "SELECT COUNT(*) FROM OBJECT_NAME WHERE ID0 = @ID AND IDLANGUAGE = 2 AND @NOW BETWEEN VALIDFROM AND VALIDTO", idProcess));
            var other = new wfName(db);
            other.Name = "Leave";
            other.Save(Db.User);
            // Associating another name for language 2 makes it the EN name, and the count staying
            // 1 shows the earlier association no longer valid.
            other.AssocNameToObject(idProcess, 2, Db.User);
            Assert.Equal("Leave", wfObject.GetObjectName(db, idProcess, "EN"));
            Assert.Equal(1, Db.Count(db, "SELECT COUNT(*) FROM OBJECT_NAME WHERE ID0 = @ID AND IDLANGUAGE = 2 AND @NOW BETWEEN VALIDFROM AND VALIDTO", idProcess));
            // An unknown language code throws.
            Assert.ThrowsAny<Exception>(() => new wfProcess(db, idProcess, "XX").SetObjectName("Žádanka", Db.User));
        }

        [Fact]
        public void AnObjectHasOneStateValidAtATime()
        {
            var db = Db.Open();
            long idProcess = Db.CreateProcess(db);
            var process = new wfProcess(db, idProcess);

            long idState = process.SetObjectState("CLOSED", Db.User);
            // Setting the same state again returns the same state id.
            Assert.Equal(idState, process.SetObjectState("CLOSED", Db.User));
            // An unknown state code returns -1001 instead of throwing.
            Assert.Equal(-1001, process.SetObjectState("NO_SUCH_STATE", Db.User));
            // Inside the caller's transaction a failing Save returns -1001 without rolling it
            // back: the process created in it can still be loaded on a new connection after the
            // commit.
            db.BeginTransaction();
            long idOther = Db.CreateProcess(db);
            process.StateCode = "NO_SUCH_STATE";
            Assert.Equal(-1001, process.Save(Db.User));
            db.CommitTransaction();
            Assert.True(new wfProcess(Db.Open(), idOther).IsLoaded);

            // The state stays CLOSED and only one state row is valid now.
            Assert.Equal("CLOSED", new wfProcess(db, idProcess).StateCode);
            Assert.Equal(1, Db.Count(db, "SELECT COUNT(*) FROM OBJECT_STATE WHERE ID0 = @ID AND @NOW BETWEEN VALIDFROM AND VALIDTO", idProcess));
        }

        [Fact]
        public void SequenceCodesCountFromOne()
        {
            var db = Db.Open();
            // A fresh random code, so its sequence has no earlier values.
            string code = "T/" + Guid.NewGuid();

            Assert.Equal(new[] { 1L, 2L, 3L }, new[] { wfObject.GetSequenceNextVal(db, code), wfObject.GetSequenceNextVal(db, code), wfObject.GetSequenceNextVal(db, code) });
        }

        [Fact]
        public void EverySaveIsLoggedAndALogNeedsAnObject()
        {
            var db = Db.Open();
            long idProcess = Db.CreateProcess(db);

            // Creating the process already logged PROCESS_CREATED, so the log holds two entries in
            // id order.
            long idLog = wfObject.SetLog(idProcess, "PROCESS_PRINTED", Db.User, db);

            Assert.True(idLog > 0);
            Assert.Equal(new[] { "PROCESS_CREATED", "PROCESS_PRINTED" }, Db.Query(db, "SELECT OPERATION FROM LOG WHERE ID0 = @ID ORDER BY IDLOG", idProcess).Rows.Cast<DataRow>().Select(r => r[0]));
            // Object id 0 is refused with -1099.
            Assert.Equal(-1099, wfObject.SetLog(0, "PROCESS_PRINTED", Db.User, db));
        }
    }
}
