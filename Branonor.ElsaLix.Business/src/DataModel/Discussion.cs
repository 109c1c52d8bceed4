using System;

namespace Branonor.ElsaLix.DataModel
{
    /// <summary>
    /// A comment on an artifact, whatever the type of the artifact
    /// </summary>
    public interface IDiscussion
    {
        int DiscussionId { get; set; }
        int ArtifactId { get; set; }
        int CreatorId { get; set; }
        string CreatorName { get; set; }
        DateTime CreationDate { get; set; }
        string Text { get; set; }
        bool IsDeleted { get; set; }
        bool IsPermanent { get; set; }
    }

    /// <summary>
    /// The base of the comments of one type of artifact: each type keeps its comments in its own table
    /// (TST_REQUIREMENT_DISCUSSION, TST_RELEASE_DISCUSSION, ... as the first commit's Discussion class names them;
    /// the comments of the work items derive from it next to their artifacts)
    /// </summary>
    /// <remarks>CreatorName is not a column: it is the creator's full name, filled in from TST_USER_PROFILE when read</remarks>
    public abstract class Discussion : Entity, IDiscussion
    {
        /// <summary>Discussion id</summary>
        public int DiscussionId { get; set; }
        /// <summary>Artifact id</summary>
        public int ArtifactId { get; set; }
        /// <summary>Creator id</summary>
        public int CreatorId { get; set; }
        /// <summary>Creator name</summary>
        public string CreatorName { get; set; }
        /// <summary>Creation date</summary>
        public DateTime CreationDate { get; set; }
        /// <summary>Text</summary>
        public string Text { get; set; }
        /// <summary>Is deleted</summary>
        public bool IsDeleted { get; set; }
        /// <summary>Is permanent</summary>
        public bool IsPermanent { get; set; }
    }

    /// <summary>A comment on a document (TST_DOCUMENT_DISCUSSION)</summary>
    public class DocumentDiscussion : Discussion
    {
    }

    /// <summary>A comment on a requirement (TST_REQUIREMENT_DISCUSSION)</summary>
    public class RequirementDiscussion : Discussion
    {
    }

    /// <summary>A comment on a release (TST_RELEASE_DISCUSSION)</summary>
    public class ReleaseDiscussion : Discussion
    {
    }

    /// <summary>A comment on a task (TST_TASK_DISCUSSION)</summary>
    public class TaskDiscussion : Discussion
    {
    }

    /// <summary>A comment on a test case (TST_TEST_CASE_DISCUSSION)</summary>
    public class TestCaseDiscussion : Discussion
    {
    }

    /// <summary>A comment on a test set (TST_TEST_SET_DISCUSSION)</summary>
    public class TestSetDiscussion : Discussion
    {
    }

    /// <summary>
    /// A comment on an incident: an incident's comments are its resolutions (TST_INCIDENT_RESOLUTION), shown as a
    /// discussion (DiscussionId is the INCIDENT_RESOLUTION_ID, Text the RESOLUTION)
    /// </summary>
    public class IncidentDiscussion : Discussion
    {
    }
}
