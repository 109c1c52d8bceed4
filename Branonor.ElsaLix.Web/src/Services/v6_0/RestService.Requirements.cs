using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.ServiceModel;
using System.ServiceModel.Web;
using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Services.v6_0.DataObjects;
using Branonor.ElsaLix.Web.Services.Rest;

namespace Branonor.ElsaLix.Web.Services.v6_0
{
    public partial class RestService : RestServiceBase, IRestService
    {
        #region Requirements Methods

        /// <summary>
        /// Gives the number of requirements ('artifacts') in the
        /// project that match the filter
        /// </summary>
        public long Requirement_Count2(string project_id, List<RemoteFilter> remoteFilters)
        {
            //Start a trace
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Requirement_Count");

            //Make sure we're authenticated and have the needed permissions
            //----------------------------------
            if (!IsAuthenticated)
            {
                //Terminate the session
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Branonor.ElsaLix.Web.Services.v6_0.RestService::Requirement_Count");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            else
            {
                int userId;
                if (AuthenticatedUserId == null)
                {
                    //Terminate the session
                    Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Branonor.ElsaLix.Web.Services.v6_0.RestService::Requirement_Count");
                    Logger.Flush();
                    throw new WebFaultException(HttpStatusCode.Unauthorized);
                }
                else
                {
                    userId = AuthenticatedUserId.Value;

                    //Convert the parameters
                    int projectId = RestUtils.ConvertToInt32(project_id, "project_id");

                    //Make sure we have at least view permissions for this project
                    ProjectManager projectManager = new ProjectManager();
                    if (!projectManager.RetrieveForUser(userId).Any(p => p.ProjectId == projectId))
                    {
                        //Terminate the session
                        Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Branonor.ElsaLix.Web.Services.v6_0.RestService::Requirement_Count");
                        Logger.Flush();
                        throw new WebFaultException<String>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
                    }

                    //Make sure we at least have view permissions for requirements in the project
                    if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Requirement, Project.PermissionEnum.ViewViewEditList))
                    {
                        //Terminate the session
                        Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Branonor.ElsaLix.Web.Services.v6_0.RestService::Requirement_Count");
                        Logger.Flush();
                        throw new WebFaultException<String>(Resources.Messages.Services_NotAuthorizedViewRequirements, HttpStatusCode.Unauthorized);
                    }
                    else
                    {
                        //Create the custom filters hash table
                        Hashtable hashFilters = PopulationFunctions.PopulateFilters(remoteFilters);

                        //Call the business-layer
                        long requirementCount = new RequirementManager().Count(-1, projectId, hashFilters, 0, false);

                        //End the tracking
                        Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Requirement_Count");

                        return requirementCount;
                    }
                }
            }
        }

        /// <summary>
        /// Associates an existing test case with the specified existing requirement
        /// </summary>
        public void Requirement_AddTestCoverage(string project_id, RemoteRequirementTestCaseMapping remoteReqTestCaseMapping)
        {
            //Start a trace
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Requirement_AddTestCoverage");

            //Make sure we're authenticated and have the needed permissions
            //----------------------------------
            if (!IsAuthenticated)
            {
                //Terminate the session
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Requirement_AddTestCoverage");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            else
            {
                int userId;
                if (AuthenticatedUserId == null)
                {
                    //Terminate the session
                    Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Requirement_AddTestCoverage");
                    Logger.Flush();
                    throw new WebFaultException(HttpStatusCode.Unauthorized);
                }
                else
                {
                    userId = AuthenticatedUserId.Value;

                    //Convert the parameters
                    int projectId = RestUtils.ConvertToInt32(project_id, "project_id");

                    //Make sure we have at least view permissions for this project
                    ProjectManager projectManager = new ProjectManager();
                    if (!projectManager.RetrieveForUser(userId).Any(p => p.ProjectId == projectId))
                    {
                        //Terminate the session
                        Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Requirement_AddTestCoverage");
                        Logger.Flush();
                        throw new WebFaultException<String>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
                    }

                    //Make sure we at least have edit permissions for test cases in the project
                    if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.TestCase, Project.PermissionEnum.ViewEditDetails))
                    {
                        //Terminate the session
                        Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Requirement_AddTestCoverage");
                        Logger.Flush();
                        throw new WebFaultException<String>(Resources.Messages.Services_NotAuthorizedModifyTestCases, HttpStatusCode.Unauthorized);
                    }
                    else
                    {
                        try
                        {
                            //Call the business-layer
                            TestCaseManager testCaseManager = new TestCaseManager();
                            List<int> linkedIds = new List<int>();
                            linkedIds.Add(remoteReqTestCaseMapping.TestCaseId);
                            testCaseManager.AddToRequirement(projectId, remoteReqTestCaseMapping.RequirementId, linkedIds);
                        }
                        catch (EntityConstraintViolationException)
                        {
                            //We need to ignore this exception - means that the relationship already exists, so
                            //do not throw an error
                        }
                        catch (Exception exception)
                        {
                            //Log and throw exception
                            Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Requirement_AddTestCoverage", exception);
                            Logger.Flush();
                            throw;
                        }

                        //End the tracking
                        Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Requirement_AddTestCoverage");
                        Logger.Flush();
                    }
                }
            }
            
        }

        /// <summary>
        /// Creates a new requirement, based on the data passed into method. Requirements
        /// are the artifacts used to drive all testing.
        /// </summary>
        /// <param name="remoteRequirement">The remote requirement object</param>
        /// <returns>The new requirement (inlude the new requirement id)</returns>
        /// <exception cref="FaultException">Thrown if the web service method fails</exception>
        public RemoteRequirement Requirement_Create1(string project_id, RemoteRequirement remoteRequirement)
        {
            return Requirement_Create3(project_id, null, remoteRequirement);
        }

        /// <summary>
        /// Creates a new requirement, based on the data passed into method. Requirements
        /// are the artifacts used to drive all testing.
        /// </summary>
        /// <param name="remoteRequirement">The remote requirement object</param>
        /// <returns>The new requirement (inlude the new requirement id)</returns>
        /// <exception cref="FaultException">Thrown if the web service method fails</exception>
        public RemoteRequirement Requirement_Create2(string project_id, string indent_position, RemoteRequirement remoteRequirement)
        {
            int userId;
            int authorId;
            int templateId;
            Requirement.RequirementStatusEnum requirementStatus;
            RequirementManager requirementManager;
            ArtifactCustomProperty acp;
            Dictionary<string, string> customPropertyErrors;
            //Start a trace
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Requirement_Create1");

            //Make sure we're authenticated and have the needed permissions.

            //We need to make sure that the remote requirement doesn't
            //already have a primary key set.
            if (remoteRequirement.RequirementId != null)
            {
                //Terminate the session
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Requirement_Create1");
                Logger.Flush();
                throw CreateFault("DataObjectPrimaryKeyNotNull", Resources.Messages.Services_RequirementIdNotNull);
            }

            //Make sure we're authenticated
            if (!IsAuthenticated)
            {
                //Terminate the session
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Requirement_Create1");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            else
            {
                if (AuthenticatedUserId == null)
                {
                    //Terminate the session
                    Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Requirement_Create1");
                    Logger.Flush();
                    throw new WebFaultException(HttpStatusCode.Unauthorized);
                }
                else
                {
                    userId = AuthenticatedUserId.Value;

                    //Convert the parameters
                    int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
                    int indentPosition = RestUtils.ConvertToInt32(indent_position, "indent_position");

                    //Make sure we have at least view permissions for this project
                    ProjectManager projectManager = new ProjectManager();
                    if (!projectManager.RetrieveForUser(userId).Any(p => p.ProjectId == projectId))
                    {
                        //Terminate the session
                        Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Requirement_Create1");
                        Logger.Flush();
                        throw new WebFaultException<String>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
                    }

                    //Make sure we have create permissions on requirements in this project
                    if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Requirement, Project.PermissionEnum.Create))
                    {
                        //Terminate the session
                        Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Requirement_Create1");
                        Logger.Flush();
                        throw new WebFaultException<String>(Resources.Messages.Services_NotAuthorizedViewRequirements, HttpStatusCode.Unauthorized);
                    }
                    else
                    {
                        //Get the template id for this project
                        templateId = new TemplateManager().RetrieveForProject(projectId).ProjectTemplateId;

                        //Convert the parameters, defaulting them to current user.
                        if (remoteRequirement.AuthorId.HasValue)
                        {
                            authorId = remoteRequirement.AuthorId.Value;
                        }
                        else
                        {
                            authorId = userId;
                        }

                        //Set default values for the nullable fields.
                        requirementStatus = Requirement.RequirementStatusEnum.Requested;
                        if (remoteRequirement.StatusId.HasValue)
                        {
                            requirementStatus = (Requirement.RequirementStatusEnum)remoteRequirement.StatusId.Value;
                        }
                        remoteRequirement.ProjectId = projectId;

                        //Check the custom property values before the requirement is created
                        acp = null;
                        customPropertyErrors = UpdateFunctions.UpdateCustomPropertyData(ref acp, remoteRequirement, remoteRequirement.ProjectId, Artifact.ArtifactTypeEnum.Requirement, 0, templateId);
                        if (customPropertyErrors != null && customPropertyErrors.Count > 0)
                        {
                            throw CreateValidationException(customPropertyErrors);
                        }

                        //Now we need to call the shared business-object to do the insert.
                        requirementManager = new RequirementManager();
                        remoteRequirement.RequirementId = requirementManager.Insert(
                                                                            userId,
                                                                            projectId,
                                                                            remoteRequirement.ReleaseId,
                                                                            remoteRequirement.ComponentId,
                                                                            null,
                                                                            requirementStatus,
                                                                            remoteRequirement.RequirementTypeId,
                                                                            authorId,
                                                                            remoteRequirement.OwnerId,
                                                                            remoteRequirement.ImportanceId,
                                                                            remoteRequirement.Name,
                                                                            remoteRequirement.Description,
                                                                            remoteRequirement.EstimatePoints,
                                                                            userId,
                                                                            false,      //Summary is never true
                                                                            true        //Notify assigned
                                                                            );

						//If we have a indent > 0 do those now.
                        if(indentPosition > 0)
                        {
                            for (int i = 0; i < indentPosition; i++) 
                            {
                                requirementManager.Indent(userId, projectId, remoteRequirement.RequirementId.Value);
                            }
                        }

                        //Outdent, if necessary
                        if(indentPosition < 0)
                        {
                            for (int i = 0; i > indentPosition; i--) 
                            {
                                requirementManager.Outdent(userId, projectId, remoteRequirement.RequirementId.Value);
                            }
                        }

                        //Now we need to create a new artifact custom property for this requirement
                        CustomPropertyManager customPropertyManager = new CustomPropertyManager();
                        acp = null;

                        //It is possible to get some of the user-input errors thrown while constructing the data.
                        customPropertyErrors = UpdateFunctions.UpdateCustomPropertyData(ref acp, remoteRequirement, remoteRequirement.ProjectId, Artifact.ArtifactTypeEnum.Requirement, remoteRequirement.RequirementId.Value, templateId);
                        if (customPropertyErrors != null && customPropertyErrors.Count > 0)
                        {
                            throw CreateValidationException(customPropertyErrors);
                        }

                        customPropertyManager.ArtifactCustomProperty_Save(acp, userId);
                        
                        //Send notification
                        requirementManager.SendCreationNotification(remoteRequirement.RequirementId.Value, acp, null);

                        return remoteRequirement;
                    }
                }
            }
        }

        /// <summary>
        /// Creates a new requirement or new child requirement, based on the data passed into method. Requirements
        /// are the artifacts used to drive all testing.
        /// </summary>
        /// <param name="parent_requirement_id">The Id of the parent requirement. Specify '' to create a root level requirement.</param>
        /// <param name="remoteRequirement">The remote requirement object</param>
        /// <returns>The new requirement (include the new requirement id)</returns>
        /// <exception cref="FaultException">Thrown if the web service method fails</exception>
        public RemoteRequirement Requirement_Create3(string project_id, string parent_requirement_id, RemoteRequirement remoteRequirement)
        {
            int userId;
            int? parentRequirementId;
            int authorId;
            int templateId;
            Requirement.RequirementStatusEnum requirementStatus;
            RequirementManager requirementManager;
            ArtifactCustomProperty acp;
            Dictionary<string, string> customPropertyErrors;
            //Start a trace
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Requirement_Create2");

            //Make sure we're authenticated and have the needed permissions.

            //We need to make sure that the remote requirement doesn't
            //already have a primary key set.
            if (remoteRequirement.RequirementId != null)
            {
                //Terminate the session
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Requirement_Create2");
                Logger.Flush();
                throw CreateFault("DataObjectPrimaryKeyNotNull", Resources.Messages.Services_RequirementIdNotNull);
            }

            //Make sure we're authenticated
            if (!IsAuthenticated)
            {
                //Terminate the session
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Requirement_Create2");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            else
            {
                if (AuthenticatedUserId == null)
                {
                    //Terminate the session
                    Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Requirement_Create2");
                    Logger.Flush();
                    throw new WebFaultException(HttpStatusCode.Unauthorized);
                }
                else
                {
                    userId = AuthenticatedUserId.Value;

                    //Convert the parameters
                    int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
                    parentRequirementId = RestUtils.ConvertToInt32Nullable(parent_requirement_id, "parent_requirement_id");

                    //Make sure we have at least view permissions for this project
                    ProjectManager projectManager = new ProjectManager();
                    if (!projectManager.RetrieveForUser(userId).Any(p => p.ProjectId == projectId))
                    {
                        //Terminate the session
                        Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Requirement_Create2");
                        Logger.Flush();
                        throw new WebFaultException<String>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
                    }

                    //Make sure we have create permissions on requirements in this project
                    if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Requirement, Project.PermissionEnum.Create))
                    {
                        //Terminate the session
                        Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Requirement_Create2");
                        Logger.Flush();
                        throw new WebFaultException<String>(Resources.Messages.Services_NotAuthorizedViewRequirements, HttpStatusCode.Unauthorized);
                    }
                    else
                    {
                        //Get the template id for this project
                        templateId = new TemplateManager().RetrieveForProject(projectId).ProjectTemplateId;

                        //Convert the parameters, defaulting them to current user.
                        if (remoteRequirement.AuthorId.HasValue)
                        {
                            authorId = remoteRequirement.AuthorId.Value;
                        }
                        else
                        {
                            authorId = userId;
                        }

                        //Set default values for the nullable fields.
                        requirementStatus = Requirement.RequirementStatusEnum.Requested;
                        if (remoteRequirement.StatusId.HasValue)
                        {
                            requirementStatus = (Requirement.RequirementStatusEnum)remoteRequirement.StatusId.Value;
                        }
                        remoteRequirement.ProjectId = projectId;

                        //Check the custom property values before the requirement is created
                        acp = null;
                        customPropertyErrors = UpdateFunctions.UpdateCustomPropertyData(ref acp, remoteRequirement, remoteRequirement.ProjectId, Artifact.ArtifactTypeEnum.Requirement, 0, templateId);
                        if (customPropertyErrors != null && customPropertyErrors.Count > 0)
                        {
                            throw CreateValidationException(customPropertyErrors);
                        }

                        //Now we need to call the shared business-object to do the insert.
                        requirementManager = new RequirementManager();
                        if (parentRequirementId.HasValue)
                        {
                            //The following Insert function is being used instead of the normal Insert function
                            //in order to be able to create child requirements in the space of a single web-method call.
                            remoteRequirement.RequirementId = requirementManager.InsertChild(
                                                                                                userId,
                                                                                                projectId,
                                                                                                remoteRequirement.ReleaseId,
                                                                                                remoteRequirement.ComponentId,
                                                                                                parentRequirementId.Value,
                                                                                                requirementStatus,
                                                                                                remoteRequirement.RequirementTypeId,
                                                                                                authorId,
                                                                                                remoteRequirement.OwnerId,
                                                                                                remoteRequirement.ImportanceId,
                                                                                                remoteRequirement.Name,
                                                                                                remoteRequirement.Description,
                                                                                                remoteRequirement.EstimatePoints,
                                                                                                userId
                                                                                             );
                        }
                        else
                        {
                            //The following Insert function is being used for root requirements rather than the
                            //InsertChild method as the InsertChild method will not generate the correct value 
                            //for the Sequence. Sequence is only correct if the parent is not null, otherwise, we
                            //get a Sequence of -1, and since Requirement_Create2 doesn't let the user send you a 
                            //parent requirement for the incoming object we set, we have no correct way to insert
                            //a root requirement into the system.
                            //This is a fix for the case of a null parent being passed to this method and fixes Issue 3851.
                            remoteRequirement.RequirementId = requirementManager.Insert(
                                                                                            userId,
                                                                                            projectId,
                                                                                            remoteRequirement.ReleaseId,
                                                                                            remoteRequirement.ComponentId,
                                                                                            null,
                                                                                            requirementStatus,
                                                                                            remoteRequirement.RequirementTypeId,
                                                                                            authorId,
                                                                                            remoteRequirement.OwnerId,
                                                                                            remoteRequirement.ImportanceId,
                                                                                            remoteRequirement.Name,
                                                                                            remoteRequirement.Description,
                                                                                            remoteRequirement.EstimatePoints,
                                                                                            userId,
                                                                                            false,      //Summary is never true
                                                                                            true        //Notify assigned
                                                                                           );
                        }

                        //Now we need to create a new artifact custom property for this requirement
                        CustomPropertyManager customPropertyManager = new CustomPropertyManager();
                        acp = null;

                        //It is possible to get some of the user-input errors thrown while constructing the data.
                        customPropertyErrors = UpdateFunctions.UpdateCustomPropertyData(ref acp, remoteRequirement, remoteRequirement.ProjectId, Artifact.ArtifactTypeEnum.Requirement, remoteRequirement.RequirementId.Value, templateId);
                        if (customPropertyErrors != null && customPropertyErrors.Count > 0)
                        {
                            throw CreateValidationException(customPropertyErrors);
                        }

                        customPropertyManager.ArtifactCustomProperty_Save(acp, userId);
                        
                        //Send notification
                        requirementManager.SendCreationNotification(remoteRequirement.RequirementId.Value, acp, null);

                        return remoteRequirement;
                    }
                }
            }
        }

        /// <summary>
        /// Removes an existing association between the specified requirement and the specified
        /// existing test case
        /// </summary>
        public void Requirement_RemoveTestCoverage(string project_id, RemoteRequirementTestCaseMapping remoteReqTestCaseMapping)
        {
            //Start a trace
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Requirement_RemoveTestCoverage");

            //Make sure we're authenticated and have the needed permissions
            //----------------------------------
            if (!IsAuthenticated)
            {
                //Terminate the session
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Requirement_RemoveTestCoverage");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            else
            {
                int userId;
                if (AuthenticatedUserId == null)
                {
                    //Terminate the session
                    Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Requirement_RemoveTestCoverage");
                    Logger.Flush();
                    throw new WebFaultException(HttpStatusCode.Unauthorized);
                }
                else
                {
                    userId = AuthenticatedUserId.Value;

                    //Convert the parameters
                    int projectId = RestUtils.ConvertToInt32(project_id, "project_id");

                    //Make sure we have at least view permissions for this project
                    ProjectManager projectManager = new ProjectManager();
                    if (!projectManager.RetrieveForUser(userId).Any(p => p.ProjectId == projectId))
                    {
                        //Terminate the session
                        Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Requirement_RemoveTestCoverage");
                        Logger.Flush();
                        throw new WebFaultException<String>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
                    }

                    //Make sure we at least have edit permissions for test cases in the project
                    if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.TestCase, Project.PermissionEnum.ViewEditDetails))
                    {
                        //Terminate the session
                        Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Requirement_RemoveTestCoverage");
                        Logger.Flush();
                        throw new WebFaultException<String>(Resources.Messages.Services_NotAuthorizedModifyTestCases, HttpStatusCode.Unauthorized);
                    }
                    else
                    {
                        try
                        {
                            //Call the business-layer
                            TestCaseManager testCaseManager = new TestCaseManager();
                            List<int> linkedIds = new List<int>();
                            linkedIds.Add(remoteReqTestCaseMapping.TestCaseId);
                            testCaseManager.RemoveFromRequirement(projectId, remoteReqTestCaseMapping.RequirementId, linkedIds);
                        }
                        catch (Exception exception)
                        {
                            //Log and throw exception
                            Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Requirement_RemoveTestCoverage", exception);
                            Logger.Flush();
                            throw;
                        }

                        //End the tracking
                        Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Requirement_RemoveTestCoverage");
                        Logger.Flush();
                    }
                }
            }
        }

        /// <summary>
        /// Returns the requirements in the project that match the specified filters
        /// </summary>
        public List<RemoteRequirement> Requirement_Retrieve1(string project_id, string starting_row, string number_of_rows, List<RemoteFilter> remoteFilters)
        {
            //Start a trace
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Requirement_Retrieve");

            //Make sure we're authenticated and have the needed permissions.
            if (!IsAuthenticated)
            {
                //Terminate the session
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Requirement_Retrieve");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            else
            {
                int userId;
                if (AuthenticatedUserId == null)
                {
                    //Terminate the session
                    Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Requirement_Retrieve");
                    Logger.Flush();
                    throw new WebFaultException(HttpStatusCode.Unauthorized);
                }
                else
                {
                    userId = AuthenticatedUserId.Value;

                    //Convert the parameters
                    int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
                    int startingRow = RestUtils.ConvertToInt32(starting_row, "starting_row");
                    int numberOfRows = RestUtils.ConvertToInt32(number_of_rows, "number_of_rows");

                    //Make sure we have at least view permissions for this project
                    ProjectManager projectManager = new ProjectManager();
                    if (!projectManager.RetrieveForUser(userId).Any(p => p.ProjectId == projectId))
                    {
                        //Terminate the session
                        Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Requirement_Retrieve");
                        Logger.Flush();
                        throw new WebFaultException<String>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
                    }

                    //Make sure we have at least view permissions for this module
                    if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Requirement, Project.PermissionEnum.ViewViewEditList))
                    {
                        //Terminate the session
                        Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Requirement_Retrieve");
                        Logger.Flush();
                        throw new WebFaultException<String>(Resources.Messages.Services_NotAuthorizedViewRequirements, HttpStatusCode.Unauthorized);
                    }
                    else
                    {
                        try
                        {
                            //Get the template id for this project
                            int templateId = new TemplateManager().RetrieveForProject(projectId).ProjectTemplateId;

                            //Create the custom filters hash table
                            Hashtable hashFilters = PopulationFunctions.PopulateFilters(remoteFilters);

                            //Call the business-layer
                            RequirementManager requirementManager = new RequirementManager();
                            List<RequirementView> requirementsList = requirementManager.Retrieve(0, projectId, startingRow, numberOfRows, hashFilters, 0, false);

                            //Also retrieve the custom property list (for mapping custom property ids to names)
                            CustomPropertyManager customPropertyManager = new CustomPropertyManager();
                            List<CustomProperty> customPropertyList = customPropertyManager.CustomPropertyDefinition_RetrieveForArtifactType(templateId, Artifact.ArtifactTypeEnum.Requirement);

                            //Convert the database datatable into a remote object
                            List<RemoteRequirement> remoteRequirements = new List<RemoteRequirement>();
                            foreach (RequirementView requirementView in requirementsList)
                            {
                                RemoteRequirement remoteRequirement = new RemoteRequirement();
                                //We need to use a common function because the methods that retrieve requirements for documents
                                //use the same population method
                                PopulationFunctions.PopulateRequirement(remoteRequirement, requirementView);

                                //We also need to handle custom properties
                                PopulationFunctions.PopulateCustomProperties(remoteRequirement, requirementView, customPropertyList);

                                remoteRequirements.Add(remoteRequirement);
                            }

                            //End the tracking
                            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Requirement_Retrieve");
                            Logger.Flush();
                            return remoteRequirements;
                        }
                        catch (Exception exception)
                        {
                            //Log and convert exception
                            Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Requirement_Retrieve", exception);
                            throw ConvertExceptions(exception);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns all requirements in the specified project using no filters
        /// </summary>
        public List<RemoteRequirement> Requirement_Retrieve2(string project_id, string starting_row, string number_of_rows)
        {
            return Requirement_Retrieve1(project_id, starting_row, number_of_rows, null);
        }
        #endregion
    }
}
