using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

//Data Model
using Branonor.ElsaLix.Web.Services.Utils;

namespace Branonor.ElsaLix.Web.Services.v6_0.DataObjects
{
    /// <summary>
    /// Represents a single requirement artifact in the system
    /// </summary>
    public class RemoteRequirement : RemoteArtifact
    {
        /// <summary>
        /// The id of the requirement (null when creating a new one)
        /// </summary>
        public int? RequirementId;

        /// <summary>
        /// The status of the requirement (null uses the default status)
        /// </summary>
        public int? StatusId;

        /// <summary>
        /// The type of requirement
        /// </summary>
        public int RequirementTypeId;

        /// <summary>
        /// The id of the user that wrote the requirement (null uses the authenticated user)
        /// </summary>
        public int? AuthorId;

        /// <summary>
        /// The id of the user that the requirement is assigned to
        /// </summary>
        public int? OwnerId;

        /// <summary>
        /// The importance of the requirement
        /// </summary>
        public int? ImportanceId;

        /// <summary>
        /// The release/iteration that the requirement is scheduled for
        /// </summary>
        public int? ReleaseId;

        /// <summary>
        /// The component that the requirement belongs to
        /// </summary>
        public int? ComponentId;

        /// <summary>
        /// The name of the requirement
        /// </summary>
        public string Name;

        /// <summary>
        /// The detailed description of the requirement
        /// </summary>
        public string Description;

        /// <summary>
        /// The estimate of the requirement in story points
        /// </summary>
        public decimal? EstimatePoints;

        /// <summary>
        /// The steps (scenario) of the requirement
        /// </summary>
        public List<RemoteRequirementStep> Steps;
    }

    /// <summary>
    /// Represents a single release/iteration artifact in the system
    /// </summary>
    public class RemoteRelease : RemoteArtifact
    {
        /// <summary>
        /// The id of the release (null when creating a new one)
        /// </summary>
        public int? ReleaseId;

        /// <summary>
        /// The id of the user that created the release (null uses the authenticated user)
        /// </summary>
        public int? CreatorId;

        /// <summary>
        /// The id of the user that owns the release
        /// </summary>
        public int? OwnerId;

        /// <summary>
        /// The name of the release
        /// </summary>
        public string Name;

        /// <summary>
        /// The description of the release
        /// </summary>
        public string Description;

        /// <summary>
        /// The version number of the release
        /// </summary>
        public string VersionNumber;

        /// <summary>
        /// The status of the release
        /// </summary>
        public int ReleaseStatusId;

        /// <summary>
        /// The type of release (major release, minor release, iteration, phase)
        /// </summary>
        public int ReleaseTypeId;

        /// <summary>
        /// The date the release starts
        /// </summary>
        public DateTime StartDate;

        /// <summary>
        /// The date the release ends
        /// </summary>
        public DateTime EndDate;

        /// <summary>
        /// The number of resources working on the release
        /// </summary>
        public decimal ResourceCount;

        /// <summary>
        /// The number of non-working days in the release
        /// </summary>
        public int DaysNonWorking;
    }

    /// <summary>
    /// Represents a single incident artifact in the system
    /// </summary>
    public class RemoteIncident : RemoteArtifact
    {
        /// <summary>
        /// The id of the incident (null when creating a new one)
        /// </summary>
        public int? IncidentId;

        /// <summary>
        /// The priority of the incident
        /// </summary>
        public int? PriorityId;

        /// <summary>
        /// The severity of the incident
        /// </summary>
        public int? SeverityId;

        /// <summary>
        /// The status of the incident (null uses the default status)
        /// </summary>
        public int? IncidentStatusId;

        /// <summary>
        /// The type of the incident (null uses the default type)
        /// </summary>
        public int? IncidentTypeId;

        /// <summary>
        /// The id of the user that detected the incident (null uses the authenticated user)
        /// </summary>
        public int? OpenerId;

        /// <summary>
        /// The id of the user that the incident is assigned to
        /// </summary>
        public int? OwnerId;

        /// <summary>
        /// The ids of the test run steps that the incident is linked to
        /// </summary>
        public List<int> TestRunStepIds;

        /// <summary>
        /// The release the incident was detected in
        /// </summary>
        public int? DetectedReleaseId;

        /// <summary>
        /// The release the incident is resolved in
        /// </summary>
        public int? ResolvedReleaseId;

        /// <summary>
        /// The release the fix was verified in
        /// </summary>
        public int? VerifiedReleaseId;

        /// <summary>
        /// The name of the incident
        /// </summary>
        public string Name;

        /// <summary>
        /// The description of the incident
        /// </summary>
        public string Description;

        /// <summary>
        /// The date the incident was created (null uses the current date)
        /// </summary>
        public DateTime? CreationDate;

        /// <summary>
        /// The date work on the incident started
        /// </summary>
        public DateTime? StartDate;

        /// <summary>
        /// The date the incident was closed
        /// </summary>
        public DateTime? ClosedDate;

        /// <summary>
        /// The estimated effort (in minutes)
        /// </summary>
        public int? EstimatedEffort;

        /// <summary>
        /// The actual effort (in minutes)
        /// </summary>
        public int? ActualEffort;

        /// <summary>
        /// The remaining effort (in minutes)
        /// </summary>
        public int? RemainingEffort;

        /// <summary>
        /// The build that the incident was fixed in
        /// </summary>
        public int? FixedBuildId;

        /// <summary>
        /// The ids of the components that the incident belongs to
        /// </summary>
        public List<int> ComponentIds;
    }

    /// <summary>
    /// Represents a single task artifact in the system
    /// </summary>
    public class RemoteTask : RemoteArtifact
    {
        /// <summary>
        /// The id of the task (null when creating a new one)
        /// </summary>
        public int? TaskId;

        /// <summary>
        /// The status of the task
        /// </summary>
        public int TaskStatusId;

        /// <summary>
        /// The type of the task (null uses the default type)
        /// </summary>
        public int? TaskTypeId;

        /// <summary>
        /// The folder the task is stored in
        /// </summary>
        public int? TaskFolderId;

        /// <summary>
        /// The requirement the task belongs to
        /// </summary>
        public int? RequirementId;

        /// <summary>
        /// The risk the task belongs to
        /// </summary>
        public int? RiskId;

        /// <summary>
        /// The release/iteration the task is scheduled for
        /// </summary>
        public int? ReleaseId;

        /// <summary>
        /// The id of the user that created the task (null uses the authenticated user)
        /// </summary>
        public int? CreatorId;

        /// <summary>
        /// The id of the user that the task is assigned to
        /// </summary>
        public int? OwnerId;

        /// <summary>
        /// The priority of the task
        /// </summary>
        public int? TaskPriorityId;

        /// <summary>
        /// The name of the task
        /// </summary>
        public string Name;

        /// <summary>
        /// The description of the task
        /// </summary>
        public string Description;

        /// <summary>
        /// The date the task starts
        /// </summary>
        public DateTime? StartDate;

        /// <summary>
        /// The date the task ends
        /// </summary>
        public DateTime? EndDate;

        /// <summary>
        /// The estimated effort (in minutes)
        /// </summary>
        public int? EstimatedEffort;

        /// <summary>
        /// The actual effort (in minutes)
        /// </summary>
        public int? ActualEffort;

        /// <summary>
        /// The remaining effort (in minutes)
        /// </summary>
        public int? RemainingEffort;
    }

    /// <summary>
    /// Represents a task folder in the system
    /// </summary>
    public class RemoteTaskFolder
    {
        /// <summary>
        /// The id of the folder (null when creating a new one)
        /// </summary>
        public int? TaskFolderId;

        /// <summary>
        /// The id of the project
        /// </summary>
        public int ProjectId;

        /// <summary>
        /// The indent level of the folder
        /// </summary>
        [ReadOnly]
        public string IndentLevel;

        /// <summary>
        /// The name of the folder
        /// </summary>
        public string Name;

        /// <summary>
        /// The id of the parent folder (null for a root folder)
        /// </summary>
        public int? ParentTaskFolderId;
    }

    /// <summary>
    /// Represents a single test case artifact in the system
    /// </summary>
    public class RemoteTestCase : RemoteArtifact
    {
        /// <summary>
        /// The id of the test case (null when creating a new one)
        /// </summary>
        public int? TestCaseId;

        /// <summary>
        /// The execution status of the last run of the test case
        /// </summary>
        public int? ExecutionStatusId;

        /// <summary>
        /// The id of the user that wrote the test case (null uses the authenticated user)
        /// </summary>
        public int? AuthorId;

        /// <summary>
        /// The id of the user that the test case is assigned to
        /// </summary>
        public int? OwnerId;

        /// <summary>
        /// The priority of the test case
        /// </summary>
        public int? TestCasePriorityId;

        /// <summary>
        /// The type of the test case
        /// </summary>
        public int TestCaseTypeId;

        /// <summary>
        /// The status of the test case
        /// </summary>
        public int TestCaseStatusId;

        /// <summary>
        /// The folder the test case is stored in
        /// </summary>
        public int? TestCaseFolderId;

        /// <summary>
        /// The ids of the components that the test case belongs to
        /// </summary>
        public List<int> ComponentIds;

        /// <summary>
        /// The automation engine used to run the test case
        /// </summary>
        public int? AutomationEngineId;

        /// <summary>
        /// The attachment holding the automated test script
        /// </summary>
        public int? AutomationAttachmentId;

        /// <summary>
        /// The name of the test case
        /// </summary>
        public string Name;

        /// <summary>
        /// The description of the test case
        /// </summary>
        public string Description;

        /// <summary>
        /// The date the test case was created
        /// </summary>
        public DateTime CreationDate;

        /// <summary>
        /// The date the test case was last updated
        /// </summary>
        public DateTime LastUpdateDate;

        /// <summary>
        /// The date the test case was last executed
        /// </summary>
        public DateTime? ExecutionDate;

        /// <summary>
        /// The estimated duration (in minutes)
        /// </summary>
        public int? EstimatedDuration;

        /// <summary>
        /// The actual duration of the last run (in minutes)
        /// </summary>
        public int? ActualDuration;

        /// <summary>
        /// The name of the author
        /// </summary>
        [ReadOnly]
        public string AuthorName;

        /// <summary>
        /// The name of the owner
        /// </summary>
        [ReadOnly]
        public string OwnerName;

        /// <summary>
        /// The name of the project
        /// </summary>
        [ReadOnly]
        public string ProjectName;

        /// <summary>
        /// The name of the priority
        /// </summary>
        [ReadOnly]
        public string TestCasePriorityName;

        /// <summary>
        /// The name of the status
        /// </summary>
        [ReadOnly]
        public string TestCaseStatusName;

        /// <summary>
        /// The name of the type
        /// </summary>
        [ReadOnly]
        public string TestCaseTypeName;

        /// <summary>
        /// The name of the execution status
        /// </summary>
        [ReadOnly]
        public string ExecutionStatusName;

        /// <summary>
        /// The test steps of the test case
        /// </summary>
        public List<RemoteTestStep> TestSteps;

        /// <summary>
        /// Is the test case suspect (a linked requirement has changed)
        /// </summary>
        [ReadOnly]
        public bool IsSuspect;

        /// <summary>
        /// Does the test case have test steps
        /// </summary>
        [ReadOnly]
        public bool IsTestSteps;
    }

    /// <summary>
    /// Represents a test case folder in the system
    /// </summary>
    public class RemoteTestCaseFolder
    {
        /// <summary>
        /// The id of the folder (null when creating a new one)
        /// </summary>
        public int? TestCaseFolderId;

        /// <summary>
        /// The id of the project
        /// </summary>
        public int ProjectId;

        /// <summary>
        /// The indent level of the folder
        /// </summary>
        [ReadOnly]
        public string IndentLevel;

        /// <summary>
        /// The name of the folder
        /// </summary>
        public string Name;

        /// <summary>
        /// The description of the folder
        /// </summary>
        public string Description;

        /// <summary>
        /// The date the folder was last updated
        /// </summary>
        public DateTime LastUpdateDate;

        /// <summary>
        /// The date of the last execution of a test case in the folder
        /// </summary>
        [ReadOnly]
        public DateTime? ExecutionDate;

        /// <summary>
        /// The estimated duration of the test cases in the folder
        /// </summary>
        [ReadOnly]
        public int? EstimatedDuration;

        /// <summary>
        /// The name of the project
        /// </summary>
        public string ProjectName;

        /// <summary>
        /// The id of the parent folder (null for a root folder)
        /// </summary>
        public int? ParentTestCaseFolderId;

        /// <summary>
        /// The actual duration of the test cases in the folder
        /// </summary>
        public int? ActualDuration;

        /// <summary>
        /// Number of blocked test runs
        /// </summary>
        public int CountBlocked;

        /// <summary>
        /// Number of caution test runs
        /// </summary>
        public int CountCaution;

        /// <summary>
        /// Number of failed test runs
        /// </summary>
        public int CountFailed;

        /// <summary>
        /// Number of not applicable test runs
        /// </summary>
        public int CountNotApplicable;

        /// <summary>
        /// Number of test cases not run
        /// </summary>
        public int CountNotRun;

        /// <summary>
        /// Number of passed test runs
        /// </summary>
        public int CountPassed;
    }

    /// <summary>
    /// Represents a single test step of a test case
    /// </summary>
    public class RemoteTestStep : RemoteArtifact
    {
        /// <summary>
        /// The id of the test step (null when creating a new one)
        /// </summary>
        public int? TestStepId;

        /// <summary>
        /// The id of the test case the step belongs to
        /// </summary>
        public int TestCaseId;

        /// <summary>
        /// The execution status of the last run of the step
        /// </summary>
        public int? ExecutionStatusId;

        /// <summary>
        /// The position of the step in the test case
        /// </summary>
        public int Position;

        /// <summary>
        /// The description of the step
        /// </summary>
        public string Description;

        /// <summary>
        /// The expected result of the step
        /// </summary>
        public string ExpectedResult;

        /// <summary>
        /// The sample data of the step
        /// </summary>
        public string SampleData;

        /// <summary>
        /// The id of the linked test case (if the step is a link)
        /// </summary>
        public int? LinkedTestCaseId;

        /// <summary>
        /// The date the step was last updated
        /// </summary>
        public DateTime LastUpdateDate;
    }

    /// <summary>
    /// Represents a parameter of a test case
    /// </summary>
    public class RemoteTestCaseParameter
    {
        /// <summary>
        /// The id of the parameter (null when creating a new one)
        /// </summary>
        public int? TestCaseParameterId;

        /// <summary>
        /// The id of the test case
        /// </summary>
        public int TestCaseId;

        /// <summary>
        /// The name of the parameter
        /// </summary>
        public string Name;

        /// <summary>
        /// The default value of the parameter
        /// </summary>
        public string DefaultValue;
    }

    /// <summary>
    /// Represents a parameter value passed to a linked test step
    /// </summary>
    public class RemoteTestStepParameter
    {
        /// <summary>
        /// The name of the parameter
        /// </summary>
        public string Name;

        /// <summary>
        /// The value of the parameter
        /// </summary>
        public string Value;
    }

    /// <summary>
    /// Represents a single test set artifact in the system
    /// </summary>
    public class RemoteTestSet : RemoteArtifact
    {
        /// <summary>
        /// The id of the test set (null when creating a new one)
        /// </summary>
        public int? TestSetId;

        /// <summary>
        /// The indent level of the test set
        /// </summary>
        public string IndentLevel;

        /// <summary>
        /// The status of the test set
        /// </summary>
        public int TestSetStatusId;

        /// <summary>
        /// The id of the user that created the test set (null uses the authenticated user)
        /// </summary>
        public int? CreatorId;

        /// <summary>
        /// The id of the user that the test set is assigned to
        /// </summary>
        public int? OwnerId;

        /// <summary>
        /// The release/iteration the test set is scheduled for
        /// </summary>
        public int? ReleaseId;

        /// <summary>
        /// The automation host that runs the test set
        /// </summary>
        public int? AutomationHostId;

        /// <summary>
        /// The type of test run (manual or automated)
        /// </summary>
        public int? TestRunTypeId;

        /// <summary>
        /// How often the test set recurs
        /// </summary>
        public int? RecurrenceId;

        /// <summary>
        /// The name of the test set
        /// </summary>
        public string Name;

        /// <summary>
        /// The description of the test set
        /// </summary>
        public string Description;

        /// <summary>
        /// The date the test set was created
        /// </summary>
        public DateTime CreationDate;

        /// <summary>
        /// The date the test set was last updated
        /// </summary>
        public DateTime LastUpdateDate;

        /// <summary>
        /// The date the test set is planned to be executed
        /// </summary>
        public DateTime? PlannedDate;

        /// <summary>
        /// The date the test set was last executed
        /// </summary>
        public DateTime? ExecutionDate;

        /// <summary>
        /// Number of passed test cases
        /// </summary>
        [ReadOnly]
        public int? CountPassed;

        /// <summary>
        /// Number of failed test cases
        /// </summary>
        [ReadOnly]
        public int? CountFailed;

        /// <summary>
        /// Number of caution test cases
        /// </summary>
        [ReadOnly]
        public int? CountCaution;

        /// <summary>
        /// Number of blocked test cases
        /// </summary>
        [ReadOnly]
        public int? CountBlocked;

        /// <summary>
        /// Number of test cases not run
        /// </summary>
        [ReadOnly]
        public int? CountNotRun;

        /// <summary>
        /// Number of not applicable test cases
        /// </summary>
        [ReadOnly]
        public int? CountNotApplicable;

        /// <summary>
        /// The name of the creator
        /// </summary>
        [ReadOnly]
        public string CreatorName;

        /// <summary>
        /// The name of the owner
        /// </summary>
        [ReadOnly]
        public string OwnerName;

        /// <summary>
        /// The name of the project
        /// </summary>
        [ReadOnly]
        public string ProjectName;

        /// <summary>
        /// The name of the status
        /// </summary>
        [ReadOnly]
        public string TestSetStatusName;

        /// <summary>
        /// The version number of the release
        /// </summary>
        [ReadOnly]
        public string ReleaseVersionNumber;

        /// <summary>
        /// The name of the recurrence
        /// </summary>
        [ReadOnly]
        public string RecurrenceName;

        /// <summary>
        /// The folder the test set is stored in
        /// </summary>
        public int? TestSetFolderId;

        /// <summary>
        /// The estimated duration (in minutes)
        /// </summary>
        [ReadOnly]
        public int? EstimatedDuration;

        /// <summary>
        /// The actual duration (in minutes)
        /// </summary>
        [ReadOnly]
        public int? ActualDuration;

        /// <summary>
        /// Is the test set scheduled automatically on a build
        /// </summary>
        public bool IsAutoScheduled;

        /// <summary>
        /// Is the test set populated dynamically from a query
        /// </summary>
        public bool IsDynamic;

        /// <summary>
        /// The query of a dynamic test set
        /// </summary>
        public string DynamicQuery;

        /// <summary>
        /// The test configuration set the test set runs against
        /// </summary>
        public int? TestConfigurationSetId;

        /// <summary>
        /// The interval (in seconds) after a build that an auto-scheduled test set runs
        /// </summary>
        public int? BuildExecuteTimeInterval;
    }

    /// <summary>
    /// Represents a test set folder in the system
    /// </summary>
    public class RemoteTestSetFolder
    {
        /// <summary>
        /// The id of the folder (null when creating a new one)
        /// </summary>
        public int? TestSetFolderId;

        /// <summary>
        /// The id of the project
        /// </summary>
        public int ProjectId;

        /// <summary>
        /// The indent level of the folder
        /// </summary>
        [ReadOnly]
        public string IndentLevel;

        /// <summary>
        /// The name of the folder
        /// </summary>
        public string Name;

        /// <summary>
        /// The description of the folder
        /// </summary>
        public string Description;

        /// <summary>
        /// The date the folder was created
        /// </summary>
        public DateTime CreationDate;

        /// <summary>
        /// The date the folder was last updated
        /// </summary>
        public DateTime LastUpdateDate;

        /// <summary>
        /// The date of the last execution of a test set in the folder
        /// </summary>
        [ReadOnly]
        public DateTime? ExecutionDate;

        /// <summary>
        /// The estimated duration of the test sets in the folder
        /// </summary>
        [ReadOnly]
        public int? EstimatedDuration;

        /// <summary>
        /// The name of the project
        /// </summary>
        public string ProjectName;

        /// <summary>
        /// The id of the parent folder (null for a root folder)
        /// </summary>
        public int? ParentTestSetFolderId;

        /// <summary>
        /// The actual duration of the test sets in the folder
        /// </summary>
        public int? ActualDuration;

        /// <summary>
        /// Number of blocked test cases
        /// </summary>
        public int CountBlocked;

        /// <summary>
        /// Number of caution test cases
        /// </summary>
        public int CountCaution;

        /// <summary>
        /// Number of failed test cases
        /// </summary>
        public int CountFailed;

        /// <summary>
        /// Number of not applicable test cases
        /// </summary>
        public int CountNotApplicable;

        /// <summary>
        /// Number of test cases not run
        /// </summary>
        public int CountNotRun;

        /// <summary>
        /// Number of passed test cases
        /// </summary>
        public int CountPassed;
    }

    /// <summary>
    /// Represents a parameter value set on a test set
    /// </summary>
    public class RemoteTestSetParameter
    {
        /// <summary>
        /// The id of the test set
        /// </summary>
        public int TestSetId;

        /// <summary>
        /// The id of the test case parameter
        /// </summary>
        public int TestCaseParameterId;

        /// <summary>
        /// The name of the parameter
        /// </summary>
        public string Name;

        /// <summary>
        /// The value of the parameter
        /// </summary>
        public string Value;
    }

    /// <summary>
    /// Represents a test case in a test set
    /// </summary>
    public class RemoteTestSetTestCaseMapping
    {
        /// <summary>
        /// The id of the test case entry in the test set
        /// </summary>
        public int TestSetTestCaseId;

        /// <summary>
        /// The id of the test set
        /// </summary>
        public int TestSetId;

        /// <summary>
        /// The id of the test case
        /// </summary>
        public int TestCaseId;

        /// <summary>
        /// The id of the user the test case entry is assigned to
        /// </summary>
        public int? OwnerId;
    }

    /// <summary>
    /// Represents a parameter value of one test case entry in a test set
    /// </summary>
    public class RemoteTestSetTestCaseParameter
    {
        /// <summary>
        /// The id of the test case entry in the test set
        /// </summary>
        public int TestSetTestCaseId;

        /// <summary>
        /// The id of the test case parameter
        /// </summary>
        public int TestCaseParameterId;

        /// <summary>
        /// The name of the parameter
        /// </summary>
        public string Name;

        /// <summary>
        /// The value of the parameter
        /// </summary>
        public string Value;
    }

    /// <summary>
    /// Represents a test run (base of the manual and automated test runs)
    /// </summary>
    public class RemoteTestRun : RemoteArtifact
    {
        /// <summary>
        /// The id of the test run (null when creating a new one)
        /// </summary>
        public int? TestRunId;

        /// <summary>
        /// The name of the test run
        /// </summary>
        public string Name;

        /// <summary>
        /// The id of the test case that was run
        /// </summary>
        public int TestCaseId;

        /// <summary>
        /// The type of test run (manual or automated)
        /// </summary>
        public int TestRunTypeId;

        /// <summary>
        /// The id of the user that ran the test (null uses the authenticated user)
        /// </summary>
        public int? TesterId;

        /// <summary>
        /// The execution status of the test run
        /// </summary>
        public int ExecutionStatusId;

        /// <summary>
        /// The release the test was run against
        /// </summary>
        public int? ReleaseId;

        /// <summary>
        /// The test set the test was run from
        /// </summary>
        public int? TestSetId;

        /// <summary>
        /// The test case entry of the test set the test was run from
        /// </summary>
        public int? TestSetTestCaseId;

        /// <summary>
        /// The date the test run started
        /// </summary>
        public DateTime StartDate;

        /// <summary>
        /// The date the test run ended
        /// </summary>
        public DateTime? EndDate;

        /// <summary>
        /// The build the test was run against
        /// </summary>
        public int? BuildId;

        /// <summary>
        /// The estimated duration (in minutes)
        /// </summary>
        public int? EstimatedDuration;

        /// <summary>
        /// The actual duration (in minutes)
        /// </summary>
        public int? ActualDuration;
    }

    /// <summary>
    /// Represents a single step of a test run
    /// </summary>
    public class RemoteTestRunStep
    {
        /// <summary>
        /// The id of the test run step (null when creating a new one)
        /// </summary>
        public int? TestRunStepId;

        /// <summary>
        /// The id of the test run
        /// </summary>
        public int TestRunId;

        /// <summary>
        /// The id of the test step that was run
        /// </summary>
        public int? TestStepId;

        /// <summary>
        /// The id of the test case the step belongs to
        /// </summary>
        public int? TestCaseId;

        /// <summary>
        /// The execution status of the step
        /// </summary>
        public int ExecutionStatusId;

        /// <summary>
        /// The position of the step
        /// </summary>
        [ReadOnly]
        public int Position;

        /// <summary>
        /// The description of the step
        /// </summary>
        [ReadOnly]
        public string Description;

        /// <summary>
        /// The expected result of the step
        /// </summary>
        [ReadOnly]
        public string ExpectedResult;

        /// <summary>
        /// The sample data of the step
        /// </summary>
        [ReadOnly]
        public string SampleData;

        /// <summary>
        /// The actual result of the step
        /// </summary>
        public string ActualResult;

        /// <summary>
        /// The actual duration (in minutes)
        /// </summary>
        public int? ActualDuration;

        /// <summary>
        /// The date the step started
        /// </summary>
        public DateTime? StartDate;

        /// <summary>
        /// The date the step ended
        /// </summary>
        public DateTime? EndDate;
    }

    /// <summary>
    /// Represents a document (attachment) in the system
    /// </summary>
    public class RemoteDocument : RemoteArtifact
    {
        /// <summary>
        /// The id of the document (null when creating a new one)
        /// </summary>
        public int? AttachmentId;

        /// <summary>
        /// The folder the document is stored in (null uses the default folder)
        /// </summary>
        public int? ProjectAttachmentFolderId;

        /// <summary>
        /// The type of the document (null uses the default type)
        /// </summary>
        public int? DocumentTypeId;

        /// <summary>
        /// The status of the document (null uses the default status)
        /// </summary>
        public int? DocumentStatusId;

        /// <summary>
        /// The id of the user that uploaded the document (null uses the authenticated user)
        /// </summary>
        public int? AuthorId;

        /// <summary>
        /// The filename of a file or the address of a URL
        /// </summary>
        public string FilenameOrUrl;

        /// <summary>
        /// The description of the document
        /// </summary>
        public string Description;

        /// <summary>
        /// The version number of the current version
        /// </summary>
        public string CurrentVersion;

        /// <summary>
        /// The artifacts that the document is attached to
        /// </summary>
        public List<RemoteLinkedArtifact> AttachedArtifacts;

        /// <summary>
        /// The versions of the document
        /// </summary>
        public List<RemoteDocumentVersion> Versions;
    }

    /// <summary>
    /// Represents an association (link) between two artifacts
    /// </summary>
    public class RemoteAssociation
    {
        /// <summary>
        /// The id of the association (null when creating a new one)
        /// </summary>
        public int? ArtifactLinkId;

        /// <summary>
        /// The id of the artifact the association starts from
        /// </summary>
        public int SourceArtifactId;

        /// <summary>
        /// The type of the artifact the association starts from
        /// </summary>
        public int SourceArtifactTypeId;

        /// <summary>
        /// The id of the artifact the association points to
        /// </summary>
        public int DestArtifactId;

        /// <summary>
        /// The type of the artifact the association points to
        /// </summary>
        public int DestArtifactTypeId;

        /// <summary>
        /// The type of association
        /// </summary>
        public int ArtifactLinkTypeId;

        /// <summary>
        /// The id of the user that created the association (null uses the authenticated user)
        /// </summary>
        public int? CreatorId;

        /// <summary>
        /// The comment on the association
        /// </summary>
        public string Comment;

        /// <summary>
        /// The date the association was created (null uses the current date)
        /// </summary>
        public DateTime? CreationDate;
    }

    /// <summary>
    /// Represents a user's subscription to changes of an artifact
    /// </summary>
    public class RemoteArtifactSubscription
    {
        /// <summary>
        /// The id of the subscribed artifact
        /// </summary>
        public int ArtifactId;

        /// <summary>
        /// The type of the subscribed artifact
        /// </summary>
        public int ArtifactTypeId;

        /// <summary>
        /// The name of the subscribed artifact
        /// </summary>
        public string ArtifactName;

        /// <summary>
        /// The description of the subscribed artifact
        /// </summary>
        public string ArtifactDescription;

        /// <summary>
        /// The name of the artifact type
        /// </summary>
        public string ArtifactTypeName;

        /// <summary>
        /// The date the artifact was last updated
        /// </summary>
        public DateTime? LastUpdateDate;

        /// <summary>
        /// The id of the project of the artifact
        /// </summary>
        public int ProjectId;

        /// <summary>
        /// The name of the project of the artifact
        /// </summary>
        public string ProjectName;

        /// <summary>
        /// The id of the subscribed user
        /// </summary>
        public int UserId;

        /// <summary>
        /// The full name of the subscribed user
        /// </summary>
        public string UserFullName;
    }

    /// <summary>
    /// Represents one set of changes made to an artifact at the same time
    /// </summary>
    public class RemoteHistoryChangeSet
    {
        /// <summary>
        /// The id of the change set
        /// </summary>
        public long ChangeSetId;

        /// <summary>
        /// The id of the project
        /// </summary>
        public int ProjectId;

        /// <summary>
        /// The id of the user that made the changes
        /// </summary>
        public int UserId;

        /// <summary>
        /// The full name of the user that made the changes
        /// </summary>
        public string UserFullName;

        /// <summary>
        /// The type of the changed artifact
        /// </summary>
        public int ArtifactTypeId;

        /// <summary>
        /// The id of the changed artifact
        /// </summary>
        public int ArtifactId;

        /// <summary>
        /// The name of the changed artifact
        /// </summary>
        public string ArtifactDesc;

        /// <summary>
        /// The date of the changes
        /// </summary>
        public DateTime ChangeDate;

        /// <summary>
        /// The type of change (modified, deleted, added, ...)
        /// </summary>
        public int ChangeTypeId;

        /// <summary>
        /// The name of the type of change
        /// </summary>
        public string ChangeTypeName;

        /// <summary>
        /// The individual field changes
        /// </summary>
        public List<RemoteHistoryChange> Changes;
    }
}
