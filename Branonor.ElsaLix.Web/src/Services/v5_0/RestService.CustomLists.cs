using System;
using System.Linq;
using System.ServiceModel.Web;
using System.ServiceModel.Activation;
using System.ServiceModel;

using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Services.Rest;
using Branonor.ElsaLix.Web.Services;
using Branonor.ElsaLix.Web.Services.v5_0;
using Branonor.ElsaLix.Web.Services.v5_0.DataObjects;
using System.Net;

namespace Branonor.ElsaLix.Web.Services.v5_0
{
    public partial class RestService
    {
        /// <summary>
        /// Adds a new custom property list and values at the specified project
        /// </summary>
        /// <param name="project_id">The id of the project whose template the item is added to</param>
        /// <param name="remoteCustomList">The custom property list to be added</param>
        /// <returns>The newly created custom list</returns>
        public RemoteCustomList CustomProperty_AddCustomList(string project_id, RemoteCustomList remoteCustomList)
        {
            // Every early exit below logs the exiting event and flushes before throwing, so entry
            // and exit records stay paired; the catch block logs an error event instead.
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::CustomProperty_AddCustomList");

            //Make sure don't have a custom property list id
            if (remoteCustomList.CustomPropertyListId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::CustomProperty_AddCustomList");
                Logger.Flush();
                // The list id is assigned when the list is inserted, so a request that already
                // carries one is refused with 400 before any other check runs.
                throw new WebFaultException<string>(Resources.Messages.Services_CustomListIdNotNull, HttpStatusCode.BadRequest);
            }

            //See if we are authenticated or not
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::CustomProperty_AddCustomList");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //See if we were able to retrieve a userId
            int? userId = AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::CustomProperty_AddCustomList");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Convert the project Id from string to integer
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");

            //Make sure user is a member of the project
            ProjectManager projectManager = new ProjectManager();
            // Membership is found by scanning the caller's projects for the requested id; a
            // well-formed id for a project the caller is not in gets 401.
            if (!projectManager.RetrieveForUser(userId.Value).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::CustomProperty_AddCustomList");
                Logger.Flush();
                throw new WebFaultException<string>(string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Make sure that they are authorized to add custom list
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.None, Project.PermissionEnum.Administrate))
            {
                // The None artifact type makes this a project-level check: adding lists needs
                // Administrate on the project, not rights on any artifact type.
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::CustomProperty_AddCustomList");
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedAddCustomLists, HttpStatusCode.Unauthorized);
            }

            //Create the actual artifact
            try
            {
                //First create the template info we need
                TemplateManager templateManager = new TemplateManager();
                // The list is stored against the template the project uses, not against the
                // project id itself.
                int templateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

                //Next create the custom property data we need
                CustomPropertyManager customPropertyManager = new CustomPropertyManager();

                //Add the custom property list data first
                remoteCustomList.CustomPropertyListId = customPropertyManager.CustomPropertyList_Add(templateId, remoteCustomList.Name, remoteCustomList.Active).CustomPropertyListId;

                //Add the custom property values
                if (remoteCustomList.Values != null)
                {
                    // Values are inserted only after the list, because each one needs the list id
                    // just written back; a null Values collection yields a list with no values.
                    foreach (RemoteCustomListValue remoteCustomListValue in remoteCustomList.Values)
                    {
                        // Each new value id is written onto its request item so the caller can
                        // match returned ids to the values it sent.
                        remoteCustomListValue.CustomPropertyValueId = customPropertyManager.CustomPropertyList_AddValue(remoteCustomList.CustomPropertyListId.Value, remoteCustomListValue.Name, remoteCustomListValue.Active, false).CustomPropertyValueId;
                    }
                }
                
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::CustomProperty_AddCustomList");
                Logger.Flush();
                // The request object itself is returned, now carrying the list id and every value
                // id.
                return remoteCustomList;
            }
            catch (Exception exception)
            {
                //Log the exception
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::CustomProperty_AddCustomList", exception);

                //Convert the exception, and return the service exception.
                throw new WebFaultException<string>(exception.Message, HttpStatusCode.BadRequest);
            }
        }
    }
}
