using System;
using System.Collections.Generic;
using System.Web;

using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Services.Utils;

namespace Branonor.ElsaLix.Web.Services.v5_0
{
    public partial class SoapService
    {
        /// <summary>
        /// Retrieves a specific test configuration set based on its ID
        /// </summary>
        /// <param name="testSetId">The id of the test set</param>
        /// <returns>The specific test set</returns>
        /// <exception cref="SessionNotAuthenticatedFaultException">Thrown if session has not been authenticated</exception>
        /// <exception cref="NotConnectedToProjectFaultException">Thrown if we haven't selected a project</exception>
        /// <exception cref="AuthorizationViolationFaultException">Thrown if we don't have permissions to this type of artifact</exception>
        public DataObjects.RemoteTestConfigurationSet TestConfiguration_RetrieveForTestSet(int testSetId)
        {
            // METHOD_NAME is the name written to the log, not the name of this method, so entries
            // from this call are logged as TestConfiguration_RetrieveSetById.
            const string METHOD_NAME = CLASS_NAME + "TestConfiguration_RetrieveSetById";
            Logger.LogEnteringEvent(METHOD_NAME);

            //Make sure the session is valid
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                // Each guard logs the exit and flushes before it throws, because these faults are
                // raised outside the try block and its catch would never log them.
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            // userId is read here but never used again in this method, so reading it only has
            // whatever effect the AuthenticatedUserId getter has.
            int userId = AuthenticatedUserId;

            //Make sure that the session is still authorized
            if (!IsAuthorized)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            // projectId comes from the session rather than from the caller, and it is what scopes
            // both the test set lookup and the entry lookup below.
            int projectId = AuthorizedProject;

            //Make sure the user has the permissions to access the selected artifact type
            if (ProjectRolePermissions == null || ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRoleId, (int)Artifact.ArtifactTypeEnum.TestSet, Permission.PERMISSION_VIEW) == null)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                // Access to a test configuration set is gated on view permission for test sets,
                // not on any permission of its own.
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewTestSets);
            }

            //Instantiate the necessary business objects
            TestSetManager testSetManager = new TestSetManager();
            TestConfigurationManager testConfigurationManager = new TestConfigurationManager();

            // Only the lookups sit inside the try, so faults from the guards above reach the
            // client as they are, while everything thrown below passes through ConvertExceptions.
            try
            {
                //Retrieve the test set
                DataModel.TestSet testSet = testSetManager.RetrieveById2(projectId, testSetId);

                // A missing test set, or one with no configuration set, ends in the null return
                // below, so the caller cannot tell those two cases apart.
                if (testSet != null)
                {
                    //See if the test set has an associated test configuration set

                    if (testSet.TestConfigurationSetId.HasValue)
                    {
                        // The configuration set is looked up by id alone, so the project check
                        // right after it is the only thing that stops a set from another project
                        // being returned.
                        DataModel.TestConfigurationSet testConfigurationSet = testConfigurationManager.RetrieveSetById(testSet.TestConfigurationSetId.Value);

                        //Only allow retrieving sets in the right project
                        if (testConfigurationSet.ProjectId != projectId)
                        {
                            // This fault is thrown inside the try, so it is caught below, logged
                            // as an error and passed through ConvertExceptions.
                            throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                        }

                        //Convert to local data object
                        DataObjects.RemoteTestConfigurationSet remoteTestConfigurationSet = new DataObjects.RemoteTestConfigurationSet();
                        DataObjects.PopulationFunctions.PopulateTestConfigurationSet(remoteTestConfigurationSet, testConfigurationSet);

                        //Now retrieve the entries
                        List<DataModel.TestConfigurationEntry> testConfigurationEntries = testConfigurationManager.RetrieveEntries(projectId, testConfigurationSet.TestConfigurationSetId);
                        // The entries are fetched using the set's own id rather than the test
                        // set's id, and are scoped to the session project.
                        DataObjects.PopulationFunctions.PopulateTestConfigurationEntries(remoteTestConfigurationSet, testConfigurationEntries);

                        Logger.LogExitingEvent(METHOD_NAME);
                        Logger.Flush();
                        return remoteTestConfigurationSet;
                    }
                }

                //If you get here, then no test configuration set found, return empty
                return null;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(METHOD_NAME, exception);

                Logger.Flush();
                // Every exception, including the fault thrown for the wrong project, is converted
                // before it goes to the client, and the converted exception replaces the original
                // as the thrown object.
                throw ConvertExceptions(exception);
            }
        }


        /// <summary>
        /// Retrieves a specific test configuration set
        /// </summary>
        /// <param name="testConfigurationSetId">The id of the test configuration set</param>
        /// <returns>The specific test configuration set</returns>
        /// <exception cref="SessionNotAuthenticatedFaultException">Thrown if session has not been authenticated</exception>
        /// <exception cref="NotConnectedToProjectFaultException">Thrown if we haven't selected a project</exception>
        /// <exception cref="AuthorizationViolationFaultException">Thrown if we don't have permissions to this type of artifact</exception>
        public DataObjects.RemoteTestConfigurationSet TestConfiguration_RetrieveSetById(int testConfigurationSetId)
        {
            // This log name matches the method name, but two other methods in this file log under
            // the same name.
            const string METHOD_NAME = CLASS_NAME + "TestConfiguration_RetrieveSetById";
            Logger.LogEnteringEvent(METHOD_NAME);

            //Make sure the session is valid
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = AuthenticatedUserId;

            //Make sure that the session is still authorized
            if (!IsAuthorized)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = AuthorizedProject;

            //Make sure the user has the permissions to access the selected artifact type
            if (ProjectRolePermissions == null || ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRoleId, (int)Artifact.ArtifactTypeEnum.TestSet, Permission.PERMISSION_VIEW) == null)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewTestSets);
            }

            //Instantiate the necessary business objects
            TestConfigurationManager testConfigurationManager = new TestConfigurationManager();

            // Only the lookups sit inside the try; the fault raised for the wrong project is
            // thrown inside it, so it is also caught, logged and converted.
            try
            {
                //Retrieve the specific request
                DataModel.TestConfigurationSet testConfigurationSet = testConfigurationManager.RetrieveSetById(testConfigurationSetId);
                //Only allow retrieving sets in the right project
                if (testConfigurationSet.ProjectId != projectId)
                {
                    // The set is found by id alone, so this check is what confines callers to the
                    // session project. Any sets that belong to other projects are reported to the
                    // caller as not belonging, rather than as not found.
                    throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                }

                //Convert to local data object
                DataObjects.RemoteTestConfigurationSet remoteTestConfigurationSet = new DataObjects.RemoteTestConfigurationSet();
                DataObjects.PopulationFunctions.PopulateTestConfigurationSet(remoteTestConfigurationSet, testConfigurationSet);

                //Now retrieve the entries
                List<DataModel.TestConfigurationEntry> testConfigurationEntries = testConfigurationManager.RetrieveEntries(projectId, testConfigurationSetId);
                DataObjects.PopulationFunctions.PopulateTestConfigurationEntries(remoteTestConfigurationSet, testConfigurationEntries);

                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                return remoteTestConfigurationSet;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(METHOD_NAME, exception);

                Logger.Flush();
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Retrieves the list of test configuration sets in this project
        /// </summary>
        /// <returns>List of test configuration sets</returns>
        /// <exception cref="SessionNotAuthenticatedFaultException">Thrown if session has not been authenticated</exception>
        /// <exception cref="NotConnectedToProjectFaultException">Thrown if we haven't selected a project</exception>
        public List<DataObjects.RemoteTestConfigurationSet> TestConfiguration_RetrieveSets()
        {
            // METHOD_NAME is the name written to the log, not the name of this method, so entries
            // from this call are logged as TestConfiguration_RetrieveSetById.
            const string METHOD_NAME = CLASS_NAME + "TestConfiguration_RetrieveSetById";
            Logger.LogEnteringEvent(METHOD_NAME);

            //Make sure the session is valid
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = AuthenticatedUserId;

            //Make sure that the session is still authorized
            if (!IsAuthorized)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = AuthorizedProject;

            //Make sure the user has the permissions to access the selected artifact type
            if (ProjectRolePermissions == null || ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRoleId, (int)Artifact.ArtifactTypeEnum.TestSet, Permission.PERMISSION_VIEW) == null)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewTestSets);
            }

            //Instantiate the necessary business objects
            TestConfigurationManager testConfigurationManager = new TestConfigurationManager();

            try
            {
                //Retrieve the main list
                List<DataModel.TestConfigurationSet> testConfigurationSets = testConfigurationManager.RetrieveSets(projectId);
                List<DataObjects.RemoteTestConfigurationSet> remoteTestConfigurationSets = new List<DataObjects.RemoteTestConfigurationSet>();
                foreach (DataModel.TestConfigurationSet testConfigurationSet in testConfigurationSets)
                {
                    DataObjects.RemoteTestConfigurationSet remoteTestConfigurationSet = new DataObjects.RemoteTestConfigurationSet();
                    // Only the set headers are filled in here; unlike the single-set lookups, no
                    // entries are loaded for each set.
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
                // Faults from the guards are thrown before the try, so only errors from the lookup
                // and the conversion pass through ConvertExceptions.
                throw ConvertExceptions(exception);
            }
        }
    }
}
