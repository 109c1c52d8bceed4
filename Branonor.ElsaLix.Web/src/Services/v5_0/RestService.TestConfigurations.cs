using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Services.v5_0.DataObjects;
using Branonor.ElsaLix.Web.Services.Rest;
using Resources;
using System.Net;
using System.ServiceModel.Web;
using System.Web.Services.Description;
using Exception = System.Exception;

namespace Branonor.ElsaLix.Web.Services.v5_0
{
    public partial class RestService : RestServiceBase, IRestService
    {
        /// <summary>
        /// Retrieves a test configuration set for the project and test set specified
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="test_set_id">The ID of the test set</param>
        /// <returns>The test configuration set data</returns>
        /// <remarks>If the test set is not linked to a test configuration set, returns null</remarks>
        public RemoteTestConfigurationSet TestConfiguration_RetrieveForTestSet(string project_id, string test_set_id)
        {
            const string METHOD_NAME = CLASS_NAME + "TestConfiguration_RetrieveSetById";
            Logger.LogEnteringEvent(METHOD_NAME);
            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                // Unauthenticated calls are rejected before any input is parsed, so bad IDs from
                // anonymous callers return 401 rather than a parse error.
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //First we need to see if the user is a member of the project
            int? userId = this.AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Get the project being accessed
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            // IDs are parsed before the membership lookup, so a malformed ID fails before any
            // project data is read.
            int testSetId = RestUtils.ConvertToInt32(test_set_id, "test_set_id");
            ProjectManager projectManager = new ProjectManager();
            // Membership is checked before the permission check. A user outside the project gets
            // the project-specific message rather than the test set permission message.
            if (!projectManager.RetrieveForUser(userId.Value).Any(p => (p.ProjectId == projectId)))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Make sure they are authorized
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.TestSet, Project.PermissionEnum.Read))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewTestSets, HttpStatusCode.Unauthorized);
            }

            TestSetManager testSetManager = new TestSetManager();
            TestConfigurationManager testConfigurationManager = new TestConfigurationManager();
            try
            {
                TestSet testSet = testSetManager.RetrieveById2(projectId, testSetId);
                if (testSet != null)
                {
                    if (testSet.TestConfigurationSetId.HasValue)
                    {
                        TestConfigurationSet testConfigurationSet = testConfigurationManager.RetrieveSetById(testSet.TestConfigurationSetId.Value);
                        // The configuration set is looked up by ID alone. This check stops a
                        // caller from reading a set that belongs to another project through a test
                        // set in their own project.
                        if (testConfigurationSet.ProjectId != projectId)
                        {
                            throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                        }

                        //Populate the main data item
                        RemoteTestConfigurationSet remoteTestConfigurationSet = new RemoteTestConfigurationSet();
                        PopulationFunctions.PopulateTestConfigurationSet(remoteTestConfigurationSet, testConfigurationSet);

                        //Now also get the entires
                        List<TestConfigurationEntry> entries = testConfigurationManager.RetrieveEntries(projectId, testConfigurationSet.TestConfigurationSetId);
                        PopulationFunctions.PopulateTestConfigurationEntries(remoteTestConfigurationSet, entries);

                        Logger.LogExitingEvent(METHOD_NAME);
                        Logger.Flush();
                        return remoteTestConfigurationSet;
                    }
                }
                // Null is returned both when the test set is not found and when it has no
                // configuration set linked. Callers cannot tell the two cases apart.
                return null;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(METHOD_NAME, exception);
                Logger.Flush();
                // Errors raised inside the try, including the project mismatch fault, are logged
                // and then converted before reaching the client.
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Retrieves a single test configuration set for the project
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="test_configuration_set_id">The ID of the test configuration set</param>
        /// <returns>The test configuration set</returns>
        public RemoteTestConfigurationSet TestConfiguration_RetrieveSetById(string project_id, string test_configuration_set_id)
        {
            const string METHOD_NAME = CLASS_NAME + "TestConfiguration_RetrieveSetById";
            Logger.LogEnteringEvent(METHOD_NAME);
            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                // Unauthenticated calls are rejected before any input is parsed, so bad IDs from
                // anonymous callers return 401 rather than a parse error.
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //First we need to see if the user is a member of the project
            int? userId = this.AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Get the project being accessed
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            // IDs are parsed before the membership lookup, so a malformed ID fails before any
            // project data is read.
            int testConfigurationSetId = RestUtils.ConvertToInt32(test_configuration_set_id, "test_configuration_set_id");
            ProjectManager projectManager = new ProjectManager();
            // Membership is checked before the permission check, so a user outside the project
            // gets the project-specific message.
            if (!projectManager.RetrieveForUser(userId.Value).Any(p => (p.ProjectId == projectId)))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Make sure they are authorized
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.TestSet, Project.PermissionEnum.Read))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewTestSets, HttpStatusCode.Unauthorized);
            }

            TestConfigurationManager testConfigurationManager = new TestConfigurationManager();
            try
            {
                TestConfigurationSet testConfigurationSet = testConfigurationManager.RetrieveSetById(testConfigurationSetId);
                // The set is fetched by ID without a project filter, so the project is compared
                // here. A mismatch becomes a fault instead of returning another project's data.
                if (testConfigurationSet.ProjectId != projectId)
                {
                    throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                }

                //Populate the main data item
                RemoteTestConfigurationSet remoteTestConfigurationSet = new RemoteTestConfigurationSet();
                PopulationFunctions.PopulateTestConfigurationSet(remoteTestConfigurationSet, testConfigurationSet);

                //Now also get the entires
                List<TestConfigurationEntry> entries = testConfigurationManager.RetrieveEntries(projectId, testConfigurationSetId);
                PopulationFunctions.PopulateTestConfigurationEntries(remoteTestConfigurationSet, entries);

                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                return remoteTestConfigurationSet;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(METHOD_NAME, exception);
                Logger.Flush();
                // Errors raised inside the try, including the project mismatch fault, are logged
                // and then converted before reaching the client.
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Retrieves all the test configuration sets for the project
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <returns>The test configuration set</returns>
        public List<RemoteTestConfigurationSet> TestConfiguration_RetrieveSets(string project_id)
        {
            const string METHOD_NAME = CLASS_NAME + "TestConfiguration_RetrieveSetById";
            Logger.LogEnteringEvent(METHOD_NAME);
            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                // Unauthenticated calls are rejected before any input is parsed, so bad IDs from
                // anonymous callers return 401 rather than a parse error.
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //First we need to see if the user is a member of the project
            int? userId = this.AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Get the project being accessed
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            ProjectManager projectManager = new ProjectManager();
            // Membership is checked before the permission check, so a user outside the project
            // gets the project-specific message.
            if (!projectManager.RetrieveForUser(userId.Value).Any(p => (p.ProjectId == projectId)))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Make sure they are authorized
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.TestSet, Project.PermissionEnum.Read))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewTestSets, HttpStatusCode.Unauthorized);
            }

            TestConfigurationManager testConfigurationManager = new TestConfigurationManager();
            try
            {
                // An empty project yields an empty list, not null.
                List<TestConfigurationSet> testConfigurationSets = testConfigurationManager.RetrieveSets(projectId);
                List<RemoteTestConfigurationSet> remoteTestConfigurationSets = new List<RemoteTestConfigurationSet>();
                foreach (TestConfigurationSet testConfigurationSet in testConfigurationSets)
                {
                    //Populate the main data item
                    RemoteTestConfigurationSet remoteTestConfigurationSet = new RemoteTestConfigurationSet();
                    PopulationFunctions.PopulateTestConfigurationSet(remoteTestConfigurationSet, testConfigurationSet);
                    // The list holds only the set headers. Entries are not loaded here, so callers
                    // needing them must fetch each set by ID.
                    remoteTestConfigurationSets.Add(remoteTestConfigurationSet);
                }

                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                return remoteTestConfigurationSets;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(METHOD_NAME, exception);
                Logger.Flush();
                // Errors raised inside the try are logged and then converted before reaching the
                // client.
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Creates multiple new test runs (not yet saved at this point) from the indicated list of test cases, linking
        /// them up appropriately with the current test set and parameters and test configuration set if present.
        /// This is temporary until the main CreateFromTestSet call accepts a list of test cases id to create
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="release_id">The ID of the release to link to (or null)</param>
        /// <param name="testCaseIds">The IDs of the test cases to create test runs for</param>
        /// <returns>The list of new test runs</returns>
        public List<RemoteManualTestRun> TestRun_CreateFromTestCases(string project_id, string release_id, List<int> testCaseIds)
        {
            const string METHOD_NAME = CLASS_NAME + "TestRun_CreateFromTestCases";
            Logger.LogEnteringEvent(METHOD_NAME);
            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                // Unauthenticated calls are rejected before any input is parsed, so bad IDs from
                // anonymous callers return 401 rather than a parse error.
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //First we need to see if the user is a member of the project
            int? userId = this.AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Get the project being accessed
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            // An empty or missing release_id gives null, so the runs are created with no release
            // linked.
            int? releaseId = RestUtils.ConvertToInt32Nullable(release_id, "release_id");
            ProjectManager projectManager = new ProjectManager();
            // Membership is checked before the permission check, so a user outside the project
            // gets the project-specific message.
            if (!projectManager.RetrieveForUser(userId.Value).Any(p => (p.ProjectId == projectId)))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Make sure they are authorized
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.TestRun, Project.PermissionEnum.Create))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedCreateTestRuns, HttpStatusCode.Unauthorized);
            }

            try
            {
                //Generate the test runs from a test case
                TestRunManager testRunManager = new TestRunManager();
                TestRunsPending runsPending = testRunManager.CreateFromTestCase(userId.Value, projectId, releaseId, testCaseIds, false);

                //Now convert the business-object test runs into remote ones
                List<RemoteManualTestRun> remoteTestRuns = new List<RemoteManualTestRun>();
                // The result holds one remote run per pending run, in the order the business layer
                // returned them.
                foreach (TestRun testRun in runsPending.TestRuns)
                {
                    RemoteManualTestRun remoteTestRun = new RemoteManualTestRun();
                    PopulationFunctions.PopulateManualTestRun(remoteTestRun, testRun, projectId);
                    remoteTestRuns.Add(remoteTestRun);
                }

                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                return remoteTestRuns;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(METHOD_NAME, exception);
                Logger.Flush();
                // The original exception is rethrown unchanged. Unlike the retrieval methods, it
                // does not pass through ConvertExceptions.
                throw;
            }
        }

        /// <summary>
        /// Fills up the queue of created test run documents from an existing test set
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="test_set_id">The ID of the test set</param>
        /// <returns>Populated test run documents</returns>
        /// <remarks>
        /// Subsequent calls to CreateFromTestCase require authentication. Creates blank test run documents for the test cases included
        /// in the test set and links them up appopriately. These documents are then to be used as the basis for an iteration of test execution
        /// </remarks>
        public List<RemoteManualTestRun> TestRun_CreateFromTestSet(string project_id, string test_set_id)
        {
            const string METHOD_NAME = CLASS_NAME + "TestRun_CreateFromTestSet";
            Logger.LogEnteringEvent(METHOD_NAME);
            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                // Unauthenticated calls are rejected before any input is parsed, so bad IDs from
                // anonymous callers return 401 rather than a parse error.
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //First we need to see if the user is a member of the project
            int? userId = this.AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Get the project being accessed
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            // IDs are parsed before the membership lookup, so a malformed ID fails before any
            // project data is read.
            int testSetId = RestUtils.ConvertToInt32(test_set_id, "test_set_id");
            ProjectManager projectManager = new ProjectManager();
            // Membership is checked before the permission check, so a user outside the project
            // gets the project-specific message.
            if (!projectManager.RetrieveForUser(userId.Value).Any(p => (p.ProjectId == projectId)))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Make sure they are authorized
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.TestRun, Project.PermissionEnum.Create))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedCreateTestRuns, HttpStatusCode.Unauthorized);
            }

            try
            {
                //Get the project template to use
                TemplateManager templateManager = new TemplateManager();
                // Custom property definitions are looked up per template, so the project's
                // template is resolved first. It is only used for the custom property step further
                // down.
                int templateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

                //Generate the test runs from a test set
                TestRunManager testRunManager = new TestRunManager();
                TestRunsPending runsPending = testRunManager.CreateFromTestSet(userId.Value, projectId, testSetId, false);

                //Now convert the business-object test runs into remote ones
                List<RemoteManualTestRun> remoteTestRuns = new List<RemoteManualTestRun>();
                // The result holds one remote run per pending run, in the order the business layer
                // returned them.
                foreach (TestRun testRun in runsPending.TestRuns)
                {
                    RemoteManualTestRun remoteTestRun = new RemoteManualTestRun();
                    PopulationFunctions.PopulateManualTestRun(remoteTestRun, testRun, projectId);
                    remoteTestRuns.Add(remoteTestRun);
                }

                //See if this test set has custom property (as the CreateFromTestSet call doesn't return artifact fields and custom properties)
                CustomPropertyManager customPropertyManager = new CustomPropertyManager();
                // This returns null when the test set has no custom property row. In that case the
                // runs are returned with no custom properties filled in at all, not even defaults.
                ArtifactCustomProperty artifactRow = customPropertyManager.ArtifactCustomProperty_RetrieveByArtifactId(projectId, templateId, testSetId, Artifact.ArtifactTypeEnum.TestSet);
                if (artifactRow != null)
                {
                    //Get custom properties for the test run
                    List<CustomProperty> customProperties = customPropertyManager.CustomPropertyDefinition_RetrieveForArtifactType(templateId, Artifact.ArtifactTypeEnum.TestRun, false, false, false);

                    //Populate the custom properties (need to watch for list lookups)
                    ArtifactCustomProperty customPropertyFields = customPropertyManager.ArtifactCustomProperty_CreateNew(projectId, Artifact.ArtifactTypeEnum.TestRun, -1, customProperties);
                    // Defaults are applied before the copy loop, so values taken from the test set
                    // override them. Properties with no list match keep their defaults.
                    customPropertyFields = customPropertyManager.CustomProperty_PopulateDefaults(templateId, customPropertyFields);
                    foreach (CustomProperty customPropertyDef in artifactRow.CustomPropertyDefinitions)
                    {
                        // Test set properties that are not list-based are skipped, because only
                        // list values can be matched to a run property.
                        if (customPropertyDef.CustomPropertyListId.HasValue)
                        {
                            foreach (CustomProperty newCustomProperty in customProperties)
                            {
                                if (newCustomProperty.CustomPropertyListId.HasValue)
                                {
                                    // Only list-type properties are copied, and they are matched
                                    // on list ID, not on property number. Every test run property
                                    // that uses the same list gets the test set's value. If
                                    // several test set properties share one list, the one visited
                                    // last wins.
                                    if (newCustomProperty.CustomPropertyListId.Value == customPropertyDef.CustomPropertyListId.Value)
                                    {
                                        //This is a list custom property and the lists match, so we need to check the actual value
                                        object customPropertyValue = artifactRow.CustomProperty(customPropertyDef.PropertyNumber);
                                        customPropertyFields.SetCustomProperty(newCustomProperty.PropertyNumber, customPropertyValue);
                                    }
                                }
                            }
                        }
                    }

                    //Populate each of the test runs with the custom properties
                    if (customPropertyFields != null)
                    {
                        foreach (RemoteManualTestRun remoteTestRun in remoteTestRuns)
                        {
                            // The same populated property row is applied to every run, so all runs
                            // created from one test set get identical custom property values.
                            PopulationFunctions.PopulateCustomProperties(remoteTestRun, customPropertyFields);
                        }
                    }
                }

                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                return remoteTestRuns;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(METHOD_NAME, exception);
                Logger.Flush();
                // The original exception is rethrown unchanged. Unlike the retrieval methods, it
                // does not pass through ConvertExceptions.
                throw;
            }
        }
    }
}
