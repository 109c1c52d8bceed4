using System.Collections;
using System.Collections.Generic;
using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using System.Net;
using System.ServiceModel.Web;
using Branonor.ElsaLix.Web.Services.v6_0.DataObjects;
using System;
using Branonor.ElsaLix.Web.Services.Rest;
using System.Linq;

namespace Branonor.ElsaLix.Web.Services.v6_0
{
    /// <summary>
    /// This class exposes the same methods as the regular Soap version of the API
    /// except that it presents them as REST methods with a JSON API
    /// </summary>
    /// <remarks>
    /// This class essentially just wrappers and unwraps the responses from the normal SOAP-ready methods into a format
    /// that can be consumed / used by a Javascript client. It does not implement any new methods or change any functionality
    /// in the business layer, just to make it usable by a different front-end
    /// </remarks>
    public partial class RestService : RestServiceBase, IRestService
    {
        #region Custom Properties
        /// <summary>
        /// Deletes a custom property definition from the system
        /// </summary>
        /// <param name="project_template_id">The id of the project template</param>
        /// <param name="custom_property_id">The id of the custom property to be removed</param>
        /// <exception cref="Exception">Exceptions if there are problems removing</exception>
        public void CustomProperty_DeleteDefinition(string project_template_id, string custom_property_id)
        {
            const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v6_0.RestService::CustomProperty_UpdateDefinition";
            Logger.LogEnteringEvent(METHOD_NAME);

            //Check for authentication
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int? userId = AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Get the ids
            int projTemplateId = RestUtils.ConvertToInt32(project_template_id, "project_template_id");
            int customPropertyId = RestUtils.ConvertToInt32(custom_property_id, "custom_property_id");

            //Make sure that the user is a member of the project template in question and has permissions to edit it
            TemplateManager templateManager = new TemplateManager();
            if (!templateManager.IsAuthorizedToEditTemplate(userId.Value, projTemplateId))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedToEditProjectTemplate, projTemplateId), HttpStatusCode.Unauthorized);
            }

            //Call the method, but then convert the exceptions to specific HTTP status codes
            try
            {
                CustomPropertyManager customPropertyManager = new CustomPropertyManager();

                //First make sure the custom property belongs to this project template, otherwise throw an exception
                CustomProperty customProperty = customPropertyManager.CustomPropertyDefinition_RetrieveById(customPropertyId, true);
                // The existence check comes before the ownership check, so a missing id reports
                // "does not exist" rather than "not belong to project".
                if (customProperty == null)
                {
                    throw new Exception(Resources.Messages.Services_CustomPropertyDoesNotExist);
                }
                // The edit permission was checked only for the template id in the request. This
                // check stops a user who can edit one template from removing a custom property
                // that belongs to another template by passing their own template id.
                if (customProperty.ProjectTemplateId != projTemplateId)
                {
                    throw new Exception(Resources.Messages.Services_CustomPropertyNotBelongToProject);
                }

                // Removal happens only after both checks pass, so a failed check never deletes
                // anything.
                customPropertyManager.CustomPropertyDefinition_RemoveById(customPropertyId);
            }
            catch (Exception exception)
            {
                // The error is logged and rethrown unchanged. Unlike the retrieve methods, it is
                // not turned into a WebFaultException with a BadRequest status here.
                Logger.LogErrorEvent(METHOD_NAME, exception);
                Logger.Flush();
                // A bare throw keeps the original stack trace of the exception.
                throw;
            }
        }

        /// <summary>
        /// Retrieves all user-defined custom properties for an artifact type
        /// </summary>
        /// <param name="project_template_id">The id of the project template</param>
        /// <param name="artifact_type_name">The name of the artifact type we're interested in</param>
        /// <returns>List of custom property definitions</returns>
        public List<RemoteCustomProperty> CustomProperty_RetrieveForArtifactType(string project_template_id, string artifact_type_name)
        {
            const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v6_0.RestService::CustomProperty_RetrieveForArtifactType";
            Logger.LogEnteringEvent(METHOD_NAME);

            //Check for authentication
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int? userId = AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Get the ids
            int projTemplateId = RestUtils.ConvertToInt32(project_template_id, "project_template_id");

            //Make sure that the user is a member of the project template in question and has permissions to view it
            TemplateManager templateManager = new TemplateManager();
            if (!templateManager.IsAuthorizedToViewTemplate(userId.Value, projTemplateId))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProjectTemplate, projTemplateId), HttpStatusCode.Unauthorized);
            }

            //Convert the artifact_type_name
            Artifact.ArtifactTypeEnum artifactType;
            // The match ignores case, so "release" and "Release" both resolve to the same artifact
            // type.
            if (!Enum.TryParse(artifact_type_name, true, out artifactType))
            {
                Logger.LogWarningEvent(METHOD_NAME, "The passed in 'artifact_type_name' doesn't match a valid artifact type", "Application");
                Logger.Flush();
                // An unrecognised artifact type is reported as 406 NotAcceptable, not 400. Clients
                // that test for the status code depend on this.
                throw new WebFaultException<string>("The passed in 'artifact_type_name' doesn't match a valid artifact type", HttpStatusCode.NotAcceptable);
            }


            //Call the method, then wrap the results in the array data-type that can be handled by WCF
            CustomPropertyManager customPropertyManager = new CustomPropertyManager();
            // The three false flags are passed the same way in the release methods below. Changing
            // them here alone would make this list differ from the custom properties attached to
            // releases.
            List<CustomProperty> data = customPropertyManager.CustomPropertyDefinition_RetrieveForArtifactType(projTemplateId, artifactType, false, false, false);
            List<RemoteCustomProperty> results = new List<RemoteCustomProperty>();
            foreach (CustomProperty customProperty in data)
            {
                RemoteCustomProperty result = new RemoteCustomProperty(customProperty);
                //If this is a custom list, we should get the list and assign it as well
                if (customProperty.CustomPropertyListId.HasValue)
                {
                    // This goes through the public entry point again, so authentication and the
                    // view-template check run once per custom-list property. That call has no try
                    // here, so a list that is missing or belongs to another template becomes a
                    // BadRequest fault for the whole request rather than being skipped.
                    result.CustomList = CustomProperty_RetrieveCustomListById(project_template_id, customProperty.CustomPropertyListId.Value.ToString());
                }
                else
                {
                    // The null is set explicitly so that every non-list property comes back with
                    // an empty CustomList.
                    result.CustomList = null;
                }
                results.Add(result);
            }

            Logger.LogExitingEvent(METHOD_NAME);
            Logger.Flush();
            return results;
        }

        /// <summary>
        /// Retrieves a particular custom property's custom list contents
        /// </summary>
        /// <param name="project_template_id">The id of the project template</param>
        /// <param name="custom_list_id">The ID of the custom list to retrieve</param>
        /// <returns>The remote custom list object</returns>
        public RemoteCustomList CustomProperty_RetrieveCustomListById(string project_template_id, string custom_list_id)
        {
            const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v6_0.RestService::CustomProperty_RetrieveCustomListById";
            Logger.LogEnteringEvent(METHOD_NAME);

            //Check for authentication
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int? userId = AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Convert the ids into integers
            int projTemplateId = RestUtils.ConvertToInt32(project_template_id, "project_template_id");
            int customListId = RestUtils.ConvertToInt32(custom_list_id, "custom_list_id");

            //Make sure that the user is a member of the project template in question and has permissions to view it
            TemplateManager templateManager = new TemplateManager();
            if (!templateManager.IsAuthorizedToViewTemplate(userId.Value, projTemplateId))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProjectTemplate, projTemplateId), HttpStatusCode.Unauthorized);
            }

            //Call the method, but then convert the exceptions to specific HTTP status codes
            try
            {
                CustomPropertyManager customPropertyManager = new CustomPropertyManager();
                // The definition is loaded before the ownership check so that its
                // ProjectTemplateId can be compared with the requested template.
                CustomPropertyList customPropertyList = customPropertyManager.CustomPropertyList_RetrieveById(customListId, true, true, false);
                if (customPropertyList == null)
                {
                    throw new Exception(Resources.Messages.Services_CustomListDoesNotExist);
                }
                // Viewing rights were checked for the requested template only. Without this
                // comparison, any list id could be read through a template the user is allowed to
                // view.
                if (customPropertyList.ProjectTemplateId != projTemplateId)
                {
                    throw new Exception(Resources.Messages.Services_CustomListNotBelongToProject);
                }

                //Convert the list and its values to remote format
                RemoteCustomList remoteObj = new RemoteCustomList(customPropertyList);
                remoteObj.Values = new List<RemoteCustomListValue>();
                // Every value of the list is copied. An empty list yields an empty Values
                // collection, never null, because the collection is always created first.
                foreach (CustomPropertyValue customPropertyValue in customPropertyList.Values)
                {
                    RemoteCustomListValue remoteCustomListValue = new RemoteCustomListValue(customPropertyValue);
                    remoteObj.Values.Add(remoteCustomListValue);
                }

                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                return remoteObj;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(METHOD_NAME, exception);
                // Every failure inside the try, including a missing or foreign list, reaches the
                // client as 400 BadRequest carrying the exception message.
                throw new WebFaultException<string>(exception.Message, HttpStatusCode.BadRequest);
            }
        }
        #endregion


        #region Releases

        /// <summary>
        /// Lists all the releases in a particular project
        /// Same as the original API but adds in custom properties
        /// </summary>
        /// <param name="project_id">The id of the project to list</param>
        /// <returns>The list of releases</returns>
        public List<RemoteRelease> Release_Retrieve1(string project_id)
        {
            //Check for authentication
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Release_Retrieve1");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int? userId = AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Release_Retrieve1");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Convert the ids into integers
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");

            //Make sure that the user is a member of the project in question and has permissions to view it
            ProjectManager projectManager = new ProjectManager();
            List<ProjectForUserView> projects = projectManager.RetrieveForUser(userId.Value);
            // A user must both be a member of the project and hold the Open permission on
            // releases. Either failure gives 401, but with different messages.
            if (!projects.Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Release_Retrieve1");
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Make sure that the user is a member of the project in question and has permissions to view it
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Release, Project.PermissionEnum.Open))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Release_Retrieve1");
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewReleases, HttpStatusCode.Unauthorized);
            }

            //Get the project's template id first
            try
            {
                TemplateManager templateManager = new TemplateManager();
                // Custom property definitions belong to templates, not projects, so the project's
                // template id must be resolved before definitions can be fetched.
                ProjectView project = templateManager.RetrieveForProject(projectId);
                int projectTemplateId = project.ProjectTemplateId;

                ReleaseManager releaseManager = new ReleaseManager();
                List<ReleaseView> releases = releaseManager.RetrieveByProjectId(projectId, false, true, false);

                //Get the list of custom properties for this project and artifact type
                CustomPropertyManager customPropertyManager = new CustomPropertyManager();
                // The definitions are fetched once and shared by every release in the loop, rather
                // than queried once per release.
                List<CustomProperty> customProperties = customPropertyManager.CustomPropertyDefinition_RetrieveForArtifactType(projectTemplateId, Artifact.ArtifactTypeEnum.Release, false, false, false);

                //Convert to our web-service format
                List<RemoteRelease> remoteReleases = new List<RemoteRelease>();
                foreach (ReleaseView release in releases)
                {
                    RemoteRelease remoteRelease = new RemoteRelease();
                    PopulationFunctions.PopulateRelease(remoteRelease, release);
                    // PopulateRelease runs before PopulateCustomProperties so that the custom
                    // values are added to an object whose standard fields are already set.
                    PopulationFunctions.PopulateCustomProperties(remoteRelease, release, customProperties);
                    remoteReleases.Add(remoteRelease);
                }

                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Release_Retrieve1");
                Logger.Flush();
                return remoteReleases;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Release_Retrieve1", exception);
                // Any failure, including a missing project view, is returned as 400 with the
                // exception message.
                throw new WebFaultException<string>(exception.Message, HttpStatusCode.BadRequest);
            }
        }

        /// <summary>
        /// Lists all the releases in a paginated/filtered format
        /// Same as the original API but adds in custom properties
        /// </summary>
        /// <param name="project_id">The id of the project to list</param>
        /// <param name="start_row">The starting row</param>
        /// <param name="number_rows">The number of rows to return</param>
        /// <param name="remoteFilters">Parameter value filters</param>
        /// <returns>The list of releases</returns>
        public List<RemoteRelease> Release_Retrieve2(string project_id, string start_row, string number_rows, List<RemoteFilter> remoteFilters)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Release_Retrieve2");

            //Check for authentication
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Release_Retrieve2");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int? userId = AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Release_Retrieve2");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Convert the ids into integers
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            // start_row and number_rows are passed straight to the manager; no range check is made
            // on them here.
            int startRow = RestUtils.ConvertToInt32(start_row, "start_row");
            int numberRows = RestUtils.ConvertToInt32(number_rows, "number_rows");

            //Make sure that the user is a member of the project in question and has permissions to view it
            ProjectManager projectManager = new ProjectManager();
            List<ProjectForUserView> projects = projectManager.RetrieveForUser(userId.Value);
            if (!projects.Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Release_Retrieve2");
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Make sure that the user is a member of the project in question and has permissions to view it
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Release, Project.PermissionEnum.Open))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Release_Retrieve2");
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewReleases, HttpStatusCode.Unauthorized);
            }

            //Get the project's template id first
            TemplateManager templateManager = new TemplateManager();
            ProjectView project = templateManager.RetrieveForProject(projectId);
            int projectTemplateId = project.ProjectTemplateId;

            //Call the method
            Hashtable filters = PopulationFunctions.PopulateFilters(remoteFilters);
            ReleaseManager releaseManager = new ReleaseManager();
            List<ReleaseView> releases = releaseManager.RetrieveByProjectId(0, projectId, startRow, numberRows, filters, 0, false);

            //Get the list of custom properties for this project and artifact type
            CustomPropertyManager customPropertyManager = new CustomPropertyManager();
            List<CustomProperty> customProperties = customPropertyManager.CustomPropertyDefinition_RetrieveForArtifactType(projectTemplateId, Artifact.ArtifactTypeEnum.Release, false, false, false);

            //Convert to our web-service format
            List<RemoteRelease> remoteReleases = new List<RemoteRelease>();
            // Custom property values are read from each ReleaseView against the shared
            // definitions, as in Release_Retrieve1.
            foreach (ReleaseView release in releases)
            {
                RemoteRelease remoteRelease = new RemoteRelease();
                PopulationFunctions.PopulateRelease(remoteRelease, release);
                PopulationFunctions.PopulateCustomProperties(remoteRelease, release, customProperties);
                remoteReleases.Add(remoteRelease);
            }

            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Release_Retrieve2");
            Logger.Flush();
            return remoteReleases;
        }

        /// <summary>
        /// Retrieves a specific release by its ID
        /// Same as the original API but adds in custom properties
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="release_id">The ID of the release to be retrieved</param>
        /// <returns>The release</returns>
        public RemoteRelease Release_RetrieveById(string project_id, string release_id)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Release_RetrieveById");

            //Check for authentication
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Release_RetrieveById");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int? userId = AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Release_RetrieveById");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Convert the ids into integers
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int releaseId = RestUtils.ConvertToInt32(release_id, "release_id");

            //Make sure that the user is a member of the project in question and has permissions to view it
            ProjectManager projectManager = new ProjectManager();
            List<ProjectForUserView> projects = projectManager.RetrieveForUser(userId.Value);
            if (!projects.Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Release_RetrieveById");
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Make sure that the user is a member of the project in question and has permissions to view it
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Release, Project.PermissionEnum.Open))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Release_RetrieveById");
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewReleases, HttpStatusCode.Unauthorized);
            }

            //Call the method, but then convert the exceptions to specific HTTP status codes
            ReleaseManager releaseManager = new ReleaseManager();
            // The managers are created outside the try, so only failures in the retrieval calls
            // are handled by the catch below.
            CustomPropertyManager customPropertyManager = new CustomPropertyManager();
            try
            {
                //Get the project's template id first
                TemplateManager templateManager = new TemplateManager();
                ProjectView project = templateManager.RetrieveForProject(projectId);
                int projectTemplateId = project.ProjectTemplateId;

                // A release id that does not exist raises ArtifactNotExistsException, which the
                // catch turns into 404.
                ReleaseView release = releaseManager.RetrieveById2(projectId, releaseId, false);

                //Get the custom properties
                ArtifactCustomProperty artifactCustomProperty = customPropertyManager.ArtifactCustomProperty_RetrieveByArtifactId(projectId, projectTemplateId, releaseId, Artifact.ArtifactTypeEnum.Release, true, null);

                // The release id might belong to a different project from the one the user was
                // authorised for. This comparison stops such a release being returned.
                if (release.ProjectId != projectId)
                {
                    // This WebFaultException is not caught by the ArtifactNotExistsException
                    // handler, so the client receives the 400 status set here.
                    throw new WebFaultException<string>(Resources.Messages.Services_ItemNotBelongToProject, HttpStatusCode.BadRequest);
                }
                RemoteRelease remoteRelease = new RemoteRelease();
                PopulationFunctions.PopulateRelease(remoteRelease, release);

                // A null result means the release has no stored custom values. The release is then
                // returned with only its standard fields.
                if (artifactCustomProperty != null)
                {
                    PopulationFunctions.PopulateCustomProperties(remoteRelease, artifactCustomProperty);
                } 

                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Release_RetrieveById");
                Logger.Flush();
                return remoteRelease;
            }
            catch (ArtifactNotExistsException)
            {
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Release_RetrieveById", Resources.Messages.Services_ReleaseNotFound, "Application");
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_ReleaseNotFound, HttpStatusCode.NotFound);
            }
        }

        /// <summary>
        /// Retrieves all of the available release statuses
        /// </summary>
        /// <param name="project_template_id">The id of the project template</param>
        /// <returns>The release statuses available</returns>
        public List<RemoteReleaseStatus> Release_RetrieveStatuses(string project_template_id)
        {
            //Check for authentication
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Release_RetrieveStatuses");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int? userId = AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Release_RetrieveStatuses");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Get the ids
            int projTemplateId = RestUtils.ConvertToInt32(project_template_id, "project_template_id");

            //Make sure that the user is a member of the project template in question and has permissions to view it
            TemplateManager templateManager = new TemplateManager();
            if (!templateManager.IsAuthorizedToViewTemplate(userId.Value, projTemplateId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Release_RetrieveStatuses");
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProjectTemplate, projTemplateId), HttpStatusCode.Unauthorized);
            }

            //Call the method, but then convert the exceptions to specific HTTP status codes
            ReleaseManager releaseManager = new ReleaseManager();
            try
            {
                // The statuses are not filtered by the template id. That id is used only for the
                // authorisation check above.
                List<ReleaseStatus> statuses = releaseManager.RetrieveStatuses();
                List<RemoteReleaseStatus> results = new List<RemoteReleaseStatus>();
                foreach (ReleaseStatus status in statuses)
                {
                    // Each status is copied into its remote form so that WCF can serialise the
                    // list.
                    RemoteReleaseStatus result = new RemoteReleaseStatus();
                    PopulationFunctions.PopulateReleaseStatus(result, status);
                    results.Add(result);
                }
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Release_RetrieveStatuses");
                Logger.Flush();
                return results;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Release_RetrieveStatuses", exception);
                // ConvertExceptions builds the exception to throw, so the status code for each
                // exception type is decided there, not here.
                throw ConvertExceptions(exception);
            }
        }
        #endregion
    }
}
