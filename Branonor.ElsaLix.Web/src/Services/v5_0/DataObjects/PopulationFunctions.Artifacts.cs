/*
 * Copies business-layer rows of requirements, releases, incidents, tasks and documents into the
 * web service's data objects, and copies the data objects back onto the entities when a caller
 * updates one. Each Populate method writes its mapped fields onto a target the caller has already
 * created and stamps the artifact type id from the enum; none of them reads the target first. The
 * Update methods copy most fields as sent, even when null, but leave some ids alone when the data
 * object holds null. For requirement importance and task priority, values 1 to 4 are first passed
 * through ConvertLegacyId with a score query against the project template, and only then copied,
 * so the order of steps inside UpdateRequirementData and UpdateTaskData matters. Incident
 * component ids are a serialized text on the entity and a list of ints on the data object.
 */
using System;
using System.Collections.Generic;

using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;

namespace Branonor.ElsaLix.Web.Services.v5_0.DataObjects
{
    /// <summary>
    /// Populates the data objects of the v5.0 web services from the entities of the business layer:
    /// requirements, releases, incidents, tasks and documents
    /// </summary>
    public static partial class PopulationFunctions
    {
        #region Requirements, Releases, Incidents and Tasks

        /// <summary>
        /// Populates a requirement data object from the requirement's row
        /// </summary>
        public static void PopulateRequirement(RemoteRequirement remoteRequirement, RequirementView requirement)
        {
            // The target is filled field by field from the row, which must not be null; the status
            // ends up in StatusId, read from the row's RequirementStatusId, because the field
            // names differ between the two sides.
            remoteRequirement.RequirementId = requirement.RequirementId;
            remoteRequirement.RequirementTypeId = requirement.RequirementTypeId;
            remoteRequirement.AuthorId = requirement.AuthorId;
            remoteRequirement.OwnerId = requirement.OwnerId;
            remoteRequirement.ImportanceId = requirement.ImportanceId;
            remoteRequirement.ReleaseId = requirement.ReleaseId;
            remoteRequirement.ComponentId = requirement.ComponentId;
            remoteRequirement.Name = requirement.Name;
            remoteRequirement.Description = requirement.Description;
            remoteRequirement.EstimatePoints = requirement.EstimatePoints;
            remoteRequirement.ProjectId = requirement.ProjectId;
            remoteRequirement.ConcurrencyDate = requirement.ConcurrencyDate;
            remoteRequirement.IsAttachments = requirement.IsAttachments;
            remoteRequirement.StatusId = requirement.RequirementStatusId;
            // The type id is stamped from the enum, not read from the row, so every requirement
            // data object carries the requirement type id whatever the row holds.
            remoteRequirement.ArtifactTypeId = (int)Artifact.ArtifactTypeEnum.Requirement;
        }

        /// <summary>
        /// Populates a release data object from the release's row
        /// </summary>
        public static void PopulateRelease(RemoteRelease remoteRelease, ReleaseView release)
        {
            remoteRelease.ReleaseId = release.ReleaseId;
            remoteRelease.CreatorId = release.CreatorId;
            remoteRelease.OwnerId = release.OwnerId;
            remoteRelease.Name = release.Name;
            remoteRelease.Description = release.Description;
            remoteRelease.VersionNumber = release.VersionNumber;
            remoteRelease.ReleaseStatusId = release.ReleaseStatusId;
            remoteRelease.ReleaseTypeId = release.ReleaseTypeId;
            remoteRelease.StartDate = release.StartDate;
            remoteRelease.EndDate = release.EndDate;
            remoteRelease.ResourceCount = release.ResourceCount;
            remoteRelease.DaysNonWorking = release.DaysNonWorking;
            remoteRelease.ProjectId = release.ProjectId;
            remoteRelease.ConcurrencyDate = release.ConcurrencyDate;
            remoteRelease.IsAttachments = release.IsAttachments;
            // Release rows carry no status or type names here, only their ids, and the type id is
            // again a constant from the enum.
            remoteRelease.ArtifactTypeId = (int)Artifact.ArtifactTypeEnum.Release;
        }

        /// <summary>
        /// Populates an incident data object from the incident's row
        /// </summary>
        public static void PopulateIncident(RemoteIncident remoteIncident, IncidentView incident)
        {
            remoteIncident.IncidentId = incident.IncidentId;
            remoteIncident.PriorityId = incident.PriorityId;
            remoteIncident.SeverityId = incident.SeverityId;
            remoteIncident.IncidentStatusId = incident.IncidentStatusId;
            remoteIncident.IncidentTypeId = incident.IncidentTypeId;
            remoteIncident.OpenerId = incident.OpenerId;
            remoteIncident.OwnerId = incident.OwnerId;
            remoteIncident.DetectedReleaseId = incident.DetectedReleaseId;
            remoteIncident.ResolvedReleaseId = incident.ResolvedReleaseId;
            remoteIncident.VerifiedReleaseId = incident.VerifiedReleaseId;
            remoteIncident.Name = incident.Name;
            remoteIncident.Description = incident.Description;
            remoteIncident.CreationDate = incident.CreationDate;
            remoteIncident.StartDate = incident.StartDate;
            remoteIncident.ClosedDate = incident.ClosedDate;
            remoteIncident.EstimatedEffort = incident.EstimatedEffort;
            remoteIncident.ActualEffort = incident.ActualEffort;
            remoteIncident.RemainingEffort = incident.RemainingEffort;
            remoteIncident.FixedBuildId = incident.FixedBuildId;
            remoteIncident.ProjectId = incident.ProjectId;
            remoteIncident.ConcurrencyDate = incident.ConcurrencyDate;
            remoteIncident.IsAttachments = incident.IsAttachments;
            // The row keeps component ids as one serialized text;
            // FromDatabaseSerialization_List_Int32 turns it back into a list of ints for the data
            // object, the reverse of the ToDatabaseSerialization call in UpdateIncidentData.
            remoteIncident.ComponentIds = incident.ComponentIds.FromDatabaseSerialization_List_Int32();
            remoteIncident.ArtifactTypeId = (int)Artifact.ArtifactTypeEnum.Incident;
        }

        /// <summary>
        /// Populates an incident data object from the incident's row, with the test run steps it is linked to
        /// </summary>
        public static void PopulateIncident(RemoteIncident remoteIncident, IncidentView incident, List<int> testRunStepIds)
        {
            // The single-row overload runs first and fills every other field; only the test run
            // step ids are added on top, and the list passed in is stored by reference, so later
            // changes to it by the caller show up in the data object.
            PopulateIncident(remoteIncident, incident);
            remoteIncident.TestRunStepIds = testRunStepIds;
        }

        /// <summary>
        /// Populates a task data object from the task's row
        /// </summary>
        public static void PopulateTask(RemoteTask remoteTask, TaskView task)
        {
            // TaskPriorityId is copied as the row holds it; the conversion of legacy priorities 1
            // to 4 happens only on the way in, in UpdateTaskData.
            remoteTask.TaskId = task.TaskId;
            remoteTask.TaskStatusId = task.TaskStatusId;
            remoteTask.TaskTypeId = task.TaskTypeId;
            remoteTask.TaskFolderId = task.TaskFolderId;
            remoteTask.RequirementId = task.RequirementId;
            remoteTask.ReleaseId = task.ReleaseId;
            remoteTask.CreatorId = task.CreatorId;
            remoteTask.OwnerId = task.OwnerId;
            remoteTask.TaskPriorityId = task.TaskPriorityId;
            remoteTask.Name = task.Name;
            remoteTask.Description = task.Description;
            remoteTask.StartDate = task.StartDate;
            remoteTask.EndDate = task.EndDate;
            remoteTask.EstimatedEffort = task.EstimatedEffort;
            remoteTask.ActualEffort = task.ActualEffort;
            remoteTask.RemainingEffort = task.RemainingEffort;
            remoteTask.ProjectId = task.ProjectId;
            remoteTask.ConcurrencyDate = task.ConcurrencyDate;
            remoteTask.IsAttachments = task.IsAttachments;
            remoteTask.ArtifactTypeId = (int)Artifact.ArtifactTypeEnum.Task;
        }

        #endregion

        #region Documents

        /// <summary>
        /// Populates a document data object from the document's row
        /// </summary>
        public static void PopulateDocument(RemoteDocument remoteDocument, ProjectAttachmentView projectAttachment)
        {
            remoteDocument.AttachmentId = projectAttachment.AttachmentId;
            remoteDocument.ProjectAttachmentFolderId = projectAttachment.ProjectAttachmentFolderId;
            remoteDocument.AuthorId = projectAttachment.AuthorId;
            remoteDocument.Description = projectAttachment.Description;
            remoteDocument.CurrentVersion = projectAttachment.CurrentVersion;
            remoteDocument.Tags = projectAttachment.Tags;
            remoteDocument.ProjectId = projectAttachment.ProjectId;
            remoteDocument.ConcurrencyDate = projectAttachment.ConcurrencyDate;
            // The row's DocumentTypeId becomes ProjectAttachmentTypeId, and just below its
            // Filename becomes FilenameOrUrl, so one field serves both uploaded files and links.
            remoteDocument.ProjectAttachmentTypeId = projectAttachment.DocumentTypeId;
            remoteDocument.FilenameOrUrl = projectAttachment.Filename;
            remoteDocument.ArtifactTypeId = (int)Artifact.ArtifactTypeEnum.Document;
        }

        #endregion
    }

    /// <summary>
    /// Updates the entities of the business layer from the data objects passed to the v5.0 web services:
    /// requirements, releases, incidents and tasks
    /// </summary>
    public static partial class UpdateFunctions
    {
        /// <summary>
        /// Converts the legacy static ids (1-4) of a requirement's importance into the ids of the template's importances of that score
        /// </summary>
        public static void ConvertLegacyStaticIds(int projectTemplateId, RemoteRequirement remoteRequirement)
        {
            // Nothing happens when no importance is set: a null importance stays null and no query
            // is run.
            if (remoteRequirement.ImportanceId.HasValue)
            {
                // The query selects the template's importance ids whose score equals @Score,
                // ordered by id; ConvertLegacyId receives it with the template id and the current
                // value, and its result overwrites the importance on the caller's data object
                // itself, since the data object is passed by reference.
                remoteRequirement.ImportanceId = ConvertLegacyId("SELECT IMPORTANCE_ID FROM TST_REQUIREMENT_IMPORTANCE WHERE PROJECT_TEMPLATE_ID = @ProjectTemplateId AND SCORE = @Score ORDER BY IMPORTANCE_ID", projectTemplateId, remoteRequirement.ImportanceId.Value);
            }
        }

        /// <summary>
        /// Converts the legacy static ids (1-4) of a task's priority into the ids of the template's priorities of that score
        /// </summary>
        public static void ConvertLegacyStaticIds(int projectTemplateId, RemoteTask remoteTask)
        {
            if (remoteTask.TaskPriorityId.HasValue)
            {
                // Same conversion as for requirement importance, against the template's task
                // priorities; the result replaces TaskPriorityId on the caller's data object.
                remoteTask.TaskPriorityId = ConvertLegacyId("SELECT TASK_PRIORITY_ID FROM TST_TASK_PRIORITY WHERE PROJECT_TEMPLATE_ID = @ProjectTemplateId AND SCORE = @Score ORDER BY TASK_PRIORITY_ID", projectTemplateId, remoteTask.TaskPriorityId.Value);
            }
        }

        /// <summary>
        /// Updates a requirement from its data object
        /// </summary>
        public static void UpdateRequirementData(int projectTemplateId, Requirement requirement, RemoteRequirement remoteRequirement)
        {
            // Importance values 1 to 4 are read as legacy ids and converted; null and any other
            // value are copied as given. For example an importance of 3 goes through
            // ConvertLegacyId with the template id, while 12 is written to the entity unchanged.
            // The conversion must run before the copy of ImportanceId further down, or the legacy
            // value would be stored.
            if (remoteRequirement.ImportanceId.HasValue && remoteRequirement.ImportanceId >= 1 && remoteRequirement.ImportanceId <= 4)
            {
                ConvertLegacyStaticIds(projectTemplateId, remoteRequirement);
            }
            requirement.RequirementTypeId = remoteRequirement.RequirementTypeId;
            // A null author keeps the entity's current author, whereas the owner, release,
            // component and the other nullable fields below are overwritten even when null, which
            // clears them on the entity.
            if (remoteRequirement.AuthorId.HasValue)
            {
                requirement.AuthorId = remoteRequirement.AuthorId.Value;
            }
            requirement.OwnerId = remoteRequirement.OwnerId;
            // By this point ImportanceId holds either the converted template id or the value the
            // caller sent.
            requirement.ImportanceId = remoteRequirement.ImportanceId;
            requirement.ReleaseId = remoteRequirement.ReleaseId;
            requirement.ComponentId = remoteRequirement.ComponentId;
            requirement.Name = remoteRequirement.Name;
            requirement.Description = remoteRequirement.Description;
            requirement.EstimatePoints = remoteRequirement.EstimatePoints;
            requirement.ConcurrencyDate = remoteRequirement.ConcurrencyDate;
            // Status is only changed when the caller sends one; null leaves the current status.
            if (remoteRequirement.StatusId.HasValue)
            {
                requirement.RequirementStatusId = remoteRequirement.StatusId.Value;
            }
        }

        /// <summary>
        /// Updates a release from its data object
        /// </summary>
        public static void UpdateReleaseData(Release release, RemoteRelease remoteRelease)
        {
            // Same pattern as requirements: a null creator keeps the stored creator, while the
            // remaining fields, including dates, resource count and non-working days, are copied
            // as sent, null included.
            if (remoteRelease.CreatorId.HasValue)
            {
                release.CreatorId = remoteRelease.CreatorId.Value;
            }
            release.OwnerId = remoteRelease.OwnerId;
            release.Name = remoteRelease.Name;
            release.Description = remoteRelease.Description;
            release.VersionNumber = remoteRelease.VersionNumber;
            release.ReleaseStatusId = remoteRelease.ReleaseStatusId;
            release.ReleaseTypeId = remoteRelease.ReleaseTypeId;
            release.StartDate = remoteRelease.StartDate;
            release.EndDate = remoteRelease.EndDate;
            release.ResourceCount = remoteRelease.ResourceCount;
            release.DaysNonWorking = remoteRelease.DaysNonWorking;
            release.ConcurrencyDate = remoteRelease.ConcurrencyDate;
        }

        /// <summary>
        /// Updates an incident from its data object
        /// </summary>
        public static void UpdateIncidentData(Incident incident, RemoteIncident remoteIncident)
        {
            // Priority and severity are copied even when null, so sending null clears them.
            incident.PriorityId = remoteIncident.PriorityId;
            incident.SeverityId = remoteIncident.SeverityId;
            // Status, type and opener are only overwritten when present; owner and the detected,
            // resolved and verified release ids below are copied even when null.
            if (remoteIncident.IncidentStatusId.HasValue)
            {
                incident.IncidentStatusId = remoteIncident.IncidentStatusId.Value;
            }
            if (remoteIncident.IncidentTypeId.HasValue)
            {
                incident.IncidentTypeId = remoteIncident.IncidentTypeId.Value;
            }
            if (remoteIncident.OpenerId.HasValue)
            {
                incident.OpenerId = remoteIncident.OpenerId.Value;
            }
            incident.OwnerId = remoteIncident.OwnerId;
            incident.DetectedReleaseId = remoteIncident.DetectedReleaseId;
            incident.ResolvedReleaseId = remoteIncident.ResolvedReleaseId;
            incident.VerifiedReleaseId = remoteIncident.VerifiedReleaseId;
            incident.Name = remoteIncident.Name;
            incident.Description = remoteIncident.Description;
            incident.StartDate = remoteIncident.StartDate;
            incident.ClosedDate = remoteIncident.ClosedDate;
            incident.EstimatedEffort = remoteIncident.EstimatedEffort;
            incident.ActualEffort = remoteIncident.ActualEffort;
            incident.RemainingEffort = remoteIncident.RemainingEffort;
            incident.FixedBuildId = remoteIncident.FixedBuildId;
            incident.ConcurrencyDate = remoteIncident.ConcurrencyDate;
            // A null component list leaves the stored components untouched; an empty list is not
            // null, so it is still passed to ToDatabaseSerialization and written.
            if (remoteIncident.ComponentIds != null)
            {
                incident.ComponentIds = DatabaseExtensions.ToDatabaseSerialization(remoteIncident.ComponentIds);
            }
        }

        /// <summary>
        /// Updates a task from its data object
        /// </summary>
        public static void UpdateTaskData(int projectTemplateId, Task task, RemoteTask remoteTask)
        {
            if (remoteTask.TaskPriorityId.HasValue && remoteTask.TaskPriorityId >= 1 && remoteTask.TaskPriorityId <= 4)
            {
                ConvertLegacyStaticIds(projectTemplateId, remoteTask);
            }
            // TaskStatusId is copied as sent, while the type and creator below are only set when
            // present, so a null there keeps the stored value.
            task.TaskStatusId = remoteTask.TaskStatusId;
            if (remoteTask.TaskTypeId.HasValue)
            {
                task.TaskTypeId = remoteTask.TaskTypeId.Value;
            }
            task.TaskFolderId = remoteTask.TaskFolderId;
            task.RequirementId = remoteTask.RequirementId;
            task.ReleaseId = remoteTask.ReleaseId;
            if (remoteTask.CreatorId.HasValue)
            {
                task.CreatorId = remoteTask.CreatorId.Value;
            }
            task.OwnerId = remoteTask.OwnerId;
            // The priority copied here is the converted one when the caller sent 1 to 4.
            task.TaskPriorityId = remoteTask.TaskPriorityId;
            task.Name = remoteTask.Name;
            task.Description = remoteTask.Description;
            task.StartDate = remoteTask.StartDate;
            task.EndDate = remoteTask.EndDate;
            task.EstimatedEffort = remoteTask.EstimatedEffort;
            task.ActualEffort = remoteTask.ActualEffort;
            task.RemainingEffort = remoteTask.RemainingEffort;
            task.ConcurrencyDate = remoteTask.ConcurrencyDate;
        }
    }
}
