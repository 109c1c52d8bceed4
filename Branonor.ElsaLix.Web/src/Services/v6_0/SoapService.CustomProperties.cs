using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.Xml.Serialization;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Business;

using Prj = Branonor.ElsaLix.Web.Services.v6_0.DataObjects;

namespace Branonor.ElsaLix.Web.Services.v6_0
{
    /// <summary>
    /// The SOAP version of the service
    /// </summary>
    partial class SoapService : SoapServiceBase, ISoapService
    {
        #region Custom Property Functions

        /// <summary>
        /// Updates the details of a custom list
        /// </summary>
        /// <param name="remoteCustomList">The custom list to be updated</param>
        public void CustomProperty_UpdateCustomList(Prj.RemoteCredentials credentials, Prj.RemoteCustomList remoteCustomList)
        {
            const string METHOD_NAME = CLASS_NAME + "::CustomProperty_UpdateCustomList";
            Common.Logger.LogEnteringEvent(METHOD_NAME);
            //Make sure we've authenticated
            if (!IsAuthenticated(credentials))
            {
                Common.Logger.LogExitingEvent(METHOD_NAME);
                Common.Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = credentials.UserId;
            int projectTemplateId = remoteCustomList.ProjectTemplateId;
            TemplateManager templateManager = new TemplateManager();

            //Make sure we have the right to edit the template, which will in turn allow us to update the custom property definitions
            if (!templateManager.IsAuthorizedToEditTemplate(userId, projectTemplateId))
            {
                Common.Logger.LogExitingEvent(METHOD_NAME);
                Common.Logger.Flush();
                throw CreateFault("AuthorizationViolation", String.Format(Resources.Messages.WebPartBase_NotAuthorizedToEditProjectTemplate, projectTemplateId));
            }

            try
            {
                //Load up the c ustom property list and values corresponding to the update entity passed in
                CustomPropertyManager manager = new CustomPropertyManager();
                CustomPropertyList customList = manager.CustomPropertyList_RetrieveById(remoteCustomList.CustomPropertyListId.Value, true, false, false);

                //Make sure the list belongs to the project template
                if (customList.ProjectTemplateId != projectTemplateId)
                {
                    throw new Exception(Resources.Messages.Services_CustomListNotBelongToProject);
                }

                //Update the list
                customList.StartTracking();
                customList.Name = remoteCustomList.Name;
                customList.IsActive = remoteCustomList.Active;

                //Loop through the values
                if (remoteCustomList.Values != null)
                {
                    foreach (Prj.RemoteCustomListValue remoteValue in remoteCustomList.Values)
                    {
                        if (remoteValue.CustomPropertyValueId.HasValue)
                        {
                            CustomPropertyValue existingValue = customList.Values.FirstOrDefault(cv => cv.CustomPropertyValueId == remoteValue.CustomPropertyValueId.Value);
                            if (existingValue != null)
                            {
                                existingValue.StartTracking();
                                existingValue.Name = remoteValue.Name;
                                existingValue.IsActive = remoteValue.Active;
                            }
                        }
                    }
                }
                manager.CustomPropertyList_Update(customList);
                Common.Logger.LogExitingEvent(METHOD_NAME);
                Common.Logger.Flush();
                return;
            }
            catch (Exception exception)
            {
                Common.Logger.LogErrorEvent(METHOD_NAME, exception);
                Common.Logger.Flush();
                throw;
            }
        }

        /// <summary>
        /// Creates a new custom property list with a specific set of values
        /// </summary>
        /// <param name="remoteCustomList">The custom list to be created (including the values)</param>
        public Prj.RemoteCustomList CustomProperty_AddCustomList(Prj.RemoteCredentials credentials, Prj.RemoteCustomList remoteCustomList)
        {
            const string METHOD_NAME = CLASS_NAME + "::CustomProperty_AddCustomList";
            Common.Logger.LogEnteringEvent(METHOD_NAME);

            //Make sure they didn't accidently fill in the custom list id field
            if (remoteCustomList.CustomPropertyListId.HasValue)
            {
                Common.Logger.LogExitingEvent(METHOD_NAME);
                Common.Logger.Flush();
                throw CreateFault("DataObjectPrimaryKeyNotNull", Resources.Messages.Services_CustomListIdNotNull);
            }

            //Make sure we've authenticated
            if (!IsAuthenticated(credentials))
            {
                Common.Logger.LogExitingEvent(METHOD_NAME);
                Common.Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = credentials.UserId;
            int projectTemplateId = remoteCustomList.ProjectTemplateId;
            TemplateManager templateManager = new TemplateManager();

            //Make sure we have the right to edit the template, which will in turn allow us to update the custom property definitions
            if (!templateManager.IsAuthorizedToEditTemplate(userId, projectTemplateId))
            {
                Common.Logger.LogExitingEvent(METHOD_NAME);
                Common.Logger.Flush();
                throw CreateFault("AuthorizationViolation", String.Format(Resources.Messages.WebPartBase_NotAuthorizedToEditProjectTemplate, projectTemplateId));
            }

            try
            {
                CustomPropertyManager manager = new CustomPropertyManager();

                //Now create the custom list and store the id
                CustomPropertyList customList = manager.CustomPropertyList_Add(projectTemplateId, remoteCustomList.Name, remoteCustomList.Active, true);
                remoteCustomList.CustomPropertyListId = customList.CustomPropertyListId;

                //Now we need to loop through all the values
                if (remoteCustomList.Values != null)
                {
                    foreach (Prj.RemoteCustomListValue remoteValue in remoteCustomList.Values)
                    {
                        CustomPropertyValue value = manager.CustomPropertyList_AddValue(remoteCustomList.CustomPropertyListId.Value, remoteValue.Name, remoteValue.Active, false);
                        remoteValue.CustomPropertyValueId = value.CustomPropertyValueId;
                    }
                }
                Common.Logger.LogExitingEvent(METHOD_NAME);
                Common.Logger.Flush();
                return remoteCustomList;
            }
            catch (Exception exception)
            {
                Common.Logger.LogErrorEvent(METHOD_NAME, exception);
                Common.Logger.Flush();
                throw;
            }

        }

        /// <summary>
        /// Adds a new custom property value to a particular custom list
        /// </summary>
        /// <param name="projectTemplateId">The project template the list belongs to</param>
        /// <param name="remoteCustomListValue">The value to add, including the list it belongs to</param>
        public Prj.RemoteCustomListValue CustomProperty_AddCustomListValue(Prj.RemoteCredentials credentials, int projectTemplateId, Prj.RemoteCustomListValue remoteCustomListValue)
        {
            const string METHOD_NAME = CLASS_NAME + "::CustomProperty_AddCustomListValue";
            Common.Logger.LogEnteringEvent(METHOD_NAME);

            //Make sure they didn't accidently fill in the custom list id field
            if (remoteCustomListValue.CustomPropertyValueId.HasValue)
            {
                Common.Logger.LogExitingEvent(METHOD_NAME);
                Common.Logger.Flush();
                throw CreateFault("DataObjectPrimaryKeyNotNull", Resources.Messages.Services_CustomPropertyValueIdNotNull);
            }

            //Make sure we've authenticated
            if (!IsAuthenticated(credentials))
            {
                Common.Logger.LogExitingEvent(METHOD_NAME);
                Common.Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = credentials.UserId;
            TemplateManager templateManager = new TemplateManager();

            //Make sure we have the right to edit the template, which will in turn allow us to update the custom property definitions
            if (!templateManager.IsAuthorizedToEditTemplate(userId, projectTemplateId))
            {
                Common.Logger.LogExitingEvent(METHOD_NAME);
                Common.Logger.Flush();
                throw CreateFault("AuthorizationViolation", String.Format(Resources.Messages.WebPartBase_NotAuthorizedToEditProjectTemplate, projectTemplateId));
            }

            try
            {
                CustomPropertyManager manager = new CustomPropertyManager();

                //Make sure the custom list belongs to the project template
                if (manager.CustomPropertyList_RetrieveById(remoteCustomListValue.CustomPropertyListId, false, false, false).ProjectTemplateId != projectTemplateId)
                {
                    throw new Exception(Resources.Messages.Services_CustomPropertyNotBelongToProject);
                }

                CustomPropertyValue value = manager.CustomPropertyList_AddValue(remoteCustomListValue.CustomPropertyListId, remoteCustomListValue.Name, remoteCustomListValue.Active, false);
                remoteCustomListValue.CustomPropertyValueId = value.CustomPropertyValueId;

                Common.Logger.LogExitingEvent(METHOD_NAME);
                Common.Logger.Flush();
                return remoteCustomListValue;
            }
            catch (Exception exception)
            {
                Common.Logger.LogErrorEvent(METHOD_NAME, exception);
                Common.Logger.Flush();
                throw;
            }

        }

        /// <summary>
        /// Creates a new custom property or custom list
        /// </summary>
        /// <param name="remoteCustomProperty">The custom property we want to create</param>
        /// <returns>The custom property object with the primary key appended (CustomPropertyId)</returns>
        public Prj.RemoteCustomProperty CustomProperty_AddDefinition(Prj.RemoteCredentials credentials, Prj.RemoteCustomProperty remoteCustomProperty, int? customListId)
        {
            const string METHOD_NAME = CLASS_NAME + "::CustomProperty_AddDefinition";
            Common.Logger.LogEnteringEvent(METHOD_NAME);

            //Make sure we've authenticated
            if (!IsAuthenticated(credentials))
            {
                Common.Logger.LogExitingEvent(METHOD_NAME);
                Common.Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = credentials.UserId;
            int projectTemplateId = remoteCustomProperty.ProjectTemplateId;
            TemplateManager templateManager = new TemplateManager();

            //Make sure we have the right to edit the template, which will in turn allow us to update the custom property definitions
            if (!templateManager.IsAuthorizedToEditTemplate(userId, projectTemplateId))
            {
                Common.Logger.LogExitingEvent(METHOD_NAME);
                Common.Logger.Flush();
                throw CreateFault("AuthorizationViolation", String.Format(Resources.Messages.WebPartBase_NotAuthorizedToEditProjectTemplate, projectTemplateId));
            }

            //Make sure they didn't accidently fill in the primary key (they should only use the update functionality for that)
            if (remoteCustomProperty.CustomPropertyId.HasValue)
            {
                Common.Logger.LogExitingEvent(METHOD_NAME);
                Common.Logger.Flush();
                throw CreateFault("DataObjectPrimaryKeyNotNull", Resources.Messages.Services_CustomPropertyIdNotNull);
            }

            if (remoteCustomProperty.ProjectTemplateId != projectTemplateId)
            {
                throw new Exception(Resources.Messages.Services_CustomPropertyNotBelongToProject);
            }

            //Now actually create the item
            try
            {
                CustomPropertyManager manager = new CustomPropertyManager();
                if (customListId.HasValue)
                {
                    CustomPropertyList customList = manager.CustomPropertyList_RetrieveById(customListId.Value, false, true, false);
                    if (customList == null)
                    {
                        throw new Exception(Resources.Messages.Services_CustomListDoesNotExist);
                    }
                    if (customList.ProjectTemplateId != remoteCustomProperty.ProjectTemplateId)
                    {
                        throw new Exception(Resources.Messages.Services_CustomListNotBelongToProject);
                    }
                }

                CustomProperty customProperty = manager.CustomPropertyDefinition_AddToArtifact(
                    remoteCustomProperty.ProjectTemplateId,
                    (Artifact.ArtifactTypeEnum)remoteCustomProperty.ArtifactTypeId,
                    remoteCustomProperty.CustomPropertyTypeId,
                    remoteCustomProperty.PropertyNumber,
                    remoteCustomProperty.Name,
                    customListId
                    );

                //See if we have options to insert for multi-list properties
                if (remoteCustomProperty.Options != null && remoteCustomProperty.Options.Count > 0)
                {
                    foreach (Prj.RemoteCustomPropertyOption remoteOption in remoteCustomProperty.Options)
                    {
                        CustomPropertyOptionValue optionValue = new CustomPropertyOptionValue();
                        optionValue.CustomPropertyOptionId = remoteOption.CustomPropertyOptionId;
                        optionValue.CustomPropertyId = customProperty.CustomPropertyId;
                        optionValue.Value = remoteOption.Value;
                        manager.CustomPropertyOptions_Add(optionValue);
                    }
                }

                //Return the custom property
                remoteCustomProperty.CustomPropertyId = customProperty.CustomPropertyId;
                return remoteCustomProperty;
            }
            catch (Exception exception)
            {
                Common.Logger.LogErrorEvent(METHOD_NAME, exception);
                Common.Logger.Flush();
                throw;
            }
        }

        /// <summary>
        /// Deletes a particular custom property from a project
        /// </summary>
        /// <param name="customPropertyId">The property to delete</param>
        /// <exception cref="ApplicationValidationFault">If there is application error with the data</exception>
        public void CustomProperty_DeleteDefinition(Prj.RemoteCredentials credentials, int projectTemplateId, int customPropertyId)
        {
            const string METHOD_NAME = CLASS_NAME + "::CustomProperty_DeleteDefinition";
            Common.Logger.LogEnteringEvent(METHOD_NAME);

            //Make sure we've authenticated
            if (!IsAuthenticated(credentials))
            {
                Common.Logger.LogExitingEvent(METHOD_NAME);
                Common.Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = credentials.UserId;
            TemplateManager templateManager = new TemplateManager();

            //Make sure we have the right to edit the template, which will in turn allow us to update the custom property definitions
            if (!templateManager.IsAuthorizedToEditTemplate(userId, projectTemplateId))
            {
                Common.Logger.LogExitingEvent(METHOD_NAME);
                Common.Logger.Flush();
                throw CreateFault("AuthorizationViolation", String.Format(Resources.Messages.WebPartBase_NotAuthorizedToEditProjectTemplate, projectTemplateId));
            }

            try
            {
                CustomPropertyManager manager = new CustomPropertyManager();

                //First get the existing custom property and then delete it
                CustomProperty existingCustomProperty = manager.CustomPropertyDefinition_RetrieveById(customPropertyId, true);

                //Make sure we got a value
                if (existingCustomProperty == null)
                {
                    throw new Exception(Resources.Messages.Services_CustomPropertyDoesNotExist);
                }

                //Make sure the custom property belongs to the project - as this is the first real URL parameter, it is the most likely place we get 'hacked'
                if (existingCustomProperty.ProjectTemplateId != projectTemplateId)
                {
                    throw new Exception(Resources.Messages.Services_CustomPropertyNotBelongToProject);
                }

                //Perform the delete
                manager.CustomPropertyDefinition_RemoveById(customPropertyId);
                return;
            }
            catch (Exception exception)
            {
                Common.Logger.LogErrorEvent(METHOD_NAME, exception);
                Common.Logger.Flush();
                throw;
            }
        }

        /// <summary>
        /// Updates a particular project's attribute
        /// </summary>
        /// <param name="remoteCustomProperty">The custom property to update</param>
        public void CustomProperty_UpdateDefinition(Prj.RemoteCredentials credentials, Prj.RemoteCustomProperty remoteCustomProperty)
        {
            const string METHOD_NAME = CLASS_NAME + "::CustomProperty_UpdateDefinition";
            Common.Logger.LogEnteringEvent(METHOD_NAME);

            //Make sure we've authenticated
            if (!IsAuthenticated(credentials))
            {
                Common.Logger.LogExitingEvent(METHOD_NAME);
                Common.Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = credentials.UserId;
            int projectTemplateId = remoteCustomProperty.ProjectTemplateId;
            TemplateManager templateManager = new TemplateManager();

            //Make sure we have the right to edit the template
            if (!templateManager.IsAuthorizedToEditTemplate(userId, projectTemplateId))
            {
                Common.Logger.LogExitingEvent(METHOD_NAME);
                Common.Logger.Flush();
                throw CreateFault("AuthorizationViolation", String.Format(Resources.Messages.WebPartBase_NotAuthorizedToEditProjectTemplate, projectTemplateId));
            }

            try
            {
                CustomPropertyManager manager = new CustomPropertyManager();

                //First get the existing custom property and then update it
                CustomProperty existingCustomProperty = manager.CustomPropertyDefinition_RetrieveForArtifactTypeAtPropertyNumber(projectTemplateId, (Artifact.ArtifactTypeEnum)remoteCustomProperty.ArtifactTypeId, remoteCustomProperty.PropertyNumber, false);

                //Make sure we got a value
                if (existingCustomProperty == null)
                {
                    throw new Exception(Resources.Messages.Services_CustomPropertyDoesNotExist);
                }

                //Make sure the custom property belongs to the project - as this is the first real URL parameter, it is the most likely place we get 'hacked'
                if (existingCustomProperty.ProjectTemplateId != projectTemplateId)
                {
                    throw new Exception(Resources.Messages.Services_CustomPropertyNotBelongToProject);
                }

                //Now update the properties
                existingCustomProperty.StartTracking();
                existingCustomProperty.Name = remoteCustomProperty.Name;
                existingCustomProperty.IsDeleted = remoteCustomProperty.IsDeleted;

                //See if we have options to update for multi-list properties
                if (remoteCustomProperty.Options != null)
                {
                    foreach (Prj.RemoteCustomPropertyOption remoteOption in remoteCustomProperty.Options)
                    {
                        CustomPropertyOptionValue existingOption = existingCustomProperty.Options.FirstOrDefault(o => o.CustomPropertyOptionId == remoteOption.CustomPropertyOptionId);
                        if (existingOption == null)
                        {
                            //Create a new one
                            CustomPropertyOptionValue optionValue = new CustomPropertyOptionValue();
                            optionValue.CustomPropertyOptionId = remoteOption.CustomPropertyOptionId;
                            optionValue.Value = remoteOption.Value;
                            existingCustomProperty.Options.Add(optionValue);
                        }
                        else
                        {
                            //Update
                            existingOption.StartTracking();
                            existingOption.Value = remoteOption.Value;
                        }
                    }

                    //See if any need to be removed
                    List<CustomPropertyOptionValue> optionsToRemove = new List<CustomPropertyOptionValue>();
                    foreach (CustomPropertyOptionValue optionValue in existingCustomProperty.Options)
                    {
                        if (!remoteCustomProperty.Options.Any(o => o.CustomPropertyOptionId == optionValue.CustomPropertyOptionId))
                        {
                            optionsToRemove.Add(optionValue);
                        }
                    }
                    foreach (CustomPropertyOptionValue optionValue in optionsToRemove)
                    {
                        existingCustomProperty.Options.Remove(optionValue);
                    }
                }

                //Perform the update
                manager.CustomPropertyDefinition_Update(existingCustomProperty);
                Common.Logger.LogExitingEvent(METHOD_NAME);
                Common.Logger.Flush();
                return;
            }
            catch (Exception exception)
            {
                Common.Logger.LogErrorEvent(METHOD_NAME, exception);
                Common.Logger.Flush();
                throw;
            }
        }
        #endregion
    }
}
