using System;
using System.Collections.Generic;

using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Services.v6_0.DataObjects;
using Branonor.ElsaLix.Common;
using Resources;

namespace Branonor.ElsaLix.Web.Services.v6_0
{
    public partial class SoapService
    {
        /// <summary>
        /// Retrieves the specified project's list of custom properties of the specified type
        /// </summary>
        /// <param name="credentials">The credentials to be used for retrieving data about a user</param>
        /// <param name="projectTemplateId">The id of the project template to retrieve for</param>
        /// <param name="artifactTypeId">The artifact type</param>
        /// <param name="includeDeleted">Should we include deleted custom properties</param>
        /// <returns>The list of custom property definitions</returns>
        public List<RemoteCustomProperty> CustomProperty_RetrieveForArtifactType(RemoteCredentials credentials, int projectTemplateId, int artifactTypeId, bool includeDeleted)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::CustomProperty_RetrieveForArtifactType");
            if (!IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::CustomProperty_RetrieveForArtifactType");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Messages.Services_SessionNotAuthenticated);
            }

            //Make sure the user belongs to this project template - return permission denied if not
            TemplateManager templateManager = new TemplateManager();
            // Custom properties are defined per template, so access is checked against the
            // template rather than a project, using IsAuthorizedToViewTemplate.
            if (!templateManager.IsAuthorizedToViewTemplate(credentials.UserId, projectTemplateId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::CustomProperty_RetrieveForArtifactType");
                Logger.Flush();
                throw CreateFault("NotConnectedToProjectTemplate", string.Format(Messages.WebPartBase_NotAuthorizedForProjectTemplate, projectTemplateId));
            }

            try
            {
                //First get the custom property list
                CustomPropertyManager customPropertyManager = new CustomPropertyManager();
                // The integer from the client is cast straight to the enum without validation, so
                // an unknown value is passed on to the manager as it stands.
                List<CustomProperty> customProperties = customPropertyManager.CustomPropertyDefinition_RetrieveForArtifactType(projectTemplateId, (Artifact.ArtifactTypeEnum)artifactTypeId, false, includeDeleted, false);

                //Now return the remote version
                List<RemoteCustomProperty> remoteCustomProperties = new List<RemoteCustomProperty>();
                foreach (CustomProperty customProperty in customProperties)
                {
                    RemoteCustomProperty remoteCustomProperty = new RemoteCustomProperty(customProperty);

                    //Now get the related custom values
                    if (customProperty.CustomPropertyListId.HasValue)
                    {
                        // The list for each property is fetched through the public service method,
                        // so it repeats the authentication, template check and logging once per
                        // property that has a list.
                        remoteCustomProperty.CustomList = CustomProperty_RetrieveCustomListById(credentials, projectTemplateId, customProperty.CustomPropertyListId.Value);
                    }
                    else
                    {
                        // Properties without a list carry an explicit null CustomList, which
                        // clients should treat as having no value list.
                        remoteCustomProperty.CustomList = null;
                    }

                    //Add to the collection
                    remoteCustomProperties.Add(remoteCustomProperty);
                }

                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::CustomProperty_RetrieveForArtifactType");
                Logger.Flush();
                return remoteCustomProperties;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::CustomProperty_RetrieveForArtifactType", exception);
                // Unlike the Project methods, the error path here logs without flushing.
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Retrieves the specified custom list
        /// </summary>
        /// <param name="credentials">The credentials to be used for retrieving data about a user</param>
        /// <param name="projectTemplateId">The id of the project template to retrieve for</param>
        /// <param name="customListId">The id of the custom list we're retrieving</param>
        /// <returns>The custom list definition</returns>
        public RemoteCustomList CustomProperty_RetrieveCustomListById(RemoteCredentials credentials, int projectTemplateId, int customListId)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::CustomProperty_RetrieveCustomListById");
            if (!IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::CustomProperty_RetrieveCustomListById");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Messages.Services_SessionNotAuthenticated);
            }

            //Make sure the user belongs to this project template - return permission denied if not
            TemplateManager templateManager = new TemplateManager();
            if (!templateManager.IsAuthorizedToViewTemplate(credentials.UserId, projectTemplateId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::CustomProperty_RetrieveCustomListById");
                Logger.Flush();
                throw CreateFault("NotConnectedToProjectTemplate", string.Format(Messages.WebPartBase_NotAuthorizedForProjectTemplate, projectTemplateId));
            }

            try
            {
                //First get the custom property list
                CustomPropertyManager customPropertyManager = new CustomPropertyManager();
                // The list is loaded together with its values, since those values are copied into
                // the result below.
                CustomPropertyList customPropertyList = customPropertyManager.CustomPropertyList_RetrieveById(customListId, true, true, false);
                if (customPropertyList == null)
                {
                    // A missing list and a list from another template both raise plain exceptions,
                    // which the catch below hands to ConvertExceptions.
                    throw new Exception(Messages.Services_CustomListDoesNotExist);
                }
                // Without this check, a user allowed to view one template could read any
                // template's list just by knowing its id.
                if (customPropertyList.ProjectTemplateId != projectTemplateId)
                {
                    throw new Exception(Messages.Services_CustomListNotBelongToProject);
                }

                //Now return the remote version
                RemoteCustomList remoteCustomList = new RemoteCustomList(customPropertyList);

                // Values is always a fresh list, so a custom list with no values comes back with
                // an empty collection rather than null.
                remoteCustomList.Values = new List<RemoteCustomListValue>();
                foreach (CustomPropertyValue customPropertyValue in customPropertyList.Values)
                {
                    RemoteCustomListValue remoteCustomListValue = new RemoteCustomListValue(customPropertyValue);
                    remoteCustomList.Values.Add(remoteCustomListValue);
                }

                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::CustomProperty_RetrieveCustomListById");
                Logger.Flush();
                return remoteCustomList;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::CustomProperty_RetrieveCustomListById", exception);
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Retrieves the specified project's list of custom property lists
        /// </summary>
        /// <param name="credentials">The credentials to be used for retrieving data about a user</param>
        /// <param name="projectTemplateId">The id of the project template to retrieve for</param>
        /// <returns>The list of custom property lists</returns>
        /// <remarks>Does not return the custom property lists for the project group</remarks>
        public List<RemoteCustomList> CustomProperty_RetrieveCustomLists(RemoteCredentials credentials, int projectTemplateId)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::CustomProperty_RetrieveCustomLists");
            if (!IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::CustomProperty_RetrieveCustomLists");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Messages.Services_SessionNotAuthenticated);
            }

            //Make sure the user belongs to this project template - return permission denied if not
            TemplateManager templateManager = new TemplateManager();
            if (!templateManager.IsAuthorizedToViewTemplate(credentials.UserId, projectTemplateId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::CustomProperty_RetrieveCustomLists");
                Logger.Flush();
                throw CreateFault("NotConnectedToProjectTemplate", string.Format(Messages.WebPartBase_NotAuthorizedForProjectTemplate, projectTemplateId));
            }

            try
            {
                //First get the custom property list
                CustomPropertyManager customPropertyManager = new CustomPropertyManager();
                // Only the list headers are converted, not their values; clients call
                // CustomProperty_RetrieveCustomListById to get the values of a particular list.
                List<CustomPropertyList> customPropertyLists = customPropertyManager.CustomPropertyList_RetrieveForProjectTemplate(projectTemplateId, false, false);

                //Now return the remote version
                List<RemoteCustomList> remoteCustomLists = new List<RemoteCustomList>();
                foreach (CustomPropertyList customPropertyList in customPropertyLists)
                {
                    RemoteCustomList remoteCustomList = new RemoteCustomList(customPropertyList);
                    remoteCustomLists.Add(remoteCustomList);
                }

                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::CustomProperty_RetrieveCustomLists");
                Logger.Flush();
                return remoteCustomLists;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::CustomProperty_RetrieveCustomLists", exception);
                throw ConvertExceptions(exception);
            }
        }
    }
}
