/*
 * Runs integration tests of the work-item managers against a live database, where each test builds
 * its own data through the managers and raw SQL and then checks the stored results. The
 * hierarchies of requirements, releases and task folders are checked through their indent levels,
 * in which every level adds three letters: a first top item is AAA, its next sibling AAB, and its
 * first child AAAAAA. The requirement and release tests each start from a fresh project from
 * NewProject, and the workflow tests from a fresh workflow on the fixed template, but nothing is
 * removed afterwards. The steps within each test depend on one another: later asserts rely on the
 * hierarchy earlier calls left behind.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.DataModel;
using NUnit.Framework;

namespace Branonor.ElsaLix.Tests
{
    /// <summary>
    /// Tests the managers of the work items: the requirement and release hierarchies, tasks in folders and
    /// the workflows, against PostgreSQL
    /// </summary>
    [TestFixture]
    public class WorkItemManagersTests
    {
        private const int TEMPLATE_ID = 1;
        private const int ADMINISTRATOR_ID = 1;

        /// <summary>A new project of the default template and group</summary>
        private static int NewProject(string name)
        {
            // Appends the first 8 hex digits of a new GUID to the name, so repeated runs create
            // distinct project names; RETURNING hands back the new key in the same statement.
            return ManagerBase.Scalar<int>("INSERT INTO TST_PROJECT (PROJECT_GROUP_ID, PROJECT_TEMPLATE_ID, NAME) VALUES (1, @TemplateId, @Name) RETURNING PROJECT_ID",
                new { TemplateId = TEMPLATE_ID, Name = name + " " + Guid.NewGuid().ToString("N").Substring(0, 8) });
        }

        private static int InsertRequirement(RequirementManager manager, int projectId, string name, int? beforeId = null)
        {
            // Passes a null before-id by default, which appends the requirement at the end of the
            // top level: inserting A, B and C in turn yields AAA, AAB and AAC.
            return manager.Insert(ADMINISTRATOR_ID, projectId, null, null, beforeId, Requirement.RequirementStatusEnum.Requested, null, ADMINISTRATOR_ID, null, null,
                name, null, null, ADMINISTRATOR_ID);
        }

        /// <summary>The indent levels of a project's requirements by name, and their summary flags</summary>
        private static Dictionary<string, RequirementView> Requirements(RequirementManager manager, int projectId)
        {
            // Reads only the first 100 rows; ToDictionary throws if two requirements share a name,
            // so each test must use distinct names.
            return manager.Retrieve(ADMINISTRATOR_ID, projectId, 1, 100, null).ToDictionary(r => r.Name);
        }

        [Test]
        public void Requirement_InsertedIndentedAndOutdented_KeepsTheHierarchy()
        {
            int projectId = NewProject("Requirements");
            // Gives the template a default requirement type before any requirement is inserted.
            ManagerBase.Execute("INSERT INTO TST_REQUIREMENT_TYPE (PROJECT_TEMPLATE_ID, NAME, IS_DEFAULT) VALUES (@TemplateId, 'Feature', TRUE)", new { TemplateId = TEMPLATE_ID });
            RequirementManager manager = new RequirementManager();

            int a = InsertRequirement(manager, projectId, "A");
            int b = InsertRequirement(manager, projectId, "B");
            InsertRequirement(manager, projectId, "C");
            Dictionary<string, RequirementView> list = Requirements(manager, projectId);
            Assert.AreEqual(new[] { "AAA", "AAB", "AAC" }, new[] { list["A"].IndentLevel, list["B"].IndentLevel, list["C"].IndentLevel });

            //B under A, then D as B's child: A and B become summaries
            manager.Indent(ADMINISTRATOR_ID, projectId, b);
            // InsertChild puts D under B, so D's level is B's level plus AAA.
            int d = manager.InsertChild(ADMINISTRATOR_ID, projectId, null, null, b, Requirement.RequirementStatusEnum.Requested, null, ADMINISTRATOR_ID, null, null,
                "D", null, null, ADMINISTRATOR_ID);
            list = Requirements(manager, projectId);
            Assert.AreEqual("AAA", list["A"].IndentLevel);
            // Indenting B makes it A's child: AAA plus AAA gives AAAAAA, and C, now the second
            // top-level item, moves up from AAC to AAB.
            Assert.AreEqual("AAAAAA", list["B"].IndentLevel);
            Assert.AreEqual("AAAAAAAAA", list["D"].IndentLevel);
            Assert.AreEqual("AAB", list["C"].IndentLevel);
            Assert.IsTrue(list["A"].IsSummary);
            Assert.IsTrue(list["B"].IsSummary);
            Assert.IsFalse(list["D"].IsSummary);

            //The first requirement cannot be indented
            manager.Indent(ADMINISTRATOR_ID, projectId, a);
            // A has no earlier sibling to move under, so the indent leaves it at AAA.
            Assert.AreEqual("AAA", manager.RetrieveById2(projectId, a).IndentLevel);

            //B back out after A, with its child D; C moves down; A is no summary any more
            manager.Outdent(ADMINISTRATOR_ID, projectId, b);
            // Outdenting B places it right after A at AAB; D keeps its place under B as AABAAA,
            // and C is pushed down to AAC.
            list = Requirements(manager, projectId);
            Assert.AreEqual("AAA", list["A"].IndentLevel);
            Assert.AreEqual("AAB", list["B"].IndentLevel);
            Assert.AreEqual("AABAAA", list["D"].IndentLevel);
            Assert.AreEqual("AAC", list["C"].IndentLevel);
            Assert.IsFalse(list["A"].IsSummary);
            Assert.IsTrue(list["B"].IsSummary);
            // The listing is ordered by indent level, so a child directly follows its parent.
            Assert.AreEqual(new[] { "A", "B", "D", "C" }, manager.Retrieve(ADMINISTRATOR_ID, projectId, 1, 100, null).Select(r => r.Name).ToArray());

            //An update over a stale copy is refused
            Requirement first = manager.RetrieveById3(projectId, a);
            Requirement second = manager.RetrieveById3(projectId, a);
            // Tracking starts before the edit so the change is recorded and the update writes it.
            first.StartTracking();
            first.Description = "Changed first";
            manager.Update(ADMINISTRATOR_ID, projectId, new List<Requirement> { first });
            // The saved change also leaves a history changeset whose detail row holds the new
            // Description.
            Assert.AreEqual("Changed first", ManagerBase.Scalar<string>(
                "SELECT DET.NEW_VALUE FROM TST_HISTORY_DETAIL DET INNER JOIN TST_HISTORY_CHANGESET CHS ON CHS.CHANGE_SET_ID = DET.CHANGE_SET_ID " +
                "WHERE CHS.ARTIFACT_TYPE_ID = 1 AND CHS.ARTIFACT_ID = @Id AND CHS.CHANGE_TYPE_ID = 1 AND DET.FIELD_NAME = 'Description'", new { Id = a }));
            // Requires exactly one changeset of change type 3 for A after the single update.
            Assert.AreEqual(1L, ManagerBase.Scalar<long>("SELECT COUNT(*) FROM TST_HISTORY_CHANGESET WHERE ARTIFACT_TYPE_ID = 1 AND ARTIFACT_ID = @Id AND CHANGE_TYPE_ID = 3", new { Id = a }));
            second.Description = "Changed second";
            // Assert.Catch accepts any exception type, and the type is then compared by its full
            // name.
            Exception stale = Assert.Catch(() => manager.Update(ADMINISTRATOR_ID, projectId, new List<Requirement> { second }));
            Assert.AreEqual("System.Data.OptimisticConcurrencyException", stale.GetType().FullName);
            // The refused update leaves the first change and the indent level in place.
            Assert.AreEqual("Changed first", manager.RetrieveById2(projectId, a).Description);
            Assert.AreEqual("AAA", manager.RetrieveById2(projectId, a).IndentLevel);

            //Deleting B deletes D and leaves the rest in place
            manager.MarkAsDeleted(ADMINISTRATOR_ID, projectId, b);
            Assert.AreEqual(new[] { "A", "C" }, manager.Retrieve(ADMINISTRATOR_ID, projectId, 1, 100, null).Select(r => r.Name).ToArray());
            // D went with its deleted parent, so reading it by id throws
            // ArtifactNotExistsException.
            Assert.Throws<ArtifactNotExistsException>(() => manager.RetrieveById2(projectId, d));
            Assert.AreEqual(2, manager.Count(ADMINISTRATOR_ID, projectId, null));
        }

        [Test]
        public void Release_Moved_TakesItsIterationsAlong()
        {
            int projectId = NewProject("Releases");
            ReleaseManager manager = new ReleaseManager();
            DateTime start = DateTime.UtcNow.Date;
            // With a null indent level each release is appended at the top level; all share the
            // same 30-day span starting today.
            Func<string, string, int> insert = (name, version) => manager.Insert(ADMINISTRATOR_ID, projectId, ADMINISTRATOR_ID, name, null, version, null,
                Release.ReleaseStatusEnum.Planned, Release.ReleaseTypeEnum.Release, start, start.AddDays(30), 1, 0, null);

            int r1 = insert("R1", "1.0");
            int r2 = insert("R2", "1.1");
            int r3 = insert("R3", "2.0");
            manager.Indent(ADMINISTRATOR_ID, projectId, r2);
            Assert.AreEqual("AAAAAA", manager.RetrieveById2(projectId, r2).IndentLevel);
            // Indenting R2 under R1 turns R1 into a summary.
            Assert.IsTrue(manager.RetrieveById3(projectId, r1).IsSummary);

            //R3 before R1: R1 and its child move down
            manager.Move(ADMINISTRATOR_ID, projectId, r3, r1);
            // Moving R3 before R1 gives R3 the level AAA and shifts R1 to AAB, with R2 following
            // as AABAAA.
            Assert.AreEqual("AAA", manager.RetrieveById2(projectId, r3).IndentLevel);
            Assert.AreEqual("AAB", manager.RetrieveById2(projectId, r1).IndentLevel);
            Assert.AreEqual("AABAAA", manager.RetrieveById2(projectId, r2).IndentLevel);
            // Children are found by the parent's indent level, here AAB, and only R2 sits directly
            // below it.
            List<ReleaseView> children = manager.RetrieveChildren(ADMINISTRATOR_ID, projectId, "AAB");
            Assert.AreEqual(new[] { r2 }, children.Select(r => r.ReleaseId).ToArray());

            //R1 to the end, still with R2
            manager.Move(ADMINISTRATOR_ID, projectId, r1, null);
            // A null destination moves R1 to the end; R2 travels with it and stays under R1.
            Assert.AreEqual(new[] { "R3", "R1", "R2" }, manager.RetrieveByProjectId(projectId, false).Select(r => r.Name).ToArray());

            //An insert at a level pushes the release there down
            int r4 = manager.Insert(ADMINISTRATOR_ID, projectId, ADMINISTRATOR_ID, "R4", null, "0.9", "AAA", Release.ReleaseStatusEnum.Planned,
                Release.ReleaseTypeEnum.Release, start, start.AddDays(10), 1, 0, null);
            // Inserting at AAA pushes every later release down one step: R3 to AAB, R1 to AAC and
            // R2 to AACAAA.
            Assert.AreEqual(new[] { "R4", "R3", "R1", "R2" }, manager.RetrieveByProjectId(projectId, false).Select(r => r.Name).ToArray());
            Assert.AreEqual("AACAAA", manager.RetrieveById2(projectId, r2).IndentLevel);
            Assert.AreEqual("AAA", manager.RetrieveById2(projectId, r4).IndentLevel);
        }

        [Test]
        public void Task_InAFolder_IsListedByItsFolder()
        {
            int projectId = NewProject("Tasks");
            // Gives the template a default task type before any task is inserted.
            ManagerBase.Execute("INSERT INTO TST_TASK_TYPE (PROJECT_TEMPLATE_ID, NAME, IS_DEFAULT) VALUES (@TemplateId, 'Development', TRUE)", new { TemplateId = TEMPLATE_ID });
            TaskManager manager = new TaskManager();

            // A folder with a null parent is a root (AAA); the one created inside it lands at
            // AAAAAA.
            TaskFolder parent = manager.TaskFolder_Create("Sprint work", projectId, null);
            TaskFolder folder = manager.TaskFolder_Create("Backend", projectId, parent.TaskFolderId);
            // The task goes into the inner folder with effort values 120 and 30 and the
            // administrator as owner.
            int taskId = manager.Insert(projectId, ADMINISTRATOR_ID, Task.TaskStatusEnum.NotStarted, null, folder.TaskFolderId, null, null, ADMINISTRATOR_ID, null,
                "Write the query", null, null, null, 120, 30, null);
            // A second task with no folder and no owner, so the folder and owner queries below
            // have one to leave out.
            manager.Insert(projectId, ADMINISTRATOR_ID, Task.TaskStatusEnum.NotStarted, null, null, null, null, null, null, "Outside", null, null, null, null, null, null);

            Task task = manager.RetrieveById(taskId);
            Assert.AreEqual(folder.TaskFolderId, task.TaskFolderId);
            // The remaining effort is derived from the two values given at insert: 120 minus 30
            // gives 90.
            Assert.AreEqual(90, task.RemainingEffort);
            Assert.AreEqual(new[] { taskId }, manager.Retrieve(projectId, "Name", true, 1, 10, null, 0, folder.TaskFolderId).Select(t => t.TaskId).ToArray());
            // Filtering by folder counts only the task in it; without the filter both tasks count.
            Assert.AreEqual(1, manager.Count(projectId, null, 0, folder.TaskFolderId));
            Assert.AreEqual(2, manager.Count(projectId, null));
            // Only the first task has the administrator as owner, so it is the only one returned.
            Assert.AreEqual(new[] { taskId }, manager.RetrieveByOwnerId(ADMINISTRATOR_ID, projectId).Select(t => t.TaskId).ToArray());

            List<TaskFolderHierarchyView> tree = manager.TaskFolder_GetList(projectId);
            Assert.AreEqual(new[] { "AAA", "AAAAAA" }, tree.Select(f => f.IndentLevel).ToArray());
            Assert.AreEqual(new[] { folder.TaskFolderId }, manager.TaskFolder_GetByParentId(projectId, parent.TaskFolderId).Select(f => f.TaskFolderId).ToArray());

            //A folder cannot go inside itself
            parent.ParentTaskFolderId = folder.TaskFolderId;
            // Making the parent a child of its own child would form a loop, so the update is
            // refused with DataValidationException.
            Assert.Throws<DataValidationException>(() => manager.TaskFolder_Update(parent));

            //The owner of a new task is told by mail (dropped in the pickup folder of the test configuration)
            int ownerId = ManagerBase.Scalar<int>("INSERT INTO TST_USER (USER_NAME, EMAIL_ADDRESS) VALUES (@Name, 'owner@example.com') RETURNING USER_ID",
                new { Name = "owner" + Guid.NewGuid().ToString("N").Substring(0, 8) });
            ManagerBase.Execute("INSERT INTO TST_USER_PROFILE (USER_ID, FIRST_NAME, LAST_NAME) VALUES (@UserId, 'Olive', 'Owner')", new { UserId = ownerId });
            int ownedTaskId = manager.Insert(projectId, ADMINISTRATOR_ID, Task.TaskStatusEnum.NotStarted, null, null, null, null, ownerId, null,
                "Review the query", null, null, null, null, null, null);
            // The mail settings come from the test configuration's SMTP section; mail is written
            // as files to its pickup directory, which is created first in case it does not exist.
            System.Net.Configuration.SmtpSection smtp = (System.Net.Configuration.SmtpSection)System.Configuration.ConfigurationManager.GetSection("system.net/mailSettings/smtp");
            string pickup = smtp.SpecifiedPickupDirectory.PickupDirectoryLocation;
            System.IO.Directory.CreateDirectory(pickup);
            // The cutoff is set one second back so that files written during this call count,
            // while older files from earlier runs mostly fall outside it.
            DateTime before = DateTime.UtcNow.AddSeconds(-1);
            manager.SendCreationNotification(ownedTaskId, null);
            // Among the recent .eml files, picks the first one addressed to the new owner.
            string mail = System.IO.Directory.GetFiles(pickup, "*.eml").Where(f => System.IO.File.GetLastWriteTimeUtc(f) >= before)
                .Select(f => System.IO.File.ReadAllText(f)).FirstOrDefault(m => m.Contains("owner@example.com"));
            Assert.IsNotNull(mail, "no mail to the owner in " + pickup);
            // The mail must name the task by TK followed by its id.
            StringAssert.Contains("TK" + ownedTaskId, mail);

            //Deleting the folder hands its task to the parent folder
            manager.TaskFolder_Delete(folder.TaskFolderId);
            // Deleting the inner folder moves its task up to the parent folder rather than
            // deleting the task.
            Assert.AreEqual(parent.TaskFolderId, manager.RetrieveById(taskId).TaskFolderId);
            Assert.Throws<ArtifactNotExistsException>(() => manager.TaskFolder_GetById(folder.TaskFolderId));
        }

        [Test]
        public void WorkflowTransition_Inserted_IsReadBackByItsInputStatus()
        {
            TaskWorkflowManager manager = new TaskWorkflowManager();
            // The name gets a GUID suffix so each run makes a distinct workflow on the shared
            // template.
            TaskWorkflow workflow = manager.Workflow_Insert(TEMPLATE_ID, "Transitions " + Guid.NewGuid().ToString("N").Substring(0, 8), false, true);
            int status = (int)Task.TaskStatusEnum.NotStarted;

            // Input and output status are both NotStarted, and only project role 2 is granted the
            // transition.
            TaskWorkflowTransition transition = manager.WorkflowTransition_Insert(workflow.TaskWorkflowId, status, status, "Restart", false, true, new List<int> { 2 });
            Assert.Greater(transition.WorkflowTransitionId, 0);

            //All the transitions out of the status
            List<TaskWorkflowTransition> transitions = manager.WorkflowTransition_RetrieveByInputStatus(workflow.TaskWorkflowId, status);
            Assert.AreEqual(1, transitions.Count);
            Assert.AreEqual("Restart", transitions[0].Name);
            Assert.AreEqual(2, transitions[0].TransitionRoles.Single().ProjectRoleId);
            // The transition is read back with its roles and its input status, whose display name
            // is checked.
            Assert.AreEqual("Not Started", transitions[0].InputTaskStatus.Name);

            //Those a user may execute: by role 2, as owner, not as another role
            Assert.AreEqual(1, manager.WorkflowTransition_RetrieveByInputStatus(workflow.TaskWorkflowId, status, 2, false, false).Count);
            Assert.AreEqual(1, manager.WorkflowTransition_RetrieveByInputStatus(workflow.TaskWorkflowId, status, 3, false, true).Count);
            Assert.AreEqual(0, manager.WorkflowTransition_RetrieveByInputStatus(workflow.TaskWorkflowId, status, 3, true, false).Count);

            //The role changes of an update
            TaskWorkflowTransition stored = manager.WorkflowTransition_RetrieveById(workflow.TaskWorkflowId, transition.WorkflowTransitionId);
            // Tracking starts before the edits so the rename, the removed role and the added role
            // are all recorded.
            stored.StartTracking();
            stored.Name = "Start again";
            stored.TransitionRoles.Single().MarkAsDeleted();
            // The new role entry is marked as added and the old one as deleted, so the update
            // swaps role 2 for role 3.
            TaskWorkflowTransitionRole role = new TaskWorkflowTransitionRole { ProjectRoleId = 3, WorkflowTransitionRoleTypeId = (int)TaskWorkflowTransitionRole.WorkflowTransitionRoleTypeEnum.CanExecute };
            role.MarkAsAdded();
            stored.TransitionRoles.Add(role);
            manager.WorkflowTransition_Update(stored);
            // After the update role 3 can run the transition and role 2 no longer can.
            Assert.AreEqual(1, manager.WorkflowTransition_RetrieveByInputStatus(workflow.TaskWorkflowId, status, 3, false, false).Count);
            Assert.AreEqual(0, manager.WorkflowTransition_RetrieveByInputStatus(workflow.TaskWorkflowId, status, 2, false, false).Count);
            Assert.AreEqual("Start again", manager.WorkflowTransition_RetrieveById(workflow.TaskWorkflowId, transition.WorkflowTransitionId).Name);

            manager.WorkflowTransition_Delete(transition.WorkflowTransitionId);
            // Once deleted, the transition no longer appears for its input status.
            Assert.AreEqual(0, manager.WorkflowTransition_RetrieveByInputStatus(workflow.TaskWorkflowId, status).Count);
        }

        [Test]
        public void Workflow_CopiedAndDeleted()
        {
            TaskWorkflowManager manager = new TaskWorkflowManager();
            int status = (int)Task.TaskStatusEnum.NotStarted;
            TaskWorkflow source = manager.Workflow_Insert(TEMPLATE_ID, "Source " + Guid.NewGuid().ToString("N").Substring(0, 8), false, true);
            // The source workflow gets one transition with the creator flag set and roles 1 and 2,
            // so the copy can be compared against it.
            manager.WorkflowTransition_Insert(source.TaskWorkflowId, status, status, "Review", true, false, new List<int> { 1, 2 });

            // The copy gets a new id, is neither active nor default, and its name ends with the
            // source name.
            TaskWorkflow copy = manager.Workflow_Copy(source.TaskWorkflowId);
            Assert.AreNotEqual(source.TaskWorkflowId, copy.TaskWorkflowId);
            Assert.IsFalse(copy.IsActive);
            Assert.IsFalse(copy.IsDefault);
            StringAssert.EndsWith(source.Name, copy.Name);
            // Passing true loads the transitions, so the copied transition, its flag and its roles
            // can be compared with the source.
            TaskWorkflow copyWithTransitions = manager.Workflow_RetrieveById(copy.TaskWorkflowId, true);
            Assert.AreEqual("Review", copyWithTransitions.Transitions.Single().Name);
            Assert.IsTrue(copyWithTransitions.Transitions.Single().IsExecuteByCreator);
            Assert.AreEqual(new[] { 1, 2 }, copyWithTransitions.Transitions.Single().TransitionRoles.Select(r => r.ProjectRoleId).OrderBy(r => r).ToArray());
            // The listing with false includes the inactive copy, while the one with true leaves it
            // out.
            Assert.IsTrue(manager.Workflow_Retrieve(TEMPLATE_ID, false).Any(w => w.TaskWorkflowId == copy.TaskWorkflowId));
            Assert.IsFalse(manager.Workflow_Retrieve(TEMPLATE_ID, true).Any(w => w.TaskWorkflowId == copy.TaskWorkflowId));

            manager.Workflow_Delete(copy.TaskWorkflowId);
            // After deletion, reading the copy returns null rather than throwing, and the source
            // keeps its own transition.
            Assert.IsNull(manager.Workflow_RetrieveById(copy.TaskWorkflowId));
            Assert.AreEqual(1, manager.Workflow_RetrieveById(source.TaskWorkflowId, true).Transitions.Count);

            //A workflow that a task type uses is kept
            int taskTypeId = ManagerBase.Scalar<int>("INSERT INTO TST_TASK_TYPE (PROJECT_TEMPLATE_ID, WORKFLOW_ID, NAME) VALUES (@TemplateId, @WorkflowId, 'Review') RETURNING TASK_TYPE_ID",
                new { TemplateId = TEMPLATE_ID, WorkflowId = source.TaskWorkflowId });
            Assert.AreEqual(source.TaskWorkflowId, manager.Workflow_GetForTaskType(taskTypeId));
            // While a task type uses the workflow, deleting it throws WorkflowInUseException.
            Assert.Throws<WorkflowInUseException>(() => manager.Workflow_Delete(source.TaskWorkflowId));
        }
    }
}
