using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;

namespace Branonor.ElsaLix.Business
{
    /// <summary>
    /// The business object of incidents: the incidents of a project (TST_INCIDENT), their resolutions (comments),
    /// their links to test run steps, and the statuses, types, priorities and severities of the project templates
    /// </summary>
    public class IncidentManager : ManagerBase
    {
        private const string CLASS_NAME = "Branonor.ElsaLix.Business.IncidentManager::";

        #region Incidents

        /// <summary>
        /// Creates a new incident
        /// </summary>
        /// <param name="projectId">The project of the incident</param>
        /// <param name="priorityId">The priority (null for none)</param>
        /// <param name="severityId">The severity (null for none)</param>
        /// <param name="openerId">The user who opens it</param>
        /// <param name="ownerId">The user it is assigned to (null for none)</param>
        /// <param name="testRunStepIds">The test run steps it is linked to (null for none)</param>
        /// <param name="name">The name</param>
        /// <param name="description">The description</param>
        /// <param name="detectedReleaseId">The release it was found in</param>
        /// <param name="resolvedReleaseId">The release it is to be fixed in</param>
        /// <param name="verifiedReleaseId">The release the fix was verified in</param>
        /// <param name="incidentTypeId">The type (null for the default type of the project's template)</param>
        /// <param name="incidentStatusId">The status (null for the default status of the project's template)</param>
        /// <param name="creationDate">When it was opened</param>
        /// <param name="startDate">When work on it started</param>
        /// <param name="closedDate">When it was closed</param>
        /// <param name="estimatedEffort">The estimated effort (minutes)</param>
        /// <param name="actualEffort">The actual effort (minutes)</param>
        /// <param name="remainingEffort">The remaining effort (minutes)</param>
        /// <param name="fixedBuildId">The build it was fixed in</param>
        /// <param name="componentIds">The components it belongs to (null for none)</param>
        /// <param name="creatorId">The user making the change (the opener when null)</param>
        /// <param name="logHistory">Should the creation be recorded in the history</param>
        /// <returns>The id of the new incident</returns>
        public int Insert(int projectId, int? priorityId, int? severityId, int openerId, int? ownerId, List<int> testRunStepIds,
            string name, string description, int? detectedReleaseId, int? resolvedReleaseId, int? verifiedReleaseId,
            int? incidentTypeId, int? incidentStatusId, DateTime creationDate, DateTime? startDate, DateTime? closedDate,
            int? estimatedEffort, int? actualEffort, int? remainingEffort, int? fixedBuildId, List<int> componentIds,
            int? creatorId = null, bool logHistory = true)
        {
            const string METHOD_NAME = "Insert";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);

            if (String.IsNullOrWhiteSpace(name))
            {
                throw new DataValidationException("The name of the incident is required");
            }
            if (!incidentStatusId.HasValue)
            {
                incidentStatusId = IncidentStatus_RetrieveDefault(ProjectTemplateIdOf(projectId)).IncidentStatusId;
            }
            if (!incidentTypeId.HasValue)
            {
                incidentTypeId = GetDefaultIncidentType(ProjectTemplateIdOf(projectId));
            }

            DateTime now = DateTime.UtcNow;
            Incident incident = new Incident();
            incident.ProjectId = projectId;
            incident.PriorityId = priorityId;
            incident.SeverityId = severityId;
            incident.OpenerId = openerId;
            incident.OwnerId = ownerId;
            incident.Name = name.Trim();
            incident.Description = description;
            incident.DetectedReleaseId = detectedReleaseId;
            incident.ResolvedReleaseId = resolvedReleaseId;
            incident.VerifiedReleaseId = verifiedReleaseId;
            incident.IncidentTypeId = incidentTypeId.Value;
            incident.IncidentStatusId = incidentStatusId.Value;
            incident.StartDate = startDate;
            incident.ClosedDate = closedDate;
            incident.EstimatedEffort = estimatedEffort;
            incident.ActualEffort = actualEffort;
            incident.RemainingEffort = remainingEffort;
            incident.FixedBuildId = fixedBuildId;
            incident.ComponentIds = (componentIds == null || componentIds.Count == 0) ? null : DatabaseExtensions.ToDatabaseSerialization(componentIds);
            incident.CreationDate = creationDate;
            incident.LastUpdateDate = now;
            incident.ConcurrencyDate = now;
            int incidentId = Insert(incident, "TST_INCIDENT", "INCIDENT_ID");
            if (logHistory)
            {
                new HistoryManager().RecordChangeSet(projectId, creatorId ?? openerId, Artifact.ArtifactTypeEnum.Incident, incidentId, incident.Name,
                    HistoryChangeSet.ChangeSetTypeEnum.Added, now);
            }

            if (testRunStepIds != null)
            {
                foreach (int testRunStepId in testRunStepIds.Distinct())
                {
                    AssociateTestRunStep(incidentId, testRunStepId);
                }
            }

            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
            return incidentId;
        }

        /// <summary>
        /// Saves the changes made to an incident (and the resolutions added to its Resolutions collection)
        /// </summary>
        /// <param name="incident">The incident, retrieved and changed</param>
        /// <param name="userId">The user making the change</param>
        /// <param name="rollbackId">The history change set being rolled back, if any</param>
        /// <param name="updHistory">Should the change be recorded in the history</param>
        /// <exception cref="OptimisticConcurrencyException">Someone else changed the incident since it was retrieved</exception>
        /// <exception cref="ArtifactNotExistsException">The incident no longer exists</exception>
        public void Update(Incident incident, int userId, long? rollbackId = null, bool updHistory = true)
        {
            const string METHOD_NAME = "Update";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);

            if (incident == null)
            {
                throw new ArgumentNullException("incident");
            }
            if (String.IsNullOrWhiteSpace(incident.Name))
            {
                throw new DataValidationException("The name of the incident is required");
            }

            //The stored concurrency date must still be the one the incident was retrieved with
            DateTime? storedDate = Query<Incident>("SELECT * FROM TST_INCIDENT WHERE INCIDENT_ID = @IncidentId", new { IncidentId = incident.IncidentId })
                .Select(i => (DateTime?)i.ConcurrencyDate).FirstOrDefault();
            if (!storedDate.HasValue)
            {
                throw new ArtifactNotExistsException("Incident " + incident.IncidentId + " does not exist");
            }
            //(the callers leave the date as retrieved, or set the one their client last saw; the database keeps microseconds)
            if (Math.Abs((storedDate.Value - incident.ConcurrencyDate).TotalMilliseconds) >= 1)
            {
                throw new OptimisticConcurrencyException("Incident " + incident.IncidentId + " was changed by another user");
            }

            //An incident that moves to a closed status gets its closed date
            IncidentStatus status = QueryFirst<IncidentStatus>("SELECT * FROM TST_INCIDENT_STATUS WHERE INCIDENT_STATUS_ID = @Id", new { Id = incident.IncidentStatusId });
            if (status != null && !status.IsOpenStatus && !incident.ClosedDate.HasValue)
            {
                incident.ClosedDate = DateTime.UtcNow;
            }
            else if (status != null && status.IsOpenStatus && incident.ClosedDate.HasValue)
            {
                incident.ClosedDate = null;
            }

            DateTime now = DateTime.UtcNow;
            if (updHistory)
            {
                //The fields changed since the caller started tracking the incident
                new HistoryManager().RecordChanges(incident.ProjectId, userId, Artifact.ArtifactTypeEnum.Incident, incident.IncidentId, incident.Name, incident, null, now);
            }
            incident.LastUpdateDate = now;
            incident.ConcurrencyDate = now;
            Update(incident, "TST_INCIDENT", "INCIDENT_ID");

            //New resolutions added to the incident
            foreach (IncidentResolution resolution in incident.Resolutions.Where(r => r.IncidentResolutionId == 0).ToList())
            {
                resolution.IncidentId = incident.IncidentId;
                if (resolution.CreatorId == 0)
                {
                    resolution.CreatorId = userId;
                }
                if (resolution.CreationDate == DateTime.MinValue)
                {
                    resolution.CreationDate = now;
                }
                Insert(resolution, "TST_INCIDENT_RESOLUTION", "INCIDENT_RESOLUTION_ID");
            }

            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
        }

        /// <summary>
        /// Puts an incident in the recycle bin
        /// </summary>
        /// <param name="projectId">The project of the incident</param>
        /// <param name="incidentId">The incident</param>
        /// <param name="userId">The user deleting it</param>
        public void MarkAsDeleted(int projectId, int incidentId, int userId)
        {
            const string METHOD_NAME = "MarkAsDeleted";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);

            DateTime now = DateTime.UtcNow;
            int count = Execute("UPDATE TST_INCIDENT SET IS_DELETED = TRUE, LAST_UPDATE_DATE = @Now, CONCURRENCY_DATE = @Now WHERE INCIDENT_ID = @IncidentId AND PROJECT_ID = @ProjectId AND NOT IS_DELETED",
                new { Now = now, IncidentId = incidentId, ProjectId = projectId });
            if (count == 0)
            {
                throw new ArtifactNotExistsException("Incident " + incidentId + " does not exist in project " + projectId);
            }
            string name = Scalar<string>("SELECT NAME FROM TST_INCIDENT WHERE INCIDENT_ID = @IncidentId", new { IncidentId = incidentId });
            new HistoryManager().RecordChangeSet(projectId, userId, Artifact.ArtifactTypeEnum.Incident, incidentId, name, HistoryChangeSet.ChangeSetTypeEnum.Deleted, now);

            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
        }

        /// <summary>
        /// Retrieves an incident
        /// </summary>
        /// <param name="incidentId">The incident</param>
        /// <param name="includeResolutions">Should its resolutions (comments) be loaded</param>
        /// <param name="includeDeleted">Should a deleted incident be returned</param>
        /// <param name="includeTestRunSteps">Should its linked test run steps be loaded</param>
        /// <exception cref="ArtifactNotExistsException">No such incident</exception>
        public Incident RetrieveById(int incidentId, bool includeResolutions = false, bool includeDeleted = false, bool includeTestRunSteps = false)
        {
            const string METHOD_NAME = "RetrieveById";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);

            Incident incident = QueryFirst<Incident>("SELECT * FROM TST_INCIDENT WHERE INCIDENT_ID = @IncidentId AND (@IncludeDeleted OR NOT IS_DELETED)",
                new { IncidentId = incidentId, IncludeDeleted = includeDeleted });
            if (incident == null)
            {
                throw new ArtifactNotExistsException("Incident " + incidentId + " does not exist");
            }
            if (includeResolutions)
            {
                List<IncidentResolution> resolutions = Query<IncidentResolution>(
                    "SELECT * FROM TST_INCIDENT_RESOLUTION WHERE INCIDENT_ID = @IncidentId ORDER BY CREATION_DATE, INCIDENT_RESOLUTION_ID", new { IncidentId = incidentId });
                foreach (IncidentResolution resolution in resolutions)
                {
                    resolution.Creator = QueryFirst<User>("SELECT * FROM TST_USER WHERE USER_ID = @UserId", new { UserId = resolution.CreatorId });
                    resolution.StartTracking();
                    incident.Resolutions.Add(resolution);
                }
            }
            if (includeTestRunSteps)
            {
                foreach (TestRunStep step in Query<TestRunStep>(
                    "SELECT S.* FROM TST_TEST_RUN_STEP S INNER JOIN TST_TEST_RUN_STEP_INCIDENT I ON S.TEST_RUN_STEP_ID = I.TEST_RUN_STEP_ID WHERE I.INCIDENT_ID = @IncidentId ORDER BY S.TEST_RUN_STEP_ID",
                    new { IncidentId = incidentId }))
                {
                    incident.TestRunSteps.Add(step);
                }
            }
            incident.StartTracking();

            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
            return incident;
        }

        /// <summary>
        /// Retrieves an incident with the names of its lookups
        /// </summary>
        /// <param name="incidentId">The incident</param>
        /// <param name="includeDeleted">Should a deleted incident be returned</param>
        /// <exception cref="ArtifactNotExistsException">No such incident</exception>
        public IncidentView RetrieveById2(int incidentId, bool includeDeleted = false)
        {
            IncidentView incident = QueryFirst<IncidentView>("SELECT * FROM VW_INCIDENT_LIST WHERE INCIDENT_ID = @IncidentId AND (@IncludeDeleted OR NOT IS_DELETED)",
                new { IncidentId = incidentId, IncludeDeleted = includeDeleted });
            if (incident == null)
            {
                throw new ArtifactNotExistsException("Incident " + incidentId + " does not exist");
            }
            return incident;
        }

        /// <summary>
        /// Retrieves a page of the incidents of a project
        /// </summary>
        /// <param name="projectId">The project</param>
        /// <param name="sortProperty">The property to sort by</param>
        /// <param name="sortAscending">Ascending sort</param>
        /// <param name="startRow">The first row (from 1)</param>
        /// <param name="numberOfRows">The number of rows</param>
        /// <param name="filters">The filters (property name -> value)</param>
        /// <param name="utcOffset">The offset of the user's time zone (hours), for date filters</param>
        /// <param name="includeDeleted">Should deleted incidents be included</param>
        public List<IncidentView> Retrieve(int projectId, string sortProperty, bool sortAscending, int startRow, int numberOfRows, Hashtable filters = null, double utcOffset = 0, bool includeDeleted = false)
        {
            return ProjectQuery(projectId, filters, utcOffset, includeDeleted)
                .Page<IncidentView>("VW_INCIDENT_LIST", sortProperty, sortAscending, "INCIDENT_ID", startRow, numberOfRows);
        }

        /// <summary>
        /// Counts the incidents of a project that match the filters
        /// </summary>
        public int Count(int projectId, Hashtable filters = null, double utcOffset = 0, bool includeDeleted = false)
        {
            return ProjectQuery(projectId, filters, utcOffset, includeDeleted).Count("VW_INCIDENT_LIST");
        }

        /// <summary>
        /// Retrieves the open incidents assigned to a user
        /// </summary>
        /// <param name="ownerId">The owner (null for the incidents assigned to nobody)</param>
        /// <param name="projectId">Only those of this project (null for all)</param>
        /// <param name="releaseId">Only those to be fixed in this release (null for all)</param>
        public List<IncidentView> RetrieveOpenByOwnerId(int? ownerId, int? projectId = null, int? releaseId = null)
        {
            ListQuery query = new ListQuery(typeof(IncidentView))
                .And("NOT IS_DELETED AND INCIDENT_STATUS_IS_OPEN_STATUS")
                .And(ownerId.HasValue ? "OWNER_ID = @OwnerId" : "OWNER_ID IS NULL", ListQuery.P("OwnerId", ownerId));
            if (projectId.HasValue)
            {
                query.And("PROJECT_ID = @ProjectId", ListQuery.P("ProjectId", projectId.Value));
            }
            if (releaseId.HasValue)
            {
                query.And("RESOLVED_RELEASE_ID = @ReleaseId", ListQuery.P("ReleaseId", releaseId.Value));
            }
            return query.All<IncidentView>("VW_INCIDENT_LIST", "PRIORITY_ID NULLS LAST, LAST_UPDATE_DATE DESC, INCIDENT_ID");
        }

        /// <summary>
        /// Retrieves the incidents raised from the runs of a test case
        /// </summary>
        /// <param name="testCaseId">The test case</param>
        /// <param name="openOnly">Only the open ones</param>
        public List<IncidentView> RetrieveByTestCaseId(int testCaseId, bool openOnly)
        {
            return Query<IncidentView>(
                @"SELECT * FROM VW_INCIDENT_LIST WHERE NOT IS_DELETED AND (NOT @OpenOnly OR INCIDENT_STATUS_IS_OPEN_STATUS)
                  AND INCIDENT_ID IN (SELECT INCIDENT_ID FROM VW_TEST_RUN_STEP_INCIDENT_LIST WHERE TEST_CASE_ID = @TestCaseId)
                  ORDER BY INCIDENT_ID",
                new { TestCaseId = testCaseId, OpenOnly = openOnly });
        }

        /// <summary>
        /// Retrieves the incidents linked to a test run step
        /// </summary>
        public List<IncidentView> RetrieveByTestRunStepId(int testRunStepId)
        {
            return Query<IncidentView>(
                @"SELECT * FROM VW_INCIDENT_LIST WHERE NOT IS_DELETED
                  AND INCIDENT_ID IN (SELECT INCIDENT_ID FROM TST_TEST_RUN_STEP_INCIDENT WHERE TEST_RUN_STEP_ID = @TestRunStepId)
                  ORDER BY INCIDENT_ID",
                new { TestRunStepId = testRunStepId });
        }

        /// <summary>
        /// Retrieves the incidents raised from the runs of a test step
        /// </summary>
        public List<IncidentView> RetrieveByTestStepId(int testStepId)
        {
            return Query<IncidentView>(
                @"SELECT * FROM VW_INCIDENT_LIST WHERE NOT IS_DELETED
                  AND INCIDENT_ID IN (SELECT INCIDENT_ID FROM VW_TEST_RUN_STEP_INCIDENT_LIST WHERE TEST_STEP_ID = @TestStepId)
                  ORDER BY INCIDENT_ID",
                new { TestStepId = testStepId });
        }

        /// <summary>
        /// Makes a new, unsaved incident with the defaults of the project: its default type and status, the given
        /// user as opener and today as creation date
        /// </summary>
        /// <param name="projectId">The project</param>
        /// <param name="openerId">The user opening it</param>
        public IncidentView Incident_New(int projectId, int openerId)
        {
            int projectTemplateId = ProjectTemplateIdOf(projectId);
            IncidentStatus status = IncidentStatus_RetrieveDefault(projectTemplateId);
            IncidentType type = RetrieveIncidentTypeById(GetDefaultIncidentType(projectTemplateId));
            DateTime now = DateTime.UtcNow;

            IncidentView incident = new IncidentView();
            incident.ProjectId = projectId;
            incident.IncidentStatusId = status.IncidentStatusId;
            incident.IncidentStatusName = status.Name;
            incident.IncidentStatusIsOpenStatus = status.IsOpenStatus;
            incident.IncidentTypeId = type.IncidentTypeId;
            incident.IncidentTypeName = type.Name;
            incident.OpenerId = openerId;
            incident.OpenerName = Scalar<string>("SELECT FULL_NAME FROM VW_USER_FULL_NAME WHERE USER_ID = @UserId", new { UserId = openerId });
            incident.CreationDate = now;
            incident.LastUpdateDate = now;
            incident.ConcurrencyDate = now;
            incident.MarkAsAdded();
            return incident;
        }

        /// <summary>
        /// Links incidents to a test run step (those already linked are left as they are)
        /// </summary>
        /// <param name="projectId">The project of the incidents</param>
        /// <param name="testRunStepId">The test run step</param>
        /// <param name="incidentIds">The incidents</param>
        /// <param name="userId">The user making the link</param>
        public void Incident_AssociateToTestRunStep(int projectId, int testRunStepId, List<int> incidentIds, int userId)
        {
            const string METHOD_NAME = "Incident_AssociateToTestRunStep";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);

            if (incidentIds != null)
            {
                foreach (int incidentId in incidentIds.Distinct())
                {
                    //Only incidents of the project are linked
                    bool inProject = Scalar<long>("SELECT COUNT(*) FROM TST_INCIDENT WHERE INCIDENT_ID = @IncidentId AND PROJECT_ID = @ProjectId",
                        new { IncidentId = incidentId, ProjectId = projectId }) > 0;
                    if (!inProject)
                    {
                        throw new ArtifactNotExistsException("Incident " + incidentId + " does not exist in project " + projectId);
                    }
                    AssociateTestRunStep(incidentId, testRunStepId);
                }
            }

            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
        }

        /// <summary>
        /// Retrieves the test run steps an incident is linked to
        /// </summary>
        public List<TestRunStepIncidentView> Incident_RetrieveTestRunSteps(int incidentId)
        {
            return Query<TestRunStepIncidentView>("SELECT * FROM VW_TEST_RUN_STEP_INCIDENT_LIST WHERE INCIDENT_ID = @IncidentId ORDER BY TEST_RUN_STEP_ID",
                new { IncidentId = incidentId });
        }

        /// <summary>
        /// Adds a resolution (comment) to an incident
        /// </summary>
        /// <param name="incidentId">The incident</param>
        /// <param name="resolution">The text</param>
        /// <param name="creationDate">When it was written</param>
        /// <param name="creatorId">Who wrote it</param>
        /// <param name="updateIncident">Should the incident be marked as changed (its last update date)</param>
        /// <returns>The id of the resolution</returns>
        public int InsertResolution(int incidentId, string resolution, DateTime creationDate, int creatorId, bool updateIncident = true)
        {
            const string METHOD_NAME = "InsertResolution";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);

            if (String.IsNullOrWhiteSpace(resolution))
            {
                throw new DataValidationException("The text of the comment is required");
            }
            //The incident must exist
            RetrieveById(incidentId, false, true);

            IncidentResolution incidentResolution = new IncidentResolution();
            incidentResolution.IncidentId = incidentId;
            incidentResolution.Resolution = resolution;
            incidentResolution.CreationDate = creationDate;
            incidentResolution.CreatorId = creatorId;
            int id = Insert(incidentResolution, "TST_INCIDENT_RESOLUTION", "INCIDENT_RESOLUTION_ID");

            if (updateIncident)
            {
                DateTime now = DateTime.UtcNow;
                Execute("UPDATE TST_INCIDENT SET LAST_UPDATE_DATE = @Now, CONCURRENCY_DATE = @Now WHERE INCIDENT_ID = @IncidentId", new { Now = now, IncidentId = incidentId });
            }

            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
            return id;
        }

        /// <summary>
        /// Tells the owner of a new incident (when it is not its opener) that it was created
        /// </summary>
        /// <param name="incidentId">The new incident</param>
        /// <param name="artifactCustomProperty">Its custom property values</param>
        /// <param name="newComment">A comment to add to the message</param>
        public void SendCreationNotification(int incidentId, ArtifactCustomProperty artifactCustomProperty, string newComment = null)
        {
            IncidentView incident = RetrieveById2(incidentId, true);
            if (!incident.OwnerId.HasValue || incident.OwnerId.Value == incident.OpenerId)
            {
                return;
            }
            string projectName = Scalar<string>("SELECT NAME FROM TST_PROJECT WHERE PROJECT_ID = @ProjectId", new { ProjectId = incident.ProjectId });
            string subject = "[" + projectName + "] New incident IN" + incident.IncidentId + ": " + incident.Name;
            string body = "Incident IN" + incident.IncidentId + " was opened by " + incident.OpenerName + " and assigned to you.\n\n"
                + "Name: " + incident.Name + "\nType: " + incident.IncidentTypeName + "\nStatus: " + incident.IncidentStatusName
                + "\nPriority: " + (incident.PriorityName ?? "-") + "\nSeverity: " + (incident.SeverityName ?? "-")
                + "\n\n" + incident.Description + (String.IsNullOrEmpty(newComment) ? "" : "\n\n" + newComment);
            CreationNotification.Send(new[] { incident.OwnerId.Value }, subject, body);
        }

        #endregion

        #region Statuses, types, priorities and severities

        /// <summary>
        /// Adds an incident status to a project template
        /// </summary>
        /// <returns>The id of the status</returns>
        public int IncidentStatus_Insert(int projectTemplateId, string name, bool isOpenStatus, bool isDefault, bool isActive)
        {
            IncidentStatus status = new IncidentStatus();
            status.ProjectTemplateId = projectTemplateId;
            status.Name = name;
            status.IsOpenStatus = isOpenStatus;
            status.IsDefault = isDefault;
            status.IsActive = isActive;
            status.Position = Scalar<int>("SELECT COALESCE(MAX(POSITION), 0) + 1 FROM TST_INCIDENT_STATUS WHERE PROJECT_TEMPLATE_ID = @Id", new { Id = projectTemplateId });
            if (isDefault)
            {
                Execute("UPDATE TST_INCIDENT_STATUS SET IS_DEFAULT = FALSE WHERE PROJECT_TEMPLATE_ID = @Id", new { Id = projectTemplateId });
            }
            return Insert(status, "TST_INCIDENT_STATUS", "INCIDENT_STATUS_ID");
        }

        /// <summary>
        /// Retrieves the incident statuses of a project template
        /// </summary>
        /// <param name="projectTemplateId">The template</param>
        /// <param name="activeOnly">Only the active ones</param>
        /// <param name="openOnly">Only the open ones</param>
        public List<IncidentStatus> IncidentStatus_Retrieve(int projectTemplateId, bool activeOnly = true, bool openOnly = false)
        {
            return Query<IncidentStatus>(
                "SELECT * FROM TST_INCIDENT_STATUS WHERE PROJECT_TEMPLATE_ID = @Id AND (NOT @ActiveOnly OR IS_ACTIVE) AND (NOT @OpenOnly OR IS_OPEN_STATUS) ORDER BY POSITION, INCIDENT_STATUS_ID",
                new { Id = projectTemplateId, ActiveOnly = activeOnly, OpenOnly = openOnly });
        }

        /// <summary>
        /// Retrieves the status of new incidents of a project template (the default one, else the first active one)
        /// </summary>
        public IncidentStatus IncidentStatus_RetrieveDefault(int projectTemplateId)
        {
            IncidentStatus status = QueryFirst<IncidentStatus>(
                "SELECT * FROM TST_INCIDENT_STATUS WHERE PROJECT_TEMPLATE_ID = @Id AND IS_ACTIVE ORDER BY IS_DEFAULT DESC, POSITION, INCIDENT_STATUS_ID",
                new { Id = projectTemplateId });
            if (status == null)
            {
                throw new ArtifactNotExistsException("Project template " + projectTemplateId + " has no active incident status");
            }
            return status;
        }

        /// <summary>
        /// Adds an incident type to a project template
        /// </summary>
        /// <param name="workflowId">Its workflow (null for the default workflow of the template)</param>
        /// <returns>The id of the type</returns>
        public int InsertIncidentType(int projectTemplateId, string name, int? workflowId, bool isIssue, bool isRisk, bool isDefault, bool isActive)
        {
            if (!workflowId.HasValue)
            {
                workflowId = QueryValues<int>("SELECT WORKFLOW_ID FROM TST_WORKFLOW WHERE PROJECT_TEMPLATE_ID = @Id ORDER BY IS_DEFAULT DESC, WORKFLOW_ID LIMIT 1",
                    new { Id = projectTemplateId }).Select(id => (int?)id).FirstOrDefault();
            }
            if (isDefault)
            {
                Execute("UPDATE TST_INCIDENT_TYPE SET IS_DEFAULT = FALSE WHERE PROJECT_TEMPLATE_ID = @Id", new { Id = projectTemplateId });
            }
            return Scalar<int>(
                @"INSERT INTO TST_INCIDENT_TYPE (PROJECT_TEMPLATE_ID, WORKFLOW_ID, NAME, IS_ACTIVE, IS_ISSUE, IS_RISK, IS_DEFAULT, POSITION)
                  VALUES (@Id, @WorkflowId, @Name, @IsActive, @IsIssue, @IsRisk, @IsDefault,
                      (SELECT COALESCE(MAX(POSITION), 0) + 1 FROM TST_INCIDENT_TYPE WHERE PROJECT_TEMPLATE_ID = @Id))
                  RETURNING INCIDENT_TYPE_ID",
                new { Id = projectTemplateId, WorkflowId = workflowId, Name = name, IsActive = isActive, IsIssue = isIssue, IsRisk = isRisk, IsDefault = isDefault });
        }

        /// <summary>
        /// Retrieves the incident types of a project template
        /// </summary>
        public List<IncidentType> RetrieveIncidentTypes(int projectTemplateId, bool activeOnly)
        {
            return Query<IncidentType>("SELECT * FROM TST_INCIDENT_TYPE WHERE PROJECT_TEMPLATE_ID = @Id AND (NOT @ActiveOnly OR IS_ACTIVE) ORDER BY POSITION, INCIDENT_TYPE_ID",
                new { Id = projectTemplateId, ActiveOnly = activeOnly });
        }

        /// <summary>
        /// Retrieves an incident type
        /// </summary>
        /// <exception cref="ArtifactNotExistsException">No such type</exception>
        public IncidentType RetrieveIncidentTypeById(int incidentTypeId)
        {
            IncidentType type = QueryFirst<IncidentType>("SELECT * FROM TST_INCIDENT_TYPE WHERE INCIDENT_TYPE_ID = @Id", new { Id = incidentTypeId });
            if (type == null)
            {
                throw new ArtifactNotExistsException("Incident type " + incidentTypeId + " does not exist");
            }
            return type;
        }

        /// <summary>
        /// Returns the id of the type of new incidents of a project template (the default one, else the first active one)
        /// </summary>
        public int GetDefaultIncidentType(int projectTemplateId)
        {
            List<int> ids = QueryValues<int>(
                "SELECT INCIDENT_TYPE_ID FROM TST_INCIDENT_TYPE WHERE PROJECT_TEMPLATE_ID = @Id AND IS_ACTIVE ORDER BY IS_DEFAULT DESC, POSITION, INCIDENT_TYPE_ID LIMIT 1",
                new { Id = projectTemplateId });
            if (ids.Count == 0)
            {
                throw new ArtifactNotExistsException("Project template " + projectTemplateId + " has no active incident type");
            }
            return ids[0];
        }

        /// <summary>
        /// Adds an incident priority to a project template
        /// </summary>
        /// <returns>The id of the priority</returns>
        public int InsertIncidentPriority(int projectTemplateId, string name, string color, bool isActive)
        {
            IncidentPriority priority = new IncidentPriority();
            priority.ProjectTemplateId = projectTemplateId;
            priority.Name = name;
            priority.Color = NormalizeColor(color);
            priority.IsActive = isActive;
            priority.Score = Scalar<int>("SELECT COALESCE(MAX(SCORE), 0) + 1 FROM TST_INCIDENT_PRIORITY WHERE PROJECT_TEMPLATE_ID = @Id", new { Id = projectTemplateId });
            return Insert(priority, "TST_INCIDENT_PRIORITY", "PRIORITY_ID");
        }

        /// <summary>
        /// Retrieves the incident priorities of a project template
        /// </summary>
        public List<IncidentPriority> RetrieveIncidentPriorities(int projectTemplateId, bool activeOnly)
        {
            return Query<IncidentPriority>("SELECT * FROM TST_INCIDENT_PRIORITY WHERE PROJECT_TEMPLATE_ID = @Id AND (NOT @ActiveOnly OR IS_ACTIVE) ORDER BY SCORE, PRIORITY_ID",
                new { Id = projectTemplateId, ActiveOnly = activeOnly });
        }

        /// <summary>
        /// Adds an incident severity to a project template
        /// </summary>
        /// <returns>The id of the severity</returns>
        public int InsertIncidentSeverity(int projectTemplateId, string name, string color, bool isActive)
        {
            IncidentSeverity severity = new IncidentSeverity();
            severity.ProjectTemplateId = projectTemplateId;
            severity.Name = name;
            severity.Color = NormalizeColor(color);
            severity.IsActive = isActive;
            severity.Score = Scalar<int>("SELECT COALESCE(MAX(SCORE), 0) + 1 FROM TST_INCIDENT_SEVERITY WHERE PROJECT_TEMPLATE_ID = @Id", new { Id = projectTemplateId });
            return Insert(severity, "TST_INCIDENT_SEVERITY", "SEVERITY_ID");
        }

        /// <summary>
        /// Retrieves the incident severities of a project template
        /// </summary>
        public List<IncidentSeverity> RetrieveIncidentSeverities(int projectTemplateId, bool activeOnly)
        {
            return Query<IncidentSeverity>("SELECT * FROM TST_INCIDENT_SEVERITY WHERE PROJECT_TEMPLATE_ID = @Id AND (NOT @ActiveOnly OR IS_ACTIVE) ORDER BY SCORE, SEVERITY_ID",
                new { Id = projectTemplateId, ActiveOnly = activeOnly });
        }

        #endregion

        #region Helpers

        /// <summary>The template of a project</summary>
        private static int ProjectTemplateIdOf(int projectId)
        {
            List<int> ids = QueryValues<int>("SELECT PROJECT_TEMPLATE_ID FROM TST_PROJECT WHERE PROJECT_ID = @ProjectId", new { ProjectId = projectId });
            if (ids.Count == 0)
            {
                throw new ArtifactNotExistsException("Project " + projectId + " does not exist");
            }
            return ids[0];
        }

        /// <summary>Links an incident to a test run step unless it already is</summary>
        private static void AssociateTestRunStep(int incidentId, int testRunStepId)
        {
            Execute(@"INSERT INTO TST_TEST_RUN_STEP_INCIDENT (TEST_RUN_STEP_ID, INCIDENT_ID) VALUES (@TestRunStepId, @IncidentId)
                      ON CONFLICT DO NOTHING", new { TestRunStepId = testRunStepId, IncidentId = incidentId });
        }

        /// <summary>The query of the incidents of a project with the callers' filters</summary>
        private static ListQuery ProjectQuery(int projectId, Hashtable filters, double utcOffset, bool includeDeleted)
        {
            ListQuery query = new ListQuery(typeof(IncidentView)).And("PROJECT_ID = @ProjectId", ListQuery.P("ProjectId", projectId));
            if (!includeDeleted)
            {
                query.And("NOT IS_DELETED");
            }
            return query.Filters(filters, utcOffset);
        }

        /// <summary>A colour as the tables keep it (six hex digits, no #)</summary>
        private static string NormalizeColor(string color)
        {
            if (String.IsNullOrWhiteSpace(color))
            {
                return null;
            }
            color = color.Trim().TrimStart('#');
            return color.Length > 6 ? color.Substring(0, 6) : color;
        }

        #endregion
    }
}
