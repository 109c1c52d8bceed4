using System;
using System.Collections.Generic;
using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Resources;
using Branonor.ElsaLix.Web.Services.Utils;
using Branonor.ElsaLix.Web.Services.v5_0.DataObjects;

namespace Branonor.ElsaLix.Web.Services.v5_0
{
    public partial class SoapService : SoapServiceBase, ISoapService
    {
        /// <summary>
        /// Creates a new requirement
        /// </summary>
        /// <param name="remoteRequirement">Artifact that will be inserted into the system</param>
        /// <param name="indentPosition">+/- value for indent position</param>
        /// <returns>The new requirement (with its assigned id)</returns>
        /// <exception cref="FaultException">If artifact can't be created or updated</exception>
        /// <remarks>You can only create new requirements</remarks>
        /// <rst>
        /// .. warning::
        /// 
        ///     Obsolete - please use the SOAP API version 6 to access this functionality
        /// 
        /// </rst>
        public RemoteRequirement Requirement_Create1(RemoteRequirement remoteRequirement, int indentPosition)
        {
            // Obsolete create entry point. Every check below runs before anything is written. The
            // order is: id must be null, then the session must be signed in, then a project must
            // be connected, then the role needs create permission. A call that fails any check
            // leaves no requirement behind.
            const string METHOD_NAME = CLASS_NAME + "Requirement_Create1";

            Logger.LogEnteringEvent(METHOD_NAME);

            //First check that the requirement id is not set
            if (remoteRequirement.RequirementId != null)
            {
                //We need the requirement id to be null
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                // A client-supplied id is rejected rather than ignored, because the id is assigned
                // by Insert and written back onto the same object that is returned.
                throw CreateFault("DataObjectPrimaryKeyNotNull", Messages.Services_RequirementIdNotNull);
            }

            //First check that we are logged in
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Messages.Services_SessionNotAuthenticated);
            }
            // The signed-in user acts as the creator and as the user who makes the change. If the
            // request carries no author, this user also becomes the author.
            int userId = AuthenticatedUserId;

            //Now check that we are connected to the right project (explicitly authorized)
            if (!IsAuthorized)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Messages.Services_NotConnectedToProject);
            }
            // Every write below uses this project id rather than any ProjectId on the incoming
            // object. The object's ProjectId is overwritten with it before the insert.
            int projectId = AuthorizedProject;

            //Make sure we have the correct role-based permission to perform this operation
            if (ProjectRolePermissions == null || ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRoleId, (int)Artifact.ArtifactTypeEnum.Requirement, Project.PERMISSION_CREATE) == null)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Messages.Services_NotAuthorizedCreateRequirements);
            }

            //Retrieve the artifact template for this project
            int projectTemplateId = new TemplateManager().RetrieveForProject(projectId).ProjectTemplateId;

            //Default the author to the current user as necessary
            int authorId = userId;
            // A null AuthorId means the caller left it out, so the author defaults to the
            // signed-in user. A supplied value is passed through unchanged.
            if (remoteRequirement.AuthorId != null)
            {
                authorId = remoteRequirement.AuthorId.Value;
            }

            //What status are we setting it to?
            Requirement.RequirementStatusEnum newStatus = Requirement.RequirementStatusEnum.Requested;
            if (remoteRequirement.StatusId != null)
            {
                // StatusId is cast straight to the enum with no range check. A value with no
                // matching member still gets cast, and what happens next is up to Insert.
                newStatus = (Requirement.RequirementStatusEnum)remoteRequirement.StatusId.Value;
            }

            //Now attempt to insert the artifact into the database
            remoteRequirement.ProjectId = projectId;
            // The template is looked up before the legacy conversion because
            // ConvertLegacyStaticIds needs the template id to map the old ids onto current ones.
            RequirementManager reqManager = new RequirementManager();

            //Handle any legacy ImportanceIds or RequirementTypeIds
            if ((remoteRequirement.ImportanceId >= 1 && remoteRequirement.ImportanceId <= 4) ||
                (remoteRequirement.RequirementTypeId >= 1 && remoteRequirement.RequirementTypeId <= 6))
            {
                // Importance ids 1 to 4 and requirement type ids 1 to 6 are treated as legacy
                // static ids and converted in place on remoteRequirement. This must run before
                // Insert so the converted ids are the ones stored. A null id fails both range
                // tests, so it skips the conversion.
                UpdateFunctions.ConvertLegacyStaticIds(projectTemplateId, remoteRequirement);
            }

            //Check the custom property values before the requirement is inserted
            ArtifactCustomProperty checkedCustomProperties = null;
            Dictionary<string, string> preInsertErrors = UpdateFunctions.UpdateCustomPropertyData(ref checkedCustomProperties, remoteRequirement, projectId, Artifact.ArtifactTypeEnum.Requirement, 0, projectTemplateId);
            if (preInsertErrors != null && preInsertErrors.Count > 0)
            {
                throw CreateValidationException(preInsertErrors);
            }

            // The returned id is stored on the request object. The indent steps, the custom
            // property save and the notification below all read it through RequirementId.Value.
            remoteRequirement.RequirementId = reqManager.Insert(userId, projectId, remoteRequirement.ReleaseId, remoteRequirement.ComponentId, null, newStatus, remoteRequirement.RequirementTypeId, authorId, remoteRequirement.OwnerId, remoteRequirement.ImportanceId, remoteRequirement.Name, remoteRequirement.Description, remoteRequirement.EstimatePoints, userId, false, true);

            //See if we need to indent
            if (indentPosition > 0)
            {
                // Each pass indents one level, so an indentPosition of 3 makes three Indent calls.
                // Zero skips both loops and leaves the requirement where Insert put it.
                for (int i = 0; i < indentPosition; i++)
                {
                    reqManager.Indent(userId, projectId, remoteRequirement.RequirementId.Value);
                }
            }
            if (indentPosition < 0)
            {
                // Counts down from 0 to just above indentPosition. For example, -2 runs with i = 0
                // and i = -1, which is two Outdent calls.
                for (int i = 0; i > indentPosition; i--)
                {
                    reqManager.Outdent(userId, projectId, remoteRequirement.RequirementId.Value);
                }
            }

            //Now handle the custom properties
            CustomPropertyManager customManager = new CustomPropertyManager();
            // This starts as null, and UpdateCustomPropertyData fills it through ref. The same
            // instance is then saved and handed to the notification.
            ArtifactCustomProperty artifactCustomProperties = null;

            // Custom properties are handled after the insert because they are keyed by the new
            // requirement id.
            Dictionary<string, string> validationErrors = UpdateFunctions.UpdateCustomPropertyData(ref artifactCustomProperties, remoteRequirement, remoteRequirement.ProjectId.Value, Artifact.ArtifactTypeEnum.Requirement, remoteRequirement.RequirementId.Value, projectTemplateId);
            if (validationErrors != null && validationErrors.Count > 0)
            {
                // The values were already checked before the insert, so a failure here is not
                // expected. Unlike the faults above, no exit event is logged.
                throw CreateValidationException(validationErrors);
            }
            // The properties are saved before the notification so that the notification can carry
            // these values.
            customManager.ArtifactCustomProperty_Save(artifactCustomProperties, userId);
            
            //Lastly, see if we need to send a notification for this event
            reqManager.SendCreationNotification(remoteRequirement.RequirementId.Value, artifactCustomProperties, null);

            // The same object that came in is returned, now with RequirementId and ProjectId set,
            // plus any legacy ids converted above.
            return remoteRequirement;
        }

        /// <summary>
        /// Creates a new requirement with a specific parent requirement
        /// </summary>
        /// <param name="remoteRequirement">Artifact that will be inserted into the system</param>
        /// <param name="parentRequirementId">Artifact ID of the parent requirement</param>
        /// <returns>The new requirement (with its assigned id)</returns>
        /// <exception cref="FaultException">If artifact can't be created or updated</exception>
        /// <remarks>You can only create new requirements</remarks>
        /// <rst>
        /// .. warning::
        /// 
        ///     Soap method removal - this method will be removed in the next version of the SOAP API (SOAP API 5.0).
        /// 
        /// </rst>
        public RemoteRequirement Requirement_Create2(RemoteRequirement remoteRequirement, int? parentRequirementId)
        {
            // Same flow as Requirement_Create1, but the new requirement can be placed under a
            // parent instead of being indented by a count.
            const string METHOD_NAME = CLASS_NAME + "Requirement_Create2";

            Logger.LogEnteringEvent(METHOD_NAME);

            //First check that the requirement id is not set
            if (remoteRequirement.RequirementId != null)
            {
                //We need the requirement id to be null
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("DataObjectPrimaryKeyNotNull", Messages.Services_RequirementIdNotNull);
            }

            //First check that we are logged in
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Messages.Services_SessionNotAuthenticated);
            }
            // Same checks in the same order as Requirement_Create1: id must be null, then
            // authentication, then project, then create permission.
            int userId = AuthenticatedUserId;

            //Now check that we are connected to the right project (explicitly authorized)
            if (!IsAuthorized)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Messages.Services_NotConnectedToProject);
            }
            int projectId = AuthorizedProject;

            //Make sure we have the correct role-based permission to perform this operation
            if (ProjectRolePermissions == null || ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRoleId, (int)Artifact.ArtifactTypeEnum.Requirement, Project.PERMISSION_CREATE) == null)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Messages.Services_NotAuthorizedCreateRequirements);
            }

            //Default the author to the current user as necessary
            int authorId = userId;
            if (remoteRequirement.AuthorId != null)
            {
                // Here the author defaults before the template lookup. That order does not matter,
                // since neither step depends on the other.
                authorId = remoteRequirement.AuthorId.Value;
            }

            //Retrieve the artifact template for this project
            int projectTemplateId = new TemplateManager().RetrieveForProject(projectId).ProjectTemplateId;

            //What status are we setting it to?
            Requirement.RequirementStatusEnum newStatus = Requirement.RequirementStatusEnum.Requested;
            if (remoteRequirement.StatusId != null)
            {
                newStatus = (Requirement.RequirementStatusEnum)remoteRequirement.StatusId.Value;
            }


            //Now attempt to insert the artifact into the database
            remoteRequirement.ProjectId = projectId;
            // The manager is created here and used both to look up the parent and to do the
            // insert.
            RequirementManager reqManager = new RequirementManager();

            //Handle any legacy ImportanceIds or RequirementTypeIds
            if ((remoteRequirement.ImportanceId >= 1 && remoteRequirement.ImportanceId <= 4) ||
                (remoteRequirement.RequirementTypeId >= 1 && remoteRequirement.RequirementTypeId <= 6))
            {
                // The legacy id conversion has to happen before either insert branch, so that both
                // branches store the converted ids.
                UpdateFunctions.ConvertLegacyStaticIds(projectTemplateId, remoteRequirement);
            }

            //Check the custom property values before the requirement is inserted
            ArtifactCustomProperty checkedCustomProperties = null;
            Dictionary<string, string> preInsertErrors = UpdateFunctions.UpdateCustomPropertyData(ref checkedCustomProperties, remoteRequirement, projectId, Artifact.ArtifactTypeEnum.Requirement, 0, projectTemplateId);
            if (preInsertErrors != null && preInsertErrors.Count > 0)
            {
                throw CreateValidationException(preInsertErrors);
            }

            // A null parent means the requirement is created the same way as in
            // Requirement_Create1 with no indent.
            if (parentRequirementId != null)
            {
                //Make sure the parent requirement belongs to the current project
                RequirementView parentReqView = reqManager.RetrieveById2(projectId, parentRequirementId.Value);
                if (parentReqView.ProjectId != projectId)
                {
                    Logger.LogExitingEvent(METHOD_NAME);
                    Logger.Flush();
                    throw CreateFault("ItemNotBelongToProject", Messages.Services_ItemNotBelongToProject);
                }

                // InsertChild places the requirement under the parent, so no indent loop is
                // needed.
                remoteRequirement.RequirementId = reqManager.InsertChild(userId, projectId, remoteRequirement.ReleaseId, remoteRequirement.ComponentId, parentRequirementId.Value, newStatus, remoteRequirement.RequirementTypeId, authorId, remoteRequirement.OwnerId, remoteRequirement.ImportanceId, remoteRequirement.Name, remoteRequirement.Description, remoteRequirement.EstimatePoints, userId);
            }
            else
            {
                remoteRequirement.RequirementId = reqManager.Insert(userId, projectId, remoteRequirement.ReleaseId, remoteRequirement.ComponentId, null, newStatus, remoteRequirement.RequirementTypeId, authorId, remoteRequirement.OwnerId, remoteRequirement.ImportanceId, remoteRequirement.Name, remoteRequirement.Description, remoteRequirement.EstimatePoints, userId, false, true);

            }

            //Now handle the custom properties
            CustomPropertyManager customManager = new CustomPropertyManager();
            ArtifactCustomProperty artifactCustomProperties = null;

            // As in Requirement_Create1, the values were already checked before the insert.
            Dictionary<string, string> validationErrors = UpdateFunctions.UpdateCustomPropertyData(ref artifactCustomProperties, remoteRequirement, remoteRequirement.ProjectId.Value, Artifact.ArtifactTypeEnum.Requirement, remoteRequirement.RequirementId.Value, projectTemplateId);
            if (validationErrors != null && validationErrors.Count > 0)
            {
                throw CreateValidationException(validationErrors);
            }
            customManager.ArtifactCustomProperty_Save(artifactCustomProperties, userId);

            //Lastly, see if we need to send a notification for this event
            reqManager.SendCreationNotification(remoteRequirement.RequirementId.Value, artifactCustomProperties, null);

            // The returned object carries the new id and the project id.
            return remoteRequirement;
        }

        /// <summary>
        /// Indents a requirement
        /// </summary>
        /// <param name="requirementId">Artifact that will be indented</param>
        /// <exception cref="FaultException">If artifact can't be indented</exception>
        /// <rst>
        /// .. warning::
        /// 
        ///     Soap method removal - this method will be removed in the next version of the SOAP API (SOAP API 5.0).
        /// 
        /// </rst>
        public void Requirement_Indent(int requirementId)
        {
            // Indents one level. Requires modify permission on requirements, not create
            // permission.
            const string METHOD_NAME = CLASS_NAME + "Requirement_Indent";

            Logger.LogEnteringEvent(METHOD_NAME);

            //First check that we are logged in
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Messages.Services_SessionNotAuthenticated);
            }
            int userId = AuthenticatedUserId;

            //Now check that we are connected to the right project (explicitly authorized)
            if (!IsAuthorized)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Messages.Services_NotConnectedToProject);
            }
            int projectId = AuthorizedProject;

            //Make sure we have the correct role-based permission to perform this operation
            if (ProjectRolePermissions == null || ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRoleId, (int)Artifact.ArtifactTypeEnum.Requirement, Project.PERMISSION_MODIFY) == null)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Messages.Services_NotAuthorizedModifyRequirements);
            }

            //Now attempt to update the artifact in the database
            //First retrieve the current version of the object
            try
            {
                RequirementManager reqManager = new RequirementManager();

                // The requirement is read first only to confirm which project it belongs to.
                // ArtifactNotExistsException from this lookup is caught below.
                RequirementView reqView = reqManager.RetrieveById2(projectId, requirementId);

                //Make sure the requirement belongs to the actual project
                if (reqView.ProjectId != projectId)
                {
                    // This fault is thrown inside the try, but it is not an
                    // ArtifactNotExistsException, so it still reaches the caller.
                    throw CreateFault("ItemNotBelongToProject", Messages.Services_ItemNotBelongToProject);
                }

                //Update the actual database record
                reqManager.Indent(userId, projectId, requirementId);

                //See if we need to send a notification for this event - NOT NEEDED FOR PHYSICAL WBS POSITION CHANGES
            }
            catch (ArtifactNotExistsException)
            {
                //The artifact doesn't exist, log a warning
                Logger.LogWarningEvent(METHOD_NAME, "Unable to locate requested requirement", "Application");
                // An unknown id is only logged as a warning. The call returns normally, so the
                // caller cannot tell it apart from a successful indent.
                Logger.Flush();
            }
        }

        /// <summary>
        /// Outdents a requirement
        /// </summary>
        /// <param name="requirementId">Artifact that will be outdented</param>
        /// <exception cref="FaultException">If artifact can't be outdented</exception>
        /// <rst>
        /// .. warning::
        /// 
        ///     Soap method removal - this method will be removed in the next version of the SOAP API (SOAP API 5.0).
        /// 
        /// </rst>
        public void Requirement_Outdent(int requirementId)
        {
            // Mirror of Requirement_Indent: one level out, with the same checks and the same
            // silent handling of a missing id.
            const string METHOD_NAME = CLASS_NAME + "Requirement_Outdent";

            Logger.LogEnteringEvent(METHOD_NAME);

            //First check that we are logged in
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Messages.Services_SessionNotAuthenticated);
            }
            int userId = AuthenticatedUserId;

            //Now check that we are connected to the right project (explicitly authorized)
            if (!IsAuthorized)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Messages.Services_NotConnectedToProject);
            }
            int projectId = AuthorizedProject;

            //Make sure we have the correct role-based permission to perform this operation
            if (ProjectRolePermissions == null || ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRoleId, (int)Artifact.ArtifactTypeEnum.Requirement, Project.PERMISSION_MODIFY) == null)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Messages.Services_NotAuthorizedModifyRequirements);
            }

            //Now attempt to update the artifact in the database
            //First retrieve the current version of the object
            try
            {
                RequirementManager reqManager = new RequirementManager();

                // A missing requirement is caught below and only logged. Any other failure
                // propagates without an error log entry.
                RequirementView reqView = reqManager.RetrieveById2(projectId, requirementId);

                //Make sure the requirement belongs to the actual project
                if (reqView.ProjectId != projectId)
                {
                    throw CreateFault("ItemNotBelongToProject", Messages.Services_ItemNotBelongToProject);
                }

                //Update the actual database record
                reqManager.Outdent(userId, projectId, requirementId);

                //See if we need to send a notification for this event - NOT NEEDED FOR INDENT/OUTDENT CHANGES
            }
            catch (ArtifactNotExistsException)
            {
                //The artifact doesn't exist, log a warning
                Logger.LogWarningEvent(METHOD_NAME, "Unable to locate requested requirement", "Application");
                // As in Requirement_Indent, a nonexistent id ends the call without a fault.
                Logger.Flush();
            }
        }

        /// <summary>
        /// Moves a requirement to a different parent document
        /// </summary>
        /// <param name="requirementId">Artifact that will be moved</param>
        /// <param name="destinationRequirementId">The new location for this artifact</param>
        /// <exception cref="FaultException">If artifact can't be updated</exception>
        /// <rst>
        /// .. warning::
        /// 
        ///     Soap method removal - this method will be removed in the next version of the SOAP API (SOAP API 5.0).
        /// 
        /// </rst>
        public void Requirement_Move(int requirementId, int? destinationRequirementId)
        {
            // Moves a requirement under, or next to, the destination. A null destination is passed
            // straight through to Move.
            const string METHOD_NAME = CLASS_NAME + "Requirement_Move";

            Logger.LogEnteringEvent(METHOD_NAME);

            //First check that we are logged in
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Messages.Services_SessionNotAuthenticated);
            }
            int userId = AuthenticatedUserId;

            //Now check that we are connected to the right project (explicitly authorized)
            if (!IsAuthorized)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Messages.Services_NotConnectedToProject);
            }
            int projectId = AuthorizedProject;

            //Make sure we have the correct role-based permission to perform this operation
            if (ProjectRolePermissions == null || ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRoleId, (int)Artifact.ArtifactTypeEnum.Requirement, Project.PERMISSION_MODIFY) == null)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Messages.Services_NotAuthorizedModifyRequirements);
            }

            //Now attempt to update the artifact in the database
            //First retrieve the current version of the object
            try
            {
                RequirementManager reqManager = new RequirementManager();

                // The source and the destination are both checked against the connected project
                // before Move runs, so nothing moves if either one belongs to another project.
                RequirementView reqView = reqManager.RetrieveById2(projectId, requirementId);

                //Make sure the requirement belongs to the actual project
                if (reqView.ProjectId != projectId)
                {
                    throw CreateFault("ItemNotBelongToProject", Messages.Services_ItemNotBelongToProject);
                }

                //Also check that the destination requirement belongs to the current project
                if (destinationRequirementId != null)
                {
                    // A destination that does not exist raises ArtifactNotExistsException. The
                    // catch below then logs the same message as for a missing source and returns
                    // normally.
                    RequirementView reqView2 = reqManager.RetrieveById2(projectId, destinationRequirementId.Value);
                    if (reqView2.ProjectId != projectId)
                    {
                        throw CreateFault("ItemNotBelongToProject", Messages.Services_ItemNotBelongToProject);
                    }
                }

                //Update the actual database record
                reqManager.Move(userId, projectId, requirementId, destinationRequirementId);
            }
            catch (ArtifactNotExistsException)
            {
                //The artifact doesn't exist, log a warning
                Logger.LogWarningEvent(METHOD_NAME, "Unable to locate requested requirement", "Application");
                // A missing source or destination only produces a warning. The caller receives no
                // fault.
                Logger.Flush();
            }
        }

        /// <summary>
        /// Adds test coverage linkage to a requirement
        /// </summary>
        /// <param name="remoteReqTestCaseMapping">The remote requirement-testcase mapping entry to add</param>
        /// <remarks>
        /// This method should only be called when editing a requirement that had its test coverage updated.
        /// 
        /// If the requirement already has that test case mapping, this method won't do anything.
        /// </remarks>
        /// <rst>
        /// .. warning::
        /// 
        ///     Soap method removal - this method will be removed in the next version of the SOAP API (SOAP API 5.0).
        /// 
        /// </rst>
        public void Requirement_AddTestCoverage(RemoteRequirementTestCaseMapping remoteReqTestCaseMapping)
        {
            //Start a new method
            const string METHOD_NAME = CLASS_NAME + "Requirement_AddTestCoverage";
            // Adding coverage needs modify permission on test cases rather than on requirements.
            Logger.LogEnteringEvent(METHOD_NAME);

            //First check that we are logged in
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Messages.Services_SessionNotAuthenticated);
            }
            int userId = AuthenticatedUserId;

            //Now check that we are connected to the right project (explicitly authorized)
            if (!IsAuthorized)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Messages.Services_NotConnectedToProject);
            }
            int projectId = AuthorizedProject;

            //Make sure we have the correct role-based permission to perform this operation
            if (ProjectRolePermissions == null || ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRoleId, (int)Artifact.ArtifactTypeEnum.TestCase, Project.PERMISSION_MODIFY) == null)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Messages.Services_NotAuthorizedModifyTestCases);
            }

            //Now attempt to update the artifact in the database
            try
            {
                //Make sure the requirement belongs to the actual project
                RequirementView reqView = new RequirementManager().RetrieveById2(projectId, remoteReqTestCaseMapping.RequirementId);
                if (reqView.ProjectId != projectId)
                {
                    throw CreateFault("ItemNotBelongToProject", Messages.Services_ItemNotBelongToProject);
                }

                TestCaseManager testCaseManager = new TestCaseManager();
                List<int> testIds = new List<int>();
                // AddToRequirement takes a list, so the single id is wrapped in a one-element
                // list.
                testIds.Add(remoteReqTestCaseMapping.TestCaseId);
                testCaseManager.AddToRequirement(projectId, remoteReqTestCaseMapping.RequirementId, testIds);
            }
            catch (EntityConstraintViolationException)
            {
                //Primary key violation likely - no need to handle, just means existing entry
            }
            catch (Exception exception)
            {
                //Log the exception
                Logger.LogErrorEvent(METHOD_NAME, exception);
                Logger.Flush();
                // Every other failure is logged and rethrown as-is. That includes the
                // ItemNotBelongToProject fault, which is thrown inside the try.
                throw;
            }

            //Notifications are sent from the TestCaseManager so no need to worry about that here
            //Return that everything went ok
            Logger.LogExitingEvent(METHOD_NAME);
            Logger.Flush();
        }

        /// <summary>
        /// Removes test coverage linkage to a requirement
        /// </summary>
        /// <param name="remoteReqTestCaseMapping">The remote requirement-testcase mapping entry to remove</param>
        /// <remarks>
        /// This method should only be called when editing a requirement that had its test coverage updated.
        /// </remarks>
        /// <rst>
        /// .. warning::
        /// 
        ///     Soap method removal - this method will be removed in the next version of the SOAP API (SOAP API 5.0).
        /// 
        /// </rst>
        public void Requirement_RemoveTestCoverage(RemoteRequirementTestCaseMapping remoteReqTestCaseMapping)
        {
            //Start a new method
            const string METHOD_NAME = CLASS_NAME + "Requirement_RemoveTestCoverage";
            // Needs the same permission as adding coverage: modify on test cases.
            Logger.LogEnteringEvent(METHOD_NAME);

            //First check that we are logged in
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Messages.Services_SessionNotAuthenticated);
            }
            int userId = AuthenticatedUserId;

            //Now check that we are connected to the right project (explicitly authorized)
            if (!IsAuthorized)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Messages.Services_NotConnectedToProject);
            }
            int projectId = AuthorizedProject;

            //Make sure we have the correct role-based permission to perform this operation
            if (ProjectRolePermissions == null || ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRoleId, (int)Artifact.ArtifactTypeEnum.TestCase, Project.PERMISSION_MODIFY) == null)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Messages.Services_NotAuthorizedModifyTestCases);
            }

            //Now attempt to update the artifact in the database
            try
            {
                //Make sure the requirement belongs to the actual project
                RequirementView reqView = new RequirementManager().RetrieveById2(projectId, remoteReqTestCaseMapping.RequirementId);
                if (reqView.ProjectId != projectId)
                {
                    throw CreateFault("ItemNotBelongToProject", Messages.Services_ItemNotBelongToProject);
                }

                TestCaseManager testCaseManager = new TestCaseManager();
                List<int> testIds = new List<int>();
                testIds.Add(remoteReqTestCaseMapping.TestCaseId);
                // The requirement's project is checked above, but the test case id is not looked
                // up before removal.
                testCaseManager.RemoveFromRequirement(projectId, remoteReqTestCaseMapping.RequirementId, testIds);
            }
            catch (Exception exception)
            {
                //Log the exception
                Logger.LogErrorEvent(METHOD_NAME, exception);
                Logger.Flush();
                // Unlike adding coverage, there is no special catch here. Every failure is logged
                // and rethrown.
                throw;
            }

            //Notifications are sent from the TestCaseManager so no need to worry about that here
            //Return that everything went ok
            Logger.LogExitingEvent(METHOD_NAME);
            Logger.Flush();
        }

        /// <summary>
        /// Retrieves the test coverage for a particular requirement
        /// </summary>
        /// <param name="requirementId">The ID of the requirement you want to retrieve coverage for</param>
        /// <remarks>
        /// This method can be used to retrieve a list of all the test cases that cover a requirement
        /// </remarks>
        /// <rst>
        /// .. warning::
        /// 
        ///     Soap method removal - this method will be removed in the next version of the SOAP API (SOAP API 5.0).
        /// 
        /// </rst>
        public List<RemoteRequirementTestCaseMapping> Requirement_RetrieveTestCoverage(int requirementId)
        {
            //Start a new method
            const string METHOD_NAME = CLASS_NAME + "Requirement_RetrieveTestCoverage";
            // Reading coverage needs view permission on test cases. No requirement permission is
            // checked.
            Logger.LogEnteringEvent(METHOD_NAME);

            //First check that we are logged in
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Messages.Services_SessionNotAuthenticated);
            }
            // userId is read here but not used below. Only projectId scopes the query.
            int userId = AuthenticatedUserId;

            //Now check that we are connected to the right project (explicitly authorized)
            if (!IsAuthorized)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Messages.Services_NotConnectedToProject);
            }
            int projectId = AuthorizedProject;

            //Make sure we have the correct role-based permission to perform this operation (View Test Cases)
            if (ProjectRolePermissions == null || ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRoleId, (int)Artifact.ArtifactTypeEnum.TestCase, Project.PERMISSION_VIEW) == null)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Messages.Services_NotAuthorizedViewTestCases);
            }

            //Now retrieve the covering test cases from the database
            try
            {
                //Make sure the requirement belongs to the actual project
                RequirementView reqView = new RequirementManager().RetrieveById2(projectId, requirementId);
                if (reqView.ProjectId != projectId)
                {
                    throw CreateFault("ItemNotBelongToProject", Messages.Services_ItemNotBelongToProject);
                }

                TestCaseManager testCaseManager = new TestCaseManager();
                List<RemoteRequirementTestCaseMapping> remoteReqs = new List<RemoteRequirementTestCaseMapping>();
                // Each covering test case becomes one mapping that pairs it with the requested
                // requirement id. A requirement with no coverage returns an empty list, not null.
                List<TestCase> testCases = testCaseManager.RetrieveCoveredByRequirementId(projectId, requirementId);
                foreach (var testCase in testCases)
                {
                    RemoteRequirementTestCaseMapping remoteRequirement = new RemoteRequirementTestCaseMapping();
                    remoteRequirement.RequirementId = requirementId;
                    remoteRequirement.TestCaseId = testCase.TestCaseId;
                    remoteReqs.Add(remoteRequirement);
                }
                //Return that everything went ok
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                return remoteReqs;
            }
            catch (Exception exception)
            {
                //Log the exception
                Logger.LogErrorEvent(METHOD_NAME, exception);
                Logger.Flush();
                // The fault for a requirement in another project is also thrown inside the try, so
                // it is logged as an error before it reaches the caller.
                throw;
            }
        }

        /// <summary>
        /// Retrieves the requirements that are currently assigned to the currently authenticated user
        /// </summary>
        /// <returns>The prioritized list of requirements</returns>
        /// <exception cref="FaultException">If authentication fails, or retrieval fails</exception>
        /// <remarks>
        /// This API method can be used to retrieve a list of requirements that are assigned to the currently authenticated user,
        /// across all projects.
        /// </remarks>
        /// <rst>
        /// .. warning::
        /// 
        ///     Obsolete - please use Requirement_RetrieveForUsername
        ///     
        /// </rst>
        public List<RemoteRequirement> Requirement_RetrieveForOwner()
        {
            // Only authentication is checked. There is no project or role check, because this
            // lists the user's requirements across all projects.
            const string METHOD_NAME = CLASS_NAME + "Requirement_RetrieveForOwner";

            Logger.LogEnteringEvent(METHOD_NAME);

            //First check that we are logged in
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Messages.Services_SessionNotAuthenticated);
            }
            int userId = AuthenticatedUserId;

            try
            {
                //Retrieve the list of requirements
                RequirementManager manager = new RequirementManager();
                // The nulls and falses are passed unchanged. Whatever filtering or ordering the
                // list has comes from RetrieveByOwnerId.
                List<RequirementView> requirements = manager.RetrieveByOwnerId(userId, null, null, false, false);

                //Now populate the transport objects
                List<RemoteRequirement> remoteRequirements = new List<RemoteRequirement>();
                // No owned requirements gives an empty list.
                foreach (RequirementView requirement in requirements)
                {
                    int projectTemplateId = new TemplateManager().RetrieveForProject(requirement.ProjectId).ProjectTemplateId;
                    List<CustomProperty> customPropertyDefinitions = new CustomPropertyManager().CustomPropertyDefinition_RetrieveForArtifactType(projectTemplateId, Artifact.ArtifactTypeEnum.Requirement, false, false, false);

                    RemoteRequirement remoteRequirement = new RemoteRequirement();
                    PopulationFunctions.PopulateRequirement(remoteRequirement, requirement);
                    PopulationFunctions.PopulateCustomProperties(remoteRequirement, requirement, customPropertyDefinitions);

                    remoteRequirements.Add(remoteRequirement);
                }

                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                return remoteRequirements;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(METHOD_NAME, exception);
                // Unlike the other methods, this one converts the exception before throwing
                // instead of rethrowing the original, and it does not flush the log.
                throw ConvertExceptions(exception);
            }
        }
    }
}
