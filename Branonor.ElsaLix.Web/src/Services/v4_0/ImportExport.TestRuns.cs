using System;
using System.Collections.Generic;
using System.Collections;

using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Services.v4_0.DataObjects;
using Branonor.ElsaLix.Web.Services.Utils;

#pragma warning disable 1591

namespace Branonor.ElsaLix.Web.Services.v4_0
{
    public partial class ImportExport
    {
        /// <summary>
        /// Retrieves the count of test runs based on a set of filters
        /// </summary>
        /// <param name="remoteFilters">The set of filters</param>
        /// <returns>The number of test runs</returns>
        public long TestRun_Count(List<RemoteFilter> remoteFilters)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::TestRun_Count");
            if (!IsAuthenticated)
            {
                //Log and error and throw an exception
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::TestRun_Count");
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }

            //Get the ID of the user
            int userId = AuthenticatedUserId;

            if (!IsAuthorized)
            {
                //Log and error and throw an exception
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::TestRun_Count");
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = AuthorizedProject;
            if (ProjectRolePermissions == null || ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRoleId, (int)Artifact.ArtifactTypeEnum.TestRun, (int)Permission.PermissionIdEnum.View) == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::TestRun_Count");
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewTestRuns);
            }

            Hashtable filters = PopulationFunctions.PopulateFilters(remoteFilters);
            TestRunManager testRunManager = new TestRunManager();
            // The filters are converted from remote filters into the Hashtable the manager
            // expects. This path has no try block and no flush, so errors go straight to the
            // caller.
            long count = testRunManager.Count(projectId, filters, 0);
            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::TestRun_Count");
            return count;
        }

        /// <summary>
        /// Creates a new list of test runs from the specified list of test cases
        /// </summary>
        /// <param name="testCaseIds">The ids of the test cases to create runs for</param>
        /// <param name="releaseId">The optional ID of the release this test case is being run against</param>
        /// <returns>List of the test runs created (also updated the new test run steps)</returns>
        /// <remarks>
        /// The caller also has to be the one to send notifications as is done in the application
        /// </remarks>
        public List<RemoteManualTestRun> TestRun_CreateFromTestCases(List<int> testCaseIds, int? releaseId)
        {
            //Log Enter Event
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::TestRun_CreateFromTestCases");

            if (!IsAuthenticated)
            {
                //Log and error and throw an exception
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::TestRun_CreateFromTestCases");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }

            //Get the ID of the user
            int userId = AuthenticatedUserId;

            if (!IsAuthorized)
            {
                //Log and error and throw an exception
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::TestRun_CreateFromTestCases");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = AuthorizedProject;
            if (ProjectRolePermissions == null || ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRoleId, (int)Artifact.ArtifactTypeEnum.TestRun, (int)Permission.PermissionIdEnum.Create) == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::TestRun_CreateFromTestCases");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedCreateTestRuns);
            }

            try
            {
                // Runs are created as pending in one step for all the given test cases. The
                // release is optional and may be null.
                TestRunsPending newTestRunsPending = new TestRunManager().CreateFromTestCase(userId, projectId, releaseId, testCaseIds, false, null, null);
                List<RemoteManualTestRun> newTestRunsRemote = new List<RemoteManualTestRun>();
                foreach (TestRun runDataItem in newTestRunsPending.TestRuns)
                {
                    RemoteManualTestRun remoteRun = new RemoteManualTestRun();
                    // Each run is converted using the connected project, so the remote objects
                    // reflect that project's settings.
                    PopulationFunctions.PopulateManualTestRun(remoteRun, runDataItem, projectId);
                    newTestRunsRemote.Add(remoteRun);
                }
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::TestRun_CreateFromTestCases");
                Logger.Flush();
                return newTestRunsRemote;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::TestRun_CreateFromTestCases", exception);
                Logger.Flush();
                throw;
            }
        }

        /// <summary>
        /// Creates a new list of test runs from the specified test set
        /// </summary>
        /// <param name="testSetId">The id of the test set to create runs for</param>
        /// <returns>List of the test runs created (also updated the new test run steps)</returns>
        /// <remarks>
        /// The caller also has to be the one to send notifications as is done in the application
        /// </remarks>
        public List<RemoteManualTestRun> TestRun_CreateFromTestSet(int testSetId)
        {
            //Log Enter Event
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::TestRun_CreateFromTestSet");

            if (!IsAuthenticated)
            {
                //Log and error and throw an exception
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::TestRun_CreateFromTestSet");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }

            //Get the ID of the user
            int userId = AuthenticatedUserId;

            if (!IsAuthorized)
            {
                //Log and error and throw an exception
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::TestRun_CreateFromTestSet");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = AuthorizedProject;
            if (ProjectRolePermissions == null || ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRoleId, (int)Artifact.ArtifactTypeEnum.TestRun, (int)Permission.PermissionIdEnum.Create) == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::TestRun_CreateFromTestSet");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedCreateTestRuns);
            }

            try
            {
                // Here the runs come from the test set, and the custom values are copied onto the
                // remote objects afterwards instead of during creation.
                TestRunsPending newTestRunsPending = new TestRunManager().CreateFromTestSet(userId, projectId, testSetId, false, null);
                List<RemoteManualTestRun> newTestRunsRemote = new List<RemoteManualTestRun>();
                foreach (TestRun runDataItem in newTestRunsPending.TestRuns)
                {
                    RemoteManualTestRun remoteRun = new RemoteManualTestRun();
                    PopulationFunctions.PopulateManualTestRun(remoteRun, runDataItem, projectId);
                    newTestRunsRemote.Add(remoteRun);
                }

                //Lets update any custom properties that the testset has also
                int projectTemplateId = new TemplateManager().RetrieveForProject(projectId).ProjectTemplateId;
                CustomPropertyManager customPropertyManager = new CustomPropertyManager();
                ArtifactCustomProperty artifactCustomProperty = customPropertyManager.ArtifactCustomProperty_RetrieveByArtifactId(projectId, projectTemplateId, testSetId, Artifact.ArtifactTypeEnum.TestSet);
                // A test set with no custom property record leaves the runs with only what
                // population gave them.
                if (artifactCustomProperty != null)
                {
                    List<CustomProperty> customProperties = customPropertyManager.CustomPropertyDefinition_RetrieveForArtifactType(projectTemplateId, Artifact.ArtifactTypeEnum.TestRun, false, false, false);
                    // A blank test run property record with id -1 and default values acts as the
                    // template for the values copied from the test set.
                    ArtifactCustomProperty testRunCustomProperty = customPropertyManager.ArtifactCustomProperty_CreateNew(projectId, Artifact.ArtifactTypeEnum.TestRun, -1, customProperties);
                    testRunCustomProperty = customPropertyManager.CustomProperty_PopulateDefaults(projectTemplateId, testRunCustomProperty);

                    foreach (CustomProperty testSetCustomPropertyDefinition in artifactCustomProperty.CustomPropertyDefinitions)
                    {
                        // Only list-type properties are carried over. A test set property matches
                        // a test run property when both use the same custom list. If several run
                        // properties share that list, each of them receives the value. Text and
                        // other non-list properties are never copied.
                        if (testSetCustomPropertyDefinition.CustomPropertyListId.HasValue)
                        {
                            foreach (CustomProperty testRunCustomPropertyDefinition in customProperties)
                            {
                                if (testRunCustomPropertyDefinition.CustomPropertyListId.HasValue)
                                {
                                    if (testRunCustomPropertyDefinition.CustomPropertyListId.Value == testSetCustomPropertyDefinition.CustomPropertyListId.Value)
                                    {
                                        object value = artifactCustomProperty.CustomProperty(testSetCustomPropertyDefinition.PropertyNumber);
                                        testRunCustomProperty.SetCustomProperty(testRunCustomPropertyDefinition.PropertyNumber, value);
                                    }
                                }
                            }
                        }
                    }
                    if (testRunCustomProperty != null)
                    {
                        // Every run gets the same carried-over values. The values go onto the
                        // returned objects only, and nothing is saved here.
                        foreach (RemoteManualTestRun remoteTestRun in newTestRunsRemote)
                        {
                            PopulationFunctions.PopulateCustomProperties(remoteTestRun, testRunCustomProperty);
                        }
                    }
                }

                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::TestRun_CreateFromTestSet");
                Logger.Flush();
                return newTestRunsRemote;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::TestRun_CreateFromTestSet", exception);
                Logger.Flush();
                throw;
            }
        }
    }
}
#pragma warning restore 1591
