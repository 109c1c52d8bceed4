using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.ServiceModel.Web;

using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Services.Rest;

using dobjs = Branonor.ElsaLix.Web.Services.v4_0.DataObjects;

namespace Branonor.ElsaLix.Web.Services.v4_0
{
    public partial class RestService : RestServiceBase, IRestService
    {
        /// <summary>
        /// Updates information about the specified custom list in a project
        /// </summary>
        public void CustomProperty_UpdateCustomList(string project_id, string custom_list_id, dobjs.RemoteCustomList remoteCustomList)
        {
            // Identifies this method in the entry, exit and error log events. Every early exit
            // below logs exit and flushes before throwing, so each entry event has a matching exit
            // or error event.
            const string METHOD = "Branonor.ElsaLix.Web.Services.v4_0.RestService::CustomProperty_UpdateCustomList";

            Logger.LogEnteringEvent(METHOD);
            // Authentication is checked first, so an anonymous caller gets a bare 401 before any
            // id parsing or data access.
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            // Being authenticated does not guarantee a user id, so a missing id is also rejected
            // as unauthorized rather than failing later at userId.Value.
            int? userId = this.AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Validate the parameters
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            // Both ids are parsed before any lookup, so a malformed id fails here without touching
            // the database.
            int customListId = RestUtils.ConvertToInt32(custom_list_id, "custom_list_id");

            //Make sure that the user actually belongs to this project
            ProjectManager projectManager = new ProjectManager();
            // Membership is checked before permissions, so a caller outside the project gets the
            // project-specific message rather than the generic permission one.
            List<ProjectForUserView> projects = projectManager.RetrieveForUser(userId.Value);
            if (!projects.Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Make sure that the user has permission to modify information in the project
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.None, (Project.PermissionEnum)(~Project.PermissionEnum.Inquire)))
            {
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedAddCustomLists, HttpStatusCode.Unauthorized);
            }

            // Only the data work sits inside the try, so the authorization faults above are not
            // logged as errors.
            try
            {
                //Get an instance of the managers
                CustomPropertyManager customPropertyManager = new CustomPropertyManager();
                // Custom lists belong to a project template, not to a project, so ownership is
                // checked by comparing template ids. Two projects sharing a template can therefore
                // edit the same list.
                int projectTemplateId = new TemplateManager().RetrieveForProject(projectId).ProjectTemplateId;

                //First retrieve the existing custom list
                CustomPropertyList customPropertyList = customPropertyManager.CustomPropertyList_RetrieveById(customListId, true, false, false);

                //Make sure that the custom list belongs to the project
                if (customPropertyList.ProjectTemplateId != projectTemplateId)
                {
                    // A list from another template is rejected before anything is changed, so
                    // nothing is saved.
                    throw new Exception(Resources.Messages.Services_CustomListNotBelongToProject);
                }

                // Tracking starts before the fields are assigned, so the update call sees these
                // assignments as changes.
                customPropertyList.StartTracking();
                customPropertyList.Name = remoteCustomList.Name;
                customPropertyList.IsActive = remoteCustomList.Active;

                //Update the individual values
                if (remoteCustomList.Values != null)
                {
                    // Values are matched by id against the stored list. A value without an id, or
                    // with an id not in this list, is ignored, so this call never adds values;
                    // CustomProperty_AddCustomListValue does that.
                    foreach (dobjs.RemoteCustomListValue remoteCustomListValue in remoteCustomList.Values)
                    {
                        if (remoteCustomListValue.CustomPropertyValueId.HasValue)
                        {
                            CustomPropertyValue customPropertyValue = customPropertyList.Values.FirstOrDefault(cv => cv.CustomPropertyValueId == remoteCustomListValue.CustomPropertyValueId);
                            if (customPropertyValue != null)
                            {
                                // Each value starts its own tracking, because tracking on the list
                                // does not cover the values it contains.
                                customPropertyValue.StartTracking();
                                customPropertyValue.Name = remoteCustomListValue.Name;
                            }
                        }
                        //We don't allow the deleting of custom list valies, even if marked as deleted
                    }
                }

                //Now save the updated custom list
                customPropertyManager.CustomPropertyList_Update(customPropertyList);

                // The exit event is logged only after the save succeeds. A failing save is logged
                // as an error instead.
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
            }
            catch (Exception exception)
            {
                // The bare throw rethrows the exception with its original stack trace after it has
                // been logged.
                Logger.LogErrorEvent(METHOD, exception);
                Logger.Flush();
                throw;
            }
        }

        /// <summary>
        /// Adds a new option to a custom list in a project
        /// </summary>
        /// <returns>The populated custom list value data item</returns>
        public dobjs.RemoteCustomListValue CustomProperty_AddCustomListValue(string project_id, string custom_list_id, dobjs.RemoteCustomListValue remoteCustomListValue)
        {
            // Identifies this method in the entry, exit and error log events.
            const string METHOD = "Branonor.ElsaLix.Web.Services.v4_0.RestService::CustomProperty_AddCustomListValue";

            Logger.LogEnteringEvent(METHOD);

            // The id of a new value is assigned by the server, so a request that already has one
            // is rejected as a bad request. This check runs even before authentication.
            if (remoteCustomListValue.CustomPropertyValueId.HasValue)
            {
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_CustomPropertyValueIdNotNull, HttpStatusCode.BadRequest);
            }

            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int? userId = this.AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Validate the parameters
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            // The list id comes from the URL. The body must name the same list, which is checked
            // below.
            int customListId = RestUtils.ConvertToInt32(custom_list_id, "custom_list_id");

            //Make sure that the user actually belongs to this project
            ProjectManager projectManager = new ProjectManager();
            List<ProjectForUserView> projects = projectManager.RetrieveForUser(userId.Value);
            if (!projects.Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Make sure that the user has permission to modify information in the project
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.None, (Project.PermissionEnum)(~Project.PermissionEnum.Inquire)))
            {
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedAddCustomListValues, HttpStatusCode.Unauthorized);
            }

            //Make sure that the passed in custom list id matches the one on the URL
            if (remoteCustomListValue.CustomPropertyListId != customListId)
            {
                throw new WebFaultException<string>(Resources.Messages.Services_CustomListNotBelongToProject, HttpStatusCode.BadRequest);
            }

            try
            {
                //Get an instance of the managers
                int projectTemplateId = new TemplateManager().RetrieveForProject(projectId).ProjectTemplateId;
                CustomPropertyManager customPropertyManager = new CustomPropertyManager();

                //First retrieve the existing custom list
                CustomPropertyList customPropertyList = customPropertyManager.CustomPropertyList_RetrieveById(customListId, false, true, false);

                //Make sure that the custom list belongs to the project
                if (customPropertyList == null || customPropertyList.ProjectTemplateId != projectTemplateId)
                {
                    throw new WebFaultException<string>(Resources.Messages.Services_CustomListNotBelongToProject, HttpStatusCode.BadRequest);
                }

                //Now update with the custom properties
                remoteCustomListValue.CustomPropertyValueId = customPropertyManager.CustomPropertyList_AddValue(remoteCustomListValue.CustomPropertyListId, remoteCustomListValue.Name, true, false).CustomPropertyValueId;

                //Return the custom list value
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();

                return remoteCustomListValue;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(METHOD, exception);
                Logger.Flush();
                throw;
            }
        }

        /// <summary>
        /// Adds a new custom property definition to a project
        /// </summary>
        /// <returns>The populated custom property definition data item</returns>
        public dobjs.RemoteCustomProperty CustomProperty_AddDefinition(string project_id, string custom_list_id, dobjs.RemoteCustomProperty remoteCustomProperty)
        {
            // Identifies this method in the entry, exit and error log events.
            const string METHOD = "Branonor.ElsaLix.Web.Services.v4_0.RestService::CustomProperty_AddDefinition";

            Logger.LogEnteringEvent(METHOD);

            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int? userId = this.AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Validate the parameters
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            // The custom list is optional here: a missing list id leaves the definition without a
            // list, and the list checks below are skipped.
            int? customListId = RestUtils.ConvertToInt32Nullable(custom_list_id, "custom_list_id");

            //Make sure that the user actually belongs to this project
            ProjectManager projectManager = new ProjectManager();
            List<ProjectForUserView> projects = projectManager.RetrieveForUser(userId.Value);
            if (!projects.Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Make sure that the user has permission to modify custom properties in the project
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.None, (Project.PermissionEnum)(~Project.PermissionEnum.Inquire)))
            {
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedUpdateCustomProperties, HttpStatusCode.Unauthorized);
            }

            //Make sure that the passed in artifact field id is null
            if (remoteCustomProperty.CustomPropertyId.HasValue)
            {
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_CustomPropertyIdNotNull, HttpStatusCode.BadRequest);
            }

            //Make sure that the passed in project id matches the one on the URL
            if (remoteCustomProperty.ProjectId != projectId)
            {
                throw new Exception(Resources.Messages.Services_CustomPropertyNotBelongToProject);
            }

            try
            {
                //Get an instance of the managers
                CustomPropertyManager customPropertyManager = new CustomPropertyManager();
                int projectTemplateId = new TemplateManager().RetrieveForProject(projectId).ProjectTemplateId;

                // A list is checked only when one was given. A missing list and a list from
                // another template produce different messages.
                if (customListId.HasValue)
                {
                    //First retrieve the existing custom list
                    CustomPropertyList customPropertyList = customPropertyManager.CustomPropertyList_RetrieveById(customListId.Value, false, true, false);

                    //Make sure that the custom list exists and belongs to the project
                    if (customPropertyList == null)
                    {
                        throw new Exception(Resources.Messages.Services_CustomListDoesNotExist);
                    }
                    if (customPropertyList.ProjectTemplateId != projectTemplateId)
                    {
                        throw new Exception(Resources.Messages.Services_CustomListNotBelongToProject);
                    }
                }

                //Now update with the custom property definitions
                CustomProperty customProperty = customPropertyManager.CustomPropertyDefinition_AddToArtifact(projectTemplateId, (Artifact.ArtifactTypeEnum)remoteCustomProperty.ArtifactTypeId, remoteCustomProperty.CustomPropertyTypeId, remoteCustomProperty.PropertyNumber, remoteCustomProperty.Name, customListId);

                //Add any custom property options
                if (remoteCustomProperty.Options != null && remoteCustomProperty.Options.Count > 0)
                {
                    foreach (dobjs.RemoteCustomPropertyOption remoteCustomPropertyOption in remoteCustomProperty.Options)
                    {
                        CustomPropertyOptionValue newOptionValue = new CustomPropertyOptionValue();
                        newOptionValue.CustomPropertyOptionId = remoteCustomPropertyOption.CustomPropertyOptionId;
                        newOptionValue.CustomPropertyId = customProperty.CustomPropertyId;
                        newOptionValue.Value = remoteCustomPropertyOption.Value;
                        customPropertyManager.CustomPropertyOptions_Add(newOptionValue);
                    }
                }

                //Return the custom property
                remoteCustomProperty.CustomPropertyId = customProperty.CustomPropertyId;
                return remoteCustomProperty;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(METHOD, exception);
                Logger.Flush();
                throw;
            }
        }

        /// <summary>
        /// Updates a custom property definition in a project
        /// </summary>
        public void CustomProperty_UpdateDefinition(string project_id, string custom_property_id, dobjs.RemoteCustomProperty remoteCustomProperty)
        {
            // Identifies this method in the entry, exit and error log events.
            const string METHOD = "Branonor.ElsaLix.Web.Services.v4_0.RestService::CustomProperty_UpdateDefinition";

            Logger.LogEnteringEvent(METHOD);
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int? userId = this.AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Validate the parameters
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int customPropertyId = RestUtils.ConvertToInt32(custom_property_id, "custom_property_id");

            //Make sure that the user actually belongs to this project
            ProjectManager projectManager = new ProjectManager();
            List<ProjectForUserView> projects = projectManager.RetrieveForUser(userId.Value);
            if (!projects.Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Make sure that the user has permission to modify information in the project
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.None, (Project.PermissionEnum)(~Project.PermissionEnum.Inquire)))
            {
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedUpdateCustomProperties, HttpStatusCode.Unauthorized);
            }

            //Make sure that the passed in artifact field id is matched to the one on the URL
            if (!remoteCustomProperty.CustomPropertyId.HasValue || remoteCustomProperty.CustomPropertyId.Value != customPropertyId)
            {
                throw new WebFaultException<string>(Resources.Messages.Services_CustomListNotBelongToProject, HttpStatusCode.BadRequest);
            }

            try
            {
                //Get an instance of the managers
                CustomPropertyManager customPropertyManager = new CustomPropertyManager();

                //First retrieve the existing custom property
                CustomProperty customProperty = customPropertyManager.CustomPropertyDefinition_RetrieveById(customPropertyId, false);
                if (customProperty == null)
                {
                    throw new Exception(Resources.Messages.Services_CustomPropertyDoesNotExist);
                }

                //Make sure that the custom property belongs to the project
                int projectTemplateId = new TemplateManager().RetrieveForProject(projectId).ProjectTemplateId;
                if (customProperty.ProjectTemplateId != projectTemplateId)
                {
                    throw new Exception(Resources.Messages.Services_CustomPropertyNotBelongToProject);
                }

                // Tracking starts before the name and deleted flag are set, so the update sees
                // them as changes. The deleted flag comes straight from the body, so an update can
                // also mark a definition deleted or restore it.
                customProperty.StartTracking();
                customProperty.Name = remoteCustomProperty.Name;
                customProperty.IsDeleted = remoteCustomProperty.IsDeleted;

                //Update the individual option values
                if (remoteCustomProperty.Options != null)
                {
                    //Update existing ones and add new ones
                    foreach (dobjs.RemoteCustomPropertyOption remoteCustomPropertyOption in remoteCustomProperty.Options)
                    {
                        // Options are matched by option id. An id not yet stored is added as a new
                        // option, and an existing one only has its value replaced.
                        CustomPropertyOptionValue optionValue = customProperty.Options.FirstOrDefault(o => o.CustomPropertyOptionId == remoteCustomPropertyOption.CustomPropertyOptionId);
                        if (optionValue == null)
                        {
                            CustomPropertyOptionValue newOptionValue = new CustomPropertyOptionValue();
                            newOptionValue.CustomPropertyOptionId = remoteCustomPropertyOption.CustomPropertyOptionId;
                            newOptionValue.Value = remoteCustomPropertyOption.Value;
                            customProperty.Options.Add(newOptionValue);
                        }
                        else
                        {
                            optionValue.StartTracking();
                            optionValue.Value = remoteCustomPropertyOption.Value;
                        }
                    }

                    //Delete any that no longer exist
                    List<CustomPropertyOptionValue> deletedOptions = new List<CustomPropertyOptionValue>();
                    foreach (CustomPropertyOptionValue optionValue in customProperty.Options)
                    {
                        // Options added in the loop above are in the request, so this pass never
                        // removes them.
                        if (!remoteCustomProperty.Options.Any(o => o.CustomPropertyOptionId == optionValue.CustomPropertyOptionId))
                        {
                            deletedOptions.Add(optionValue);
                        }
                    }
                    foreach (CustomPropertyOptionValue optionValue in deletedOptions)
                    {
                        customProperty.Options.Remove(optionValue);
                    }
                }

                //Now save the updated custom property
                customPropertyManager.CustomPropertyDefinition_Update(customProperty);

                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(METHOD, exception);
                Logger.Flush();
                throw;
            }
        }

        /// <summary>
        /// Deletes a custom property from a project
        /// </summary>
        public void CustomProperty_DeleteDefinition(string project_id, string custom_property_id)
        {
            // Identifies this method in the entry, exit and error log events.
            const string METHOD = "Branonor.ElsaLix.Web.Services.v4_0.RestService::CustomProperty_DeleteDefinition";

            Logger.LogEnteringEvent(METHOD);
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int? userId = this.AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Validate the parameters
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int customPropertyId = RestUtils.ConvertToInt32(custom_property_id, "custom_property_id");

            //Make sure that the user actually belongs to this project
            ProjectManager projectManager = new ProjectManager();
            List<ProjectForUserView> projects = projectManager.RetrieveForUser(userId.Value);
            if (!projects.Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Make sure that the user has permission to modify information in the project
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.None, (Project.PermissionEnum)(~Project.PermissionEnum.Inquire)))
            {
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedUpdateCustomProperties, HttpStatusCode.Unauthorized);
            }

            try
            {
                //Get an instance of the managers
                CustomPropertyManager customPropertyManager = new CustomPropertyManager();

                //First retrieve the existing custom property
                CustomProperty customProperty = customPropertyManager.CustomPropertyDefinition_RetrieveById(customPropertyId, true);
                if (customProperty == null)
                {
                    throw new Exception(Resources.Messages.Services_CustomPropertyDoesNotExist);
                }

                //Make sure that the custom property belongs to the project
                int projectTemplateId = new TemplateManager().RetrieveForProject(projectId).ProjectTemplateId;
                if (customProperty.ProjectTemplateId != projectTemplateId)
                {
                    throw new Exception(Resources.Messages.Services_CustomPropertyNotBelongToProject);
                }

                //Now delete the custom property
                customPropertyManager.CustomPropertyDefinition_RemoveById(customPropertyId);
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(METHOD, exception);
                Logger.Flush();
                throw;
            }
        }
    }
}
