using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;

namespace Branonor.ElsaLix.Web.Services.v4_0.DataObjects
{
    /// <summary>
    /// Populates the data objects of the v4.0 web services from the entities of the business layer
    /// </summary>
    public static class PopulationFunctions
    {
        #region Filters and Sorts

        /// <summary>
        /// Converts the filters passed to the web service into the filter collection that the business layer takes
        /// </summary>
        /// <param name="remoteFilters">The filters (may be null)</param>
        /// <returns>The filters by property name (an int, a string or a date range)</returns>
        public static Hashtable PopulateFilters(List<RemoteFilter> remoteFilters)
        {
            Hashtable filters = new Hashtable();
            if (remoteFilters == null)
            {
                return filters;
            }
            foreach (RemoteFilter remoteFilter in remoteFilters)
            {
                if (remoteFilter == null || String.IsNullOrEmpty(remoteFilter.PropertyName))
                {
                    continue;
                }
                if (remoteFilter.IntValue.HasValue)
                {
                    filters[remoteFilter.PropertyName] = remoteFilter.IntValue.Value;
                }
                else if (!String.IsNullOrEmpty(remoteFilter.StringValue))
                {
                    filters[remoteFilter.PropertyName] = remoteFilter.StringValue;
                }
                else if (remoteFilter.DateRangeValue != null)
                {
                    Common.DateRange dateRange = new Common.DateRange();
                    dateRange.StartDate = remoteFilter.DateRangeValue.StartDate;
                    dateRange.EndDate = remoteFilter.DateRangeValue.EndDate;
                    filters[remoteFilter.PropertyName] = dateRange;
                }
            }
            return filters;
        }

        /// <summary>
        /// Converts the sort passed to the web service into the sort expression that the business layer takes
        /// </summary>
        /// <param name="remoteSort">The sort</param>
        /// <returns>The sort expression ("Property ASC" or "Property DESC")</returns>
        public static string PopulateSort(RemoteSort remoteSort)
        {
            if (remoteSort == null || String.IsNullOrEmpty(remoteSort.PropertyName))
            {
                return "";
            }
            return remoteSort.PropertyName + (remoteSort.SortAscending ? " ASC" : " DESC");
        }

        #endregion

        #region Custom Properties

        /// <summary>
        /// Populates the custom properties of a data object from the custom property values of its artifact
        /// </summary>
        /// <param name="remoteArtifact">The data object</param>
        /// <param name="artifactCustomProperty">The custom property values, with their definitions (may be null)</param>
        public static void PopulateCustomProperties(RemoteArtifact remoteArtifact, ArtifactCustomProperty artifactCustomProperty)
        {
            remoteArtifact.CustomProperties = new List<RemoteArtifactCustomProperty>();
            if (artifactCustomProperty == null || artifactCustomProperty.CustomPropertyDefinitions == null)
            {
                return;
            }
            foreach (CustomProperty customProperty in artifactCustomProperty.CustomPropertyDefinitions)
            {
                if (customProperty.IsDeleted)
                {
                    continue;
                }
                string value = artifactCustomProperty.CustomProperty(customProperty.PropertyNumber) as string;
                remoteArtifact.CustomProperties.Add(CreateRemoteCustomProperty(customProperty, value));
            }
        }

        /// <summary>
        /// Populates the custom properties of a data object from the custom property fields (Custom_01 ...) of the artifact's row
        /// </summary>
        /// <param name="remoteArtifact">The data object</param>
        /// <param name="artifact">The artifact's row (a row without the fields gives no values)</param>
        /// <param name="customProperties">The definitions of the artifact type's custom properties</param>
        public static void PopulateCustomProperties(RemoteArtifact remoteArtifact, Entity artifact, List<CustomProperty> customProperties)
        {
            remoteArtifact.CustomProperties = new List<RemoteArtifactCustomProperty>();
            if (artifact == null || customProperties == null)
            {
                return;
            }
            foreach (CustomProperty customProperty in customProperties)
            {
                PropertyInfo fieldProperty = artifact.GetType().GetProperty(customProperty.CustomPropertyFieldName, BindingFlags.Public | BindingFlags.Instance);
                if (customProperty.IsDeleted || fieldProperty == null)
                {
                    continue;
                }
                string value = fieldProperty.GetValue(artifact, null) as string;
                remoteArtifact.CustomProperties.Add(CreateRemoteCustomProperty(customProperty, value));
            }
        }

        /// <summary>
        /// Makes the data object of one custom property value, typed by its definition
        /// </summary>
        private static RemoteArtifactCustomProperty CreateRemoteCustomProperty(CustomProperty customProperty, string value)
        {
            RemoteArtifactCustomProperty remoteProperty = new RemoteArtifactCustomProperty();
            remoteProperty.PropertyNumber = customProperty.PropertyNumber;
            switch ((CustomProperty.CustomPropertyTypeEnum)customProperty.CustomPropertyTypeId)
            {
                case CustomProperty.CustomPropertyTypeEnum.Boolean:
                    remoteProperty.BooleanValue = value.FromDatabaseSerialization_Boolean();
                    break;
                case CustomProperty.CustomPropertyTypeEnum.Integer:
                case CustomProperty.CustomPropertyTypeEnum.List:
                case CustomProperty.CustomPropertyTypeEnum.User:
                    remoteProperty.IntegerValue = value.FromDatabaseSerialization_Int32();
                    break;
                case CustomProperty.CustomPropertyTypeEnum.Decimal:
                    remoteProperty.DecimalValue = value.FromDatabaseSerialization_Decimal();
                    break;
                case CustomProperty.CustomPropertyTypeEnum.Date:
                    remoteProperty.DateTimeValue = ParseDate(value);
                    break;
                case CustomProperty.CustomPropertyTypeEnum.MultiList:
                    remoteProperty.IntegerListValue = value.FromDatabaseSerialization_List_Int32();
                    break;
                default:
                    remoteProperty.StringValue = value;
                    break;
            }
            return remoteProperty;
        }

        /// <summary>
        /// Reads a date stored as a custom property value (the invariant format the values are stored in)
        /// </summary>
        private static DateTime? ParseDate(string value)
        {
            DateTime date;
            if (String.IsNullOrWhiteSpace(value) || !DateTime.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out date))
            {
                return null;
            }
            return date;
        }

        #endregion

        #region Projects and Users

        /// <summary>
        /// Populates a project data object from the project entity
        /// </summary>
        public static void PopulateProject(RemoteProject remoteProject, Project project)
        {
            remoteProject.ProjectId = project.ProjectId;
            remoteProject.Name = project.Name;
            remoteProject.Description = project.Description;
            remoteProject.Website = project.Website;
            remoteProject.Active = project.IsActive;
            remoteProject.CreationDate = project.CreationDate;
            remoteProject.WorkingHours = project.WorkingHours;
            remoteProject.WorkingDays = project.WorkingDays;
            remoteProject.NonWorkingHours = project.NonWorkingHours;
        }

        /// <summary>
        /// Populates a project role data object from the project role entity
        /// </summary>
        public static void PopulateProjectRole(RemoteProjectRole remoteProjectRole, ProjectRole projectRole)
        {
            remoteProjectRole.ProjectRoleId = projectRole.ProjectRoleId;
            remoteProjectRole.Name = projectRole.Name;
            remoteProjectRole.Description = projectRole.Description;
            remoteProjectRole.Active = projectRole.IsActive;
            remoteProjectRole.Admin = projectRole.IsAdmin;
            remoteProjectRole.DiscussionsAdd = projectRole.IsDiscussionsAdd;
            remoteProjectRole.SourceCodeView = projectRole.IsSourceCodeView;
            remoteProjectRole.DocumentsAdd = HasPermission(projectRole, Artifact.ArtifactTypeEnum.Document, Project.PermissionEnum.Create);
            remoteProjectRole.DocumentsEdit = HasPermission(projectRole, Artifact.ArtifactTypeEnum.Document, Project.PermissionEnum.Modify);
            remoteProjectRole.DocumentsDelete = HasPermission(projectRole, Artifact.ArtifactTypeEnum.Document, Project.PermissionEnum.Delete);
        }

        /// <summary>
        /// Does the role (with its permissions) have a permission on a type of artifact
        /// </summary>
        private static bool HasPermission(ProjectRole projectRole, Artifact.ArtifactTypeEnum artifactType, Project.PermissionEnum permission)
        {
            if (projectRole.RolePermissions == null)
            {
                return false;
            }
            foreach (ProjectRolePermission rolePermission in projectRole.RolePermissions)
            {
                if (rolePermission.ArtifactTypeId == (int)artifactType && rolePermission.PermissionId == (int)permission)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Populates a user data object from the user entity (the RSS token only for a system administrator)
        /// </summary>
        /// <param name="remoteUser">The data object</param>
        /// <param name="user">The user, with the profile</param>
        /// <param name="isAdmin">Is the calling user a system administrator</param>
        public static void PopulateUser(RemoteUser remoteUser, User user, bool isAdmin)
        {
            remoteUser.UserId = user.UserId;
            remoteUser.UserName = user.UserName;
            remoteUser.LdapDn = user.LdapDn;
            remoteUser.EmailAddress = user.EmailAddress;
            remoteUser.Active = user.IsActive;
            remoteUser.Approved = user.IsApproved;
            if (user.Profile != null)
            {
                remoteUser.FirstName = user.Profile.FirstName;
                remoteUser.LastName = user.Profile.LastName;
                remoteUser.MiddleInitial = user.Profile.MiddleInitial;
                remoteUser.Department = user.Profile.Department;
                remoteUser.Admin = user.Profile.IsAdmin;
            }
            if (isAdmin)
            {
                remoteUser.RssToken = user.RssToken;
            }
        }

        /// <summary>
        /// Populates a project member data object from the membership entity (with its user and role)
        /// </summary>
        public static void PopulateProjectUser(RemoteProjectUser remoteProjectUser, ProjectUser projectUser)
        {
            remoteProjectUser.ProjectId = projectUser.ProjectId;
            remoteProjectUser.ProjectRoleId = projectUser.ProjectRoleId;
            remoteProjectUser.UserId = projectUser.UserId;
            if (projectUser.User != null)
            {
                PopulateUser(remoteProjectUser, projectUser.User, false);
                remoteProjectUser.UserId = projectUser.UserId;
            }
            if (projectUser.Role != null)
            {
                remoteProjectUser.ProjectRoleName = projectUser.Role.Name;
            }
        }

        #endregion

        #region Requirements, Releases, Tasks and Incidents

        /// <summary>
        /// Populates a requirement data object from the requirement's row
        /// </summary>
        public static void PopulateRequirement(RemoteRequirement remoteRequirement, RequirementView requirement)
        {
            remoteRequirement.RequirementId = requirement.RequirementId;
            remoteRequirement.AuthorId = requirement.AuthorId;
            remoteRequirement.OwnerId = requirement.OwnerId;
            remoteRequirement.ImportanceId = requirement.ImportanceId;
            remoteRequirement.ReleaseId = requirement.ReleaseId;
            remoteRequirement.Name = requirement.Name;
            remoteRequirement.Description = requirement.Description;
            remoteRequirement.ProjectId = requirement.ProjectId;
            remoteRequirement.StatusId = requirement.RequirementStatusId;
            remoteRequirement.PlannedEffort = requirement.EstimatedEffort;
        }

        /// <summary>
        /// Populates a release data object from the release's row
        /// </summary>
        public static void PopulateRelease(RemoteRelease remoteRelease, ReleaseView release)
        {
            remoteRelease.ReleaseId = release.ReleaseId;
            remoteRelease.CreatorId = release.CreatorId;
            remoteRelease.Name = release.Name;
            remoteRelease.Description = release.Description;
            remoteRelease.VersionNumber = release.VersionNumber;
            remoteRelease.StartDate = release.StartDate;
            remoteRelease.EndDate = release.EndDate;
            remoteRelease.ResourceCount = release.ResourceCount;
            remoteRelease.DaysNonWorking = release.DaysNonWorking;
            remoteRelease.ProjectId = release.ProjectId;
            remoteRelease.Iteration = release.IsIteration;
            remoteRelease.Active = (!release.IsDeleted && release.ReleaseStatusId != (int)Release.ReleaseStatusEnum.Completed);
        }

        /// <summary>
        /// Populates a task data object from the task's row
        /// </summary>
        public static void PopulateTask(RemoteTask remoteTask, TaskView task)
        {
            remoteTask.TaskId = task.TaskId;
            remoteTask.TaskStatusId = task.TaskStatusId;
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
        }

        /// <summary>
        /// Populates an incident data object from the incident's row, with the test run step it was raised from
        /// </summary>
        public static void PopulateIncident(RemoteIncident remoteIncident, IncidentView incident, int? testRunStepId)
        {
            PopulateIncident(remoteIncident, incident);
            remoteIncident.TestRunStepId = testRunStepId;
        }

        #endregion

        #region Test Cases, Test Sets and Test Steps

        /// <summary>
        /// Populates a test case data object from the test case's row
        /// </summary>
        public static void PopulateTestCase(RemoteTestCase remoteTestCase, TestCaseView testCase)
        {
            remoteTestCase.TestCaseId = testCase.TestCaseId;
            remoteTestCase.AuthorId = testCase.AuthorId;
            remoteTestCase.OwnerId = testCase.OwnerId;
            remoteTestCase.TestCasePriorityId = testCase.TestCasePriorityId;
            remoteTestCase.Name = testCase.Name;
            remoteTestCase.Description = testCase.Description;
            remoteTestCase.LastUpdateDate = testCase.LastUpdateDate;
            remoteTestCase.EstimatedDuration = testCase.EstimatedDuration;
            remoteTestCase.ProjectId = testCase.ProjectId;
            remoteTestCase.Active = !testCase.IsDeleted;
        }

        /// <summary>
        /// Populates a test case data object from the test case's row, with its indent in the hierarchy
        /// </summary>
        /// <remarks>The v4.0 test case data object carries no indent, so the indent is not returned</remarks>
        public static void PopulateTestCase(RemoteTestCase remoteTestCase, TestCaseView testCase, string indentLevel)
        {
            PopulateTestCase(remoteTestCase, testCase);
        }

        /// <summary>
        /// Populates a test case data object from the row of a test case in a release
        /// </summary>
        public static void PopulateTestCase(RemoteTestCase remoteTestCase, TestCaseReleaseView testCase)
        {
            remoteTestCase.TestCaseId = testCase.TestCaseId;
            remoteTestCase.AuthorId = testCase.AuthorId;
            remoteTestCase.OwnerId = testCase.OwnerId;
            remoteTestCase.TestCasePriorityId = testCase.TestCasePriorityId;
            remoteTestCase.Name = testCase.Name;
            remoteTestCase.Description = testCase.Description;
            remoteTestCase.LastUpdateDate = testCase.LastUpdateDate;
            remoteTestCase.EstimatedDuration = testCase.EstimatedDuration;
            remoteTestCase.ProjectId = testCase.ProjectId;
            remoteTestCase.Active = !testCase.IsDeleted;
        }

        /// <summary>
        /// Populates a test case data object from the row of a test case in a test set
        /// </summary>
        public static void PopulateTestCase(RemoteTestCase remoteTestCase, TestSetTestCaseView testCase)
        {
            remoteTestCase.TestCaseId = testCase.TestCaseId;
            remoteTestCase.OwnerId = testCase.OwnerId;
            remoteTestCase.TestCasePriorityId = testCase.TestCasePriorityId;
            remoteTestCase.Name = testCase.Name;
            remoteTestCase.Description = testCase.Description;
            remoteTestCase.EstimatedDuration = testCase.EstimatedDuration;
            remoteTestCase.ProjectId = testCase.ProjectId;
            remoteTestCase.Active = !testCase.IsDeleted;
        }

        /// <summary>
        /// Populates a test case data object from a test case folder (a folder is returned as a test case marked as one)
        /// </summary>
        public static void PopulateTestCase(RemoteTestCase remoteTestCase, TestCaseFolder testCaseFolder)
        {
            remoteTestCase.Name = testCaseFolder.Name;
            remoteTestCase.Description = testCaseFolder.Description;
            remoteTestCase.LastUpdateDate = testCaseFolder.LastUpdateDate;
            remoteTestCase.EstimatedDuration = testCaseFolder.EstimatedDuration;
            remoteTestCase.ProjectId = testCaseFolder.ProjectId;
            remoteTestCase.TestCaseId = testCaseFolder.TestCaseFolderId;
            remoteTestCase.Active = true;
        }

        /// <summary>
        /// Populates a test case data object from a test case folder, with its indent in the hierarchy
        /// </summary>
        public static void PopulateTestCase(RemoteTestCase remoteTestCase, TestCaseFolder testCaseFolder, string indentLevel)
        {
            PopulateTestCase(remoteTestCase, testCaseFolder);
        }

        /// <summary>
        /// Populates a test case data object from a test case folder of the folder hierarchy
        /// </summary>
        public static void PopulateTestCase(int projectId, RemoteTestCase remoteTestCase, TestCaseFolderHierarchyView testCaseFolder)
        {
            remoteTestCase.Name = testCaseFolder.Name;
            remoteTestCase.ProjectId = projectId;
            remoteTestCase.TestCaseId = testCaseFolder.TestCaseFolderId;
            remoteTestCase.Active = true;
        }

        /// <summary>
        /// Populates a test set data object from the test set's row, with its indent in the hierarchy
        /// </summary>
        public static void PopulateTestSet(RemoteTestSet remoteTestSet, TestSetView testSet, string indentLevel)
        {
            remoteTestSet.TestSetId = testSet.TestSetId;
            remoteTestSet.TestSetStatusId = testSet.TestSetStatusId;
            remoteTestSet.CreatorId = testSet.CreatorId;
            remoteTestSet.OwnerId = testSet.OwnerId;
            remoteTestSet.ReleaseId = testSet.ReleaseId;
            remoteTestSet.AutomationHostId = testSet.AutomationHostId;
            remoteTestSet.RecurrenceId = testSet.RecurrenceId;
            remoteTestSet.Name = testSet.Name;
            remoteTestSet.Description = testSet.Description;
            remoteTestSet.LastUpdateDate = testSet.LastUpdateDate;
            remoteTestSet.PlannedDate = testSet.PlannedDate;
            remoteTestSet.ProjectId = testSet.ProjectId;
        }

        /// <summary>
        /// Populates a test set data object from a test set folder of the folder hierarchy (a folder is returned as a test set marked as one)
        /// </summary>
        public static void PopulateTestSet(int projectId, RemoteTestSet remoteTestSet, TestSetFolderHierarchyView testSetFolder)
        {
            remoteTestSet.Name = testSetFolder.Name;
            remoteTestSet.ProjectId = projectId;
            remoteTestSet.TestSetId = testSetFolder.TestSetFolderId;
        }

        /// <summary>
        /// Populates a test step data object from the test step's row
        /// </summary>
        public static void PopulateTestStep(RemoteTestStep remoteTestStep, TestStepView testStep, int projectId)
        {
            remoteTestStep.TestStepId = testStep.TestStepId;
            remoteTestStep.TestCaseId = testStep.TestCaseId;
            remoteTestStep.ExecutionStatusId = testStep.ExecutionStatusId;
            remoteTestStep.Position = testStep.Position;
            remoteTestStep.Description = testStep.Description;
            remoteTestStep.ExpectedResult = testStep.ExpectedResult;
            remoteTestStep.SampleData = testStep.SampleData;
            remoteTestStep.LinkedTestCaseId = testStep.LinkedTestCaseId;
            remoteTestStep.LastUpdateDate = testStep.LastUpdateDate;
            remoteTestStep.ProjectId = projectId;
        }

        #endregion

        #region Test Runs

        /// <summary>
        /// Populates a test run data object from the test run entity
        /// </summary>
        public static void PopulateTestRun(RemoteTestRun remoteTestRun, TestRun testRun, int projectId)
        {
            remoteTestRun.TestRunId = testRun.TestRunId;
            remoteTestRun.Name = testRun.Name;
            remoteTestRun.TestCaseId = testRun.TestCaseId;
            remoteTestRun.TestRunTypeId = testRun.TestRunTypeId;
            remoteTestRun.TesterId = testRun.TesterId;
            remoteTestRun.ExecutionStatusId = testRun.ExecutionStatusId;
            remoteTestRun.ReleaseId = testRun.ReleaseId;
            remoteTestRun.TestSetId = testRun.TestSetId;
            remoteTestRun.TestSetTestCaseId = testRun.TestSetTestCaseId;
            remoteTestRun.StartDate = testRun.StartDate;
            remoteTestRun.EndDate = testRun.EndDate;
            remoteTestRun.BuildId = testRun.BuildId;
            remoteTestRun.ProjectId = projectId;
        }

        /// <summary>
        /// Populates a test run data object from the test run's row
        /// </summary>
        public static void PopulateTestRun(RemoteTestRun remoteTestRun, TestRunView testRun, int projectId)
        {
            remoteTestRun.TestRunId = testRun.TestRunId;
            remoteTestRun.Name = testRun.Name;
            remoteTestRun.TestCaseId = testRun.TestCaseId;
            remoteTestRun.TestRunTypeId = testRun.TestRunTypeId;
            remoteTestRun.TesterId = testRun.TesterId;
            remoteTestRun.ExecutionStatusId = testRun.ExecutionStatusId;
            remoteTestRun.ReleaseId = testRun.ReleaseId;
            remoteTestRun.TestSetId = testRun.TestSetId;
            remoteTestRun.TestSetTestCaseId = testRun.TestSetTestCaseId;
            remoteTestRun.StartDate = testRun.StartDate;
            remoteTestRun.EndDate = testRun.EndDate;
            remoteTestRun.BuildId = testRun.BuildId;
            remoteTestRun.ProjectId = projectId;
        }

        /// <summary>
        /// Populates an automated test run data object from the test run entity
        /// </summary>
        public static void PopulateAutomatedTestRun(RemoteAutomatedTestRun remoteTestRun, TestRun testRun, int projectId)
        {
            if (testRun.TestRunFormatId.HasValue)
            {
                remoteTestRun.TestRunFormatId = testRun.TestRunFormatId.Value;
            }
            remoteTestRun.RunnerName = testRun.RunnerName;
            remoteTestRun.RunnerTestName = testRun.RunnerTestName;
            remoteTestRun.RunnerAssertCount = testRun.RunnerAssertCount;
            remoteTestRun.RunnerMessage = testRun.RunnerMessage;
            remoteTestRun.RunnerStackTrace = testRun.RunnerStackTrace;
            remoteTestRun.AutomationHostId = testRun.AutomationHostId;
            remoteTestRun.AutomationEngineId = testRun.AutomationEngineId;
            remoteTestRun.AutomationAttachmentId = testRun.AutomationAttachmentId;
            remoteTestRun.TestRunId = testRun.TestRunId;
            remoteTestRun.Name = testRun.Name;
            remoteTestRun.TestCaseId = testRun.TestCaseId;
            remoteTestRun.TestRunTypeId = testRun.TestRunTypeId;
            remoteTestRun.TesterId = testRun.TesterId;
            remoteTestRun.ExecutionStatusId = testRun.ExecutionStatusId;
            remoteTestRun.ReleaseId = testRun.ReleaseId;
            remoteTestRun.TestSetId = testRun.TestSetId;
            remoteTestRun.TestSetTestCaseId = testRun.TestSetTestCaseId;
            remoteTestRun.StartDate = testRun.StartDate;
            remoteTestRun.EndDate = testRun.EndDate;
            remoteTestRun.BuildId = testRun.BuildId;
            remoteTestRun.ProjectId = projectId;
            if (testRun.TestRunFormatId.HasValue)
            {
                remoteTestRun.TestRunFormatId = testRun.TestRunFormatId.Value;
            }
            remoteTestRun.TestRunSteps = PopulateTestRunSteps(testRun);
        }

        /// <summary>
        /// Populates an automated test run data object from the test run's row
        /// </summary>
        public static void PopulateAutomatedTestRun(RemoteAutomatedTestRun remoteTestRun, TestRunView testRun, int projectId)
        {
            if (testRun.TestRunFormatId.HasValue)
            {
                remoteTestRun.TestRunFormatId = testRun.TestRunFormatId.Value;
            }
            remoteTestRun.RunnerName = testRun.RunnerName;
            remoteTestRun.RunnerTestName = testRun.RunnerTestName;
            remoteTestRun.RunnerAssertCount = testRun.RunnerAssertCount;
            remoteTestRun.RunnerMessage = testRun.RunnerMessage;
            remoteTestRun.RunnerStackTrace = testRun.RunnerStackTrace;
            remoteTestRun.AutomationHostId = testRun.AutomationHostId;
            remoteTestRun.AutomationEngineId = testRun.AutomationEngineId;
            remoteTestRun.AutomationEngineToken = testRun.AutomationEngineToken;
            remoteTestRun.AutomationAttachmentId = testRun.AutomationAttachmentId;
            remoteTestRun.ScheduledDate = testRun.ScheduledDate;
            remoteTestRun.TestRunId = testRun.TestRunId;
            remoteTestRun.Name = testRun.Name;
            remoteTestRun.TestCaseId = testRun.TestCaseId;
            remoteTestRun.TestRunTypeId = testRun.TestRunTypeId;
            remoteTestRun.TesterId = testRun.TesterId;
            remoteTestRun.ExecutionStatusId = testRun.ExecutionStatusId;
            remoteTestRun.ReleaseId = testRun.ReleaseId;
            remoteTestRun.TestSetId = testRun.TestSetId;
            remoteTestRun.TestSetTestCaseId = testRun.TestSetTestCaseId;
            remoteTestRun.StartDate = testRun.StartDate;
            remoteTestRun.EndDate = testRun.EndDate;
            remoteTestRun.BuildId = testRun.BuildId;
            remoteTestRun.ProjectId = projectId;
            if (testRun.TestRunFormatId.HasValue)
            {
                remoteTestRun.TestRunFormatId = testRun.TestRunFormatId.Value;
            }
        }

        /// <summary>
        /// Populates a manual test run data object (with its steps) from the test run entity
        /// </summary>
        public static void PopulateManualTestRun(RemoteManualTestRun remoteTestRun, TestRun testRun, int projectId)
        {
            remoteTestRun.TestRunId = testRun.TestRunId;
            remoteTestRun.Name = testRun.Name;
            remoteTestRun.TestCaseId = testRun.TestCaseId;
            remoteTestRun.TestRunTypeId = testRun.TestRunTypeId;
            remoteTestRun.TesterId = testRun.TesterId;
            remoteTestRun.ExecutionStatusId = testRun.ExecutionStatusId;
            remoteTestRun.ReleaseId = testRun.ReleaseId;
            remoteTestRun.TestSetId = testRun.TestSetId;
            remoteTestRun.TestSetTestCaseId = testRun.TestSetTestCaseId;
            remoteTestRun.StartDate = testRun.StartDate;
            remoteTestRun.EndDate = testRun.EndDate;
            remoteTestRun.BuildId = testRun.BuildId;
            remoteTestRun.ProjectId = projectId;
            remoteTestRun.TestRunSteps = PopulateTestRunSteps(testRun);
        }

        /// <summary>
        /// Makes the data objects of the steps of a test run
        /// </summary>
        private static List<RemoteTestRunStep> PopulateTestRunSteps(TestRun testRun)
        {
            List<RemoteTestRunStep> remoteTestRunSteps = new List<RemoteTestRunStep>();
            if (testRun.TestRunSteps == null)
            {
                return remoteTestRunSteps;
            }
            foreach (TestRunStep testRunStep in testRun.TestRunSteps)
            {
                RemoteTestRunStep remoteTestRunStep = new RemoteTestRunStep();
                remoteTestRunStep.TestRunStepId = testRunStep.TestRunStepId;
                remoteTestRunStep.TestRunId = testRunStep.TestRunId;
                remoteTestRunStep.TestStepId = testRunStep.TestStepId;
                remoteTestRunStep.TestCaseId = testRunStep.TestCaseId;
                remoteTestRunStep.ExecutionStatusId = testRunStep.ExecutionStatusId;
                remoteTestRunStep.Position = testRunStep.Position;
                remoteTestRunStep.Description = testRunStep.Description;
                remoteTestRunStep.ExpectedResult = testRunStep.ExpectedResult;
                remoteTestRunStep.SampleData = testRunStep.SampleData;
                remoteTestRunStep.ActualResult = testRunStep.ActualResult;
                remoteTestRunSteps.Add(remoteTestRunStep);
            }
            return remoteTestRunSteps;
        }

        #endregion

        #region Automation

        /// <summary>
        /// Populates an automation engine data object from the automation engine entity
        /// </summary>
        public static void PopulateAutomationEngine(RemoteAutomationEngine remoteAutomationEngine, AutomationEngine automationEngine)
        {
            remoteAutomationEngine.AutomationEngineId = automationEngine.AutomationEngineId;
            remoteAutomationEngine.Name = automationEngine.Name;
            remoteAutomationEngine.Token = automationEngine.Token;
            remoteAutomationEngine.Description = automationEngine.Description;
            remoteAutomationEngine.Active = automationEngine.IsActive;
        }

        /// <summary>
        /// Populates an automation host data object from the automation host's row
        /// </summary>
        public static void PopulateAutomationHost(RemoteAutomationHost remoteAutomationHost, AutomationHostView automationHost)
        {
            remoteAutomationHost.AutomationHostId = automationHost.AutomationHostId;
            remoteAutomationHost.Name = automationHost.Name;
            remoteAutomationHost.Token = automationHost.Token;
            remoteAutomationHost.Description = automationHost.Description;
            remoteAutomationHost.LastUpdateDate = automationHost.LastUpdateDate;
            remoteAutomationHost.Active = automationHost.IsActive;
            remoteAutomationHost.ProjectId = automationHost.ProjectId;
        }

        #endregion

        #region Builds

        /// <summary>
        /// Populates a build data object from the build entity
        /// </summary>
        public static void PopulateBuild(RemoteBuild remoteBuild, Build build)
        {
            remoteBuild.BuildId = build.BuildId;
            remoteBuild.BuildStatusId = build.BuildStatusId;
            remoteBuild.ProjectId = build.ProjectId;
            remoteBuild.ReleaseId = build.ReleaseId;
            remoteBuild.Name = build.Name;
            remoteBuild.Description = build.Description;
            remoteBuild.LastUpdateDate = build.LastUpdateDate;
            remoteBuild.CreationDate = build.CreationDate;
            remoteBuild.BuildStatusName = Enum.GetName(typeof(Build.BuildStatusEnum), build.BuildStatusId);
        }

        /// <summary>
        /// Populates a build revision data object from the build's source code revision
        /// </summary>
        public static void PopulateBuildSourceCode(RemoteBuildSourceCode remoteBuildSourceCode, BuildSourceCode buildSourceCode)
        {
            remoteBuildSourceCode.BuildId = buildSourceCode.BuildId;
            remoteBuildSourceCode.RevisionKey = buildSourceCode.RevisionKey;
            remoteBuildSourceCode.CreationDate = buildSourceCode.CreationDate;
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
            remoteDocument.ProjectAttachmentTypeId = projectAttachment.DocumentTypeId;
            remoteDocument.FilenameOrUrl = projectAttachment.Filename;
        }

        /// <summary>
        /// Populates a document folder data object from the folder entity
        /// </summary>
        public static void PopulateDocumentFolder(RemoteDocumentFolder remoteDocumentFolder, ProjectAttachmentFolder projectAttachmentFolder)
        {
            remoteDocumentFolder.ProjectAttachmentFolderId = projectAttachmentFolder.ProjectAttachmentFolderId;
            remoteDocumentFolder.ProjectId = projectAttachmentFolder.ProjectId;
            remoteDocumentFolder.ParentProjectAttachmentFolderId = projectAttachmentFolder.ParentProjectAttachmentFolderId;
            remoteDocumentFolder.Name = projectAttachmentFolder.Name;
        }

        /// <summary>
        /// Populates a document folder data object from a folder of the folder hierarchy
        /// </summary>
        public static void PopulateDocumentFolder(RemoteDocumentFolder remoteDocumentFolder, ProjectAttachmentFolderHierarchy projectAttachmentFolder)
        {
            remoteDocumentFolder.ProjectAttachmentFolderId = projectAttachmentFolder.ProjectAttachmentFolderId;
            remoteDocumentFolder.ProjectId = projectAttachmentFolder.ProjectId;
            remoteDocumentFolder.ParentProjectAttachmentFolderId = projectAttachmentFolder.ParentProjectAttachmentFolderId;
            remoteDocumentFolder.Name = projectAttachmentFolder.Name;
            remoteDocumentFolder.IndentLevel = projectAttachmentFolder.IndentLevel;
        }

        /// <summary>
        /// Populates a document type data object from the document type entity
        /// </summary>
        public static void PopulateDocumentType(int projectId, RemoteDocumentType remoteDocumentType, DocumentType documentType)
        {
            remoteDocumentType.Name = documentType.Name;
            remoteDocumentType.Description = documentType.Description;
            remoteDocumentType.Active = documentType.IsActive;
            remoteDocumentType.ProjectId = projectId;
            remoteDocumentType.ProjectAttachmentTypeId = documentType.DocumentTypeId;
            remoteDocumentType.Default = documentType.IsDefault;
        }

        /// <summary>
        /// Populates a document version data object from the version's row
        /// </summary>
        public static void PopulateDocumentVersion(RemoteDocumentVersion remoteDocumentVersion, AttachmentVersionView attachmentVersion)
        {
            remoteDocumentVersion.AttachmentVersionId = attachmentVersion.AttachmentVersionId;
            remoteDocumentVersion.AttachmentId = attachmentVersion.AttachmentId;
            remoteDocumentVersion.AuthorId = attachmentVersion.AuthorId;
            remoteDocumentVersion.Description = attachmentVersion.Description;
            remoteDocumentVersion.UploadDate = attachmentVersion.UploadDate;
            remoteDocumentVersion.Size = attachmentVersion.Size;
            remoteDocumentVersion.VersionNumber = attachmentVersion.VersionNumber;
            remoteDocumentVersion.AuthorName = attachmentVersion.AuthorName;
            remoteDocumentVersion.FilenameOrUrl = attachmentVersion.Filename;
        }

        #endregion
    }
}
