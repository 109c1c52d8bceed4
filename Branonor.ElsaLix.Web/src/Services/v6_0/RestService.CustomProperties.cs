using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Principal;
using System.Web;
using System.Web.Security;
using System.Data;
using System.Xml.Serialization;
using System.Net;
using System.ServiceModel.Web;

using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using static Branonor.ElsaLix.Common.Configuration;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Services.v6_0.DataObjects;
using Branonor.ElsaLix.Web.Services.Rest;



namespace Branonor.ElsaLix.Web.Services.v6_0
{
    /// <summary>
    /// This class contains all the REST methods that test tool integrators can use to access the ElsaLix data
    /// </summary>
    public partial class RestService : RestServiceBase, IRestService
    {

        #region Custom Property Methods

        #region Custom Lists

        /// <summary>
        /// Adds a new custom property list to an artifact type
        /// </summary>
        /// <param name="project_template_id">The ID of the template to add the custom list definition to</param>
        /// <param name="remoteCustomList">The custom property list to add (its ID should be set to null)</param>
        /// <returns>The newly created custom property list</returns>
        public RemoteCustomList CustomProperty_AddCustomList(string project_template_id, RemoteCustomList remoteCustomList)
        {
            const string METHOD = "Branonor.ElsaLix.Web.Services.v6_0.RestService::CustomProperty_AddCustomList";
            Logger.LogEnteringEvent(METHOD);

            //Make sure the ID has been set to null
            if (remoteCustomList.CustomPropertyListId != null)
            {
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                throw new WebFaultException<string>(Common.Resources.Messages.Services_CustomListIdNotNull, HttpStatusCode.BadRequest);
            }

            //Make sure the calling user is authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            // An authenticated session can still lack a user ID. Both cases are rejected as 401
            // before userId.Value is read below.
            int? userId = AuthenticatedUserId;
            if (userId == null)
            {
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            // The template ID is converted only after authentication, so malformed IDs from
            // unauthenticated callers are never parsed.
            int projectTemplateId = RestUtils.ConvertToInt32(project_template_id, "project_template_id");

            //Make sure the calling user is authorized to edit this project template
            TemplateManager templateManager = new TemplateManager();
            // Adding requires edit rights on the template, while retrieving needs only view
            // rights.
            if (!templateManager.IsAuthorizedToEditTemplate(userId.Value, projectTemplateId))
            {
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Common.Resources.Messages.WebPartBase_NotAuthorizedToEditProjectTemplate, projectTemplateId), HttpStatusCode.Unauthorized);
            }

            try
            {
                //Create the new custom property list item
                CustomPropertyManager customPropertyManager = new CustomPropertyManager();
                // The list is created first because the values added below need its new ID. If
                // adding a value fails, the list and any earlier values stay in place, because
                // nothing here undoes them.
                remoteCustomList.CustomPropertyListId = customPropertyManager.CustomPropertyList_Add(projectTemplateId, remoteCustomList.Name, remoteCustomList.Active, true).CustomPropertyListId;

                //Add all the custom property list values if supplied
                if (remoteCustomList.Values != null)
                {
                    foreach (RemoteCustomListValue customPropertyValue in remoteCustomList.Values)
                    {
                        // Each value's new ID is written back into the request object, so the
                        // response returns every generated ID. An empty Values array creates a
                        // list with no values.
                        customPropertyValue.CustomPropertyValueId = customPropertyManager.CustomPropertyList_AddValue(remoteCustomList.CustomPropertyListId.Value, customPropertyValue.Name, customPropertyValue.Active, false).CustomPropertyValueId;
                    }
                }

                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                return remoteCustomList;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(METHOD, exception);
                // Every failure while creating the list, including database errors, is reported to
                // the client as HTTP 400 with the exception message as the body.
                throw new WebFaultException<string>(exception.Message, HttpStatusCode.BadRequest);
            }
        }

        /// <summary>
        /// Retrieves all the custom lists for a given project template
        /// </summary>
        /// <param name="project_template_id">The ID of the project template to retrieve the custom property definitions for.</param>
        /// <returns>The list of custom list definitions (in an array)</returns>
        public List<RemoteCustomList> CustomProperty_RetrieveCustomLists(string project_template_id)
        {
            const string METHOD = "Branonor.ElsaLix.Web.Services.v6_0.RestService::CustomProperty_RetrieveCustomLists";
            Logger.LogEnteringEvent(METHOD);

            //Make sure the calling user is authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int? userId = AuthenticatedUserId;
            if (userId == null)
            {
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int projectTemplateId = RestUtils.ConvertToInt32(project_template_id, "project_template_id");

            //Make sure the calling user is authorized to view this project template
            TemplateManager templateManager = new TemplateManager();
            // View rights are enough here because this method only reads data.
            if (!templateManager.IsAuthorizedToViewTemplate(userId.Value, projectTemplateId))
            {
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Common.Resources.Messages.WebPartBase_NotAuthorizedForProjectTemplate, projectTemplateId), HttpStatusCode.Unauthorized);
            }

            try
            {
                //Retrieve all of the artifact custom property lists for the specified project template
                CustomPropertyManager customPropertyManager = new CustomPropertyManager();
                // The call returns the template's lists as stored. An empty result produces an
                // empty array, not an error.
                List<CustomPropertyList> customPropertyLists = customPropertyManager.CustomPropertyList_RetrieveForProjectTemplate(projectTemplateId, false, false);

                //Now generate a list of the remote equivalents
                List<RemoteCustomList> remoteCustomLists = new List<RemoteCustomList>();
                foreach (CustomPropertyList customPropertyList in customPropertyLists)
                {
                    RemoteCustomList remoteCustomList = new RemoteCustomList(customPropertyList);
                    remoteCustomLists.Add(remoteCustomList);
                }

                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                return remoteCustomLists;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(METHOD, exception);
                throw new WebFaultException<string>(exception.Message, HttpStatusCode.BadRequest);
            }
        }

        /// <summary>
        /// Updates a custom list (and all of its associated values)
        /// </summary>
        /// <param name="project_template_id">The ID of the template you're updating the custom list for</param>
        /// <param name="custom_list_id">The ID of the custom list you're updating (should match the ID in the body of the method)</param>
        /// <param name="remoteCustomList">The custom list information to update</param>
        public void CustomProperty_UpdateCustomList(string project_template_id, string custom_list_id, RemoteCustomList remoteCustomList)
        {
            const string METHOD = "Branonor.ElsaLix.Web.Services.v6_0.RestService::CustomProperty_UpdateCustomList";
            Logger.LogEnteringEvent(METHOD);

            //Make sure the calling user is authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int? userId = AuthenticatedUserId;
            if (userId == null)
            {
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int projectTemplateId = RestUtils.ConvertToInt32(project_template_id, "project_template_id");
            int customListId = RestUtils.ConvertToInt32(custom_list_id, "custom_list_id");

            //Make sure the calling user is authorized to edit this project template
            TemplateManager templateManager = new TemplateManager();
            if (!templateManager.IsAuthorizedToEditTemplate(userId.Value, projectTemplateId))
            {
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Common.Resources.Messages.WebPartBase_NotAuthorizedToEditProjectTemplate, projectTemplateId), HttpStatusCode.Unauthorized);
            }

            try
            {
                CustomPropertyManager customPropertyManager = new CustomPropertyManager();

                //First we need to retrieve the existing custom list to make sure it exists and belongs to this project
                CustomPropertyList customPropertyList = customPropertyManager.CustomPropertyList_RetrieveById(customListId, true, false, false);
                // A list belonging to another template is rejected before any field is changed.
                // The message text says "project" although the check compares template IDs.
                if (customPropertyList.ProjectTemplateId != projectTemplateId)
                {
                    throw new Exception(Common.Resources.Messages.Services_CustomListNotBelongToProject);
                }
                // Change tracking starts only after the ownership check, so a list from another
                // template is never modified. The assignments below are recorded only because
                // tracking has already started.
                customPropertyList.StartTracking();

                //Update the fields
                customPropertyList.Name = remoteCustomList.Name;
                customPropertyList.IsActive = remoteCustomList.Active;

                //Update any existing values
                if (remoteCustomList.Values != null)
                {
                    foreach (RemoteCustomListValue remoteCustomListValue in remoteCustomList.Values)
                    {
                        // Values without an ID, or whose ID is not already on this list, are
                        // ignored. New values cannot be added through this method, and existing
                        // values left out of the body are neither removed nor changed.
                        if (remoteCustomListValue.CustomPropertyValueId.HasValue)
                        {
                            //Retrieve that matching value row
                            CustomPropertyValue valueRow = customPropertyList.Values.FirstOrDefault(cv => cv.CustomPropertyValueId == remoteCustomListValue.CustomPropertyValueId);
                            if (valueRow != null)
                            {
                                // Each matched value row needs its own tracking. Tracking on the
                                // parent list does not cover its child rows.
                                valueRow.StartTracking();

                                valueRow.Name = remoteCustomListValue.Name;
                                valueRow.IsActive = remoteCustomListValue.Active;
                            }
                        }
                    }
                }
                
                //Save changes
                customPropertyManager.CustomPropertyList_Update(customPropertyList);
                                
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
            }
            //We need to detect concurrency issues
            catch (OptimisticConcurrencyException exception)
            {
                Logger.LogWarningEvent(METHOD, exception.Message);
                throw new WebFaultException<string>(exception.Message, HttpStatusCode.Conflict);
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(METHOD, exception);
                Logger.Flush();
                throw;
            }
        }

        /// <summary>
        /// Adds a new custom property value to a custom list
        /// </summary>
        /// <param name="project_template_id">The ID of the template that the custom list belongs to</param>
        /// <param name="custom_list_id">The ID of the custom list to add the value to</param>
        /// <param name="remoteCustomListValue">The custom list value to add (its ID should be set to null)</param>
        /// <returns>The newly created custom property value</returns>
        public RemoteCustomListValue CustomProperty_AddCustomListValue(string project_template_id, string custom_list_id, RemoteCustomListValue remoteCustomListValue)
        {
            const string METHOD = "Branonor.ElsaLix.Web.Services.v6_0.RestService::CustomProperty_AddCustomListValue";
            Logger.LogEnteringEvent(METHOD);

            //Make sure the ID has been set to null
            if (remoteCustomListValue.CustomPropertyValueId != null)
            {
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                throw new WebFaultException<string>(Common.Resources.Messages.Services_CustomPropertyValueIdNotNull, HttpStatusCode.BadRequest);
            }

            //Make sure the calling user is authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int? userId = AuthenticatedUserId;
            if (userId == null)
            {
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int projectTemplateId = RestUtils.ConvertToInt32(project_template_id, "project_template_id");
            int customListId = RestUtils.ConvertToInt32(custom_list_id, "custom_list_id");

            //Make sure the calling user is authorized to edit this project template
            TemplateManager templateManager = new TemplateManager();
            if (!templateManager.IsAuthorizedToEditTemplate(userId.Value, projectTemplateId))
            {
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Common.Resources.Messages.WebPartBase_NotAuthorizedToEditProjectTemplate, projectTemplateId), HttpStatusCode.Unauthorized);
            }

            //Make sure the list we're adding the value to exists and belongs to the correct project. We need to do this
            //to prevent dependency issues
            if (remoteCustomListValue.CustomPropertyListId != customListId)
            {
                throw new WebFaultException<string>(Common.Resources.Messages.Services_CustomListNotBelongToProject, HttpStatusCode.BadRequest);
            }

            try
            {
                //Create the new custom property list item
                CustomPropertyManager customPropertyManager = new CustomPropertyManager();
                // A missing list returns null here, and that case is rejected together with the
                // template mismatch.
                CustomPropertyList customList = customPropertyManager.CustomPropertyList_RetrieveById(customListId, false, true, false);
                // A list from another template is rejected, so a user who can edit one template
                // cannot add values to another template's list.
                if (customList == null || customList.ProjectTemplateId != projectTemplateId)
                {
                    throw new WebFaultException<string>(Common.Resources.Messages.Services_CustomListNotBelongToProject, HttpStatusCode.BadRequest);
                }
                // Passing the body's list ID is equivalent to passing customListId, because the
                // two were compared to be equal above.
                remoteCustomListValue.CustomPropertyValueId = customPropertyManager.CustomPropertyList_AddValue(remoteCustomListValue.CustomPropertyListId, remoteCustomListValue.Name, remoteCustomListValue.Active, false).CustomPropertyValueId;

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

        #endregion

        #region Custom Property Definitions

        /// <summary>
        /// Adds a new custom property definition to a specific artifact type in a template
        /// </summary>
        /// <param name="project_template_id">The ID of the template to add the custom property definition to</param>
        /// <param name="custom_list_id">The ID of the custom list associated with the property definition (can be null)</param>
        /// <param name="remoteCustomProperty">The custom property definition to add (its ID should be set to null)</param>
        /// <returns>The newly created custom property definition</returns>
        public RemoteCustomProperty CustomProperty_AddDefinition(string project_template_id, string custom_list_id, RemoteCustomProperty remoteCustomProperty)
        {
            const string METHOD = "Branonor.ElsaLix.Web.Services.v6_0.RestService::CustomProperty_AddDefinition";
            Logger.LogEnteringEvent(METHOD);

            //Make sure the calling user is authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int? userId = AuthenticatedUserId;
            if (userId == null)
            {
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int projectTemplateId = RestUtils.ConvertToInt32(project_template_id, "project_template_id");
            int? customListId = RestUtils.ConvertToInt32Nullable(custom_list_id, "custom_list_id");

            //Make sure the calling user is authorized to edit this project template
            TemplateManager templateManager = new TemplateManager();
            if (!templateManager.IsAuthorizedToEditTemplate(userId.Value, projectTemplateId))
            {
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Common.Resources.Messages.WebPartBase_NotAuthorizedToEditProjectTemplate, projectTemplateId), HttpStatusCode.Unauthorized);
            }

            //Make sure the ID has been set to null
            if (remoteCustomProperty.CustomPropertyId != null)
            {
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                throw new WebFaultException<string>(Common.Resources.Messages.Services_CustomPropertyIdNotNull, HttpStatusCode.BadRequest);
            }

            //Make sure the project template ID matches the template we specified on the URL. We need to do this
            //to prevent dependency issues
            if (remoteCustomProperty.ProjectTemplateId != projectTemplateId)
            {
                throw new Exception(Common.Resources.Messages.Services_CustomPropertyNotBelongToProject);
            }

            try
            {
                //Create the new custom property definition
                CustomPropertyManager customPropertyManager = new CustomPropertyManager();

                //If the custom property is associated with a custom list, make sure that the custom list is valid and the
                //project template of the custom list matches the desired template. We need to do this to prevent dependency issues
                if (customListId.HasValue)
                {
                    CustomPropertyList customList = customPropertyManager.CustomPropertyList_RetrieveById(customListId.Value, false, true, false);
                    if (customList == null)
                    {
                        throw new Exception(Common.Resources.Messages.Services_CustomListDoesNotExist);
                    }
                    if (customList.ProjectTemplateId != remoteCustomProperty.ProjectTemplateId)
                    {
                        throw new Exception(Common.Resources.Messages.Services_CustomListNotBelongToProject);
                    }
                }

                // ArtifactTypeId is cast straight to the enum. An integer with no named member
                // still passes this cast unchanged.
                CustomProperty customProperty = customPropertyManager.CustomPropertyDefinition_AddToArtifact(remoteCustomProperty.ProjectTemplateId, (Artifact.ArtifactTypeEnum)remoteCustomProperty.ArtifactTypeId, remoteCustomProperty.CustomPropertyTypeId, remoteCustomProperty.PropertyNumber, remoteCustomProperty.Name, customListId);

                // Each option keeps the option ID the caller supplied, and is linked to the new
                // definition by its generated ID.
                if (remoteCustomProperty.Options != null && remoteCustomProperty.Options.Count > 0)
                {
                    foreach (RemoteCustomPropertyOption remoteOption in remoteCustomProperty.Options)
                    {
                        //Create the new option entity
                        CustomPropertyOptionValue newOptionValue = new CustomPropertyOptionValue();
                        newOptionValue.CustomPropertyOptionId = remoteOption.CustomPropertyOptionId;
                        newOptionValue.CustomPropertyId = customProperty.CustomPropertyId;
                        newOptionValue.Value = remoteOption.Value;
                        customPropertyManager.CustomPropertyOptions_Add(newOptionValue);
                    }
                }

                // This success path returns without writing the exiting event to the log.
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
        /// Updates a project custom property defintion
        /// </summary>
        /// <param name="project_template_id">The ID of the template you're updating the definition for</param>
        /// <param name="custom_property_id">The ID of the custom property you're updating (should match the ID in the body of the method)</param>
        /// <param name="remoteCustomProperty">The custom property information to update</param>
        /// <remarks>
        /// This method does not allow you to update the underlying custom property type. 
        /// Any changes to this field will be ignored
        /// </remarks>
        public void CustomProperty_UpdateDefinition(string project_template_id, string custom_property_id, RemoteCustomProperty remoteCustomProperty)
        {
            const string METHOD = "Branonor.ElsaLix.Web.Services.v6_0.RestService::CustomProperty_UpdateDefinition";
            Logger.LogEnteringEvent(METHOD);

            //Make sure the calling user is authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int? userId = AuthenticatedUserId;
            if (userId == null)
            {
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int projectTemplateId = RestUtils.ConvertToInt32(project_template_id, "project_template_id");
            int customPropertyId = RestUtils.ConvertToInt32(custom_property_id, "custom_property_id");

            //Make sure the calling user is authorized to edit this project template
            TemplateManager templateManager = new TemplateManager();
            if (!templateManager.IsAuthorizedToEditTemplate(userId.Value, projectTemplateId))
            {
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Common.Resources.Messages.WebPartBase_NotAuthorizedToEditProjectTemplate, projectTemplateId), HttpStatusCode.Unauthorized);
            }

            //Make sure the URL ID and body ID match, we need to do this to prevent dependency checks failing
            if (remoteCustomProperty.CustomPropertyId == null || remoteCustomProperty.CustomPropertyId.Value != customPropertyId)
            {
                // A mismatched ID is reported with the custom-list ownership message.
                throw new WebFaultException<string>(Common.Resources.Messages.Services_CustomListNotBelongToProject, HttpStatusCode.BadRequest);
            }


            try
            {
                //First we need to retrieve the existing custom property to make sure it exists and belongs to this project
                CustomPropertyManager customPropertyManager = new CustomPropertyManager();
                CustomProperty customProperty = customPropertyManager.CustomPropertyDefinition_RetrieveById(customPropertyId, false);
                // A missing or foreign definition is thrown as a plain exception, which goes to
                // the general catch below and is rethrown rather than mapped to a status code.
                if (customProperty == null)
                {
                    throw new Exception(Common.Resources.Messages.Services_CustomPropertyDoesNotExist);
                }
                if (customProperty.ProjectTemplateId != projectTemplateId)
                {
                    throw new Exception(Common.Resources.Messages.Services_CustomPropertyNotBelongToProject);
                }
                // StartTracking must come before the property edits below. Otherwise
                // CustomPropertyDefinition_Update has no recorded changes to apply. Only Name,
                // IsDeleted and the options are copied from the body. Type, artifact type and
                // property number keep their stored values.
                customProperty.StartTracking();
                customProperty.Name = remoteCustomProperty.Name;
                customProperty.IsDeleted = remoteCustomProperty.IsDeleted;

                if (remoteCustomProperty.Options != null)
                {
                    //Update any existing options
                    foreach (RemoteCustomPropertyOption remoteCustomPropertyOption in remoteCustomProperty.Options)
                    {
                        //First let's see if there is an existing matching custom property option.
                        //If so, update, if not add
                        CustomPropertyOptionValue matchingCustomPropertyOption = customProperty.Options.FirstOrDefault(o => o.CustomPropertyOptionId == remoteCustomPropertyOption.CustomPropertyOptionId);
                        if (matchingCustomPropertyOption == null)
                        {
                            // The new option row gets no CustomPropertyId. It is linked to the
                            // definition only by being added to customProperty.Options.
                            CustomPropertyOptionValue newCustomPropertyOptionValue = new CustomPropertyOptionValue();
                            newCustomPropertyOptionValue.CustomPropertyOptionId = remoteCustomPropertyOption.CustomPropertyOptionId;
                            newCustomPropertyOptionValue.Value = remoteCustomPropertyOption.Value;
                            customProperty.Options.Add(newCustomPropertyOptionValue);
                        }
                        else
                        {
                            // Tracking must start before the value changes, or the change is not
                            // recorded and the update does not persist it.
                            matchingCustomPropertyOption.StartTracking();
                            matchingCustomPropertyOption.Value = remoteCustomPropertyOption.Value;
                        }
                    }

                    //Remove any custom property options that have been deleted
                    List<CustomPropertyOptionValue> deletedOptions = new List<CustomPropertyOptionValue>();
                    // Any option the caller leaves out of the request body is dropped here. An
                    // empty Options array removes every option, while a null Options skips this
                    // whole block and keeps the options unchanged. Removal happens in a second
                    // pass because the Options collection cannot be changed while it is being
                    // enumerated.
                    foreach (CustomPropertyOptionValue optionValue in customProperty.Options)
                    {
                        // Options added in the loop above came from the request body, so they
                        // always match here and are never removed in the same call.
                        bool found = remoteCustomProperty.Options.Any(o => o.CustomPropertyOptionId == optionValue.CustomPropertyOptionId);
                        if (!found)
                        {
                            deletedOptions.Add(optionValue);
                        }
                    }
                    foreach (CustomPropertyOptionValue deletedOption in deletedOptions)
                    {
                        customProperty.Options.Remove(deletedOption);
                    }
                }

                //Save changes
                customPropertyManager.CustomPropertyDefinition_Update(customProperty);

                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
            }
            //We need to detect concurrency issues
            catch (OptimisticConcurrencyException exception)
            {
                Logger.LogWarningEvent(METHOD, exception.Message);
                throw new WebFaultException<string>(exception.Message, HttpStatusCode.Conflict);
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(METHOD, exception);
                Logger.Flush();
                throw;
            }
        }

        #endregion

        #endregion
    }
}
