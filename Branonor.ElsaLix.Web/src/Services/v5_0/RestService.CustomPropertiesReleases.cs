using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.ServiceModel.Web;
using System.Web.Services.Protocols;

using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Services.v5_0.DataObjects;
using Branonor.ElsaLix.Web.Services.Rest;

namespace Branonor.ElsaLix.Web.Services.v5_0
{
    public partial class RestService : RestServiceBase, IRestService
    {
        #region Configuration

        /// <summary>
        /// Deletes the defintion of a specific custom property
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="custom_property_id">The ID of the custom property to delete the definition of</param>
        public void CustomProperty_DeleteDefinition(string project_id, string custom_property_id)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::CustomProperty_UpdateDefinition");
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::CustomProperty_UpdateDefinition");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            // Being authenticated is not enough; a request without a resolved user id is also
            // refused with 401.
            int? userId = AuthenticatedUserId;
            if (userId == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::CustomProperty_UpdateDefinition");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Convert the parameters
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            // Conversion happens before any lookup, so a malformed id fails inside RestUtils
            // before membership is checked.
            int customPropertyId = RestUtils.ConvertToInt32(custom_property_id, "custom_property_id");


            //Make sure user is a member of this project
            ProjectManager projectManager = new ProjectManager();
            // Membership is checked before permissions, so a non-member gets the project-specific
            // message rather than the permissions one.
            if (!projectManager.RetrieveForUser(userId.Value).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::CustomProperty_UpdateDefinition");
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Make sure this user is authorized to update custom properties
            //There is no specific permission for this, so we just need to make sure they are a member of this project
            //For the moment project admin (-2) will suffice
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.None, Project.PermissionEnum.Administrator))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::CustomProperty_UpdateDefinition");
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedUpdateCustomProperties, HttpStatusCode.Unauthorized);
            }


            try
            {
                //We first need to get the project's template ID
                TemplateManager templateManager = new TemplateManager();
                // The template is resolved from the project. The property's own project id is
                // never used, only its template.
                int templateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

                //See if this custom property exists and the template belongs to the project
                CustomPropertyManager customPropertyManager = new CustomPropertyManager();
                CustomProperty customProperty = customPropertyManager.CustomPropertyDefinition_RetrieveById(customPropertyId, true);
                if (customProperty == null)
                {
                    throw new Exception(Resources.Messages.Services_CustomPropertyDoesNotExist);
                }
                // Custom property definitions belong to a template, not a project. This check
                // rejects a property that exists but sits on another project's template, so a
                // caller can't delete it through a project they administer.
                if (customProperty.ProjectTemplateId != templateId)
                {
                    throw new Exception(Resources.Messages.Services_CustomPropertyNotBelongToProject);
                }

                //Now we can delete it
                customPropertyManager.CustomPropertyDefinition_RemoveById(customPropertyId);
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::CustomProperty_UpdateDefinition", exception);
                Logger.Flush();
                // Rethrows the exception unchanged, with its stack trace. Unlike the retrieval
                // methods, this does not turn failures into a 400 WebFaultException.
                throw;
            }
        }

        /// <summary>
        /// Retrieves the list of custom properties for a specific artifact type and project, together
        /// with the values of any custom lists they use
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="artifact_type_name">The name of the artifact type</param>
        /// <returns>The list of custom properties</returns>
        public List<RemoteCustomProperty> CustomProperty_RetrieveForArtifactType(string project_id, string artifact_type_name)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::CustomProperty_RetrieveForArtifactType");
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::CustomProperty_RetrieveForArtifactType");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int? userId = AuthenticatedUserId;
            if (userId == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::CustomProperty_RetrieveForArtifactType");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Convert the basic parameters
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");

            //Make sure user is a member of this project
            ProjectManager projectManager = new ProjectManager();
            if (!projectManager.RetrieveForUser(userId.Value).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::CustomProperty_RetrieveForArtifactType");
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //We first need to get the project's template ID
            TemplateManager templateManager = new TemplateManager();
            // The template is looked up before artifact_type_name is checked. A bad type name
            // still costs this lookup and is only rejected after it.
            int templateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

            //Convert the artifact type
            Artifact.ArtifactTypeEnum artifactType;
            // The match ignores case. Enum.TryParse also accepts numeric strings, including
            // numbers that are not defined members, so a digit string passes this check.
            if (!Enum.TryParse<Artifact.ArtifactTypeEnum>(artifact_type_name, true, out artifactType))
            {
                //Invalid artifact type
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::CustomProperty_RetrieveForArtifactType",
                    "The passed in 'artifact_type_name' doesn't match a valid artifact type");
                Logger.Flush();
                throw new WebFaultException<string>("The passed in 'artifact_type_name' doesn't match a valid artifact type",
                    HttpStatusCode.NotAcceptable);
            }

            //Call the business object
            CustomPropertyManager customPropertyManager = new CustomPropertyManager();
            // Definitions come from the project's template, so every project that shares the
            // template gets the same list.
            List<CustomProperty> internalList = customPropertyManager.CustomPropertyDefinition_RetrieveForArtifactType(templateId, artifactType, false, false, false);
            List<RemoteCustomProperty> remoteList = new List<RemoteCustomProperty>();
            foreach (CustomProperty internalItem in internalList)
            {
                RemoteCustomProperty remoteItem = new RemoteCustomProperty(projectId, internalItem);
                if (internalItem.CustomPropertyListId.HasValue)
                {
                    // Calls the public endpoint with the original project_id string, once for each
                    // property that has a list. Each call runs the authentication and membership
                    // checks and the template lookup again. A list failure comes back as a 400
                    // fault and aborts the whole request, because nothing here catches it.
                    remoteItem.CustomList = CustomProperty_RetrieveCustomListById(project_id, internalItem.CustomPropertyListId.Value.ToString());
                }
                else
                {
                    // A property without a pick list always gets an explicit null, so CustomList
                    // is never left unset for it.
                    remoteItem.CustomList = null;
                }
                remoteList.Add(remoteItem);
            }

            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::CustomProperty_RetrieveForArtifactType");
            Logger.Flush();
            return remoteList;
        }

        /// <summary>
        /// Retrieves the details of a specific custom property list (and values).
        /// </summary>
        /// <param name="project_id">The id of the project that the list must (or is associated to)</param>
        /// <param name="custom_list_id">The id of the custom list to retrieve</param>
        /// <returns>The custom list</returns>
        /// <remarks>
        /// Pick list values can also be returned in CustomProperty_RetrieveForArtifactType
        /// </remarks>
        public RemoteCustomList CustomProperty_RetrieveCustomListById(string project_id, string custom_list_id)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::CustomProperty_RetrieveCustomListById");
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::CustomProperty_RetrieveCustomListById");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int? userId = AuthenticatedUserId;
            if (userId == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::CustomProperty_RetrieveCustomListById");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Convert the basic parameters
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            // Parsed before the membership check, so a malformed list id is rejected even for
            // non-members.
            int customListId = RestUtils.ConvertToInt32(custom_list_id, "custom_list_id");

            //Make sure user is a member of this project
            ProjectManager projectManager = new ProjectManager();
            if (!projectManager.RetrieveForUser(userId.Value).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::CustomProperty_RetrieveCustomListById");
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            try
            {
                //We first need to get the project's template ID
                TemplateManager templateManager = new TemplateManager();
                int templateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

                //Retrieve the actual list and check that it is associated to this project's template
                CustomPropertyManager customPropertyManager = new CustomPropertyManager();
                // The list is loaded with its values, which the loop below converts.
                CustomPropertyList internalCustomList = customPropertyManager.CustomPropertyList_RetrieveById(customListId, true, true, false);
                if (internalCustomList == null)
                {
                    throw new Exception(Resources.Messages.Services_CustomListDoesNotExist);
                }
                // A list id from another template is refused even though the list exists, the same
                // rule used for property definitions.
                if (internalCustomList.ProjectTemplateId != templateId)
                {
                    throw new Exception(Resources.Messages.Services_CustomListNotBelongToProject);
                }

                //Convert the list and its values to the remote versions
                RemoteCustomList remoteCustomList = new RemoteCustomList(projectId, internalCustomList);
                // Starts as an empty collection, so a list with no values returns an empty Values
                // rather than null.
                remoteCustomList.Values = new List<RemoteCustomListValue>();
                foreach (CustomPropertyValue internalCustomPropertyValue in internalCustomList.Values)
                {
                    RemoteCustomListValue remoteCustomPropertyValue = new RemoteCustomListValue(internalCustomPropertyValue);
                    remoteCustomList.Values.Add(remoteCustomPropertyValue);
                }

                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::CustomProperty_RetrieveCustomListById");
                Logger.Flush();
                return remoteCustomList;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::CustomProperty_RetrieveCustomListById", exception);
                // Every failure in the block, including a missing or foreign list, reaches the
                // caller as 400 with the exception text as the body.
                throw new WebFaultException<string>(exception.Message, HttpStatusCode.BadRequest);
            }
        }




        #endregion

        #region Releases

        /// <summary>
        /// Retrieves all the releases in the project
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <returns>List of release objects</returns>
        public List<RemoteRelease> Release_Retrieve1(string project_id)
        {
            //Make sure user/requestor is authorized for the calling method
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Release_Retrieve1");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int? userId = AuthenticatedUserId;
            if (userId == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Release_Retrieve1");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Convert the basic parameters
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");

            //Make sure user is a member of this project
            ProjectManager projectManager = new ProjectManager();
            if (!projectManager.RetrieveForUser(userId.Value).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Release_Retrieve1");
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Make sure this user is authorized to view the specific artifact within the project
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Release, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Release_Retrieve1");
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewReleases, HttpStatusCode.Unauthorized);
            }

            try
            {
                //We first need to get the project's template ID
                TemplateManager templateManager = new TemplateManager();
                int templateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

                //Get the results               
                ReleaseManager releaseManager = new ReleaseManager();
                // Returns every release in the project with no paging, so the response size grows
                // with the project.
                List<ReleaseView> releaseViewList = releaseManager.RetrieveByProjectId(projectId, false, true, false);
                CustomPropertyManager customPropertyManager = new CustomPropertyManager();
                // The same definition list is shared by every release in the loop, so there is one
                // lookup no matter how many releases the project has.
                List<CustomProperty> customPropertyList = customPropertyManager.CustomPropertyDefinition_RetrieveForArtifactType(templateId, Artifact.ArtifactTypeEnum.Release, false, false, false);

                //Convert the data-objects to the Remote versions for serialization
                List<RemoteRelease> remoteReleaseList = new List<RemoteRelease>();
                foreach (ReleaseView currentReleaseView in releaseViewList)
                {
                    RemoteRelease remoteRelease = new RemoteRelease();
                    PopulationFunctions.PopulateRelease(remoteRelease, currentReleaseView);
                    // Custom values are read from the release view itself, matched against the
                    // template's definitions.
                    PopulationFunctions.PopulateCustomProperties(remoteRelease, currentReleaseView, customPropertyList);
                    remoteReleaseList.Add(remoteRelease);
                }

                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Release_Retrieve1");
                Logger.Flush();
                return remoteReleaseList;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Release_Retrieve1", exception);
                // Any failure while loading or converting becomes 400 with the exception message.
                throw new WebFaultException<string>(exception.Message, HttpStatusCode.BadRequest);
            }
        }

        /// <summary>
        /// Retrieves a page of releases in the project
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="start_row">The number of the first row to retrieve (first row = 1)</param>
        /// <param name="number_rows">The number of rows to retrieve</param>
        /// <param name="remoteFilters">Any filters to apply</param>
        /// <returns>List of release objects</returns>
        public List<RemoteRelease> Release_Retrieve2(string project_id, string start_row, string number_rows, List<RemoteFilter> remoteFilters)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Release_Retrieve2");

            //Make sure user/requestor is authorized for the calling method
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Release_Retrieve2");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int? userId = AuthenticatedUserId;
            if (userId == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Release_Retrieve2");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Convert the basic parameters
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int startRow = RestUtils.ConvertToInt32(start_row, "start_row");
            int numberRows = RestUtils.ConvertToInt32(number_rows, "number_rows");

            //Make sure user is a member of this project
            ProjectManager projectManager = new ProjectManager();
            if (!projectManager.RetrieveForUser(userId.Value).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Release_Retrieve2");
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Make sure this user is authorized to view the specific artifact within the project
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Release, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Release_Retrieve2");
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewReleases, HttpStatusCode.Unauthorized);
            }

            //We first need to get the project's template ID
            TemplateManager templateManager = new TemplateManager();
            // From here on nothing is inside a try block. Failures from the template lookup,
            // filter conversion or retrieval propagate without an error log entry and without
            // conversion to a 400.
            int templateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

            //Populate the dataset
            Hashtable filters = PopulationFunctions.PopulateFilters(remoteFilters);
            ReleaseManager releaseManager = new ReleaseManager();
            // start_row is 1-based, as in the parameter docs. The two literal zeros and the false
            // flag are passed through as they stand.
            List<ReleaseView> releaseViewList = releaseManager.RetrieveByProjectId(0, projectId, startRow, numberRows, filters, 0, false);
            CustomPropertyManager customPropertyManager = new CustomPropertyManager();
            // Definitions are fetched once and reused for every release on the page, rather than
            // once per release.
            List<CustomProperty> customPropertyList = customPropertyManager.CustomPropertyDefinition_RetrieveForArtifactType(templateId, Artifact.ArtifactTypeEnum.Release, false, false, false);
            List<RemoteRelease> remoteReleaseList = new List<RemoteRelease>();
            foreach (ReleaseView currentReleaseView in releaseViewList)
            {
                RemoteRelease remoteRelease = new RemoteRelease();
                PopulationFunctions.PopulateRelease(remoteRelease, currentReleaseView);
                PopulationFunctions.PopulateCustomProperties(remoteRelease, currentReleaseView, customPropertyList);
                remoteReleaseList.Add(remoteRelease);
            }

            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Release_Retrieve2");
            Logger.Flush();
            return remoteReleaseList;
        }

        /// <summary>
        /// Retrieves a specific release by its id
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="release_id">The id of the release</param>
        /// <returns>The release object</returns>
        public RemoteRelease Release_RetrieveById(string project_id, string release_id)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Release_RetrieveById");

            //Make sure user/requestor is authorized for the calling method
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Release_RetrieveById");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int? userId = AuthenticatedUserId;
            if (userId == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Release_RetrieveById");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Convert the basic parameters
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            // Parsed before membership is checked, so a malformed release id fails first.
            int releaseId = RestUtils.ConvertToInt32(release_id, "release_id");

            //Make sure user is a member of this project
            ProjectManager projectManager = new ProjectManager();
            if (!projectManager.RetrieveForUser(userId.Value).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Release_RetrieveById");
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Make sure this user is authorized to view the specific artifact within the project
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Release, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Release_RetrieveById");
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewReleases, HttpStatusCode.Unauthorized);
            }

            ReleaseManager releaseManager = new ReleaseManager();
            CustomPropertyManager customPropertyManager = new CustomPropertyManager();
            try
            {
                //We first need to get the project's template ID
                TemplateManager templateManager = new TemplateManager();
                int templateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

                // Retrieved before the ownership check, so the template lookup and both loads
                // happen even for a release that will be rejected.
                ReleaseView releaseView = releaseManager.RetrieveById2(projectId, releaseId, false);
                // May be null when the release has no stored custom property values. The null
                // check below then leaves those fields at their defaults.
                ArtifactCustomProperty customProperties = customPropertyManager.ArtifactCustomProperty_RetrieveByArtifactId(projectId, templateId, releaseId, Artifact.ArtifactTypeEnum.Release, true);

                // The release is loaded by id alone, so this ownership check is what stops a
                // member of one project reading another project's release. Both the release and
                // its custom properties are loaded before it runs. The WebFaultException thrown
                // here is not caught by the handler below, so it stays a 400.
                if (releaseView.ProjectId != projectId)
                {
                    throw new WebFaultException<string>(Resources.Messages.Services_ItemNotBelongToProject, HttpStatusCode.BadRequest);
                }

                //Convert the data-objects to the Remote versions for serialization
                RemoteRelease remoteRelease = new RemoteRelease();
                PopulationFunctions.PopulateRelease(remoteRelease, releaseView);

                //if there are custom properties populate them
                if (customProperties != null)
                {
                    PopulationFunctions.PopulateCustomProperties(remoteRelease, customProperties);
                }

                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Release_RetrieveById");
                Logger.Flush();
                return remoteRelease;
            }
            catch (ArtifactNotExistsException)
            {
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Release_RetrieveById", Resources.Messages.Services_ReleaseNotFound);
                Logger.Flush();
                // Only a missing artifact maps to 404. Any other exception passes out of this
                // method unchanged.
                throw new WebFaultException<string>(Resources.Messages.Services_ReleaseNotFound, HttpStatusCode.NotFound);
            }
        }
        #endregion
    }
}
