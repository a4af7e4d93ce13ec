using System;
using System.Data;
using System.Linq;
using cz.belletix.db;
using cz.belletix.workflow.workflowbase;
using Xunit;

// The tests share one database (stubs/start-db.sh), so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace tests
{
    /// <summary> The demo data of example/demo.sql on the MariaDB stand-in, and look-ups for the tests. </summary>
    static class Db
    {
        public const long User = 7, Reviewer = 8, Manager = 9;

        public static DBLib Open()
        {
            return new DBLib("Server=127.0.0.1;Port=3307;User ID=root;Database=workflow");
        }

        public static long CreateProcess(DBLib db, params RuleDescription[] rules)
        {
            return wfUtils.CreateProcess(db, "REQUEST", rules, User);
        }

        /// <summary> A new process whose first step (SUBMIT) is open, owned by User. </summary>
        public static long StartProcess(DBLib db)
        {
            long idProcess = CreateProcess(db);
            new wfStep(db, wfProcess.GetFirstStepId(db, idProcess)).OpenStep(User, new[] { User }, true);
            return idProcess;
        }

        public static DataRow[] Steps(DBLib db, long idProcess, bool includeCanceled = false)
        {
            return wfUtils.GetSteps(db, idProcess, includeCanceled)[0].Tables[0].Rows.Cast<DataRow>().ToArray();
        }

        /// <summary> The step template codes and state codes of the process's steps, in chain order (GetSteps gives a row per owner). </summary>
        public static string Chain(DBLib db, long idProcess, bool includeCanceled = false)
        {
            return string.Join(" ", Steps(db, idProcess, includeCanceled).GroupBy(r => r["IDSTEP"]).Select(g => g.First()["STEPTEMPLATECODE"] + ":" + g.First()["STATECODE"]));
        }

        /// <summary> The id of the process's step of that template, as GetSteps lists it. </summary>
        public static long StepId(DBLib db, long idProcess, string codeStepTemplate)
        {
            return Convert.ToInt64(Steps(db, idProcess).First(r => (string)r["STEPTEMPLATECODE"] == codeStepTemplate)["IDSTEP"]);
        }

        /// <summary> The codes of the actions taken on the step, oldest first. </summary>
        public static string Actions(DBLib db, long idStep)
        {
            return string.Join(" ", Query(db, "SELECT L.CODE FROM STEPACTION A JOIN LIST L ON (A.IDACTTYPE = L.IDLIST) WHERE A.IDSTEP = @ID ORDER BY A.IDSTEPACTION", idStep)
                .Rows.Cast<DataRow>().Select(r => r[0]));
        }

        public static DataTable Query(DBLib db, string sql, long id)
        {
            ParameterCollection pc = new ParameterCollection(db);
            pc.AddLong("ID", id);
            pc.AddDateTime("NOW", DateTime.Now);
            DataTable table = new DataTable();
            db.FillDataTable(table, sql, pc);
            return table;
        }

        public static long Count(DBLib db, string sql, long id)
        {
            return Convert.ToInt64(Query(db, sql, id).Rows[0][0]);
        }
    }
}
