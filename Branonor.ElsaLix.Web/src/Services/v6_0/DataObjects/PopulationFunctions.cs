using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;

namespace Branonor.ElsaLix.Web.Services.v6_0.DataObjects
{
    /// <summary>
    /// Fills the v6.0 service data objects from the DataModel entities, and turns the filters the clients send
    /// into the filters of the managers
    /// </summary>
    /// <remarks>
    /// The members of a data object are named as the properties of the entity (or view) they come from
    /// (e.g. RemoteTestCase.TestCaseId from TestCaseView.TestCaseId; a flag 'Active' from 'IsActive'), so each
    /// function copies the members of the same name and then fills in what the entity names otherwise. The
    /// functions take the entity or its list view, whichever the caller has.
    /// </remarks>
    public static class PopulationFunctions
    {
        #region Member copying

        /// <summary>
        /// Copies the values of the source's public properties/fields onto the target's members of the same name
        /// (or the source's 'Is' + name for flags), converting between nullable and plain values, enums and integers
        /// </summary>
        /// <param name="target">The data object</param>
        /// <param name="source">The entity</param>
        internal static void CopyMatchingMembers(object target, object source)
        {
            if (target == null || source == null)
            {
                return;
            }
            Type sourceType = source.GetType();
            foreach (MemberInfo member in target.GetType().GetMembers(BindingFlags.Public | BindingFlags.Instance))
            {
                Type targetMemberType;
                FieldInfo field = member as FieldInfo;
                PropertyInfo property = member as PropertyInfo;
                if (field != null && !field.IsInitOnly)
                {
                    targetMemberType = field.FieldType;
                }
                else if (property != null && property.CanWrite && property.GetIndexParameters().Length == 0)
                {
                    targetMemberType = property.PropertyType;
                }
                else
                {
                    continue;
                }

                object value;
                if (!TryReadMember(source, sourceType, member.Name, out value) && !TryReadMember(source, sourceType, "Is" + member.Name, out value))
                {
                    continue;
                }
                object converted;
                if (!TryConvert(value, targetMemberType, out converted))
                {
                    continue;
                }
                if (field != null)
                {
                    field.SetValue(target, converted);
                }
                else
                {
                    property.SetValue(target, converted, null);
                }
            }
        }

        private static bool TryReadMember(object source, Type sourceType, string name, out object value)
        {
            PropertyInfo property = sourceType.GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
            if (property != null && property.CanRead && property.GetIndexParameters().Length == 0)
            {
                value = property.GetValue(source, null);
                return true;
            }
            FieldInfo field = sourceType.GetField(name, BindingFlags.Public | BindingFlags.Instance);
            if (field != null)
            {
                value = field.GetValue(source);
                return true;
            }
            value = null;
            return false;
        }

        /// <summary>The integer value of a member of an entity (null if the entity or the integer member is missing)</summary>
        private static int? ReadInt32(object source, string name)
        {
            object value;
            return (source != null && TryReadMember(source, source.GetType(), name, out value)) ? value as int? : null;
        }

        /// <summary>
        /// Converts a value to the type of a member: the same type, nullable and plain forms, enums and integers,
        /// lists of integers (also from their serialized text, e.g. the component ids '1,2'); other types are not copied
        /// </summary>
        private static bool TryConvert(object value, Type targetType, out object converted)
        {
            converted = null;
            Type underlying = Nullable.GetUnderlyingType(targetType);
            bool targetNullable = (underlying != null) || !targetType.IsValueType;
            Type plainTarget = underlying ?? targetType;
            if (value == null)
            {
                //A null is copied only onto a member that can hold it
                return targetNullable;
            }
            Type valueType = value.GetType();
            if (plainTarget.IsAssignableFrom(valueType))
            {
                converted = value;
                return true;
            }
            if (plainTarget.IsEnum && (valueType == typeof(int)))
            {
                converted = Enum.ToObject(plainTarget, value);
                return true;
            }
            if (plainTarget == typeof(int) && valueType.IsEnum)
            {
                converted = Convert.ToInt32(value, CultureInfo.InvariantCulture);
                return true;
            }
            if (plainTarget == typeof(List<int>) && value is IEnumerable<int>)
            {
                converted = new List<int>((IEnumerable<int>)value);
                return true;
            }
            if (plainTarget == typeof(List<int>) && value is string)
            {
                converted = ((string)value).FromDatabaseSerialization_List_Int32();
                return true;
            }
            return false;
        }

        #endregion

        #region Filters

        /// <summary>
        /// Turns the filters sent by a client into the filters of the managers (field name: value)
        /// </summary>
        /// <param name="remoteFilters">The filters (may be null)</param>
        /// <returns>The filters (empty if none)</returns>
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
                object value = null;
                if (remoteFilter.IntValue.HasValue)
                {
                    value = remoteFilter.IntValue.Value;
                }
                else if (remoteFilter.StringValue != null)
                {
                    value = remoteFilter.StringValue;
                }
                else if (remoteFilter.MultiValue != null)
                {
                    //The managers filter by the server-side filter that the data object wraps
                    value = remoteFilter.MultiValue.Internal;
                }
                else if (remoteFilter.DateRangeValue != null)
                {
                    Common.DateRange dateRange = new Common.DateRange();
                    dateRange.StartDate = remoteFilter.DateRangeValue.StartDate;
                    dateRange.EndDate = remoteFilter.DateRangeValue.EndDate;
                    value = dateRange;
                }
                if (value != null)
                {
                    filters[remoteFilter.PropertyName] = value;
                }
            }
            return filters;
        }

        /// <summary>
        /// Fills a filter from an entry of a saved filter (its key, and its value of the System.TypeCode it was saved as:
        /// integers as an integer value, a comma-separated list of ids as a multi-value, a date as a one-day range,
        /// anything else as text)
        /// </summary>
        /// <param name="remoteFilter">The filter</param>
        /// <param name="savedFilterEntry">The entry of the saved filter</param>
        /// <param name="savedFilterManager">The manager the saved filter was read with</param>
        public static void PopulateFilters(RemoteFilter remoteFilter, SavedFilterEntry savedFilterEntry, SavedFilterManager savedFilterManager)
        {
            remoteFilter.PropertyName = savedFilterEntry.EntryKey;
            string value = savedFilterEntry.EntryValue;
            if (value == null)
            {
                return;
            }
            switch ((TypeCode)savedFilterEntry.EntryTypeCode)
            {
                case TypeCode.Int16:
                case TypeCode.Int32:
                case TypeCode.Int64:
                    int intValue;
                    if (Int32.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out intValue))
                    {
                        remoteFilter.IntValue = intValue;
                        return;
                    }
                    break;
                case TypeCode.DateTime:
                    DateTime date;
                    if (DateTime.TryParseExact(value, "yyyyMMddTHHmmss", CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
                    {
                        remoteFilter.DateRangeValue = new DateRange();
                        remoteFilter.DateRangeValue.StartDate = date.Date;
                        remoteFilter.DateRangeValue.EndDate = date.Date.AddDays(1).AddSeconds(-1);
                        return;
                    }
                    break;
            }
            if (System.Text.RegularExpressions.Regex.IsMatch(value, @"^\d+(,\d+)+$"))
            {
                Common.MultiValueFilter multiValue = new Common.MultiValueFilter();
                foreach (string id in value.Split(','))
                {
                    multiValue.Values.Add(Int32.Parse(id, CultureInfo.InvariantCulture));
                }
                remoteFilter.MultiValue = new MultiValueFilter(multiValue);
                return;
            }
            remoteFilter.StringValue = value;
        }

        #endregion

        #region Custom Properties

        /// <summary>
        /// Fills a custom property definition
        /// </summary>
        public static void PopulateCustomProperty(RemoteCustomProperty remoteCustomProperty, CustomProperty customProperty)
        {
            CopyMatchingMembers(remoteCustomProperty, customProperty);
        }

        /// <summary>
        /// Fills the custom property values of a data object from its entity (or view) or its ArtifactCustomProperty,
        /// for the given definitions
        /// </summary>
        /// <param name="remoteArtifact">The data object</param>
        /// <param name="source">The entity, list view or ArtifactCustomProperty that holds the Custom_NN values (null: none)</param>
        /// <param name="customProperties">The definitions of the custom properties of the artifact type</param>
        public static void PopulateCustomProperties(RemoteArtifact remoteArtifact, object source, List<CustomProperty> customProperties)
        {
            remoteArtifact.CustomProperties = new List<RemoteArtifactCustomProperty>();
            if (source == null || customProperties == null)
            {
                return;
            }
            Type sourceType = source.GetType();
            foreach (CustomProperty customProperty in customProperties)
            {
                if (customProperty.IsDeleted)
                {
                    continue;
                }
                object value;
                if (!TryReadMember(source, sourceType, String.Format("Custom_{0:00}", customProperty.PropertyNumber), out value))
                {
                    continue;
                }
                RemoteArtifactCustomProperty remoteValue = new RemoteArtifactCustomProperty();
                remoteValue.PropertyNumber = customProperty.PropertyNumber;
                remoteValue.Definition = new RemoteCustomProperty();
                PopulateCustomProperty(remoteValue.Definition, customProperty);
                SetRemoteValue(remoteValue, (CustomProperty.CustomPropertyTypeEnum)customProperty.CustomPropertyTypeId, value as string);
                remoteArtifact.CustomProperties.Add(remoteValue);
            }
        }

        /// <summary>
        /// Fills the custom property values of a data object from the ArtifactCustomProperty of its artifact (with its definitions)
        /// </summary>
        /// <param name="remoteArtifact">The data object</param>
        /// <param name="artifactCustomProperty">The custom property values (null: none)</param>
        public static void PopulateCustomProperties(RemoteArtifact remoteArtifact, ArtifactCustomProperty artifactCustomProperty)
        {
            PopulateCustomProperties(remoteArtifact, artifactCustomProperty, (artifactCustomProperty == null) ? null : artifactCustomProperty.CustomPropertyDefinitions);
        }

        /// <summary>
        /// Puts a serialized custom property value in the member of its type
        /// </summary>
        private static void SetRemoteValue(RemoteArtifactCustomProperty remoteValue, CustomProperty.CustomPropertyTypeEnum type, string value)
        {
            if (value == null)
            {
                return;
            }
            switch (type)
            {
                case CustomProperty.CustomPropertyTypeEnum.Text:
                    remoteValue.StringValue = value;
                    break;
                case CustomProperty.CustomPropertyTypeEnum.Integer:
                case CustomProperty.CustomPropertyTypeEnum.List:
                case CustomProperty.CustomPropertyTypeEnum.User:
                    remoteValue.IntegerValue = value.FromDatabaseSerialization_Int32();
                    break;
                case CustomProperty.CustomPropertyTypeEnum.Decimal:
                    remoteValue.DecimalValue = value.FromDatabaseSerialization_Decimal();
                    break;
                case CustomProperty.CustomPropertyTypeEnum.Boolean:
                    remoteValue.BooleanValue = value.FromDatabaseSerialization_Boolean();
                    break;
                case CustomProperty.CustomPropertyTypeEnum.Date:
                    DateTime date;
                    if (DateTime.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out date))
                    {
                        remoteValue.DateTimeValue = date;
                    }
                    break;
                case CustomProperty.CustomPropertyTypeEnum.MultiList:
                case CustomProperty.CustomPropertyTypeEnum.IntegerList:
                    remoteValue.IntegerListValue = value.FromDatabaseSerialization_List_Int32();
                    break;
                default:
                    remoteValue.StringValue = value;
                    break;
            }
        }

        #endregion

        #region Artifacts

        /// <summary>Fills a requirement from its entity or list view</summary>
        public static void PopulateRequirement(RemoteRequirement remoteRequirement, object requirement)
        {
            CopyMatchingMembers(remoteRequirement, requirement);
            //The status is RequirementStatusId on the entities and StatusId on the data object
            remoteRequirement.StatusId = ReadInt32(requirement, "RequirementStatusId") ?? remoteRequirement.StatusId;
            remoteRequirement.ArtifactTypeId = (int)Artifact.ArtifactTypeEnum.Requirement;
        }

        /// <summary>Fills a release from its entity or list view</summary>
        public static void PopulateRelease(RemoteRelease remoteRelease, object release)
        {
            CopyMatchingMembers(remoteRelease, release);
            remoteRelease.ArtifactTypeId = (int)Artifact.ArtifactTypeEnum.Release;
        }

        /// <summary>Fills a test case from its entity or list view</summary>
        public static void PopulateTestCase(RemoteTestCase remoteTestCase, object testCase)
        {
            CopyMatchingMembers(remoteTestCase, testCase);
            remoteTestCase.ArtifactTypeId = (int)Artifact.ArtifactTypeEnum.TestCase;
        }

        /// <summary>Fills a test step from its entity or view, in the project given</summary>
        public static void PopulateTestStep(RemoteTestStep remoteTestStep, object testStep, int projectId)
        {
            CopyMatchingMembers(remoteTestStep, testStep);
            remoteTestStep.ProjectId = projectId;
            remoteTestStep.ArtifactTypeId = (int)Artifact.ArtifactTypeEnum.TestStep;
        }

        /// <summary>Fills a test set from its entity or list view</summary>
        public static void PopulateTestSet(RemoteTestSet remoteTestSet, object testSet)
        {
            CopyMatchingMembers(remoteTestSet, testSet);
            remoteTestSet.ArtifactTypeId = (int)Artifact.ArtifactTypeEnum.TestSet;
        }

        /// <summary>Fills an incident from its entity or list view</summary>
        public static void PopulateIncident(RemoteIncident remoteIncident, object incident)
        {
            CopyMatchingMembers(remoteIncident, incident);
            remoteIncident.ArtifactTypeId = (int)Artifact.ArtifactTypeEnum.Incident;
        }

        /// <summary>Fills an incident from its entity or list view, with the ids of the test run steps it is linked to</summary>
        public static void PopulateIncident(RemoteIncident remoteIncident, object incident, List<int> testRunStepIds)
        {
            PopulateIncident(remoteIncident, incident);
            remoteIncident.TestRunStepIds = testRunStepIds;
        }

        /// <summary>Fills a task from its entity or list view</summary>
        public static void PopulateTask(RemoteTask remoteTask, object task)
        {
            CopyMatchingMembers(remoteTask, task);
            remoteTask.ArtifactTypeId = (int)Artifact.ArtifactTypeEnum.Task;
        }

        /// <summary>Fills a document from its entity or list view</summary>
        public static void PopulateDocument(RemoteDocument remoteDocument, object document)
        {
            CopyMatchingMembers(remoteDocument, document);
            //The file name (or URL) is Filename on the entities and FilenameOrUrl on the data object
            object filename;
            if (document != null && remoteDocument.FilenameOrUrl == null && TryReadMember(document, document.GetType(), "Filename", out filename))
            {
                remoteDocument.FilenameOrUrl = filename as string;
            }
            remoteDocument.ArtifactTypeId = (int)Artifact.ArtifactTypeEnum.Document;
        }

        /// <summary>Fills a test run from its entity or list view, in the project given</summary>
        public static void PopulateTestRun(RemoteTestRun remoteTestRun, object testRun, int projectId)
        {
            CopyMatchingMembers(remoteTestRun, testRun);
            remoteTestRun.ProjectId = projectId;
            remoteTestRun.ArtifactTypeId = (int)Artifact.ArtifactTypeEnum.TestRun;
        }

        /// <summary>Fills an automated test run from its entity or list view, in the project given</summary>
        public static void PopulateAutomatedTestRun(RemoteAutomatedTestRun remoteTestRun, object testRun, int projectId)
        {
            PopulateTestRun(remoteTestRun, testRun, projectId);
        }

        /// <summary>Fills a manual test run from its entity (with its steps) or list view, in the project given</summary>
        public static void PopulateManualTestRun(RemoteManualTestRun remoteTestRun, object testRun, int projectId)
        {
            PopulateTestRun(remoteTestRun, testRun, projectId);
            TestRun entity = testRun as TestRun;
            if (entity != null)
            {
                remoteTestRun.TestRunSteps = entity.TestRunSteps.Select(testRunStep =>
                {
                    RemoteTestRunStep remoteTestRunStep = new RemoteTestRunStep();
                    CopyMatchingMembers(remoteTestRunStep, testRunStep);
                    return remoteTestRunStep;
                }).ToList();
            }
        }

        /// <summary>Fills an automation host from its entity or list view</summary>
        public static void PopulateAutomationHost(RemoteAutomationHost remoteAutomationHost, object automationHost)
        {
            CopyMatchingMembers(remoteAutomationHost, automationHost);
            remoteAutomationHost.ArtifactTypeId = (int)Artifact.ArtifactTypeEnum.AutomationHost;
        }

        #endregion

        #region Lookups

        /// <summary>Fills a test case type</summary>
        public static void PopulateTestCaseType(RemoteTestCaseType remoteTestCaseType, object testCaseType)
        {
            CopyMatchingMembers(remoteTestCaseType, testCaseType);
        }

        /// <summary>Fills a test case status</summary>
        public static void PopulateTestCaseStatus(RemoteTestCaseStatus remoteTestCaseStatus, object testCaseStatus)
        {
            CopyMatchingMembers(remoteTestCaseStatus, testCaseStatus);
        }

        /// <summary>Fills a test case priority</summary>
        public static void PopulateTestCasePriority(RemoteTestCasePriority remoteTestCasePriority, object testCasePriority)
        {
            CopyMatchingMembers(remoteTestCasePriority, testCasePriority);
            //The id is TestCasePriorityId on the entity and PriorityId on the data object
            remoteTestCasePriority.PriorityId = ReadInt32(testCasePriority, "TestCasePriorityId") ?? remoteTestCasePriority.PriorityId;
        }

        /// <summary>Fills a task type</summary>
        public static void PopulateTaskType(RemoteTaskType remoteTaskType, object taskType)
        {
            CopyMatchingMembers(remoteTaskType, taskType);
        }

        /// <summary>Fills a task status</summary>
        public static void PopulateTaskStatus(RemoteTaskStatus remoteTaskStatus, object taskStatus)
        {
            CopyMatchingMembers(remoteTaskStatus, taskStatus);
        }

        /// <summary>Fills a task priority</summary>
        public static void PopulateTaskPriority(RemoteTaskPriority remoteTaskPriority, object taskPriority)
        {
            CopyMatchingMembers(remoteTaskPriority, taskPriority);
            //The id is TaskPriorityId on the entity and PriorityId on the data object
            remoteTaskPriority.PriorityId = ReadInt32(taskPriority, "TaskPriorityId") ?? remoteTaskPriority.PriorityId;
        }

        /// <summary>Fills a requirement type</summary>
        public static void PopulateRequirementType(RemoteRequirementType remoteRequirementType, object requirementType)
        {
            CopyMatchingMembers(remoteRequirementType, requirementType);
        }

        /// <summary>Fills a requirement status</summary>
        public static void PopulateRequirementStatus(RemoteRequirementStatus remoteRequirementStatus, object requirementStatus)
        {
            CopyMatchingMembers(remoteRequirementStatus, requirementStatus);
        }

        /// <summary>Fills a requirement importance</summary>
        public static void PopulateRequirementImportance(RemoteRequirementImportance remoteRequirementImportance, object requirementImportance)
        {
            CopyMatchingMembers(remoteRequirementImportance, requirementImportance);
        }

        /// <summary>Fills a release status</summary>
        public static void PopulateReleaseStatus(RemoteReleaseStatus remoteReleaseStatus, object releaseStatus)
        {
            CopyMatchingMembers(remoteReleaseStatus, releaseStatus);
        }

        /// <summary>Fills a release type</summary>
        public static void PopulateReleaseType(RemoteReleaseType remoteReleaseType, object releaseType)
        {
            CopyMatchingMembers(remoteReleaseType, releaseType);
        }

        /// <summary>Fills a document type</summary>
        public static void PopulateDocumentType(RemoteDocumentType remoteDocumentType, object documentType)
        {
            CopyMatchingMembers(remoteDocumentType, documentType);
        }

        /// <summary>Fills a document version</summary>
        public static void PopulateDocumentVersion(RemoteDocumentVersion remoteDocumentVersion, object documentVersion)
        {
            CopyMatchingMembers(remoteDocumentVersion, documentVersion);
        }

        #endregion

        #region Workflows

        /// <summary>
        /// Fills a workflow transition from the transition of any artifact type's workflow (its workflow id, input and
        /// output status ids end with WorkflowId and StatusId, e.g. RequirementWorkflowId, InputRequirementStatusId)
        /// </summary>
        public static void PopulateWorkflowTransition(RemoteWorkflowTransition remoteWorkflowTransition, object workflowTransition)
        {
            CopyMatchingMembers(remoteWorkflowTransition, workflowTransition);
            foreach (PropertyInfo property in workflowTransition.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                object value = (property.GetIndexParameters().Length == 0) ? property.GetValue(workflowTransition, null) : null;
                string name = property.Name;
                if (name == "WorkflowTransitionId" && value is int)
                {
                    remoteWorkflowTransition.TransitionId = (int)value;
                }
                else if (name.EndsWith("WorkflowId") && value is int)
                {
                    remoteWorkflowTransition.WorkflowId = (int)value;
                }
                else if (name.StartsWith("Input") && name.EndsWith("StatusId") && value is int)
                {
                    remoteWorkflowTransition.StatusId_Input = (int)value;
                }
                else if (name.StartsWith("Output") && name.EndsWith("StatusId") && value is int)
                {
                    remoteWorkflowTransition.StatusId_Output = (int)value;
                }
                else if (name.StartsWith("Input") && name.EndsWith("Status") && value != null)
                {
                    remoteWorkflowTransition.StatusName_Input = NameOf(value);
                }
                else if (name.StartsWith("Output") && name.EndsWith("Status") && value != null)
                {
                    remoteWorkflowTransition.StatusName_Output = NameOf(value);
                }
                else if (name == "IsExecuteByCreator" && value is bool)
                {
                    remoteWorkflowTransition.ExecuteByCreator = (bool)value;
                }
                else if (name == "IsExecuteByOwner" && value is bool)
                {
                    remoteWorkflowTransition.ExecuteByOwner = (bool)value;
                }
                else if (name == "IsSignatureRequired" && value is bool)
                {
                    remoteWorkflowTransition.RequireSignature = (bool)value;
                }
            }
        }

        /// <summary>
        /// Fills the state of a standard field in a workflow step (from any artifact type's workflow field)
        /// </summary>
        public static void PopulateWorkflowField(RemoteWorkflowField remoteWorkflowField, object workflowField)
        {
            object value;
            Type type = workflowField.GetType();
            if (TryReadMember(workflowField, type, "ArtifactFieldId", out value) && value is int)
            {
                remoteWorkflowField.FieldId = (int)value;
            }
            if (TryReadMember(workflowField, type, "WorkflowFieldStateId", out value) && value is int)
            {
                remoteWorkflowField.FieldStateId = (int)value;
            }
            if (TryReadMember(workflowField, type, "Field", out value) && value != null)
            {
                object name, caption;
                if (TryReadMember(value, value.GetType(), "Name", out name))
                {
                    remoteWorkflowField.FieldName = name as string;
                }
                if (TryReadMember(value, value.GetType(), "Caption", out caption))
                {
                    remoteWorkflowField.FieldCaption = caption as string;
                }
            }
        }

        /// <summary>
        /// Fills the state of a custom property in a workflow step (from any artifact type's workflow custom property)
        /// </summary>
        public static void PopulateWorkflowCustomProperty(RemoteWorkflowCustomProperty remoteWorkflowCustomProperty, object workflowCustomProperty)
        {
            object value;
            Type type = workflowCustomProperty.GetType();
            if (TryReadMember(workflowCustomProperty, type, "CustomPropertyId", out value) && value is int)
            {
                remoteWorkflowCustomProperty.CustomPropertyId = (int)value;
            }
            if (TryReadMember(workflowCustomProperty, type, "WorkflowFieldStateId", out value) && value is int)
            {
                remoteWorkflowCustomProperty.FieldStateId = (int)value;
            }
            if (TryReadMember(workflowCustomProperty, type, "CustomProperty", out value) && value is CustomProperty)
            {
                CustomProperty customProperty = (CustomProperty)value;
                remoteWorkflowCustomProperty.FieldName = customProperty.CustomPropertyFieldName;
                remoteWorkflowCustomProperty.FieldCaption = customProperty.Name;
            }
        }

        /// <summary>The Name of an entity (e.g. a status)</summary>
        private static string NameOf(object entity)
        {
            object name;
            return TryReadMember(entity, entity.GetType(), "Name", out name) ? name as string : null;
        }

        #endregion

        #region Associations, history, builds and test configurations

        /// <summary>
        /// Fills an association of an artifact from its link: the source is the artifact whose associations were asked
        /// for, the destination the artifact at the other end of the link
        /// </summary>
        /// <param name="remoteAssociation">The data object</param>
        /// <param name="artifactLink">The link as seen from the artifact</param>
        /// <param name="artifactId">The id of the artifact whose associations were asked for</param>
        /// <param name="artifactTypeId">Its artifact type</param>
        public static void PopulateAssociation(RemoteAssociation remoteAssociation, ArtifactLinkView artifactLink, int artifactId, int artifactTypeId)
        {
            CopyMatchingMembers(remoteAssociation, artifactLink);
            remoteAssociation.SourceArtifactId = artifactId;
            remoteAssociation.SourceArtifactTypeId = artifactTypeId;
            remoteAssociation.DestArtifactId = artifactLink.ArtifactId;
            remoteAssociation.DestArtifactTypeId = artifactLink.ArtifactTypeId;
        }

        /// <summary>Fills an artifact linked to another from the link</summary>
        public static void PopulateArtifactLink(RemoteLinkedArtifact remoteLinkedArtifact, ArtifactLinkView artifactLink)
        {
            remoteLinkedArtifact.ArtifactId = artifactLink.ArtifactId;
            remoteLinkedArtifact.ArtifactTypeId = artifactLink.ArtifactTypeId;
            remoteLinkedArtifact.Name = artifactLink.ArtifactName;
        }

        /// <summary>Fills a history change set</summary>
        public static void PopulateHistoryChangeSet(RemoteHistoryChangeSet remoteHistoryChangeSet, HistoryChangeSet historyChangeSet)
        {
            CopyMatchingMembers(remoteHistoryChangeSet, historyChangeSet);
        }

        /// <summary>Fills one change of an artifact's history from the history list view</summary>
        public static void PopulateHistoryChangeSet(RemoteHistoryChange remoteHistoryChange, HistoryChangeView historyChange)
        {
            CopyMatchingMembers(remoteHistoryChange, historyChange);
        }

        /// <summary>Fills a source code revision of a build</summary>
        public static void PopulateBuildSourceCode(RemoteBuildSourceCode remoteBuildSourceCode, BuildSourceCode buildSourceCode)
        {
            CopyMatchingMembers(remoteBuildSourceCode, buildSourceCode);
        }

        /// <summary>
        /// Fills the entries of a test configuration set: one entry per configuration, with the value of each of its parameters
        /// </summary>
        public static void PopulateTestConfigurationEntries(RemoteTestConfigurationSet remoteTestConfigurationSet, List<TestConfigurationEntry> testConfigurationEntries)
        {
            remoteTestConfigurationSet.Entries = new List<RemoteTestConfigurationEntry>();
            if (testConfigurationEntries == null)
            {
                return;
            }
            foreach (IGrouping<int, TestConfigurationEntry> entry in testConfigurationEntries.GroupBy(e => e.TestConfigurationEntryId))
            {
                RemoteTestConfigurationEntry remoteEntry = new RemoteTestConfigurationEntry();
                remoteEntry.TestConfigurationEntryId = entry.Key;
                remoteEntry.ParameterValues = new List<RemoteTestConfigurationParameterValue>();
                foreach (TestConfigurationEntry parameterValue in entry)
                {
                    RemoteTestConfigurationParameterValue remoteValue = new RemoteTestConfigurationParameterValue();
                    remoteValue.TestCaseParameterId = parameterValue.TestCaseParameterId;
                    remoteValue.Name = parameterValue.ParameterName;
                    remoteValue.Value = parameterValue.ParameterValue;
                    remoteEntry.ParameterValues.Add(remoteValue);
                }
                remoteTestConfigurationSet.Entries.Add(remoteEntry);
            }
        }

        #endregion

        #region Source code

        /// <summary>Fills a branch of the source code repository</summary>
        public static void PopulateSourceCodeBranch(RemoteSourceCodeBranch remoteSourceCodeBranch, SourceCodeBranch sourceCodeBranch)
        {
            CopyMatchingMembers(remoteSourceCodeBranch, sourceCodeBranch);
            remoteSourceCodeBranch.Id = sourceCodeBranch.BranchKey;
        }

        /// <summary>Fills a folder of the source code repository</summary>
        public static void PopulateSourceCodeFolder(RemoteSourceCodeFolder remoteSourceCodeFolder, SourceCodeFolder sourceCodeFolder)
        {
            CopyMatchingMembers(remoteSourceCodeFolder, sourceCodeFolder);
            remoteSourceCodeFolder.Id = sourceCodeFolder.FolderKey;
        }

        /// <summary>Fills a file of the source code repository, with its last revision</summary>
        public static void PopulateSourceCodeFile(RemoteSourceCodeFile remoteSourceCodeFile, SourceCodeFile sourceCodeFile)
        {
            CopyMatchingMembers(remoteSourceCodeFile, sourceCodeFile);
            remoteSourceCodeFile.Id = sourceCodeFile.FileKey;
            remoteSourceCodeFile.LastRevision = new RemoteSourceCodeRevision();
            remoteSourceCodeFile.LastRevision.Id = sourceCodeFile.RevisionKey;
            remoteSourceCodeFile.LastRevision.Name = sourceCodeFile.RevisionName;
            remoteSourceCodeFile.LastRevision.AuthorName = sourceCodeFile.AuthorName;
            remoteSourceCodeFile.LastRevision.UpdateDate = sourceCodeFile.LastUpdateDate;
        }

        /// <summary>Fills a revision (commit) of the source code repository</summary>
        public static void PopulateSourceCodeRevision(RemoteSourceCodeRevision remoteSourceCodeRevision, SourceCodeCommit sourceCodeCommit)
        {
            CopyMatchingMembers(remoteSourceCodeRevision, sourceCodeCommit);
            remoteSourceCodeRevision.Id = sourceCodeCommit.RevisionKey;
        }

        #endregion

        #region Sorting, messages, history details and attachments

        /// <summary>
        /// The sort expression of a sort sent by a client: the property name followed by ASC or DESC
        /// </summary>
        public static string PopulateSort(RemoteSort remoteSort)
        {
            if (remoteSort == null || String.IsNullOrEmpty(remoteSort.PropertyName))
            {
                return "";
            }
            return remoteSort.PropertyName + (remoteSort.SortAscending ? " ASC" : " DESC");
        }

        /// <summary>
        /// The value of an enumeration from its id, null when no id is given
        /// </summary>
        public static T? DeriveNullableEnum<T>(int? id) where T : struct
        {
            if (!id.HasValue)
            {
                return null;
            }
            return (T)Enum.ToObject(typeof(T), id.Value);
        }

        /// <summary>Fills a message, with its sender, recipient and the artifact it was sent about (ids only)</summary>
        public static void PopulateMessage(RemoteMessage remoteMessage, Message message)
        {
            CopyMatchingMembers(remoteMessage, message);
            remoteMessage.SenderUser = new RemoteUser();
            remoteMessage.SenderUser.UserId = message.SenderUserId;
            remoteMessage.RecipientUser = new RemoteUser();
            remoteMessage.RecipientUser.UserId = message.RecipientUserId;
            if (message.RecipientArtifactId.HasValue && message.RecipientArtifactTypeId.HasValue)
            {
                remoteMessage.RecipientArtifact = new RemoteLinkedArtifact();
                remoteMessage.RecipientArtifact.ArtifactId = message.RecipientArtifactId.Value;
                remoteMessage.RecipientArtifact.ArtifactTypeId = message.RecipientArtifactTypeId.Value;
            }
        }

        /// <summary>Fills one change of a history change set</summary>
        public static void PopulateHistoryChange(RemoteHistoryChange remoteHistoryChange, HistoryDetail historyDetail)
        {
            CopyMatchingMembers(remoteHistoryChange, historyDetail);
            remoteHistoryChange.HistoryChangeId = historyDetail.ArtifactHistoryId;
        }

        /// <summary>Fills an artifact that a document is attached to</summary>
        public static void PopulateArtifactAttachment(RemoteLinkedArtifact remoteLinkedArtifact, ArtifactAttachmentView artifactAttachment)
        {
            remoteLinkedArtifact.ArtifactId = artifactAttachment.ArtifactId;
            remoteLinkedArtifact.ArtifactTypeId = artifactAttachment.ArtifactTypeId;
            remoteLinkedArtifact.Name = artifactAttachment.ArtifactName;
            remoteLinkedArtifact.Status = artifactAttachment.ArtifactStatusName;
        }

        #endregion

        #region Folders, lookups and other objects

        /// <summary>Fills a test case folder</summary>
        public static void PopulateTestCaseFolder(RemoteTestCaseFolder remoteTestCaseFolder, object testCaseFolder)
        {
            CopyMatchingMembers(remoteTestCaseFolder, testCaseFolder);
        }

        /// <summary>Fills a test set folder</summary>
        public static void PopulateTestSetFolder(RemoteTestSetFolder remoteTestSetFolder, object testSetFolder)
        {
            CopyMatchingMembers(remoteTestSetFolder, testSetFolder);
        }

        /// <summary>Fills a task folder</summary>
        public static void PopulateTaskFolder(RemoteTaskFolder remoteTaskFolder, object taskFolder)
        {
            CopyMatchingMembers(remoteTaskFolder, taskFolder);
        }

        /// <summary>Fills a task folder of a project from the folder hierarchy (or the folder)</summary>
        public static void PopulateTaskFolder(int projectId, RemoteTaskFolder remoteTaskFolder, object taskFolder)
        {
            CopyMatchingMembers(remoteTaskFolder, taskFolder);
            remoteTaskFolder.ProjectId = projectId;
        }

        /// <summary>Fills a task folder, with the indent level given (when the folder has none of its own)</summary>
        public static void PopulateTaskFolder(RemoteTaskFolder remoteTaskFolder, object taskFolder, string indentLevel)
        {
            CopyMatchingMembers(remoteTaskFolder, taskFolder);
            if (String.IsNullOrEmpty(remoteTaskFolder.IndentLevel))
            {
                remoteTaskFolder.IndentLevel = indentLevel;
            }
        }

        /// <summary>Fills a document folder</summary>
        public static void PopulateDocumentFolder(RemoteDocumentFolder remoteDocumentFolder, object documentFolder)
        {
            CopyMatchingMembers(remoteDocumentFolder, documentFolder);
        }

        /// <summary>Fills a project</summary>
        public static void PopulateProject(RemoteProject remoteProject, object project)
        {
            CopyMatchingMembers(remoteProject, project);
        }

        /// <summary>Fills a project template</summary>
        public static void PopulateProjectTemplate(RemoteProjectTemplate remoteProjectTemplate, object projectTemplate)
        {
            CopyMatchingMembers(remoteProjectTemplate, projectTemplate);
        }

        /// <summary>Fills a project role</summary>
        public static void PopulateProjectRole(RemoteProjectRole remoteProjectRole, object projectRole)
        {
            CopyMatchingMembers(remoteProjectRole, projectRole);
        }

        /// <summary>Fills a project membership</summary>
        public static void PopulateProjectUser(RemoteProjectUser remoteProjectUser, object projectUser)
        {
            CopyMatchingMembers(remoteProjectUser, projectUser);
            //The user's names, email and flags come from the member's user, the role's name from the role
            ProjectUser membership = projectUser as ProjectUser;
            if (membership != null && membership.User != null)
            {
                PopulateUser(remoteProjectUser, membership.User, false);
            }
            if (membership != null && membership.Role != null)
            {
                remoteProjectUser.ProjectRoleName = membership.Role.Name;
            }
        }

        /// <summary>
        /// Fills a user with their profile; the API key (RSS token) is given only to the user themself or a system administrator
        /// </summary>
        /// <param name="remoteUser">The data object</param>
        /// <param name="user">The user (with profile)</param>
        /// <param name="showRssToken">May the RSS token be shown</param>
        public static void PopulateUser(RemoteUser remoteUser, User user, bool showRssToken)
        {
            CopyMatchingMembers(remoteUser, user);
            if (user.Profile != null)
            {
                remoteUser.FirstName = user.Profile.FirstName;
                remoteUser.LastName = user.Profile.LastName;
                remoteUser.MiddleInitial = user.Profile.MiddleInitial;
                remoteUser.Department = user.Profile.Department;
                remoteUser.Admin = user.Profile.IsAdmin;
            }
            remoteUser.FullName = user.FullName;
            if (!showRssToken)
            {
                remoteUser.RssToken = null;
            }
        }

        /// <summary>Fills a component</summary>
        public static void PopulateComponent(RemoteComponent remoteComponent, object component)
        {
            CopyMatchingMembers(remoteComponent, component);
        }

        /// <summary>Fills a build</summary>
        public static void PopulateBuild(RemoteBuild remoteBuild, object build)
        {
            CopyMatchingMembers(remoteBuild, build);
        }

        /// <summary>Fills an automation engine</summary>
        public static void PopulateAutomationEngine(RemoteAutomationEngine remoteAutomationEngine, object automationEngine)
        {
            CopyMatchingMembers(remoteAutomationEngine, automationEngine);
        }

        /// <summary>Fills a data-sync system</summary>
        public static void PopulateDataSyncSystem(RemoteDataSyncSystem remoteDataSyncSystem, object dataSyncSystem)
        {
            CopyMatchingMembers(remoteDataSyncSystem, dataSyncSystem);
        }

        /// <summary>Fills a test configuration set</summary>
        public static void PopulateTestConfigurationSet(RemoteTestConfigurationSet remoteTestConfigurationSet, object testConfigurationSet)
        {
            CopyMatchingMembers(remoteTestConfigurationSet, testConfigurationSet);
        }

        /// <summary>Fills a requirement step</summary>
        public static void PopulateRequirementStep(RemoteRequirementStep remoteRequirementStep, object requirementStep)
        {
            CopyMatchingMembers(remoteRequirementStep, requirementStep);
        }

        #endregion
    }
}
