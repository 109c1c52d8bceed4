using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.ServiceModel.Web;

using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Classes;
using Branonor.ElsaLix.Web.Services.v5_0.DataObjects;
using Branonor.ElsaLix.Web.Services.Rest;

using Resources;

namespace Branonor.ElsaLix.Web.Services.v5_0
{
    /// <summary>
    /// Implements the REST version of the web service for all the custom property methods
    /// </summary>
    public partial class RestService
    {
        /// <summary>
        /// Retrieves the list of defined custom properties lists for a project
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <returns>List of custom list objects</returns>
        public List<RemoteCustomList> CustomProperty_RetrieveCustomLists(string project_id)
        {
            const string METHOD = "Branonor.ElsaLix.Web.Services.v5_0.RestService::CustomProperty_RetrieveCustomLists";

            Logger.LogEnteringEvent(METHOD);

            //Check we are authenticated
            if (!IsAuthenticated)
            {
                // Every early exit logs the exit and flushes, so entry and exit events stay paired
                // in the log.
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            // Being authenticated is not enough on its own. A session without a user id is also
            // refused with 401.
            int? userId = AuthenticatedUserId;            
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            // The id is converted before the membership check, so a non-numeric project_id fails
            // in conversion rather than with 401.
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");

            //Check we have permissions to view this project
            ProjectManager projectManager = new ProjectManager();
            // Membership means the project appears among the projects returned for this user. Any
            // other project id gets 401 with the id in the message.
            if (!projectManager.RetrieveForUser(userId.Value).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                throw new WebFaultException<string>(string.Format(Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            try
            {
                //First get the template for the project
                TemplateManager templateManager = new TemplateManager();
                // Custom lists belong to the project's template rather than the project, so every
                // project sharing that template sees the same lists.
                ProjectTemplate projectTemplate = templateManager.RetrieveForProject(projectId);
                int projectTemplateId = projectTemplate.ProjectTemplateId;

                //Retrieve the custom property lists for the template
                CustomPropertyManager customPropManager = new CustomPropertyManager();
                List<CustomPropertyList> customPropertyLists = customPropManager.CustomPropertyList_RetrieveForProjectTemplate(projectTemplateId, false, false);
                List<RemoteCustomList> remoteCustomLists = new List<RemoteCustomList>();

                foreach (CustomPropertyList customPropertyList in customPropertyLists)
                {
                    // projectId is passed so each returned list is labelled with the project that
                    // was requested.
                    RemoteCustomList remoteCustomList = new RemoteCustomList(projectId, customPropertyList);
                    remoteCustomLists.Add(remoteCustomList);
                }

                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                return remoteCustomLists;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(METHOD, exception);
                // Any failure while reading lists, including a missing template, is returned as
                // 400 with the exception message. The update and add methods rethrow the original
                // exception instead.
                throw new WebFaultException<string>(exception.Message, HttpStatusCode.BadRequest);
            }
        }

        /// <summary>
        /// Updates a specific custom property list on the system
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="custom_list_id">The id of the custom property</param>
        /// <param name="remoteCustomList">The definition of the custom property list with the updated values</param>
        public void CustomProperty_UpdateCustomList(string project_id, string custom_list_id, RemoteCustomList remoteCustomList)
        {
            const string METHOD = "Branonor.ElsaLix.Web.Services.v5_0.RestService::CustomProperty_UpdateCustomList";

            Logger.LogEnteringEvent(METHOD);

            //Check we are authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            int? userId = AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            // Both ids are parsed before any permission check.
            int customPropertyListId = RestUtils.ConvertToInt32(custom_list_id, "custom_list_id");

            //Check we have permissions to view this project
            ProjectManager projectManager = new ProjectManager();
            if (!projectManager.RetrieveForUser(userId.Value).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                throw new WebFaultException<string>(string.Format(Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Also verify that the user has 'ManageProject' permission within this project
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.None, Project.PermissionEnum.ManageProjectStructure))
            {
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                throw new WebFaultException<string>(Messages.Services_NotAuthorizedAddCustomLists, HttpStatusCode.Unauthorized);
            }

            try
            {
                //First get the template for the project and the custom lists to be modified
                TemplateManager templateManager = new TemplateManager();
                ProjectTemplate projectTemplate = templateManager.RetrieveForProject(projectId);
                int projectTemplateId = projectTemplate.ProjectTemplateId;
                CustomPropertyManager customPropManager = new CustomPropertyManager();
                // The list is read together with its values so the loop below can update them in
                // place.
                CustomPropertyList customPropertyList = customPropManager.CustomPropertyList_RetrieveById(customPropertyListId, true, false, false);

                if (customPropertyList == null)
                {
                    throw new Exception(Messages.Services_CustomListDoesNotExist);
                }

                //Verify that this list is within the template on this project
                if (customPropertyList.ProjectTemplateId != projectTemplateId)
                {
                    throw new Exception(Messages.Services_CustomListNotBelongToProject);
                }

                //Now update the entity and save it
                customPropertyList.StartTracking();
                customPropertyList.Name = remoteCustomList.Name;
                customPropertyList.IsActive = remoteCustomList.Active;

                // A null Values list leaves all values unchanged. Entries without an id, or with
                // an id not in this list, are skipped. Values are never added or removed here.
                if (remoteCustomList.Values != null)
                {
                    foreach (RemoteCustomListValue remoteCustomListValue in remoteCustomList.Values)
                    {
                        //Existing values should have an Id
                        if (remoteCustomListValue.CustomPropertyValueId.HasValue)
                        {
                            // FirstOrDefault means duplicate ids in the request are applied in
                            // order, so the last entry wins.
                            CustomPropertyValue customPropertyValue = customPropertyList.Values.FirstOrDefault(cv => cv.CustomPropertyValueId == remoteCustomListValue.CustomPropertyValueId);
                            if (customPropertyValue != null)
                            {
                                //Update the name if it changed
                                customPropertyValue.StartTracking();
                                customPropertyValue.Name = remoteCustomListValue.Name;
                                customPropertyValue.IsActive = remoteCustomListValue.Active;
                            }
                        }
                    }
                }

                //Submit the changes
                customPropManager.CustomPropertyList_Update(customPropertyList);

                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
            }
            catch (Exception exception)
            {
                // The error is logged and flushed, then rethrown unchanged so the caller's fault
                // type is preserved.
                Logger.LogErrorEvent(METHOD, exception);
                Logger.Flush();
                throw;
            }
        }

        /// <summary>
        /// Adds a custom property list value to a specific custom list
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="custom_list_id">The id of the custom property list</param>
        /// <param name="remoteCustomListValue">The definition of custom property list value</param>
        /// <returns></returns>
        public RemoteCustomListValue CustomProperty_AddCustomListValue(string project_id, string custom_list_id, RemoteCustomListValue remoteCustomListValue)
        {
            const string METHOD = "Branonor.ElsaLix.Web.Services.v5_0.RestService::CustomProperty_AddCustomListValue";

            Logger.LogEnteringEvent(METHOD);

            // This check comes before authentication, so a body with a value id gets 400 even from
            // an unauthenticated caller. New value ids are assigned only by the server.
            if (remoteCustomListValue.CustomPropertyValueId.HasValue)
            {
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                throw new WebFaultException<string>(Messages.Services_CustomPropertyValueIdNotNull, HttpStatusCode.BadRequest);
            }

            //Check we are authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            int? userId = AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int customPropertyListId = RestUtils.ConvertToInt32(custom_list_id, "custom_list_id");

            //Check we have permissions to view this project
            ProjectManager projectManager = new ProjectManager();
            if (!projectManager.RetrieveForUser(userId.Value).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                throw new WebFaultException<string>(string.Format(Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Also verify that the user has 'ManageProject' permission within this project
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.None, Project.PermissionEnum.ManageProjectStructure))
            {
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                throw new WebFaultException<string>(Messages.Services_NotAuthorizedAddCustomListValues, HttpStatusCode.Unauthorized);
            }

            //Verify that the custom list passed in matches the URL
            if (remoteCustomListValue.CustomPropertyListId != customPropertyListId)
            {
                throw new WebFaultException<string>(Messages.Services_CustomListNotBelongToProject, HttpStatusCode.BadRequest);
            }

            try
            {
                //First get the template for the project and the custom property list
                TemplateManager templateManager = new TemplateManager();
                ProjectTemplate projectTemplate = templateManager.RetrieveForProject(projectId);
                int projectTemplateId = projectTemplate.ProjectTemplateId;

                CustomPropertyManager customPropManager = new CustomPropertyManager();
                // This lookup is used only to check that the list exists and which template it
                // belongs to.
                CustomPropertyList customPropertyList = customPropManager.CustomPropertyList_RetrieveById(customPropertyListId, false, true, false);

                // A null list, or one from another template, gets the same 400 response, so the
                // caller cannot tell the two cases apart.
                if (customPropertyList == null || customPropertyList.ProjectTemplateId != projectTemplateId)
                {
                    throw new WebFaultException<string>(Messages.Services_CustomListNotBelongToProject, HttpStatusCode.BadRequest);
                }

                //Now add the custom property list value
                remoteCustomListValue.CustomPropertyValueId = customPropManager.CustomPropertyList_AddValue(remoteCustomListValue.CustomPropertyListId, remoteCustomListValue.Name, remoteCustomListValue.Active, false).CustomPropertyValueId;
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
        /// Adds a custom property definition to the specified project, and optional custom property list
        /// </summary>
        /// <param name="project_id">The Id of the project to create the property in</param>
        /// <param name="custom_list_id">The Id of the optional custom property list to link the property to</param>
        /// <param name="remoteCustomProperty">The custom property definition object</param>
        /// <returns>The fully populated remote custom property definition</returns>
        public RemoteCustomProperty CustomProperty_AddDefinition(string project_id, string custom_list_id, RemoteCustomProperty remoteCustomProperty)
        {
            const string METHOD = "Branonor.ElsaLix.Web.Services.v5_0.RestService::CustomProperty_AddDefinition";

            Logger.LogEnteringEvent(METHOD);

            //Check we are authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            int? userId = AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            // custom_list_id is optional. When it is absent the property is created with no list
            // and the list checks below are skipped.
            int? customPropertyListId = RestUtils.ConvertToInt32Nullable(custom_list_id, "custom_list_id");

            //Check we have permissions to view this project
            ProjectManager projectManager = new ProjectManager();
            if (!projectManager.RetrieveForUser(userId.Value).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                throw new WebFaultException<string>(string.Format(Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Also verify that the user has 'ManageProject' permission within this project
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.None, Project.PermissionEnum.ManageProjectStructure))
            {
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                throw new WebFaultException<string>(Messages.Services_NotAuthorizedUpdateCustomProperties, HttpStatusCode.Unauthorized);
            }

            //Verify that the new custom property has a null Id
            if (remoteCustomProperty.CustomPropertyId.HasValue)
            {
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                throw new WebFaultException<string>(Messages.Services_CustomPropertyIdNotNull, HttpStatusCode.BadRequest);
            }

            //Verify that the project matches the URL
            if (remoteCustomProperty.ProjectId != projectId)
            {
                throw new Exception(Messages.Services_CustomPropertyNotBelongToProject);
            }

            try
            {
                //Get the custom property methods and template
                TemplateManager templateManager = new TemplateManager();
                ProjectTemplate projectTemplate = templateManager.RetrieveForProject(projectId);
                int projectTemplateId = projectTemplate.ProjectTemplateId;
                CustomPropertyManager customPropertyManager = new CustomPropertyManager();

                //Verify that the custom list passed in matches the URL (if one is passed in)
                if (customPropertyListId.HasValue)
                {
                    CustomPropertyList customPropertyList = customPropertyManager.CustomPropertyList_RetrieveById(customPropertyListId.Value, false, true, false);
                    // A missing list is reported separately from a list that belongs to another
                    // template.
                    if (customPropertyList == null)
                    {
                        throw new Exception(Messages.Services_CustomListDoesNotExist);
                    }
                    if (customPropertyList.ProjectTemplateId != projectTemplateId || remoteCustomProperty.ProjectId != projectId)
                    {
                        throw new Exception(Messages.Services_CustomListNotBelongToProject);
                    }
                }

                //Now create the custom property
                CustomProperty customProperty = customPropertyManager.CustomPropertyDefinition_AddToArtifact(projectTemplateId, (Artifact.ArtifactTypeEnum)remoteCustomProperty.ArtifactTypeId, remoteCustomProperty.CustomPropertyTypeId, remoteCustomProperty.PropertyNumber, remoteCustomProperty.Name, customPropertyListId);

                //Now add the options if passed in
                if (remoteCustomProperty.Options != null && remoteCustomProperty.Options.Count > 0)
                {
                    foreach (RemoteCustomPropertyOption remoteCustomPropertyOption in remoteCustomProperty.Options)
                    {
                        //Convert to the entities needed
                        CustomPropertyOptionValue optionValue = new CustomPropertyOptionValue();
                        // The caller chooses the option id. It is not generated here.
                        optionValue.CustomPropertyOptionId = remoteCustomPropertyOption.CustomPropertyOptionId;
                        optionValue.CustomPropertyId = customProperty.CustomPropertyId;
                        optionValue.Value = remoteCustomPropertyOption.Value;

                        //Call the business object which actually inserts the data
                        customPropertyManager.CustomPropertyOptions_Add(optionValue);
                    }
                }

                //Return the newly populated remote custom property definition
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
        /// Updates a new custom property definition in the specified project
        /// </summary>
        /// <param name="project_id">The Id of the project to create the property in</param>
        /// <param name="custom_property_id">The Id of the custom property definition</param>
        /// <param name="remoteCustomProperty">The custom property definition object to update</param>
        /// <remarks>This method only changes the name, isDeleted flag and options</remarks>
        public void CustomProperty_UpdateDefinition(string project_id, string custom_property_id, RemoteCustomProperty remoteCustomProperty)
        {
            const string METHOD = "Branonor.ElsaLix.Web.Services.v5_0.RestService::CustomProperty_UpdateDefinition";

            Logger.LogEnteringEvent(METHOD);

            //Check we are authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            int? userId = AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int customPropertyId = RestUtils.ConvertToInt32(custom_property_id, "custom_property_id");

            //Check we have permissions to view this project
            ProjectManager projectManager = new ProjectManager();
            if (!projectManager.RetrieveForUser(userId.Value).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                throw new WebFaultException<string>(string.Format(Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Also verify that the user has 'ManageProject' permission within this project
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.None, Project.PermissionEnum.ManageProjectStructure))
            {
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                throw new WebFaultException<string>(Messages.Services_NotAuthorizedUpdateCustomProperties, HttpStatusCode.Unauthorized);
            }

            //Verify that the new custom property has a matching Id
            if (!remoteCustomProperty.CustomPropertyId.HasValue || remoteCustomProperty.CustomPropertyId.Value != customPropertyId)
            {
                throw new WebFaultException<string>(Messages.Services_CustomListNotBelongToProject, HttpStatusCode.BadRequest);
            }

            try
            {
                //Get the custom property methods and template
                TemplateManager templateManager = new TemplateManager();
                ProjectTemplate projectTemplate = templateManager.RetrieveForProject(projectId);
                int projectTemplateId = projectTemplate.ProjectTemplateId;
                CustomPropertyManager customPropertyManager = new CustomPropertyManager();

                //Verify that the custom property exists and is in the correct template
                CustomProperty customProperty = customPropertyManager.CustomPropertyDefinition_RetrieveById(customPropertyId, false);
                if (customProperty == null)
                {
                    throw new Exception(Messages.Services_CustomPropertyDoesNotExist);
                }
                // A property from another template is rejected, so an id from a different project
                // cannot be changed through this project's URL.
                if (customProperty.ProjectTemplateId != projectTemplateId)
                {
                    throw new Exception(Messages.Services_CustomPropertyNotBelongToProject);
                }

                //Now update the name
                customProperty.StartTracking();
                // Only the name, the deleted flag and the options are copied. Artifact type,
                // property type, property number and list stay as stored.
                customProperty.Name = remoteCustomProperty.Name;

                //Now toggle the deleted flag
                customProperty.IsDeleted = remoteCustomProperty.IsDeleted;

                //Finally handle the options
                if (remoteCustomProperty.Options != null)
                {
                    //First update existing and/or add new options
                    foreach (RemoteCustomPropertyOption remoteCustomPropertyOption in remoteCustomProperty.Options)
                    {
                        // Options are matched by CustomPropertyOptionId only. A request option
                        // whose id is not already stored becomes a new option with that same id.
                        // If the request repeats an id, both entries hit the same option and the
                        // last value wins.
                        CustomPropertyOptionValue customPropertyOption = customProperty.Options.FirstOrDefault(o => o.CustomPropertyOptionId == remoteCustomPropertyOption.CustomPropertyOptionId);
                        
                        //See if the option already exists
                        if (customPropertyOption == null)
                        {
                            //Need to add a new one
                            CustomPropertyOptionValue newCustomPropertyOption = new CustomPropertyOptionValue();
                            // The new option is linked to the property through the Options
                            // collection rather than by setting CustomPropertyId here.
                            newCustomPropertyOption.CustomPropertyOptionId = remoteCustomPropertyOption.CustomPropertyOptionId;
                            newCustomPropertyOption.Value = remoteCustomPropertyOption.Value;
                            customProperty.Options.Add(newCustomPropertyOption);
                        }
                        else
                        {
                            //Otherwise update the value
                            customPropertyOption.StartTracking();
                            customPropertyOption.Value = remoteCustomPropertyOption.Value;
                        }
                    }

                    //Now we need to delete any existing data-mapping options no longer needed
                    List<CustomPropertyOptionValue> orphanedOptions = new List<CustomPropertyOptionValue>();
                    // This runs after the add/update loop, so options just added are already in
                    // the collection and match a request entry. They are kept. Only stored options
                    // whose id is absent from the request are collected.
                    foreach (CustomPropertyOptionValue optionValue in customProperty.Options)
                    {
                        // Removal is done in a second pass because removing from
                        // customProperty.Options while enumerating it would throw
                        // InvalidOperationException.
                        if (!remoteCustomProperty.Options.Any(o => o.CustomPropertyOptionId == optionValue.CustomPropertyOptionId))
                        {
                            //Need to delete the old option value - LINQ context will delete it since we're not monitoring date-mapping options
                            orphanedOptions.Add(optionValue);
                        }
                    }
                    foreach (CustomPropertyOptionValue optionValue in orphanedOptions)
                    {
                        customProperty.Options.Remove(optionValue);
                    }
                }

                //Now save the changes, inccluding the options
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
    }
}
