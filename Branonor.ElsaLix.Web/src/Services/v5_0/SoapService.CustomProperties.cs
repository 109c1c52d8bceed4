/*
 * Exposes SOAP operations that add a value to a custom list and add, delete or update custom
 * property definitions for the project the current session is connected to. Every operation logs
 * an entering event and then requires an authenticated session, a connected project and
 * project-owner rights, turning each failed check into a named fault through CreateFault before
 * any data is read. Custom lists and property definitions belong to a project template rather than
 * to a project, so each operation resolves the session project's template id through
 * TemplateManager and compares it with the stored record before calling CustomPropertyManager.
 * Errors raised inside the try blocks are logged as error events, flushed and rethrown unchanged.
 * Session state such as IsAuthenticated, AuthorizedProject and IsProjectOwner, and the Logger, are
 * shared with the other parts of the partial SoapService class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;

using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.Web.Services.v5_0.DataObjects;

namespace Branonor.ElsaLix.Web.Services.v5_0
{
    public partial class SoapService : SoapServiceBase
    {
        /// <summary>
        /// Adds one value to an existing custom list and returns the same object with
        /// CustomPropertyValueId set from the stored value. The primary key check runs before
        /// authentication, so a request carrying an id is rejected with that fault even when the
        /// session is not logged in.
        /// </summary>
        public RemoteCustomListValue CustomProperty_AddCustomListValue(RemoteCustomListValue remoteCustomListValue)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::CustomProperty_AddCustomListValue");

            //Enforce the primary key being passed empty
            if (remoteCustomListValue.CustomPropertyValueId != null)
            {
                // Each early fault logs the exiting event and flushes first, so every entering
                // event in the log has a matching exit even when the call ends in a fault.
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::CustomProperty_AddCustomListValue");
                Logger.Flush();
                throw CreateFault("DataObjectPrimaryKeyNotNull", Resources.Messages.Services_CustomPropertyValueIdNotNull);
            }

            //Make sure we're authenticated/logged in
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::CustomProperty_AddCustomListValue");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = AuthenticatedUserId;

            //Make sure we're authorized to access this project
            if (!IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::CustomProperty_AddCustomListValue");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            // AuthorizedProject is the project the session is connected to; every later ownership
            // check compares records against this project or its template.
            int projectId = AuthorizedProject;

            //Make sure we're authorized - for this operation the person needs to be the project administrator
            if (!IsProjectOwner)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::CustomProperty_AddCustomListValue");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedAddCustomListValues);
            }

            try
            {
                CustomPropertyManager customPropertyManager = new CustomPropertyManager();

                //Make sure the custom list exists and belongs to the correct project
                int projectTemplateId = new TemplateManager().RetrieveForProject(projectId).ProjectTemplateId;
                // The list is looked up by id alone, so a list id from another template would
                // still be found; the template comparison below is what keeps a caller from adding
                // values to a list outside the connected project's template.
                CustomPropertyList customList = customPropertyManager.CustomPropertyList_RetrieveById(remoteCustomListValue.CustomPropertyListId, false, true, false);
                if (customList == null)
                {
                    // A plain exception rather than a fault; it is caught by the handler below,
                    // logged as an error event and rethrown.
                    throw new Exception(Resources.Messages.Services_CustomListDoesNotExist);
                }
                if (customList.ProjectTemplateId != projectTemplateId)
                {
                    throw new Exception(Resources.Messages.Services_CustomListNotBelongToProject);
                }

                //Add the custom property value
                var customPropertyValue = customPropertyManager.CustomPropertyList_AddValue(remoteCustomListValue.CustomPropertyListId, remoteCustomListValue.Name, remoteCustomListValue.Active, false);
                           
                //Update the custom property value id
                remoteCustomListValue.CustomPropertyValueId = customPropertyValue.CustomPropertyValueId;

                // On success the exit event is logged and flushed before returning, matching the
                // entering event written at the start of the method.
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::CustomProperty_AddCustomListValue");
                Logger.Flush();
                return remoteCustomListValue;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::CustomProperty_AddCustomListValue", exception);
                Logger.Flush();
                throw;
            }
        }
        /// <summary>
        /// Creates a definition for an artifact type at the given property number within the
        /// project's template, optionally bound to a custom list, then stores any option values
        /// against it. Returns the same object with CustomPropertyId set from the new definition.
        /// </summary>
        public RemoteCustomProperty CustomProperty_AddDefinition(RemoteCustomProperty remoteCustomProperty, int? customListId)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::CustomProperty_AddDefinition");

            //Make sure we're authenticated/logged in
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::CustomProperty_AddDefinition");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = AuthenticatedUserId;

            //Make sure we're authorized to access this project
            if (!IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::CustomProperty_AddDefinition");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = AuthorizedProject;

            //Make sure we're authorized
            if (!IsProjectOwner)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::CustomProperty_AddDefinition");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedUpdateCustomProperties);
            }

            //Enforce the primary key being passed empty
            if (remoteCustomProperty.CustomPropertyId != null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::CustomProperty_AddDefinition");
                Logger.Flush();
                throw CreateFault("DataObjectPrimaryKeyNotNull", Resources.Messages.Services_CustomPropertyIdNotNull);
            }

            //Make sure the custom field belongs to the project
            if (remoteCustomProperty.ProjectId != projectId)
            {
                // This check sits before the try block, so the exception does not pass through the
                // error logging below.
                throw new Exception(Resources.Messages.Services_CustomPropertyNotBelongToProject);
            }

            try
            {
                int projectTemplateId = new TemplateManager().RetrieveForProject(projectId).ProjectTemplateId;

                CustomPropertyManager customPropertyManager = new CustomPropertyManager();

                //If we have a custom list, make sure it exists and belongs to the correct project
                if (customListId.HasValue)
                {
                    // When customListId is null no list is looked up and null is passed on to the
                    // definition, so the property is created without a list.
                    CustomPropertyList customList = customPropertyManager.CustomPropertyList_RetrieveById(customListId.Value, false, true, false);
                    if (customList == null)
                    {
                        throw new Exception(Resources.Messages.Services_CustomListDoesNotExist);
                    }
                    // A list whose template differs from the connected project's template is
                    // rejected, so a definition can only point at a list from its own template.
                    if (customList.ProjectTemplateId != projectTemplateId || remoteCustomProperty.ProjectId != projectId)
                    {
                        throw new Exception(Resources.Messages.Services_CustomListNotBelongToProject);
                    }
                }

                // ArtifactTypeId is cast straight to the enum; in C# such a cast succeeds for any
                // integer, including one with no matching enum member.
                var customProperty = customPropertyManager.CustomPropertyDefinition_AddToArtifact(
                    projectTemplateId,
                    (Artifact.ArtifactTypeEnum)remoteCustomProperty.ArtifactTypeId,
                    remoteCustomProperty.CustomPropertyTypeId,
                    remoteCustomProperty.PropertyNumber,
                    remoteCustomProperty.Name,
                    customListId);

                //See if we have any option values
                if (remoteCustomProperty.Options != null && remoteCustomProperty.Options.Count > 0)
                {
                    // Options are stored only after the definition exists, because each one needs
                    // the new definition's CustomPropertyId. A null or empty Options list skips
                    // this step and the definition is created with no options.
                    foreach (RemoteCustomPropertyOption option in remoteCustomProperty.Options)
                    {
                        CustomPropertyOptionValue optionValue = new CustomPropertyOptionValue();
                        optionValue.CustomPropertyOptionId = option.CustomPropertyOptionId;
                        optionValue.CustomPropertyId = customProperty.CustomPropertyId;
                        optionValue.Value = option.Value;
                        customPropertyManager.CustomPropertyOptions_Add(optionValue);
                    }
                }

                //Update the custom property id
                remoteCustomProperty.CustomPropertyId = customProperty.CustomPropertyId;

                // Unlike the other operations, this success path returns without logging an
                // exiting event.
                return remoteCustomProperty;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::CustomProperty_AddDefinition", exception);
                Logger.Flush();
                throw;
            }
        }
        /// <summary>
        /// Deletes one definition by id after checking that it belongs to the connected project's
        /// template. A definition that does not exist, or one from another template, ends in an
        /// exception that is logged and rethrown rather than in a fault.
        /// </summary>
        public void CustomProperty_DeleteDefinition(int customPropertyId)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::CustomProperty_UpdateDefinition");
            //Make sure we're authenticated/logged in
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::CustomProperty_UpdateDefinition");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = AuthenticatedUserId;

            //Make sure we're authorized to access this project
            if (!IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::CustomProperty_UpdateDefinition");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = AuthorizedProject;

            //Make sure we're authorized
            if (!IsProjectOwner)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::CustomProperty_UpdateDefinition");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedUpdateCustomProperties);
            }

            try
            {
                int projectTemplateId = new TemplateManager().RetrieveForProject(projectId).ProjectTemplateId;

                CustomPropertyManager customPropertyManager = new CustomPropertyManager();
                // The definition is read first so that both the not-found case and the template
                // check can be handled before anything is removed.
                var customProperty = customPropertyManager.CustomPropertyDefinition_RetrieveById(customPropertyId, true);
                if (customProperty == null)
                {
                    throw new Exception(Resources.Messages.Services_CustomPropertyDoesNotExist);
                }

                //We need to make sure it belongs to this same template
                if (customProperty.ProjectTemplateId != projectTemplateId)
                {
                    // Because the check compares template ids, a definition from any project that
                    // shares the same template passes it.
                    throw new Exception(Resources.Messages.Services_CustomPropertyNotBelongToProject);
                }

                //Simply remove it
                customPropertyManager.CustomPropertyDefinition_RemoveById(customPropertyId);
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::CustomProperty_UpdateDefinition", exception);
                Logger.Flush();
                throw;
            }
        }
        /// <summary>
        /// Updates the name, deleted flag and option values of an existing definition. The stored
        /// definition is found by template, artifact type and property number taken from the
        /// request, not by the request's CustomPropertyId. When Options is null the stored options
        /// are left as they are; an empty list removes all of them.
        /// </summary>
        public void CustomProperty_UpdateDefinition(RemoteCustomProperty remoteCustomProperty)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::CustomProperty_UpdateDefinition");

            //Make sure we're authenticated/logged in
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::CustomProperty_UpdateDefinition");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = AuthenticatedUserId;

            //Make sure we're authorized to access this project
            if (!IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::CustomProperty_UpdateDefinition");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = AuthorizedProject;

            //Make sure we're authorized
            if (!IsProjectOwner)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::CustomProperty_UpdateDefinition");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedUpdateCustomProperties);
            }

            try
            {
                int projectTemplateId = new TemplateManager().RetrieveForProject(projectId).ProjectTemplateId;

                CustomPropertyManager customPropertyManager = new CustomPropertyManager();
                // Passing the session project's template id means the lookup can only return
                // definitions of that template at this artifact type and property number.
                var customProperty = customPropertyManager.CustomPropertyDefinition_RetrieveForArtifactTypeAtPropertyNumber(projectTemplateId, (Artifact.ArtifactTypeEnum)remoteCustomProperty.ArtifactTypeId, remoteCustomProperty.PropertyNumber, false);
                if (customProperty == null)
                {
                    throw new Exception(Resources.Messages.Services_CustomPropertyDoesNotExist);
                }

                //We need to make sure it belongs to this same template
                if (customProperty.ProjectTemplateId != projectTemplateId)
                {
                    throw new Exception(Resources.Messages.Services_CustomPropertyNotBelongToProject);
                }

                // Change tracking is started before any field is assigned, so that the assignments
                // below are captured for the update call at the end.
                customProperty.StartTracking();
                customProperty.Name = remoteCustomProperty.Name;
                customProperty.IsDeleted = remoteCustomProperty.IsDeleted;


                if (remoteCustomProperty.Options != null)
                {
                    //First look to see if any new/modified custom property option values
                    foreach (RemoteCustomPropertyOption remoteCustomPropertyOption in remoteCustomProperty.Options)
                    {
                        // Options are matched by CustomPropertyOptionId. If the request repeats an
                        // id that is not yet stored, the first entry adds a new option and the
                        // second finds that new option here and overwrites its Value.
                        CustomPropertyOptionValue customPropertyOptionValue = customProperty.Options.FirstOrDefault(o => o.CustomPropertyOptionId == remoteCustomPropertyOption.CustomPropertyOptionId);
                        if (customPropertyOptionValue == null)
                        {
                            //Add the new project template custom property option
                            CustomPropertyOptionValue newOption = new CustomPropertyOptionValue();
                            newOption.CustomPropertyOptionId = remoteCustomPropertyOption.CustomPropertyOptionId;
                            newOption.Value = remoteCustomPropertyOption.Value;
                            customProperty.Options.Add(newOption);
                        }
                        else
                        {
                            // An existing option starts its own tracking before its value changes,
                            // just as the definition does.
                            customPropertyOptionValue.StartTracking();
                            customPropertyOptionValue.Value = remoteCustomPropertyOption.Value;
                        }
                    }

                    //Now we need to see if any of the project template options have been removed
                    List<CustomPropertyOptionValue> removedOptions = new List<CustomPropertyOptionValue>();
                    // Removals are gathered in a separate pass because removing items from a
                    // collection while a foreach walks it throws an InvalidOperationException. For
                    // example, stored options 1, 2, 3 with requested options 1, 4 end as 1 and 4:
                    // option 4 is added above, while 2 and 3 are collected here. Options added
                    // above carry ids from the request, so they are never collected.
                    foreach (var optionValue in customProperty.Options)
                    {
                        if (!remoteCustomProperty.Options.Any(o => o.CustomPropertyOptionId == optionValue.CustomPropertyOptionId))
                        {
                            removedOptions.Add(optionValue);
                        }
                    }
                    foreach (var optionValue in removedOptions)
                    {
                        customProperty.Options.Remove(optionValue);
                    }
                }

                // A single update call saves the name, the deleted flag and all option additions,
                // changes and removals together.
                customPropertyManager.CustomPropertyDefinition_Update(customProperty);
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::CustomProperty_UpdateDefinition");
                Logger.Flush();
            }
            catch (Exception exception)
            {
                // Any failure after authorization, including the not-found and template checks, is
                // logged here with the method name and rethrown unchanged.
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::CustomProperty_UpdateDefinition", exception);
                Logger.Flush();
                throw;
            }
        }
    }
}
