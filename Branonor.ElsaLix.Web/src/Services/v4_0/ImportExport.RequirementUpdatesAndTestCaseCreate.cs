using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;

using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Services.Utils;
using Branonor.ElsaLix.Web.Services.v4_0.DataObjects;
using Resources;


namespace Branonor.ElsaLix.Web.Services.v4_0
{
    public partial class ImportExport : ServiceBase, IImportExport, IService
    {
        #region Requirement Methods

        /// <summary>
        /// Retrieves a list of the requirements in the current project based on a filter
        /// </summary>
        /// <param name="remoteFilters">The collection of predefined filter parameters</param>
        /// <param name="startingRow">The starting row to return (1 based)</param>
        /// <param name="numberOfRows">The number of rows to return</param>
        /// <returns>The list of requirements</returns>
        public List<RemoteRequirement> Requirement_Retrieve(List<RemoteFilter> remoteFilters, int startingRow, int numberOfRows)
        {
            // Each fault path below logs the exit and flushes before throwing, so the entry and
            // exit log events stay paired.
            const string METHOD_NAME = CLASS_NAME + "Requirement_Retrieve";
            Logger.LogEnteringEvent(METHOD_NAME);

            //See if the user is authenticated
            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Messages.Services_SessionNotAuthenticated);
            }

            //Get the current user and project
            int userId = this.AuthenticatedUserId;
            if (!this.IsAuthorized)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Messages.Services_NotConnectedToProject);
            }
            int projectId = this.AuthorizedProject;

            //See if user has permission to retrieve requirements
            if (this.ProjectRolePermissions == null || this.ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(this.ProjectRoleId, (int)Artifact.ArtifactTypeEnum.Requirement, (int)Project.PermissionEnum.View) == null)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Messages.Services_NotAuthorizedViewRequirements);
            }

            // Only the work after the permission checks is inside the try. The faults thrown above
            // reach the caller as created, without going through ConvertExceptions.
            try
            {
                //Populate the Filters from Remote Filters
                Hashtable filters = PopulationFunctions.PopulateFilters(remoteFilters);

                //Get the template Id.
                TemplateManager templateManager = new TemplateManager();
                int projectTemplateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

                //Now query list of requirements
                RequirementManager requirementManager = new RequirementManager();
                // startingRow is 1-based, as the method documentation states. It is passed through
                // unchanged together with the filter hashtable built from the remote filters.
                List<RequirementView> requirements = requirementManager.Retrieve(0, projectId, startingRow, numberOfRows, filters, 0, false);

                //Get the associated custom properties
                CustomPropertyManager customPropertyManager = new CustomPropertyManager();
                // The custom property definitions come from the project's template, not the
                // project itself. That is why the template ID is looked up first.
                List<CustomProperty> customPropertyDefinitions = customPropertyManager.CustomPropertyDefinition_RetrieveForArtifactType(projectTemplateId, Artifact.ArtifactTypeEnum.Requirement, false, false, false);

                // Convert to Web Service type                
                List<RemoteRequirement> remoteRequirements = new List<RemoteRequirement>();
                // An empty result gives an empty list, not null.
                foreach (RequirementView requirement in requirements)
                {
                    RemoteRequirement remoteRequirement = new RemoteRequirement();

                    //Populate the properties
                    PopulationFunctions.PopulateRequirement(remoteRequirement, requirement);

                    //Populate custom properties
                    PopulationFunctions.PopulateCustomProperties(remoteRequirement, requirement, customPropertyDefinitions);

                    remoteRequirements.Add(remoteRequirement);
                }


                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                return remoteRequirements;
            }
            catch (Exception exception)
            {
                //Log the exception 
                Logger.LogErrorEvent(METHOD_NAME, exception);

                //Convert to the correct type of exception
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Deletes a specific requirement
        /// </summary>
        /// <param name="requirementId">The ID of the requirement to delete</param>
        public void Requirement_Delete(int requirementId)
        {
            const string METHOD_NAME = CLASS_NAME + "Requirement_Delete";
            Logger.LogEnteringEvent(METHOD_NAME);

            //See if the user is authenticated
            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Messages.Services_SessionNotAuthenticated);
            }

            //Get the current user and project
            int currentUserId = this.AuthenticatedUserId;
            if (!this.IsAuthorized)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Messages.Services_NotConnectedToProject);
            }
            int projectId = this.AuthorizedProject;

            //See if user has permission to delete requirement
            if (this.ProjectRolePermissions == null || this.ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(this.ProjectRoleId, (int)Artifact.ArtifactTypeEnum.Requirement, (int)Project.PermissionEnum.Delete) == null)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Messages.Services_NotAuthorizedDeleteArtifactType);
            }

            try
            {
                RequirementManager requirementManager = new RequirementManager();

                //Validate that the requirement requested actually belongs to the correct project (parameter tampering)
                Requirement requirement = requirementManager.RetrieveById2(projectId, requirementId, false);
                // RetrieveById2 is scoped by projectId, but the returned ProjectId is compared
                // again so that an ID from another project raises a fault instead of being deleted
                // in the connected one.
                if (requirement.ProjectId != projectId)
                {
                    throw CreateFault("ItemNotBelongToProject", Messages.Services_ItemNotBelongToProject);
                }
                //Now delete the requirement
                requirementManager.MarkAsDeleted(currentUserId, projectId, requirementId);
            }
            catch (OptimisticConcurrencyException exception)
            {
                //Log the exception 
                Logger.LogWarningEvent(METHOD_NAME, exception.Message);

                //Convert to the correct type of exception
                throw ConvertExceptions(exception);
            }
            catch (ArtifactNotExistsException)
            {
                //Log the exception 
                Logger.LogWarningEvent(METHOD_NAME, "Unable to locate requested requirement");
                Logger.Flush();
            }
        }

        /// <summary>
        /// Updates an existing requirement
        /// </summary>
        /// <param name="remoteRequirement">The requirement to update</param>
        public void Requirement_Update(RemoteRequirement remoteRequirement)
        {
            const string METHOD_NAME = CLASS_NAME + "Requirement_Update";
            Logger.LogEnteringEvent(METHOD_NAME);

            //See if we have the ID of the existing requirment in the passthrough field
            if (!remoteRequirement.RequirementId.HasValue)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("ArgumentMissing", Messages.Services_RequirementIdMissing);
            }

            //See if the user is authenticated
            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Messages.Services_SessionNotAuthenticated);
            }

            //Get the current user and project
            int currentUserId = this.AuthenticatedUserId;
            if (!this.IsAuthorized)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Messages.Services_NotConnectedToProject);
            }
            int projectId = this.AuthorizedProject;

            //See if user has permission to edit the requirement
            if (this.ProjectRolePermissions == null || this.ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(this.ProjectRoleId, (int)Artifact.ArtifactTypeEnum.Requirement, (int)Project.PermissionEnum.Edit) == null)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Messages.Services_NotAuthorizedModifyRequirements);
            }

            try
            {
                //Get the template Id.
                TemplateManager templateManager = new TemplateManager();
                int projectTemplateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

                //Now we need to get the existing requirement and update it with the changes
                RequirementManager requirementManager = new RequirementManager();

                CustomPropertyManager customPropertyManager = new CustomPropertyManager();

                //Get the existing record
                Requirement requirement = requirementManager.RetrieveById3(projectId, remoteRequirement.RequirementId.Value, false);
                // Custom properties are loaded alongside the requirement, before the project
                // check, so that both can be updated and saved together below.
                ArtifactCustomProperty artifactCustomProperty = customPropertyManager.ArtifactCustomProperty_RetrieveByArtifactId(projectId, projectTemplateId, remoteRequirement.RequirementId.Value, Artifact.ArtifactTypeEnum.Requirement, true, null);

                //Validate that the requirement requested actually belongs to the correct project (parameter tampering)
                if (requirement.ProjectId != projectId)
                {
                    throw CreateFault("ItemNotBelongToProject", Messages.Services_ItemNotBelongToProject);
                }

                // Standard fields are applied before custom properties. A custom-property
                // validation failure then throws before anything is saved, so neither part is
                // written.
                UpdateFunctions.UpdateRequirementData(projectTemplateId, requirement, remoteRequirement);
                Dictionary<string, string> invalidFields = UpdateFunctions.UpdateCustomPropertyData(ref artifactCustomProperty,
                    remoteRequirement, projectId, Artifact.ArtifactTypeEnum.Requirement, (int)remoteRequirement.RequirementId, projectTemplateId);

                if (invalidFields != null && invalidFields.Count > 0)
                {
                    //issue with custom property data, throw the fault
                    throw CreateValidationException(invalidFields);
                }

                //Now set SpiraTeam fields that cannot be set through the web service
                requirement.EstimatePoints = requirementManager.GetEstimatePointsFromEffort(projectId, remoteRequirement.PlannedEffort);

                // The clones are taken after the changes are applied but before Update and Save
                // run. The notification below therefore describes the new values even if saving
                // alters the originals.
                Artifact artifact = ArtifactHelper.Clone<Requirement>(requirement);
                ArtifactCustomProperty artifactCustomPropertyCopy = CustomPropertyHelper.Clone(artifactCustomProperty);

                //Now validate and update
                List<Requirement> requirements = new List<Requirement>();
                requirements.Add(requirement);

                // Update takes a list. A single-item list is passed so the same validation path is
                // used as for batch updates.
                requirementManager.Update(currentUserId, projectId, requirements);
                // The custom properties are saved only after the standard fields update succeeds.
                // An OptimisticConcurrencyException from Update stops before this line.
                customPropertyManager.ArtifactCustomProperty_Save(artifactCustomProperty, currentUserId);

                //Send a notification
                try
                {
                    NotificationManager notificationManager = new NotificationManager();

                    notificationManager.SendNotificationForArtifact(artifact, artifactCustomPropertyCopy);
                }
                catch (Exception exception)
                {
                    Logger.LogErrorEvent("Requirement_Update", exception, "Sending message for Requirement #" + requirement.RequirementId + ".", "Application");
                }
            }
            catch (OptimisticConcurrencyException exception)
            {
                //Log the exception 
                Logger.LogWarningEvent(METHOD_NAME, exception.Message);

                //Convert to the correct type of exception
                throw ConvertExceptions(exception);
            }
            catch (ArtifactNotExistsException)
            {
                //Log the exception 
                Logger.LogWarningEvent(METHOD_NAME, "Unable to locate requested requirement");
                Logger.Flush();
            }
        }

        /// <summary>
        /// Retrieves a list of the comments associated with a requirement
        /// </summary>
        /// <param name="RequirementId">the id the requirement we are interested in</param>
        /// <returns>The list of comments</returns>
        public List<RemoteComment> Requirement_RetrieveComments(int RequirementId)
        {
            List<RemoteComment> remoteComments = new List<RemoteComment>();
            // A zero or negative ID returns an empty list without calling commentRetrieve, so no
            // authentication check runs on that path.
            if (RequirementId > 0)
            {
                remoteComments = this.commentRetrieve(RequirementId, Artifact.ArtifactTypeEnum.Requirement); ;
            }
            return remoteComments;
        }

        /// <summary>
        /// Creates a comment on a requirement
        /// </summary>
        /// <param name="remoteComment">The comment object to create</param>
        /// <returns>Return the inserted requirement comment object</returns>
        public RemoteComment Requirement_CreateComment(RemoteComment remoteComment)
        {
            // Authentication and permission checks are left to createComment. None are done here.
            return this.createComment(remoteComment, Artifact.ArtifactTypeEnum.Requirement);
        }

        #endregion

        #region Test Case Methods

        /// <summary>
        /// Retrieves the total count of test cases in the project, matching the filter
        /// </summary>
        /// <param name="remoteFilters">The collection of predefined filter parameters</param>
        /// <returns>The count of test cases</returns>
        public long TestCase_Count(List<RemoteFilter> remoteFilters)
        {
            const string METHOD_NAME = CLASS_NAME + "TestCase_Count";
            Logger.LogEnteringEvent(METHOD_NAME);

            //See if the user is authenticated
            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                throw CreateFault("SessionNotAuthenticated", Messages.Services_SessionNotAuthenticated);
            }

            //Get the current user and project
            int userId = this.AuthenticatedUserId;
            if (!this.IsAuthorized)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                throw CreateFault("NotConnectedToProject", Messages.Services_NotConnectedToProject);
            }
            int projectId = this.AuthorizedProject;

            //See if user has permission to view test cases
            if (this.ProjectRolePermissions == null || this.ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(this.ProjectRoleId, (int)Artifact.ArtifactTypeEnum.TestCase, (int)Project.PermissionEnum.View) == null)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                throw CreateFault("AuthorizationViolation", Messages.Services_NotAuthorizedViewTestCases);
            }

            //Populate the Filters from Remote Filters
            Hashtable filters = PopulationFunctions.PopulateFilters(remoteFilters);

            //Get the test case count
            TestCaseManager testCaseManager = new TestCaseManager();
            // This call is not inside a try block, so any exception from the count reaches the
            // caller without ConvertExceptions and without an exit log entry.
            long count = testCaseManager.Count(projectId, filters, 0, -999, false, false);
            Logger.LogExitingEvent(METHOD_NAME);

            return count;
        }

        /// <summary>
        /// Retrieves the total count of test cases in the project, matching the filter, in a specific test case folder
        /// </summary>
        /// <param name="remoteFilters">The collection of predefined filter parameters</param>
        /// <param name="testCaseFolderId">The ID of the test case folder</param>
        /// <returns>The count of test cases</returns>
        public long TestCase_CountForFolder(List<RemoteFilter> remoteFilters, int testCaseFolderId)
        {
            const string METHOD_NAME = CLASS_NAME + "TestCase_CountForFolder";
            Logger.LogEnteringEvent(METHOD_NAME);

            //See if the user is authenticated
            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                throw CreateFault("SessionNotAuthenticated", Messages.Services_SessionNotAuthenticated);
            }

            //Get the current user and project
            int userId = this.AuthenticatedUserId;
            if (!this.IsAuthorized)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                throw CreateFault("NotConnectedToProject", Messages.Services_NotConnectedToProject);
            }
            int projectId = this.AuthorizedProject;

            //See if user has permission to view test cases
            if (this.ProjectRolePermissions == null || this.ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(this.ProjectRoleId, (int)Artifact.ArtifactTypeEnum.TestCase, (int)Project.PermissionEnum.View) == null)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                throw CreateFault("AuthorizationViolation", Messages.Services_NotAuthorizedViewTestCases);
            }

            //Populate the Filters from Remote Filters
            Hashtable filters = PopulationFunctions.PopulateFilters(remoteFilters);

            //Determine the folder (if any)
            if (testCaseFolderId < 0)
            {
                //If using a negative number, it has already been decoded
                testCaseFolderId = testCaseFolderId * -1;
            }

            //Get the test case count
            TestCaseManager testCaseManager = new TestCaseManager();
            // A folder ID of 0 is passed through unchanged when the caller sends 0.
            long count = testCaseManager.Count(projectId, filters, testCaseFolderId, 0, false, false);
            Logger.LogExitingEvent(METHOD_NAME);

            return count;
        }

        /// <summary>
        /// Creates a new test case folder and adds it to the specified parent test case folder
        /// </summary>
        /// <param name="remoteTestCase">The test case folder to create</param>
        /// <param name="parentTestFolderId">The ID of the parent test case folder</param>
        /// <returns>The created test case folder - with the new ID populated</returns>
        /// <remarks>
        /// The parent test case ID should be a negative value
        /// </remarks>
        public RemoteTestCase TestCase_CreateFolder(RemoteTestCase remoteTestCase, int? parentTestFolderId)
        {
            const string METHOD_NAME = CLASS_NAME + "TestCase_CreateFolder";
            Logger.LogEnteringEvent(METHOD_NAME);

            //Make sure we don't have a test case ID passed as a parameter
            if (remoteTestCase.TestCaseId.HasValue)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("DataObjectPrimaryKeyNotNull", Messages.Services_TestCaseIdNotNull);
            }

            //See if the user is authenticated
            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Messages.Services_SessionNotAuthenticated);
            }

            //Get the current user and project
            int userId = this.AuthenticatedUserId;
            if (!this.IsAuthorized)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Messages.Services_NotConnectedToProject);
            }
            int projectId = this.AuthorizedProject;

            //See if user has permission to create test cases (and folders)
            if (this.ProjectRolePermissions == null || this.ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(this.ProjectRoleId, (int)Artifact.ArtifactTypeEnum.TestCase, (int)Project.PermissionEnum.Create) == null)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Messages.Services_NotAuthorizedCreateTestFolders);
            }

            //Set the project-Id on the new test case
            remoteTestCase.ProjectId = projectId;

            TestCaseManager testCaseManager = new TestCaseManager();

            //Convert any negative numbers to their positive equivalents
            if (parentTestFolderId.HasValue && parentTestFolderId.Value < 0)
            {
                parentTestFolderId = parentTestFolderId.Value * -1;
            }

            //First save the actual folder info
            DataModel.TestCaseFolder testCaseFolder = testCaseManager.TestCaseFolder_Create(remoteTestCase.Name, projectId, remoteTestCase.Description, parentTestFolderId);

            //Set the test case ID to the newly added one (negative prefix)
            remoteTestCase.TestCaseId = testCaseFolder.TestCaseFolderId * -1;

            Logger.LogExitingEvent(METHOD_NAME);
            Logger.Flush();
            return remoteTestCase;
        }

        /// <summary>
        /// Creates a new test case in the specified parent test folder
        /// </summary>
        /// <param name="remoteTestCase">The test case to create</param>
        /// <param name="parentTestFolderId">The ID of the parent test case folder</param>
        /// <returns>The created test case - with the new ID populated</returns>
        public RemoteTestCase TestCase_Create(RemoteTestCase remoteTestCase, int? parentTestFolderId)
        {
            const string METHOD_NAME = CLASS_NAME + "TestCase_Create";
            Logger.LogEnteringEvent(METHOD_NAME);

            //Make sure we don't have a test case ID passed as a parameter
            if (remoteTestCase.TestCaseId.HasValue)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("DataObjectPrimaryKeyNotNull", Messages.Services_TestCaseIdNotNull);
            }

            //See if the user is authenticated
            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Messages.Services_SessionNotAuthenticated);
            }

            //Get the current user and project
            int loggedInUserId = this.AuthenticatedUserId;
            if (!this.IsAuthorized)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Messages.Services_NotConnectedToProject);
            }
            int projectId = this.AuthorizedProject;

            //See if user has permission to create test cases
            if (this.ProjectRolePermissions == null || this.ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(this.ProjectRoleId, (int)Artifact.ArtifactTypeEnum.TestCase, (int)Project.PermissionEnum.Create) == null)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Messages.Services_NotAuthorizedCreateTestCases);
            }

            //Set the author to be the logged in user (we ignore if passed a null value)
            int authorId = loggedInUserId;
            // A client-supplied AuthorId takes precedence. The logged-in user is the author only
            // when none is given.
            if (remoteTestCase.AuthorId.HasValue)
            {
                authorId = remoteTestCase.AuthorId.Value;
            }

            //Set the project-Id on the new test case
            remoteTestCase.ProjectId = projectId;

            TestCaseManager testCaseManager = new TestCaseManager();

            //Get the template Id.
            TemplateManager templateManager = new TemplateManager();
            int projectTemplateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

            //Convert any negative numbers to their positive equivalents
            if (parentTestFolderId.HasValue && parentTestFolderId.Value < 0)
            {
                parentTestFolderId = parentTestFolderId.Value * -1;
            }

            //Convert static fields from legacy fields.
            if (remoteTestCase.TestCasePriorityId >= 1 && remoteTestCase.TestCasePriorityId <= 4)
            {
                // ConvertLegacyStaticIds needs the template ID, which is why the template is
                // looked up before this point.
                Services.v4_0.DataObjects.UpdateFunctions.ConvertLegacyStaticIds(projectTemplateId, remoteTestCase);
            }

            //Validate the custom properties before adding the test case
            ArtifactCustomProperty validationCustomProperty = null;
            Dictionary<string, string> preValidationFields = UpdateFunctions.UpdateCustomPropertyData(ref validationCustomProperty, remoteTestCase, projectId, Artifact.ArtifactTypeEnum.TestCase, 0, projectTemplateId);
            if (preValidationFields != null && preValidationFields.Count > 0)
            {
                throw CreateValidationException(preValidationFields);
            }

            //First save the core test case info and get the new ID
            remoteTestCase.TestCaseId = testCaseManager.Insert(
                loggedInUserId,
                projectId,
                authorId,
                remoteTestCase.OwnerId,
                remoteTestCase.Name,
                remoteTestCase.Description,
                null,
                (remoteTestCase.Active) ? TestCase.TestCaseStatusEnum.Active : TestCase.TestCaseStatusEnum.Draft,
                remoteTestCase.TestCasePriorityId, parentTestFolderId, remoteTestCase.EstimatedDuration,
                null,
                null,
                true); //Is approved flag

            CustomPropertyManager customPropertyManager = new CustomPropertyManager();

            //Now add the custom properties
            ArtifactCustomProperty artifactCustomProperty = null;
            Dictionary<string, string> invalidFields = UpdateFunctions.UpdateCustomPropertyData(ref artifactCustomProperty, remoteTestCase,
                (int)remoteTestCase.ProjectId, Artifact.ArtifactTypeEnum.TestCase, (int)remoteTestCase.TestCaseId, projectTemplateId);
            if (invalidFields != null && invalidFields.Count > 0)
            {
                //issue with custom property data, throw the fault
                throw CreateValidationException(invalidFields);
            }
            customPropertyManager.ArtifactCustomProperty_Save(artifactCustomProperty, loggedInUserId);

            //Send the creation notification
            testCaseManager.SendCreationNotification((int)remoteTestCase.TestCaseId, artifactCustomProperty);

            Logger.LogExitingEvent(METHOD_NAME);
            Logger.Flush();
            return remoteTestCase;
        }

        /// <summary>
        /// Retrieves an list of test case folders and their IDs for the current project.
        /// We cannot retrive actual folder data since that is a web service restricted object.
        /// </summary>
        /// <returns>The test case folder hierarchy</returns>
        public List<RemoteTestCaseFolder> TestCase_RetrieveFolderHierarchy()
        {
            const string METHOD_NAME = CLASS_NAME + "TestCase_RetrieveFolderHierarchy";
            Logger.LogEnteringEvent(METHOD_NAME);

            //See if the user is authenticated
            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Messages.Services_SessionNotAuthenticated);
            }

            //Get the current user and project
            int userId = this.AuthenticatedUserId;
            if (!this.IsAuthorized)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Messages.Services_NotConnectedToProject);
            }
            int projectId = this.AuthorizedProject;

            //See if user has permission to view test cases
            if (this.ProjectRolePermissions == null || this.ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(this.ProjectRoleId, (int)Artifact.ArtifactTypeEnum.TestCase, (int)Project.PermissionEnum.View) == null)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Messages.Services_NotAuthorizedViewTestCases);
            }

            //Now get an hierarchy view
            TestCaseManager testCaseManager = new TestCaseManager();
            // The hierarchy comes back as a flat list. Nesting is expressed only through
            // ParentTestCaseFolderId and IndentLevel, and the order is kept as returned.
            List<TestCaseFolderHierarchyView> hierarchyView = testCaseManager.TestCaseFolder_GetList(projectId);

            //Convert to the remote test case folder hierarchy
            List<RemoteTestCaseFolder> remoteTestCaseFolders = new List<RemoteTestCaseFolder>();
            foreach (TestCaseFolderHierarchyView view in hierarchyView)
            {
                RemoteTestCaseFolder remoteTestCaseFolder = new RemoteTestCaseFolder();
                // Folder IDs are returned here as positive values, unlike the negated ID that
                // TestCase_CreateFolder returns.
                remoteTestCaseFolder.TestCaseFolderId = view.TestCaseFolderId;
                remoteTestCaseFolder.ParentTestCaseFolderId = view.ParentTestCaseFolderId;
                remoteTestCaseFolder.Name = view.Name;
                remoteTestCaseFolder.IndentLevel = view.IndentLevel;
                remoteTestCaseFolders.Add(remoteTestCaseFolder);
            }

            Logger.LogExitingEvent(METHOD_NAME);
            Logger.Flush();
            return remoteTestCaseFolders;
        }

        #endregion
    }
}
