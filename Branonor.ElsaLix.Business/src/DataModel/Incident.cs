using System;

namespace Branonor.ElsaLix.DataModel
{
    /// <summary>
    /// An incident of a project (table TST_INCIDENT)
    /// </summary>
    public partial class Incident : Artifact
    {
        /// <summary>The id of the incident</summary>
        public int IncidentId { get; set; }
        /// <summary>The id of the project</summary>
        public int ProjectId { get; set; }
        /// <summary>The id of the status</summary>
        public int IncidentStatusId { get; set; }
        /// <summary>The id of the type</summary>
        public int IncidentTypeId { get; set; }
        /// <summary>The id of the priority</summary>
        public int? PriorityId { get; set; }
        /// <summary>The id of the severity</summary>
        public int? SeverityId { get; set; }
        /// <summary>The id of the user who opened it</summary>
        public int OpenerId { get; set; }
        /// <summary>The id of the user who owns it</summary>
        public int? OwnerId { get; set; }
        /// <summary>The id of the release it was found in</summary>
        public int? DetectedReleaseId { get; set; }
        /// <summary>The id of the release it is to be fixed in</summary>
        public int? ResolvedReleaseId { get; set; }
        /// <summary>The id of the release the fix was verified in</summary>
        public int? VerifiedReleaseId { get; set; }
        /// <summary>The id of the build it was fixed in</summary>
        public int? FixedBuildId { get; set; }
        /// <summary>The ids of its components, serialized as a list</summary>
        public string ComponentIds { get; set; }
        /// <summary>The name</summary>
        public string Name { get; set; }
        /// <summary>The description</summary>
        public string Description { get; set; }
        /// <summary>Is it in the recycle bin</summary>
        public bool IsDeleted { get; set; }
        /// <summary>Does it have attachments</summary>
        public bool IsAttachments { get; set; }
        /// <summary>When work on it started</summary>
        public DateTime? StartDate { get; set; }
        /// <summary>When it was closed</summary>
        public DateTime? ClosedDate { get; set; }
        /// <summary>The estimated effort (minutes)</summary>
        public int? EstimatedEffort { get; set; }
        /// <summary>The effort spent (minutes)</summary>
        public int? ActualEffort { get; set; }
        /// <summary>The effort remaining (minutes)</summary>
        public int? RemainingEffort { get; set; }
        /// <summary>When it was created</summary>
        public DateTime CreationDate { get; set; }
        /// <summary>When it was last changed</summary>
        public DateTime LastUpdateDate { get; set; }
        /// <summary>The date used to detect concurrent changes</summary>
        public DateTime ConcurrencyDate { get; set; }

        /// <summary>The resolutions (comments) of the incident</summary>
        public TrackableCollection<IncidentResolution> Resolutions
        {
            get
            {
                if (resolutions == null)
                {
                    resolutions = new TrackableCollection<IncidentResolution>();
                }
                return resolutions;
            }
            set { resolutions = value; }
        }
        private TrackableCollection<IncidentResolution> resolutions;

        /// <summary>The test run steps the incident is linked to (TST_TEST_RUN_STEP_INCIDENT)</summary>
        public TrackableCollection<TestRunStep> TestRunSteps
        {
            get
            {
                if (testRunSteps == null)
                {
                    testRunSteps = new TrackableCollection<TestRunStep>();
                }
                return testRunSteps;
            }
            set { testRunSteps = value; }
        }
        private TrackableCollection<TestRunStep> testRunSteps;
    }

    /// <summary>
    /// An incident with the names of its lookups (view VW_INCIDENT_LIST)
    /// </summary>
    public partial class IncidentView : ArtifactListView
    {
        /// <summary>The type of the artifact the row shows</summary>
        public override ArtifactTypeEnum ArtifactType
        {
            get { return ArtifactTypeEnum.Incident; }
        }

        /// <summary>The id of the artifact the row shows</summary>
        public override int ArtifactId
        {
            get { return IncidentId; }
        }

        /// <summary>The id of the incident</summary>
        public int IncidentId { get; set; }
        /// <summary>The id of the project</summary>
        public int ProjectId { get; set; }
        /// <summary>The id of the status</summary>
        public int IncidentStatusId { get; set; }
        /// <summary>The id of the type</summary>
        public int IncidentTypeId { get; set; }
        /// <summary>The id of the priority</summary>
        public int? PriorityId { get; set; }
        /// <summary>The id of the severity</summary>
        public int? SeverityId { get; set; }
        /// <summary>The id of the opener</summary>
        public int OpenerId { get; set; }
        /// <summary>The id of the owner</summary>
        public int? OwnerId { get; set; }
        /// <summary>The id of the release it was found in</summary>
        public int? DetectedReleaseId { get; set; }
        /// <summary>The id of the release it is to be fixed in</summary>
        public int? ResolvedReleaseId { get; set; }
        /// <summary>The id of the release the fix was verified in</summary>
        public int? VerifiedReleaseId { get; set; }
        /// <summary>The id of the build it was fixed in</summary>
        public int? FixedBuildId { get; set; }
        /// <summary>The ids of its components, serialized as a list</summary>
        public string ComponentIds { get; set; }
        /// <summary>The name</summary>
        public string Name { get; set; }
        /// <summary>The description</summary>
        public string Description { get; set; }
        /// <summary>Is it in the recycle bin</summary>
        public bool IsDeleted { get; set; }
        /// <summary>Does it have attachments</summary>
        public bool IsAttachments { get; set; }
        /// <summary>When work on it started</summary>
        public DateTime? StartDate { get; set; }
        /// <summary>When it was closed</summary>
        public DateTime? ClosedDate { get; set; }
        /// <summary>The estimated effort (minutes)</summary>
        public int? EstimatedEffort { get; set; }
        /// <summary>The effort spent (minutes)</summary>
        public int? ActualEffort { get; set; }
        /// <summary>The effort remaining (minutes)</summary>
        public int? RemainingEffort { get; set; }
        /// <summary>When it was created</summary>
        public DateTime CreationDate { get; set; }
        /// <summary>When it was last changed</summary>
        public DateTime LastUpdateDate { get; set; }
        /// <summary>The date used to detect concurrent changes</summary>
        public DateTime ConcurrencyDate { get; set; }
        /// <summary>The name of the status</summary>
        public string IncidentStatusName { get; set; }
        /// <summary>Is the status an open one</summary>
        public bool IncidentStatusIsOpenStatus { get; set; }
        /// <summary>The name of the type</summary>
        public string IncidentTypeName { get; set; }
        /// <summary>The name of the priority</summary>
        public string PriorityName { get; set; }
        /// <summary>The colour of the priority</summary>
        public string PriorityColor { get; set; }
        /// <summary>The name of the severity</summary>
        public string SeverityName { get; set; }
        /// <summary>The colour of the severity</summary>
        public string SeverityColor { get; set; }
        /// <summary>The full name of the opener</summary>
        public string OpenerName { get; set; }
        /// <summary>The full name of the owner</summary>
        public string OwnerName { get; set; }
        /// <summary>The version number of the detected release</summary>
        public string DetectedReleaseVersionNumber { get; set; }
        /// <summary>The version number of the resolved release</summary>
        public string ResolvedReleaseVersionNumber { get; set; }
        /// <summary>The version number of the verified release</summary>
        public string VerifiedReleaseVersionNumber { get; set; }
        /// <summary>The name of the build it was fixed in</summary>
        public string FixedBuildName { get; set; }
    }

    /// <summary>
    /// An incident priority of a project template (table TST_INCIDENT_PRIORITY)
    /// </summary>
    public class IncidentPriority : Entity
    {
        /// <summary>The id</summary>
        public int PriorityId { get; set; }
        /// <summary>The id of the project template</summary>
        public int ProjectTemplateId { get; set; }
        /// <summary>The name</summary>
        public string Name { get; set; }
        /// <summary>The colour (hex, without #)</summary>
        public string Color { get; set; }
        /// <summary>Is it in use</summary>
        public bool IsActive { get; set; }
        /// <summary>The score (1 = highest)</summary>
        public int Score { get; set; }
    }

    /// <summary>
    /// An incident severity of a project template (table TST_INCIDENT_SEVERITY)
    /// </summary>
    public class IncidentSeverity : Entity
    {
        /// <summary>The id</summary>
        public int SeverityId { get; set; }
        /// <summary>The id of the project template</summary>
        public int ProjectTemplateId { get; set; }
        /// <summary>The name</summary>
        public string Name { get; set; }
        /// <summary>The colour (hex, without #)</summary>
        public string Color { get; set; }
        /// <summary>Is it in use</summary>
        public bool IsActive { get; set; }
        /// <summary>The score (1 = highest)</summary>
        public int Score { get; set; }
    }

    /// <summary>
    /// An incident status of a project template (table TST_INCIDENT_STATUS)
    /// </summary>
    public class IncidentStatus : Entity
    {
        /// <summary>The id</summary>
        public int IncidentStatusId { get; set; }
        /// <summary>The id of the project template</summary>
        public int ProjectTemplateId { get; set; }
        /// <summary>The name</summary>
        public string Name { get; set; }
        /// <summary>Is it in use</summary>
        public bool IsActive { get; set; }
        /// <summary>Is an incident in this status still open</summary>
        public bool IsOpenStatus { get; set; }
        /// <summary>Is it the status of new incidents</summary>
        public bool IsDefault { get; set; }
        /// <summary>The display order</summary>
        public int Position { get; set; }
    }

    /// <summary>
    /// An incident type of a project template (table TST_INCIDENT_TYPE)
    /// </summary>
    public class IncidentType : Entity
    {
        /// <summary>The id</summary>
        public int IncidentTypeId { get; set; }
        /// <summary>The id of the project template</summary>
        public int ProjectTemplateId { get; set; }
        /// <summary>The id of the workflow used by the type</summary>
        public int WorkflowId { get; set; }
        /// <summary>The name</summary>
        public string Name { get; set; }
        /// <summary>Is it in use</summary>
        public bool IsActive { get; set; }
        /// <summary>Is it an issue</summary>
        public bool IsIssue { get; set; }
        /// <summary>Is it a risk</summary>
        public bool IsRisk { get; set; }
        /// <summary>Is it the type of new incidents</summary>
        public bool IsDefault { get; set; }
        /// <summary>The display order</summary>
        public int Position { get; set; }
    }

    /// <summary>
    /// A resolution (comment) of an incident (table TST_INCIDENT_RESOLUTION)
    /// </summary>
    public class IncidentResolution : Entity
    {
        /// <summary>The id of the resolution</summary>
        public int IncidentResolutionId { get; set; }
        /// <summary>The id of the incident</summary>
        public int IncidentId { get; set; }
        /// <summary>The id of the user who wrote it</summary>
        public int CreatorId { get; set; }
        /// <summary>The text</summary>
        public string Resolution { get; set; }
        /// <summary>When it was written</summary>
        public DateTime CreationDate { get; set; }

        /// <summary>The user who wrote it</summary>
        public User Creator { get; set; }
    }
}
