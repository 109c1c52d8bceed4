using System;
using System.Collections;
using System.Collections.Generic;

using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Web.Services.v6_0.DataObjects;

using Artifact = Branonor.ElsaLix.DataModel.Artifact;
using DateRange = Branonor.ElsaLix.Common.DateRange;

namespace Branonor.ElsaLix.Web.Services.v6_0
{
    public partial class SoapService : SoapServiceBase, ISoapService
    {
		#region TestSets

		/// <summary>
		/// Removes the test case mapping
		/// </summary>
		/// <param name="credentials">The login and encrypted password</param>
		/// <param name="projectId">The id of the project</param>
		/// <param name="remoteTestSetTestCaseMapping">The data object representing the mapping</param>
		public void TestSet_RemoveTestMapping(RemoteCredentials credentials, int projectId, RemoteTestSetTestCaseMapping remoteTestSetTestCaseMapping)
        {
            //Get the name of this function to pass to logging function
            const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestSet_RemoveTestMapping";

			// Each service entry point logs entry and exit under METHOD_NAME, so log readers can
			// pair the calls.
			Logger.LogEnteringEvent(METHOD_NAME);
			
			//First authenticate
            if (!IsAuthenticated(credentials))
			{
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				// Every failure path logs the exit and flushes the log before throwing, so the
				// trace is written even though the method ends early.
				throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
			}
			int userId = credentials.UserId;

			//Make sure they are a member of the project
			if (!IsAuthorized(credentials, projectId))
			{
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw CreateFault("NotConnectedToProject", String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
			}
			//Now make sure that they have the necessary permissions for editing a test case association
			if (!IsAuthorized(credentials, projectId, DataModel.Artifact.ArtifactTypeEnum.TestCase, DataModel.Project.PermissionEnum.Edit))
			{
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedModifyTestCases);
			}

			//Call the business object
			try
			{
                // The mapping object is not checked for null before its ids are read. Both the
                // test set id and the mapping row id are passed, along with the project, so the
                // manager can locate the exact row.
                new TestSetManager().RemoveTestCase(projectId, remoteTestSetTestCaseMapping.TestSetId, remoteTestSetTestCaseMapping.TestSetTestCaseId);
			}
			catch (Exception exception)
			{
				Logger.LogErrorEvent(METHOD_NAME, exception);
				Logger.Flush();
				// The exception is rethrown as it is, without ConvertExceptions, so its original
				// stack trace is kept.
				throw;
			}

			Logger.LogExitingEvent(METHOD_NAME);
			Logger.Flush();
		}

        /// <summary>
        /// Retrieves a list of comments for the specified test set
        /// </summary>
        /// <param name="credentials">The login and encrypted password</param>
        /// <param name="projectId">The id of the project</param>
        /// <param name="TestSetId">The id of the test set</param>
        /// <returns>List of comments</returns>
        public List<RemoteComment> TestSet_RetrieveComments(RemoteCredentials credentials, int projectId, int TestSetId)
        {
            List<RemoteComment> comments = new List<RemoteComment>();
            // An id of zero or less skips the lookup and returns an empty list without checking
            // credentials or permissions. Any positive id goes to CommentRetrieve, which handles
            // authentication itself.
            if (TestSetId > 0)
            {
                comments = CommentRetrieve(credentials, projectId, TestSetId, Artifact.ArtifactTypeEnum.TestSet);
            }
            return comments;
        }

        /// <summary>
        /// Adds a new comment to a test set
        /// </summary>
        /// <param name="credentials">The login and encrypted password</param>
        /// <param name="projectId">The id of the project</param>
        /// <param name="remoteComment">The data object representing the new comment</param>
        /// <returns>A data object representing the new comment, including ID and database-generated fields</returns>
        /// <remarks>If you just want to update a comment, use Comment_Update</remarks>
        public RemoteComment TestSet_CreateComment(RemoteCredentials credentials, int projectId, RemoteComment remoteComment)
        {
            // Authentication, permission checks and the artifact type checks are left to the
            // shared CreateComment helper. This method only fixes the artifact type to TestSet.
            return CreateComment(credentials, projectId, remoteComment, Artifact.ArtifactTypeEnum.TestSet);
        }

        #endregion

        #region Test Configurations

        /// <summary>
        /// Retrieves the configuration set associated with a specific test-set
        /// </summary>
        /// <param name="credentials">The login and encrypted password</param>
        /// <param name="projectId">The id of the project</param>
        /// <param name="testSetId">The id of the testset</param>
        /// <returns>The data object or null if none found</returns>
        public RemoteTestConfigurationSet TestConfiguration_RetrieveForTestSet(RemoteCredentials credentials, int projectId, int testSetId)
        {
            //Get the name of this function to pass to logging function
            const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestConfiguration_RetrieveSetById";

            Logger.LogEnteringEvent(METHOD_NAME);

            //First authenticate
            if (!IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = credentials.UserId;

            //Make sure they are a member of the project
            if (!IsAuthorized(credentials, projectId))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }
            //Now make sure that they have the necessary permissions for viewing test sets
            if (!IsAuthorized(credentials, projectId, DataModel.Artifact.ArtifactTypeEnum.TestSet, DataModel.Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewTestSets);
            }
            //Call the business object
            TestSetManager testSetManager = new TestSetManager();
            TestConfigurationManager manager = new TestConfigurationManager();
            try
            {
                // If no test set is found, or the test set has no configuration set, the method
                // returns null instead of raising a fault. Callers must handle a null result.
                TestSet testSet = testSetManager.RetrieveById2(projectId, testSetId);
                if (testSet != null)
                {
                    // A test set without a configuration set is a normal case, not an error. It
                    // falls through to the null return below.
                    if (testSet.TestConfigurationSetId.HasValue)
                    {
                        TestConfigurationSet testConfigurationSet = manager.RetrieveSetById(testSet.TestConfigurationSetId.Value, false);
                        // The set is loaded by its own id, so its project is checked against the
                        // caller's project. A test set in one project can only expose a
                        // configuration set from that same project, even when the caller has
                        // rights there.
                        if (testConfigurationSet.ProjectId != projectId)
                        {
                            throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                        }

                        //Populate the response object
                        RemoteTestConfigurationSet remoteTestConfigurationSet = new RemoteTestConfigurationSet();
                        // The set's own fields are copied first. The entries are then added onto
                        // the same response object.
                        DataObjects.PopulationFunctions.PopulateTestConfigurationSet(remoteTestConfigurationSet, testConfigurationSet);

                        //Populate the Entries
                        List<TestConfigurationEntry> testConfigurationEntries = manager.RetrieveEntries(projectId, testConfigurationSet.TestConfigurationSetId);
                        DataObjects.PopulationFunctions.PopulateTestConfigurationEntries(remoteTestConfigurationSet, testConfigurationEntries);

                        Logger.LogExitingEvent(METHOD_NAME);
                        Logger.Flush();
                        return remoteTestConfigurationSet;
                    }
                }

                //If we get here, we didn't find a corresponding configuration set for the test set
                return null;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(METHOD_NAME, exception);
                Logger.Flush();
                // Faults thrown inside the try, such as ItemNotBelongToProject, are also caught
                // here. They are logged and passed through ConvertExceptions before they reach the
                // client.
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Retrieves a specific configuration-set
        /// </summary>
        /// <param name="credentials">The login and encrypted password</param>
        /// <param name="projectId">The id of the project</param>
        /// <param name="testConfigurationSetId">The id of the configuration set</param>
        /// <returns>The data object</returns>
        public RemoteTestConfigurationSet TestConfiguration_RetrieveSetById(RemoteCredentials credentials, int projectId, int testConfigurationSetId)
        {
            //Get the name of this function to pass to logging function
            const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestConfiguration_RetrieveSetById";

            Logger.LogEnteringEvent(METHOD_NAME);

            //First authenticate
            if (!IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = credentials.UserId;

            //Make sure they are a member of the project
            if (!IsAuthorized(credentials, projectId))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }
            //Now make sure that they have the necessary permissions for viewing test sets
            if (!IsAuthorized(credentials, projectId, DataModel.Artifact.ArtifactTypeEnum.TestSet, DataModel.Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewTestSets);
            }

            //Call the business object
            TestConfigurationManager manager = new TestConfigurationManager();
            try
            {
                // The false argument is passed the same way in every configuration lookup in this
                // service. The ownership check below reads ProjectId from the result, so the
                // lookup is expected to return an entity rather than null for a valid id.
                TestConfigurationSet testConfigurationSet = manager.RetrieveSetById(testConfigurationSetId, false);
                // The configuration set id comes straight from the caller. This check keeps a
                // member of one project from reading a set that belongs to another project by
                // guessing its id.
                if (testConfigurationSet.ProjectId != projectId)
                {
                    throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                }

                //Populate the response object
                RemoteTestConfigurationSet remoteTestConfigurationSet = new RemoteTestConfigurationSet();
                DataObjects.PopulationFunctions.PopulateTestConfigurationSet(remoteTestConfigurationSet, testConfigurationSet);

                //Populate the Entries
                List<TestConfigurationEntry> testConfigurationEntries = manager.RetrieveEntries(projectId, testConfigurationSetId);
                DataObjects.PopulationFunctions.PopulateTestConfigurationEntries(remoteTestConfigurationSet, testConfigurationEntries);

                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                return remoteTestConfigurationSet;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(METHOD_NAME, exception);
                Logger.Flush();
                // The ownership fault raised above also travels through this handler. It is logged
                // as an error and converted before it leaves the service.
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Retrieves all configuration sets for the project
        /// </summary>
        /// <param name="credentials">The login and encrypted password</param>
        /// <param name="projectId">The id of the project</param>
        /// <returns>The data object</returns>
        public List<RemoteTestConfigurationSet> TestConfiguration_RetrieveSets(RemoteCredentials credentials, int projectId)
        {
            //Get the name of this function to pass to logging function
            const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestConfiguration_RetrieveSetById";

            Logger.LogEnteringEvent(METHOD_NAME);

            //First authenticate
            if (!IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = credentials.UserId;

            //Make sure they are a member of the project
            if (!IsAuthorized(credentials, projectId))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }
            //Now make sure that they have the necessary permissions for viewing test sets
            if (!IsAuthorized(credentials, projectId, DataModel.Artifact.ArtifactTypeEnum.TestSet, DataModel.Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewTestSets);
            }

            //Call the business object
            TestConfigurationManager manager = new TestConfigurationManager();
            try
            {
                // This list call fills in only the set-level fields. Entries are not populated
                // here, unlike in the single-set lookups, so clients must fetch a set by id to get
                // its entries.
                List<TestConfigurationSet> testConfigurationSets = manager.RetrieveSets(projectId, false);

                //Populate the response objects
                List<RemoteTestConfigurationSet> remoteTestConfigurationSets = new List<RemoteTestConfigurationSet>();
                // If the project has no configuration sets, the loop does not run and an empty
                // list is returned, not null.
                foreach (TestConfigurationSet testConfigurationSet in testConfigurationSets)
                {
                    RemoteTestConfigurationSet remoteTestConfigurationSet = new RemoteTestConfigurationSet();
                    DataObjects.PopulationFunctions.PopulateTestConfigurationSet(remoteTestConfigurationSet, testConfigurationSet);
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
                throw ConvertExceptions(exception);
            }
        }

        #endregion

        #region Task

        /// <summary>
        /// Counts the number of tasks using the specified filters
        /// </summary>
        /// <param name="credentials">The login and encrypted password</param>
        /// <param name="projectId">The id of the project</param>
        /// <param name="remoteFilters">The filters to apply</param>
        /// <returns>The total number of tasks found</returns>
        public long Task_Count(RemoteCredentials credentials, int projectId, List<RemoteFilter> remoteFilters)
        {
            //Get the name of this function to pass to logging function
            const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v6_0.SoapService::Task_Count";

            Logger.LogEnteringEvent(METHOD_NAME);

            //First authenticate
            if (!IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = credentials.UserId;

            //Make sure they are a member of the project
            if (!IsAuthorized(credentials, projectId))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                throw CreateFault("NotConnectedToProject", String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }
            //Now make sure that they have the necessary permissions for viewing tasks
            if (!IsAuthorized(credentials, projectId, DataModel.Artifact.ArtifactTypeEnum.Task, DataModel.Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewTasks);
            }

            //First we need to populate the hashtable
            Hashtable filters = PopulationFunctions.PopulateFilters(remoteFilters);

            //Call the business object method that returns all the data
            long count = new TaskManager().Count(projectId, filters);

            Logger.LogExitingEvent(METHOD_NAME);
            return count;
        }

        /// <summary>
        /// Retrieves a list of new tasks created after a specified creation date
        /// </summary>
        /// <param name="credentials">The login and encrypted password</param>
        /// <param name="projectId">The project id</param>
        /// <param name="creationDate">The creation date of the artifact being retrieved</param>
        /// <param name="numberOfRows">Total number of rows to return</param>
        /// <param name="startRow">The important one - the starting row that we want</param>
        /// <returns>A collection of remote tasks</returns>
        public List<RemoteTask> Task_RetrieveNew(RemoteCredentials credentials, int projectId, DateTime creationDate, int startRow, int numberOfRows)
        {
            //Get the name of this function to pass to logging function
            const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v6_0.SoapService::Task_RetrieveNew";

            Logger.LogEnteringEvent(METHOD_NAME);

            //First authenticate
            if (!IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = credentials.UserId;

            //Make sure they are a member of the project
            if (!IsAuthorized(credentials, projectId))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }
            //Now make sure that they have the necessary permissions for viewing tasks
            if (!IsAuthorized(credentials, projectId, DataModel.Artifact.ArtifactTypeEnum.Task, DataModel.Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewTasks);
            }

            //First we need to retrieve the corresponding template id
            int templateId = new TemplateManager().RetrieveForProject(projectId).ProjectTemplateId;

            //Call the business object method that returns all the data
            TaskManager manager = new TaskManager();
            // A new filter table is built here rather than taken from the client. The only filter
            // applied is the creation date.
            Hashtable filters = new Hashtable();
            DateRange dateRange = new DateRange();
            // Only a start date is set, so the range is open-ended and covers everything created
            // on or after creationDate.
            dateRange.StartDate = creationDate;
            // Times are compared as well as dates. For example, with a start of 10:30 on a given
            // day, a task created at 09:00 that day is excluded. If this were false, the whole day
            // would count.
            dateRange.ConsiderTimes = true;
            // The "CreationDate" key must match the field name the task manager filters on. It is
            // also used as the sort field in the call below.
            filters.Add("CreationDate", dateRange);
            // The trailing arguments match those used by Task_Retrieve, so both calls page and
            // filter tasks the same way. Sorting is fixed to ascending creation date, so a client
            // can poll with its last seen date and page through the newer tasks in a stable order.
            List<DataModel.TaskView> tasks = manager.Retrieve(projectId, "CreationDate", true, startRow, numberOfRows, filters, 0, null, false, true);

            //We also need to retrieve the custom properties and their definitions if any exist for this project
            CustomPropertyManager customPropertyManager = new CustomPropertyManager();
            // The definitions are fetched once, outside the loop, and shared by every task. If a
            // project has no task custom properties, the list is simply empty and each task gets
            // none.
            List<CustomProperty> customPropertyDefinitions = customPropertyManager.CustomPropertyDefinition_RetrieveForArtifactType(templateId, Artifact.ArtifactTypeEnum.Task);

            //Populate the serializable objects
            List<RemoteTask> remoteTasks = new List<RemoteTask>();
            // Each task is mapped to a wire object in the order the manager returned it. This
            // keeps the creation-date sort within the page.
            foreach (DataModel.TaskView task in tasks)
            {
                //Populate the web service object from the business object
                RemoteTask remoteTask = new RemoteTask();
                PopulationFunctions.PopulateTask(remoteTask, task);

                //Now deal with any custom properties
                PopulationFunctions.PopulateCustomProperties(remoteTask, task, customPropertyDefinitions);

                //Add to the collection
                remoteTasks.Add(remoteTask);
            }

            Logger.LogExitingEvent(METHOD_NAME);
            Logger.Flush();
            return remoteTasks;
        }

        /// <summary>
        /// Retrieves a list of tasks using the specified filters, sorting and paging options
        /// </summary>
        /// <param name="credentials">The login and encrypted password</param>
        /// <param name="projectId">The project id</param>
        /// <param name="remoteFilters">Set of filters for the artifact</param>
        /// <param name="remoteSort">The sorting to be applied</param>
        /// <param name="startingRow">The first row to return (for paging)</param>
        /// <param name="numberOfRows">The number of rows to return</param>
        /// <returns>A collection of remote tasks</returns>
        public List<RemoteTask> Task_Retrieve(RemoteCredentials credentials, int projectId, List<RemoteFilter> remoteFilters, RemoteSort remoteSort, int startingRow, int numberOfRows)
        {
            //Get the name of this function to pass to logging function
            const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v6_0.SoapService::Task_Retrieve";

            Logger.LogEnteringEvent(METHOD_NAME);

            //If any of the arguments passed are null we need to fail
            if (remoteSort == null)
            {
                // The sort is checked before authentication, so a missing sort is reported even on
                // an unauthenticated call. The remoteSort members are read below without any
                // further null check.
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("ArgumentMissing", Resources.Messages.Services_SortMissing);
            }

            //First authenticate
            if (!IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = credentials.UserId;

            //Make sure they are a member of the project
            if (!IsAuthorized(credentials, projectId))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }
            //Now make sure that they have the necessary permissions for viewing tasks
            if (!IsAuthorized(credentials, projectId, DataModel.Artifact.ArtifactTypeEnum.Task, DataModel.Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewTasks);
            }

            //First we need to retrieve the corresponding template id
            int templateId = new TemplateManager().RetrieveForProject(projectId).ProjectTemplateId;

            //First we need to populate the hashtables
            Hashtable filters = PopulationFunctions.PopulateFilters(remoteFilters);

            //Call the business object method that returns all the data
            TaskManager manager = new TaskManager();
            // The property name in the sort comes straight from the caller and goes to the manager
            // unchecked. Paging is applied after filtering and sorting, so startingRow counts rows
            // within the filtered, ordered result.
            List<DataModel.TaskView> tasks = manager.Retrieve(projectId, remoteSort.PropertyName, remoteSort.SortAscending, startingRow, numberOfRows, filters, 0, null, false, true);

            //We also need to retrieve the custom properties and their definitions if any exist for this project
            CustomPropertyManager customPropertyManager = new CustomPropertyManager();
            // The definitions are loaded once per call and reused for each row, which avoids one
            // lookup per task.
            List<CustomProperty> customPropertyDefinitions = customPropertyManager.CustomPropertyDefinition_RetrieveForArtifactType(templateId, Artifact.ArtifactTypeEnum.Task);

            //Populate the serializable objects
            List<RemoteTask> remoteTasks = new List<RemoteTask>();
            foreach (DataModel.TaskView task in tasks)
            {
                //Populate the web service object from the business object
                RemoteTask remoteTask = new RemoteTask();
                PopulationFunctions.PopulateTask(remoteTask, task);

                //Now deal with any custom properties
                PopulationFunctions.PopulateCustomProperties(remoteTask, task, customPropertyDefinitions);

                //Add to the collection
                remoteTasks.Add(remoteTask);
            }

            Logger.LogExitingEvent(METHOD_NAME);
            Logger.Flush();
            return remoteTasks;
        }

        /// <summary>
        /// Retrieves all tasks assigned to a particular user
        /// </summary>
        /// <param name="credentials">The login and encrypted password</param>
        /// <returns>A collection of remote tasks</returns>
        public List<RemoteTask> Task_RetrieveForOwner(RemoteCredentials credentials)
        {
            //Get the name of this function to pass to logging function
            const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v6_0.SoapService::Task_RetrieveForOwner";

            Logger.LogEnteringEvent(METHOD_NAME);

            //First authenticate
            if (!IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            // The owner is always the authenticated user, taken from the credentials. A caller
            // cannot ask for another user's tasks.
            int ownerId = credentials.UserId;

            //Call the business object method that returns all the data
            try
            {
                TaskManager manager = new TaskManager();
                // This call is not limited to one project. It returns the caller's tasks across
                // all projects, which is why no project membership or permission check comes
                // first.
                List<DataModel.TaskView> tasks = manager.RetrieveByOwnerId(ownerId, null, null, false);

                //We also need to retrieve the custom properties and their definitions if any exist
                CustomPropertyManager customPropertyManager = new CustomPropertyManager();
                // The tasks here can come from several projects and templates, so the definitions
                // are fetched per project template, for the template of each task's project.

                //Populate the serializable objects
                List<RemoteTask> remoteTasks = new List<RemoteTask>();
                foreach (DataModel.TaskView task in tasks)
                {
                    //Populate the web service object from the business object
                    RemoteTask remoteTask = new RemoteTask();
                    PopulationFunctions.PopulateTask(remoteTask, task);

                    //Now deal with any custom properties
                    int templateId = new TemplateManager().RetrieveForProject(task.ProjectId).ProjectTemplateId;
                    List<CustomProperty> customProperties = customPropertyManager.CustomPropertyDefinition_RetrieveForArtifactType(templateId, Artifact.ArtifactTypeEnum.Task, false, false, false);
                    PopulationFunctions.PopulateCustomProperties(remoteTask, task, customProperties);

                    //Add to the collection
                    remoteTasks.Add(remoteTask);
                }

                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();

                return remoteTasks;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(METHOD_NAME, exception);
                throw ConvertExceptions(exception);
            }
        }

        #endregion
    }
}
