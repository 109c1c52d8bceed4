using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.ServiceModel.Web;
using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Services.v5_0.DataObjects;
using System;
using Branonor.ElsaLix.Web.Services.Rest;


namespace Branonor.ElsaLix.Web.Services.v5_0
{
    public partial class RestService : RestServiceBase, IRestService
    {
        /// <summary>
        /// Deletes a document folder after checking, in this order, sign-in, access to the project,
        /// membership, Delete on documents, and that the folder belongs to the project.
        /// </summary>
        public void Document_DeleteFolder(string project_id, string folder_id)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Document_DeleteFolder");

            //Make sure we are authenticated
            if (!IsAuthenticated)
            {
                // Each rejection writes the exit entry and flushes before throwing, since nothing
                // after the throw runs to record it.
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Document_DeleteFolder");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Make sure that we have a valid user id
            int? userId = this.AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Document_DeleteFolder");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Make sure we're authorized to access the project
            //Convert the string project_id into an int project id
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int folderId = RestUtils.ConvertToInt32(folder_id, "folder_id");
            ProjectManager projectManager = new ProjectManager();
            // Access is checked against the projects listed for this user. A project id that
            // parses but is not in the list gets 401 with the id in the message.
            List<ProjectForUserView> projectIds = projectManager.RetrieveForUser(userId.Value);
            bool found = projectIds.Any(p => p.ProjectId == projectId);
            if (!found)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Document_DeleteFolder");
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), System.Net.HttpStatusCode.Unauthorized);
            }

            //Make sure we're at least a member of this project (regardless of artifact permissions)
            ProjectUserView projectMembership = projectManager.RetrieveUserMembershipById(projectId, userId.Value);
            // Besides appearing in the user's project list, the user must have a membership
            // record. A null here is refused with the same 401 as an unlisted project.
            if (projectMembership == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Document_DeleteFolder");
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), System.Net.HttpStatusCode.Unauthorized);
            }

            //Make sure that the requested service operation has artifact level access
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Document, DataModel.Project.PermissionEnum.Delete))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Document_DeleteFolder");
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedDeleteDocumentFolders, System.Net.HttpStatusCode.Unauthorized);
            }

            //Wrap in a try-catch, so that we can handle any exceptions appropriately
            try
            {
                // Artifact-level rights are checked before the folder is loaded. A caller without
                // Delete on documents is refused before any folder lookup happens.
                AttachmentManager attachmentManager = new AttachmentManager();
                // The folder is looked up by id alone, so this comparison is what stops a caller
                // with Delete rights in one project from deleting a folder that belongs to another
                // project. A folder id that does not exist surfaces as an exception from this
                // lookup, which the catch below logs and rethrows.
                if (attachmentManager.RetrieveFolderById(folderId).ProjectId != projectId)
                {
                    // This fault is raised inside the try, so the catch also logs it as an error.
                    // The bare rethrow keeps it a WebFaultException, and the caller still gets
                    // 400.
                    throw new WebFaultException<string>(Resources.Messages.Services_ItemNotBelongToProject, HttpStatusCode.BadRequest);
                }
                attachmentManager.DeleteFolder(projectId, folderId);
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Document_DeleteFolder", exception);
                Logger.Flush();
                // The bare throw keeps the original exception and its stack, so faults raised
                // above still reach the client with their own status.
                throw;
            }
            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Document_DeleteFolder");
            Logger.Flush();


        }

        /// <summary>
        /// Renames and reparents a document folder. The body supplies the folder id, the new name
        /// and an optional parent, and the same checks as delete apply with Modify in place of
        /// Delete.
        /// </summary>
        public void Document_UpdateFolder(string project_id, string folder_id, RemoteDocumentFolder remoteDocumentFolder)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Document_UpdateFolder");

            //First make sure that we have a project attachment folder id in the remote
            if (!remoteDocumentFolder.ProjectAttachmentFolderId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Document_UpdateFolder");
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_ProjectAttachmentFolderIdMissing, HttpStatusCode.BadRequest);
            }

            //Make sure we are authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Document_UpdateFolder");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Make sure that we have a valid user id
            int? userId = this.AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Document_UpdateFolder");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Make sure we're authorized to access the project
            //Convert the string project_id into an int project id
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int folderId = RestUtils.ConvertToInt32(folder_id, "folder_id");
            ProjectManager projectManager = new ProjectManager();
            List<ProjectForUserView> projectIds = projectManager.RetrieveForUser(userId.Value);
            bool found = projectIds.Any(p => p.ProjectId == projectId);
            if (!found)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Document_UpdateFolder");
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), System.Net.HttpStatusCode.Unauthorized);
            }

            //Make sure we're at least a member of this project (regardless of artifact permissions)
            ProjectUserView projectMembership = projectManager.RetrieveUserMembershipById(projectId, userId.Value);
            if (projectMembership == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Document_UpdateFolder");
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), System.Net.HttpStatusCode.Unauthorized);
            }

            //Make sure that the requested service operation has artifact level access
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Document, DataModel.Project.PermissionEnum.Modify))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Document_UpdateFolder");
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedModifyDocumentFolders, System.Net.HttpStatusCode.Unauthorized);
            }

            //Wrap in a try-catch, so that we can handle any exceptions appropriately
            try
            {
                AttachmentManager attachmentManager = new AttachmentManager();
                // With no parent id, the folder ends up with a null parent, which is copied
                // unchanged onto the stored folder below.
                if (remoteDocumentFolder.ParentProjectAttachmentFolderId.HasValue)
                {
                    try
                    {
                        // A parent in another project is not rejected. It is replaced below with
                        // the project's default folder, so the update still goes ahead, under a
                        // different parent than the one requested.
                        if (attachmentManager.RetrieveFolderById(remoteDocumentFolder.ParentProjectAttachmentFolderId.Value).ProjectId != projectId)
                        {
                            //The specified database folder is not for the specified project, use the default, first making sure the default exists
                            attachmentManager.GetDefaultProjectFolder(projectId);
                            // As the comment above says, the first call makes sure the default
                            // folder exists and this second call supplies its id. Both calls take
                            // only the project id.
                            remoteDocumentFolder.ParentProjectAttachmentFolderId = attachmentManager.GetDefaultProjectFolder(projectId);
                        }
                    }
                    catch (ArtifactNotExistsException)
                    {
                        //the ProjectAttachmentFolderId does not exist, reset to default
                        attachmentManager.GetDefaultProjectFolder(projectId);
                        // A parent id that does not exist is handled the same way as one from
                        // another project: the folder is placed under the project's default folder
                        // instead of the request failing.
                        remoteDocumentFolder.ParentProjectAttachmentFolderId = attachmentManager.GetDefaultProjectFolder(projectId);
                    }
                }

                //Update folder to the db
                ProjectAttachmentFolder projectAttachmentFolder = attachmentManager.RetrieveFolderById(remoteDocumentFolder.ProjectAttachmentFolderId.Value);
                // This is the same ownership guard as in delete, because the body id can name a
                // folder from any project.
                if (projectAttachmentFolder.ProjectId != projectId)
                {
                    throw new WebFaultException<string>(Resources.Messages.Services_ItemNotBelongToProject, HttpStatusCode.BadRequest);
                }
                // Tracking starts before Name and ParentProjectAttachmentFolderId are assigned.
                // Assignments moved above this call would fall outside whatever it records for
                // UpdateFolder.
                projectAttachmentFolder.StartTracking();
                // The name is copied as sent, including null or empty. This method does not check
                // it.
                projectAttachmentFolder.Name = remoteDocumentFolder.Name;
                projectAttachmentFolder.ParentProjectAttachmentFolderId = remoteDocumentFolder.ParentProjectAttachmentFolderId;
                attachmentManager.UpdateFolder(projectAttachmentFolder);

            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Document_UpdateFolder", exception);
                Logger.Flush();
                throw;
            }
            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Document_UpdateFolder");
            Logger.Flush();

        }

        /// <summary>
        /// Maps one requirement to one test step and needs Modify on test steps. A duplicate
        /// mapping is not an error.
        /// </summary>
        public void Requirement_AddTestStepCoverage(string project_id, RemoteRequirementTestStepMapping remoteReqTestStepMapping)
        {
            //Make sure we are authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Requirement_AddTestStepCoverage");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Make sure that we have a valid user id
            int? userId = this.AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Requirement_AddTestStepCoverage");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Make sure we're authorized to access the project
            //Convert the string project_id into an int project id
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            ProjectManager projectManager = new ProjectManager();
            List<ProjectForUserView> projectIds = projectManager.RetrieveForUser(userId.Value);
            bool found = projectIds.Any(p => p.ProjectId == projectId);
            if (!found)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Requirement_AddTestStepCoverage");
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), System.Net.HttpStatusCode.Unauthorized);
            }

            //Make sure that the requested service operation has artifact level access
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.TestStep, DataModel.Project.PermissionEnum.Modify))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Requirement_AddTestStepCoverage");
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedModifyTestSteps, System.Net.HttpStatusCode.Unauthorized);
            }

            //Wrap in a try-catch, so that we can handle any exceptions appropriately
            try
            {
                RequirementManager reqManager = new RequirementManager();
                List<int> requirementIds = new List<int>();
                // The manager takes a list of requirement ids, and this request maps exactly one.
                requirementIds.Add(remoteReqTestStepMapping.RequirementId);

                // A repeated add counts as success. The EntityConstraintViolationException it
                // raises is swallowed below, so nothing changes and the exit is still logged.
                reqManager.RequirementTestStep_AddToTestStep(projectId, remoteReqTestStepMapping.TestStepId, requirementIds, true);
            }
            catch (EntityConstraintViolationException)
            {
                //Do nothing -this is returned when you attempt to add a requirement that IS already covered by the test step
                //it's not really an error, so just ignore it
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Requirement_AddTestStepCoverage", exception);
                Logger.Flush();
                throw;
            }
            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Requirement_AddTestStepCoverage");
            Logger.Flush();
        }

        /// <summary>
        /// Lists the test steps covering a requirement as requirement and test-step pairs, and
        /// needs View on test steps.
        /// </summary>
        public List<RemoteRequirementTestStepMapping> Requirement_RetrieveTestStepCoverage(string project_id, string requirement_id)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Requirement_RetrieveTestStepCoverage");

            //Make sure we are authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Requirement_RetrieveTestStepCoverage");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Make sure that we have a valid user id
            int? userId = this.AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Requirement_RetrieveTestStepCoverage");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Make sure we're authorized to access the project
            //Convert the string project_id into an int project id
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int requirementId = RestUtils.ConvertToInt32(requirement_id, "requirement_id");
            ProjectManager projectManager = new ProjectManager();
            List<ProjectForUserView> projectIds = projectManager.RetrieveForUser(userId.Value);
            bool found = projectIds.Any(p => p.ProjectId == projectId);
            if (!found)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Requirement_RetrieveTestStepCoverage");
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), System.Net.HttpStatusCode.Unauthorized);
            }

            //Make sure that the requested service operation has artifact level access
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.TestStep, DataModel.Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Requirement_RetrieveTestStepCoverage");
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewTestSteps, System.Net.HttpStatusCode.Unauthorized);
            }

            //Wrap in a try-catch, so that we can handle any exceptions appropriately
            try
            {
                RequirementManager reqManager = new RequirementManager();
                List<RemoteRequirementTestStepMapping> remoteTestStepCoverageList = new List<RemoteRequirementTestStepMapping>();
                // One mapping is built per returned test step. A requirement with no coverage
                // gives an empty list, not a fault.
                List<TestStep> testStepCoverageList = reqManager.RequirementTestStep_RetrieveByRequirementId(projectId, requirementId, false);

                foreach (TestStep testStepCoverage in testStepCoverageList)
                {
                    RemoteRequirementTestStepMapping requirementTestStepMapping = new RemoteRequirementTestStepMapping();
                    // RequirementId is echoed from the URL, not read from the test step, so every
                    // entry carries the requested id.
                    requirementTestStepMapping.RequirementId = requirementId;
                    requirementTestStepMapping.TestStepId = testStepCoverage.TestStepId;
                    remoteTestStepCoverageList.Add(requirementTestStepMapping);
                }
                // The exit is logged here, before returning from inside the try, because no code
                // after the try runs on the success path.
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Requirement_RetrieveTestStepCoverage");
                Logger.Flush();
                return remoteTestStepCoverageList;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Requirement_RetrieveTestStepCoverage", exception);
                Logger.Flush();
                throw;
            }
        }

        /// <summary>
        /// Removes one requirement-to-test-step mapping, and needs Modify on test steps.
        /// </summary>
        public void Requirement_RemoveTestStepCoverage(string project_id, RemoteRequirementTestStepMapping remoteReqTestStepMapping)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Requirement_AddTestStepCoverage");

            //Make sure we are authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Requirement_AddTestStepCoverage");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Make sure that we have a valid user id
            int? userId = this.AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Requirement_AddTestStepCoverage");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Make sure we're authorized to access the project
            //Convert the string project_id into an int project id
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            ProjectManager projectManager = new ProjectManager();
            List<ProjectForUserView> projectIds = projectManager.RetrieveForUser(userId.Value);
            bool found = projectIds.Any(p => p.ProjectId == projectId);
            if (!found)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Requirement_AddTestStepCoverage");
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), System.Net.HttpStatusCode.Unauthorized);
            }

            //Make sure that the requested service operation has artifact level access
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.TestStep, DataModel.Project.PermissionEnum.Modify))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Requirement_AddTestStepCoverage");
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedModifyTestSteps, System.Net.HttpStatusCode.Unauthorized);
            }

            //Wrap in a try-catch, so that we can handle any exceptions appropriately
            try
            {
                RequirementManager reqManager = new RequirementManager();
                List<int> requirementIds = new List<int>();
                requirementIds.Add(remoteReqTestStepMapping.RequirementId);

                // The manager takes a list, but only the single requirement in the body is
                // unmapped from the test step.
                reqManager.RequirementTestStep_RemoveFromTestStep(projectId, remoteReqTestStepMapping.TestStepId, requirementIds);
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Requirement_AddTestStepCoverage", exception);
                Logger.Flush();
                throw;
            }
            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Requirement_AddTestStepCoverage");
            Logger.Flush();
        }

        public long Requirement_Count1(string project_id)
        {
            // Null means no filters, and the whole count is done by Requirement_Count2.
            return Requirement_Count2(project_id, null);
        }

        /// <summary>
        /// Counts the project's requirements that match the optional filters, and needs View on
        /// requirements.
        /// </summary>
        public long Requirement_Count2(string project_id, List<RemoteFilter> remoteFilters)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Requirement_Count");

            //Make sure we are authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Branonor.ElsaLix.Web.Services.v5_0.RestService::Requirement_Count");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Make sure that we have a valid user id
            int? userId = this.AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Branonor.ElsaLix.Web.Services.v5_0.RestService::Requirement_Count");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Make sure we're authorized to access the project
            //Convert the string project_id into an int project id
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            ProjectManager projectManager = new ProjectManager();
            List<ProjectForUserView> projectIds = projectManager.RetrieveForUser(userId.Value);
            bool found = projectIds.Any(p => p.ProjectId == projectId);
            if (!found)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Branonor.ElsaLix.Web.Services.v5_0.RestService::Requirement_Count");
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), System.Net.HttpStatusCode.Unauthorized);
            }

            //Make sure that the requested service operation has artifact level access
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Requirement, DataModel.Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Branonor.ElsaLix.Web.Services.v5_0.RestService::Requirement_Count");
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewRequirements, System.Net.HttpStatusCode.Unauthorized);
            }

            RequirementManager requirementManager = new RequirementManager();
            // This method has no try-catch. A failure in filter population or in the count
            // propagates without an error log entry.
            Hashtable filters = PopulationFunctions.PopulateFilters(remoteFilters);
            long count = requirementManager.Count(-1, projectId, filters, 0, false);

            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Requirement_Count");
            return count;
        }

        /// <summary>
        /// Maps one test case to one requirement and needs Modify on test cases. A duplicate
        /// mapping is not an error.
        /// </summary>
        public void Requirement_AddTestCoverage(string project_id,
            RemoteRequirementTestCaseMapping remoteReqTestCaseMapping)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Requirement_AddTestCoverage");

            //Make sure we are authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Requirement_AddTestCoverage");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Make sure that we have a valid user id
            int? userId = this.AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Requirement_AddTestCoverage");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Make sure we're authorized to access the project
            //Convert the string project_id into an int project id
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            ProjectManager projectManager = new ProjectManager();
            List<ProjectForUserView> projectIds = projectManager.RetrieveForUser(userId.Value);
            bool found = projectIds.Any(p => p.ProjectId == projectId);
            if (!found)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Requirement_AddTestCoverage");
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), System.Net.HttpStatusCode.Unauthorized);
            }

            //Make sure that the requested service operation has artifact level access
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.TestCase, DataModel.Project.PermissionEnum.Modify))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Requirement_AddTestCoverage");
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedModifyTestCases, System.Net.HttpStatusCode.Unauthorized);
            }

            //Wrap in a try-catch, so that we can handle any exceptions appropriately
            try
            {
                TestCaseManager testCaseManager = new TestCaseManager();
                List<int> requirementIds = new List<int>();
                // The list named requirementIds holds the test case id here. AddToRequirement
                // takes the single requirement id and a list of test cases to attach to it.
                requirementIds.Add(remoteReqTestCaseMapping.TestCaseId);
                // As with test-step coverage, a mapping that already exists makes the catch below
                // swallow the exception, so the call returns normally without a change.
                testCaseManager.AddToRequirement(projectId, remoteReqTestCaseMapping.RequirementId, requirementIds);
            }
            catch (EntityConstraintViolationException)
            {
                //Do nothing -this is returned when you attempt to add a requirement that IS already covered by the test case
                //it's not really an error, so just ignore it
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Requirement_AddTestCoverage", exception);
                Logger.Flush();
                throw;
            }
            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Requirement_AddTestCoverage");
            Logger.Flush();
        }

        public RemoteRequirement Requirement_Create1(string project_id, RemoteRequirement remoteRequirement)
        {
            // Create1 passes null as the middle argument, and all the work happens in
            // Requirement_Create3.
            return Requirement_Create3(project_id, null, remoteRequirement);
        }
    }
}
