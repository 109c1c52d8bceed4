using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net.Mail;
using System.Xml.Serialization;

using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Services.Utils;
using Branonor.ElsaLix.Web.Services.v4_0.DataObjects;

namespace Branonor.ElsaLix.Web.Services.v4_0
{
    public partial class ImportExport : ServiceBase, IImportExport, IService
    {

        /// <summary>
        /// Retrieves all of the test cases for the current project, in their folder hierarchy, 
        /// </summary>
        /// <returns>The hierarchy of test cases</returns>
        /// <param name="remoteFilters">The list of filters to apply to the test case list</param>
        /// <param name="startingRow">The starting row to retrieve</param>
        /// <param name="numberOfRows">The number of rows to retrieve</param>
        /// <exception cref="SoapException">Thrown if there is an error</exception>
        /// <inheritdoc />
        public List<RemoteTestCase> TestCase_Retrieve(List<RemoteFilter> remoteFilters, int startingRow, int numberOfRows)
        {
            //Set the service name
            const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v4_0.ImportExport::TestCase_Retrieve";

            Logger.LogEnteringEvent(METHOD_NAME);

            //Authenticate the user and check license
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                // Each guard writes the exiting event and flushes before throwing, so the log has
                // a matching exit for every entry.
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = AuthenticatedUserId;
            if (!IsAuthorized)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = AuthorizedProject;

            //Make sure the user has a role with the correct permission for the function...
            if (ProjectRolePermissions == null || ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRoleId, (int)DataModel.Artifact.ArtifactTypeEnum.TestCase, (int)Permission.PermissionTypeEnum.View) == null)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewTestCases);
            }

            //First we need to build up the filter hashtable using the SOAP-type filters
            Hashtable filters = Branonor.ElsaLix.Web.Services.v4_0.DataObjects.PopulationFunctions.PopulateFilters(remoteFilters);

            //See if we need to filter by custom properties
            int projectTemplateId = new TemplateManager().RetrieveForProject(projectId).ProjectTemplateId;

            //Next we need to call the business object to get the list of test cases for this project, hierarchically
            TestCaseManager testCaseManager = new TestCaseManager();
            // Paging and filters apply to test cases only; folders are always returned in full, so
            // a page can contain folders with none of their test cases.
            List<TestCaseView> testCases = testCaseManager.Retrieve(
                projectId,
                "Name",
                true,
                startingRow,
                numberOfRows,
                filters,
                0,
                -999);

            //Also retrieve the list of folders in the project
            List<TestCaseFolderHierarchyView> testCaseFolders = testCaseManager.TestCaseFolder_GetList(projectId);

            //Re-group test cases by folder ID
            var testCaseGroup = testCases.GroupBy(t => t.TestCaseFolderId).ToList();

            //Retrieve the custom property definitions
            List<CustomProperty> customProperties = new CustomPropertyManager().CustomPropertyDefinition_RetrieveForArtifactType(projectTemplateId, DataModel.Artifact.ArtifactTypeEnum.TestCase);

            //Now loop through and fill the SOAP versions, making sure that there are no gaps in the indenting
            string currentIndent;
            List<RemoteTestCase> returnList = new List<RemoteTestCase>();
            // Folders come back already in hierarchy order, so each folder row is written first
            // and its own test cases follow directly beneath it before the next folder.
            foreach (TestCaseFolderHierarchyView testCaseFolder in testCaseFolders)
            {
                RemoteTestCase remoteTestCase = new RemoteTestCase();
                DataObjects.PopulationFunctions.PopulateTestCase(projectId, remoteTestCase, testCaseFolder);
                returnList.Add(remoteTestCase);

                //Add the test cases associated with this folder (if we have any)
                var testCaseListByFolderId = testCaseGroup.FirstOrDefault(f => f.Key == testCaseFolder.TestCaseFolderId);
                if (testCaseListByFolderId != null)
                {
                    List<TestCaseView> testCaseList = testCaseListByFolderId.ToList();
                    if (testCaseList != null && testCaseList.Count > 0)
                    {
                        // Test cases sit one level below their folder, after any subfolders, so the
                        // first child indent follows the last subfolder's indent, or is the folder's
                        // indent with one more three-letter segment appended when it has none, e.g.
                        // folder "AAB" with no subfolders gives children "AABAAA", "AABAAB" and so on.
                        TestCaseFolderHierarchyView maxChildFolder = testCaseFolders.Where(f => f.IndentLevel.Length == testCaseFolder.IndentLevel.Length + 3 && f.IndentLevel.StartsWith(testCaseFolder.IndentLevel)).OrderByDescending(f => f.IndentLevel).FirstOrDefault();
                        currentIndent = (maxChildFolder == null) ? testCaseFolder.IndentLevel + "AAA" : HierarchicalList.IncrementIndentLevel(maxChildFolder.IndentLevel);
                        foreach (TestCaseView current in testCaseList)
                        {
                            remoteTestCase = new RemoteTestCase();
                            DataObjects.PopulationFunctions.PopulateTestCase(remoteTestCase, current, currentIndent);
                            DataObjects.PopulationFunctions.PopulateCustomProperties(remoteTestCase, current, customProperties);
                            returnList.Add(remoteTestCase);
                            // Each test case in the folder takes the next sibling indent, so no
                            // two rows in the folder share a position and there are no gaps
                            // between them.
                            currentIndent = HierarchicalList.IncrementIndentLevel(currentIndent);
                        }
                    }
                }
            }

            //Finally we need to process the test cases with no folder
            TestCaseFolderHierarchyView maxFolder = testCaseFolders.Where(f => f.IndentLevel.Length == 3).OrderByDescending(f => f.IndentLevel).FirstOrDefault();
            if (maxFolder == null)
            {
                // With no folders at all, the folderless test cases begin at the first top-level
                // position.
                currentIndent = "AAA";
            }
            else
            {
                // With top-level folders "AAA" and "AAB", folderless test cases start at the
                // indent after "AAB", so they never collide with a folder row.
                currentIndent = HierarchicalList.IncrementIndentLevel(maxFolder.IndentLevel);
            }

            // Test cases with no folder are grouped under a null key by the GroupBy above.
            var noFolderTestCases = testCaseGroup.FirstOrDefault(f => f.Key == null);
            if (noFolderTestCases != null)
            {
                List<TestCaseView> testCaseList = noFolderTestCases.ToList();
                if (testCaseList != null && testCaseList.Count > 0)
                {
                    foreach (TestCaseView current in testCaseList)
                    {
                        RemoteTestCase remoteTestCase = new RemoteTestCase();
                        DataObjects.PopulationFunctions.PopulateTestCase(remoteTestCase, current, currentIndent);
                        DataObjects.PopulationFunctions.PopulateCustomProperties(remoteTestCase, current, customProperties);
                        returnList.Add(remoteTestCase);
                        currentIndent = HierarchicalList.IncrementIndentLevel(currentIndent);
                    }
                }
            }

            //Return the list
            Logger.LogExitingEvent(METHOD_NAME);
            Logger.Flush();
            return returnList;
        }

        /// <summary>
        /// Retrieves all of the test cases in the project for the specified release
        /// </summary>
        /// <returns>A flat list of test cases</returns>
        /// <param name="releaseId">The release to retrieve the test cases for</param>
        /// <param name="remoteFilters">The list of filters to apply to the test case list</param>
        /// <param name="startingRow">The starting row to retrieve</param>
        /// <param name="numberOfRows">The number of rows to retrieve</param>
        /// <exception cref="SoapException">Thrown if there is an error</exception>
        /// <inheritdoc />
        public List<RemoteTestCase> TestCase_RetrieveByReleaseId(int releaseId, List<RemoteFilter> remoteFilters, int startingRow, int numberOfRows)
        {
            //Set the service name
            const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v4_0.ImportExport::TestCase_RetrieveByReleaseId";

            Logger.LogEnteringEvent(METHOD_NAME);

            //Authenticate the user and check license
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = AuthenticatedUserId;
            if (!IsAuthorized)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = AuthorizedProject;

            //Make sure the user has a role with the correct permission for the function...
            if (ProjectRolePermissions == null || ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRoleId, (int)DataModel.Artifact.ArtifactTypeEnum.TestCase, (int)Permission.PermissionTypeEnum.View) == null)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewTestCases);
            }

            //First we need to build up the filter hashtable using the SOAP-type filters
            Hashtable filters = Branonor.ElsaLix.Web.Services.v4_0.DataObjects.PopulationFunctions.PopulateFilters(remoteFilters);

            //See if we need to filter by custom properties
            int projectTemplateId = new TemplateManager().RetrieveForProject(projectId).ProjectTemplateId;

            //Next we need to call the business object to get the list of test cases for this project, flat
            TestCaseManager testCaseManager = new TestCaseManager();
            // Results come back flat, sorted by name ascending, with only the requested page of
            // rows.
            List<TestCaseReleaseView> testCases = testCaseManager.RetrieveByReleaseId(
                projectId,
                releaseId,
                "Name",
                true,
                startingRow,
                numberOfRows,
                filters,
                0,
                -999);

            //Retrieve the custom property definitions
            List<CustomProperty> customProperties = new CustomPropertyManager().CustomPropertyDefinition_RetrieveForArtifactType(projectTemplateId, DataModel.Artifact.ArtifactTypeEnum.TestCase);

            //Now loop through and fill the SOAP versions
            List<RemoteTestCase> returnList = new List<RemoteTestCase>();
            foreach (TestCaseReleaseView testCaseRelease in testCases)
            {
                RemoteTestCase remoteTestCase = new RemoteTestCase();
                // Release rows are populated without an indent, since this list carries no
                // hierarchy.
                DataObjects.PopulationFunctions.PopulateTestCase(remoteTestCase, testCaseRelease);
                DataObjects.PopulationFunctions.PopulateCustomProperties(remoteTestCase, testCaseRelease, customProperties);
                returnList.Add(remoteTestCase);
            }

            //Return the list
            Logger.LogExitingEvent(METHOD_NAME);
            Logger.Flush();
            return returnList;
        }

        /// <summary>
        /// Retrieves all of the test cases owned by a particular user in the system
        /// </summary>
        /// <returns>A flat list of test cases</returns>
        /// <remarks>This method is only designed for processing very small projects</remarks>
        /// <inheritdoc />
        public List<RemoteTestCase> TestCase_RetrieveForOwner()
        {
            //Set the service name
            const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v4_0.ImportExport::TestCase_RetrieveForOwner";

            Logger.LogEnteringEvent(METHOD_NAME);

            //Authenticate the user and check license
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            // This method only requires an authenticated session; it does not check a project
            // connection or project role, because the results are not limited to one project.
            int userId = AuthenticatedUserId;

            try
            {
                //Next we need to call the business object to get the list of test cases for this user
                TestCaseManager testCaseManager = new TestCaseManager();
                // The whole owner list is fetched with no paging, so the response grows with every
                // test case the user owns.
                List<TestCaseView> testCases = testCaseManager.RetrieveByOwnerId(userId);

                //Retrieve the custom property definitions (this method can return results from multiple products, so per project template)

                //Now loop through and fill the SOAP versions
                List<RemoteTestCase> returnList = new List<RemoteTestCase>();
                foreach (TestCaseView current in testCases)
                {
                    RemoteTestCase remoteTestCase = new RemoteTestCase();
                    // An empty indent is passed because this list is flat and carries no hierarchy
                    // positions.
                    DataObjects.PopulationFunctions.PopulateTestCase(remoteTestCase, current, "");
                    int projectTemplateId = new TemplateManager().RetrieveForProject(current.ProjectId).ProjectTemplateId;
                    List<CustomProperty> customProperties = new CustomPropertyManager().CustomPropertyDefinition_RetrieveForArtifactType(projectTemplateId, DataModel.Artifact.ArtifactTypeEnum.TestCase, false, false, false);
                    DataObjects.PopulationFunctions.PopulateCustomProperties(remoteTestCase, current, customProperties);
                    returnList.Add(remoteTestCase);
                }

                //Return the list
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                return returnList;
            }
            catch (Exception exception)
            {
                //Log the exception
                Logger.LogErrorEvent(METHOD_NAME, exception);
                //Translate the business exception into a SOAP fault
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Retrieves all of the test cases for the specified test case folder (or unassigned test cases)
        /// </summary>
        /// <returns>The hierarchy of test cases</returns>
        /// <param name="testCaseFolderId">The id of the folder</param>
        /// <exception cref="SoapException">Thrown if there is an error</exception>
        /// <remarks>Use zero for the folder id if you want the root folder or any test cases not in a folder</remarks>
        /// <inheritdoc />
        public List<RemoteTestCase> TestCase_RetrieveByFolder(int testCaseFolderId)
        {
            //Set the service name
            const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v4_0.ImportExport::TestCase_RetrieveByFolder";

            Logger.LogEnteringEvent(METHOD_NAME);

            //Authenticate the user and check license
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = AuthenticatedUserId;
            if (!IsAuthorized)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = AuthorizedProject;

            //Make sure the user has a role with the correct permission for the function...
            if (ProjectRolePermissions == null || ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRoleId, (int)DataModel.Artifact.ArtifactTypeEnum.TestCase, (int)Permission.PermissionTypeEnum.View) == null)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewTestCases);
            }

            TestCaseManager testCaseManager = new TestCaseManager();
            List<TestCaseView> testCases;
            string currentIndent;
            // A folder id of zero returns every test case in the project that has no folder, at
            // top-level indents starting at "AAA".
            if (testCaseFolderId == 0)
            {
                //We need to return any folderless test cases first
                //Use large page size to return all
                testCases = testCaseManager.Retrieve(projectId, "Name", true, 1, Int32.MaxValue);
                currentIndent = "AAA";
            }
            else
            {
                //The test case folder id may be passed as negative, so make it positive
                if (testCaseFolderId < 0)
                {
                    // A negative folder id is accepted the same way as its positive value,
                    // matching how TestCase_RetrieveById uses negative ids for folders.
                    testCaseFolderId = -testCaseFolderId;
                }

                //We need to make sure the folder exists in the project
                TestCaseFolderHierarchyView testCaseFolder = testCaseManager.TestCaseFolder_GetList(projectId).FirstOrDefault(f => f.TestCaseFolderId == testCaseFolderId);
                if (testCaseFolder == null)
                {
                    // An unknown folder, or one from another project, returns an empty list rather
                    // than a fault; logging stays unbalanced because no exiting event is written
                    // here.
                    return new List<RemoteTestCase>();
                }

                //Retrieve the test cases for this particular folder unsorted
                //Use large page size to return all
                testCases = testCaseManager.Retrieve(projectId, "Name", true, 1, Int32.MaxValue, null, 0, testCaseFolderId);
                // Test cases inside the folder are indented one level below the folder's own
                // indent.
                currentIndent = testCaseFolder.IndentLevel + "AAA";
            }

            //We need to see if we have any custom properties
            int projectTemplateId = new TemplateManager().RetrieveForProject(projectId).ProjectTemplateId;
            List<CustomProperty> customProperties = new CustomPropertyManager().CustomPropertyDefinition_RetrieveForArtifactType(projectTemplateId, DataModel.Artifact.ArtifactTypeEnum.TestCase);

            //Now loop through and fill the SOAP versions
            List<RemoteTestCase> returnList = new List<RemoteTestCase>();
            foreach (TestCaseView current in testCases)
            {
                RemoteTestCase remoteTestCase = new RemoteTestCase();
                DataObjects.PopulationFunctions.PopulateTestCase(remoteTestCase, current, currentIndent);
                DataObjects.PopulationFunctions.PopulateCustomProperties(remoteTestCase, current, customProperties);
                returnList.Add(remoteTestCase);
                // Each test case takes the next sibling position so the returned rows are in order
                // with no gaps.
                currentIndent = HierarchicalList.IncrementIndentLevel(currentIndent);
            }

            //Return the list
            Logger.LogExitingEvent(METHOD_NAME);
            Logger.Flush();
            return returnList;
        }

        /// <summary>
        /// Retrieves a specific test case in the system
        /// </summary>
        /// <returns>The test case</returns>
        /// <param name="testCaseId">The test case to retrieve</param>
        /// <remarks>
        /// <para>
        /// If you pass in a negative id number, the web service will convert it into a positive
        /// id and assume it is a TestCaseFolder id, and then return a test case folder object instead
        /// of a test case
        /// </para>
        /// </remarks>
        /// <exception cref="SoapException">Thrown if there is a problem</exception>
        /// <inheritdoc />
        public RemoteTestCase TestCase_RetrieveById(int testCaseId)
        {
            //Set the service name
            const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v4_0.ImportExport::TestCase_RetrieveById";

            Logger.LogEnteringEvent(METHOD_NAME);

            //Authenticate the user and check license
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = AuthenticatedUserId;
            if (!IsAuthorized)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = AuthorizedProject;

            //Make sure the user has a role with the correct permission for the function...
            if (ProjectRolePermissions == null || ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRoleId, (int)DataModel.Artifact.ArtifactTypeEnum.TestCase, (int)Permission.PermissionTypeEnum.View) == null)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewTestCases);
            }

            TestCaseManager testCaseManager = new TestCaseManager();
            CustomPropertyManager customPropertyManager = new CustomPropertyManager();
            try
            {
                //We need to get the associated project template id (and thus custom properties) from the project
                int projectTemplateId = new TemplateManager().RetrieveForProject(projectId).ProjectTemplateId;

                RemoteTestCase remoteTestCase = null;
                // Positive ids are test cases; zero and negative ids are treated as test case
                // folders with the sign removed.
                if (testCaseId > 0)
                {
                    //Next we need to call the business object to get the corresponding required test case
                    TestCaseView testCaseView = testCaseManager.RetrieveById(projectId, testCaseId);

                    //Validate that the test case actually belongs to the current project
                    if (testCaseView.ProjectId != projectId)
                    {
                        // This fault is thrown inside the try but is not an
                        // ArtifactNotExistsException, so it reaches the caller as a fault rather
                        // than a null result.
                        throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                    }

                    //Copy across the required parts of the test case
                    List<CustomProperty> customProperties = new CustomPropertyManager().CustomPropertyDefinition_RetrieveForArtifactType(projectTemplateId, DataModel.Artifact.ArtifactTypeEnum.TestCase);
                    remoteTestCase = new RemoteTestCase();
                    DataObjects.PopulationFunctions.PopulateTestCase(remoteTestCase, testCaseView, "");
                    DataObjects.PopulationFunctions.PopulateCustomProperties(remoteTestCase, testCaseView, customProperties);

                    //We need to see if the user has access to steps as well
                    if (ProjectRolePermissions != null && ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRoleId, (int)DataModel.Artifact.ArtifactTypeEnum.TestStep, (int)Permission.PermissionTypeEnum.View) != null)
                    {
                        //Retrieve the steps
                        List<TestStepView> testSteps = testCaseManager.RetrieveStepsForTestCase(testCaseId);

                        //Copy across the required parts of the test steps
                        customProperties = new CustomPropertyManager().CustomPropertyDefinition_RetrieveForArtifactType(projectTemplateId, DataModel.Artifact.ArtifactTypeEnum.TestStep);
                        remoteTestCase.TestSteps = new List<RemoteTestStep>();
                        foreach (TestStepView item in testSteps)
                        {
                            RemoteTestStep remoteTestStep = new RemoteTestStep();
                            DataObjects.PopulationFunctions.PopulateTestStep(remoteTestStep, item, projectId);
                            DataObjects.PopulationFunctions.PopulateCustomProperties(remoteTestStep, item, customProperties);
                            remoteTestCase.TestSteps.Add(remoteTestStep);
                        }
                    }
                }
                else
                {
                    //Negative ids are test case folders, so use the positive id
                    TestCaseFolder testCaseFolder = testCaseManager.TestCaseFolder_GetById(-testCaseId);

                    //Validate that the folder actually belongs to the current project
                    if (testCaseFolder != null && testCaseFolder.ProjectId != projectId)
                    {
                        throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                    }

                    remoteTestCase = new RemoteTestCase();
                    DataObjects.PopulationFunctions.PopulateTestCase(remoteTestCase, testCaseFolder, "");
                }

                //Return the test case object
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                return remoteTestCase;
            }
            catch (ArtifactNotExistsException)
            {
                //Return null
                Logger.LogWarningEvent(METHOD_NAME, "Unable to locate requested test case");
                Logger.Flush();
                return null;
            }
        }
    }
}
