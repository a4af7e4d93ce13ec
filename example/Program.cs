// Creates a process from the demo template REQUEST, opens its first step, moves it on to the next
// one and prints the process's steps and the actions allowed on its active step.
using System;
using System.Collections;
using System.Configuration;
using System.Data;
using cz.belletix.db;
using cz.belletix.workflow.workflowbase;

const long clerk = 7, reviewer = 8;
DBLib db = new DBLib(ConfigurationManager.ConnectionStrings["workflow"].ConnectionString);

long idProcess = wfUtils.CreateProcess(db, "REQUEST", new RuleDescription[0], clerk);
new wfStep(db, wfProcess.GetFirstStepId(db, idProcess)).OpenStep(clerk, new long[] { clerk }, true);
Hashtable attributes = new Hashtable { { wfActionAttributeType.IdStepOwners, new long[] { reviewer } } };
StepActionResult result = wfUtils.ActStep(db, idProcess, "SUBMIT", "NEXT", attributes, clerk, false);
Console.WriteLine("Process " + idProcess + ", NEXT: " + result);

foreach (DataRow step in wfUtils.GetSteps(db, idProcess, false)[0].Tables[0].Rows)
    Console.WriteLine(step["CODE"] + " | " + step["STEPNAME"] + " | " + step["STATECODE"]);

string language = ConfigurationManager.AppSettings["DEFAULT_LANGUAGE"];
foreach (wfActionInfo action in wfUtils.GetActions(db, wfUtils.GetActiveStep(db, idProcess), language))
    Console.WriteLine("Action " + action.ActionCode + " (" + action.ActionName + "), user groups " + string.Join(", ", action.IdUserGroupsAllowed));
