using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Linq;
using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Services.v4_0.DataObjects;
using Branonor.ElsaLix.Web.Services.Utils;
using Branonor.ElsaLix.Web.Services.v4_0.DataObjects.ScheduleApi;
using System.ServiceModel;
using Resources = Branonor.ElsaLix.Resources.Web.Services;

namespace Branonor.ElsaLix.Web.Services.v4_0
{
    /// <summary>
    /// Custom service added as part of Spira v3.7.0 to provide support for importing or exporting artifacts (along
    /// with their history)  and also for allowing the retrieval and manipulation of artifact relationships.
    /// </summary>
    public partial class ImportExport : ServiceBase, IImportExport
    {
        #region Custom Property Service

        #region Create Operations

        /// <summary>
        /// Adds a new definition of a custom property
        /// </summary>
        /// <param name="remoteCustomProperty">The populated data structure to create on the server</param>
        /// <param name="customListId">The optional id of the custom list to use with this property (only valid for list types)</param>
        /// <exception cref="FaultException">Any problems processing the request</exception>
        public RemoteCustomProperty CustomProperty_AddDefinition(RemoteCustomProperty remoteCustomProperty, int? customListId)
        {
            Common.Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::CustomProperty_AddDefinition");

            #region Initial Validation of Input

            //First see if we should check for authentication
            if (!IsAuthenticated)
            {
                Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::CustomProperty_AddDefinition");
                Common.Logger.Flush();
                throw CreateFault(ErrorExceptionTypeEnum.SessionNotAuthenticated, Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = AuthenticatedUserId;

            //Now see if we should check for connection
            if (!IsAuthorized)
            {
                Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::CustomProperty_AddDefinition");
                Common.Logger.Flush();
                throw CreateFault(ErrorExceptionTypeEnum.NotConnectedToProject, Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = AuthorizedProject;

            //Finally check for permissions (must be project-owner)
            if (!IsProjectOwner)
            {
                Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::CustomProperty_AddDefinition");
                Common.Logger.Flush();
                throw CreateFault(ErrorExceptionTypeEnum.AuthorizationViolation, Resources.Messages.Services_NotAuthorizedUpdateCustomProperties);
            }

            //see if the primary key is blank
            if (remoteCustomProperty.CustomPropertyId != null)
            {
                Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::CustomProperty_AddDefinition");
                Common.Logger.Flush();
                throw CreateFault(ErrorExceptionTypeEnum.DataObjectPrimaryKeyNotNull, Resources.Messages.Services_CustomPropertyIdNotNull);
            }

            //Check that the custom property belongs to the project
            if (remoteCustomProperty.ProjectId != projectId)
            {
                throw new Exception(Resources.Messages.Services_CustomPropertyNotBelongToProject);
            }

            #endregion

            //Call the business object to actually add the new custom property definition, using a conccurency-proof method
            try
            {
                //Custom Property Manager
                Business.CustomPropertyManager customPropertyManager = new Business.CustomPropertyManager();

                //Retrieve the project's template Id
                int projectTemplateId = (new Business.TemplateManager()).RetrieveForProject(projectId).ProjectTemplateId;

                //If the custom list is provided, check that it exists and belongs to the project
                if (customListId.HasValue)
                {
                    //Retrieve the specified list, but include custom property references which we will check to roll-up
                    //how many references there are.
                    var customList = customPropertyManager.CustomPropertyList_RetrieveById(customListId.Value, false, true, false);
                    if (customList == null)
                    {
                        throw new Exception(Resources.Messages.Services_CustomListDoesNotExist);
                    }
                    if (customList.ProjectTemplateId != projectTemplateId)
                    {
                        throw new Exception(Resources.Messages.Services_CustomListNotBelongToProject);
                    }
                }

                DataModel.CustomProperty property = customPropertyManager.CustomPropertyDefinition_AddToArtifact(projectTemplateId, (Artifact.ArtifactTypeEnum)remoteCustomProperty.ArtifactTypeId, remoteCustomProperty.CustomPropertyTypeId, remoteCustomProperty.PropertyNumber, remoteCustomProperty.Name, customListId);

                //Now add in any custom-property options (used for custom lists)
                if (remoteCustomProperty.Options != null && remoteCustomProperty.Options.Count > 0)
                {
                    foreach (RemoteCustomPropertyOption remoteOption in remoteCustomProperty.Options)
                    {
                        DataModel.CustomPropertyOptionValue propertyOption = new DataModel.CustomPropertyOptionValue();
                        propertyOption.CustomPropertyOptionId = remoteOption.CustomPropertyOptionId;
                        propertyOption.CustomPropertyId = property.CustomPropertyId;
                        propertyOption.Value = remoteOption.Value;
                        customPropertyManager.CustomPropertyOptions_Add(propertyOption);
                    }
                }

                //Finally update the custom property Id in the returned remote object
                remoteCustomProperty.CustomPropertyId = property.CustomPropertyId;

                return remoteCustomProperty;
            }
            catch (Exception exception)
            {
                Common.Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::CustomProperty_AddDefinition", exception);
                Common.Logger.Flush();
                throw;
            }
        }
        #endregion

        #region Delete Operations

        /// <summary>
        /// Deletes a specific custom property definition
        /// </summary>
        /// <param name="customPropertyId">The id of the custom property to delete</param>
        public void CustomProperty_DeleteDefinition(int customPropertyId)
        {
            Common.Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::CustomProperty_UpdateDefinition");

            #region Initial Validation of Input

            //First see if we should check for authentication
            if (!IsAuthenticated)
            {
                Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::CustomProperty_UpdateDefinition");
                Common.Logger.Flush();
                throw CreateFault(ErrorExceptionTypeEnum.SessionNotAuthenticated, Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = AuthenticatedUserId;

            //Now see if we should check for connection
            if (!IsAuthorized)
            {
                Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::CustomProperty_UpdateDefinition");
                Common.Logger.Flush();
                throw CreateFault(ErrorExceptionTypeEnum.NotConnectedToProject, Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = AuthorizedProject;

            //Finally check for permissions (must be project-owner)
            if (!IsProjectOwner)
            {
                Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::CustomProperty_UpdateDefinition");
                Common.Logger.Flush();
                throw CreateFault(ErrorExceptionTypeEnum.AuthorizationViolation, Resources.Messages.Services_NotAuthorizedUpdateCustomProperties);
            }

            #endregion

            //Call the business object to actually delete the custom property definition
            try
            {
                //Custom Property Manager
                Business.CustomPropertyManager customPropertyManager = new Business.CustomPropertyManager();

                //We first need to get the actual custom property definition so that we can ensure that
                //it belongs to the authorized project.
                DataModel.CustomProperty property = customPropertyManager.CustomPropertyDefinition_RetrieveById(customPropertyId, true);
                if (property == null)
                {
                    throw new Exception(Resources.Messages.Services_CustomPropertyDoesNotExist);
                }

                //Retrieve the project's template Id
                int projectTemplateId = (new Business.TemplateManager()).RetrieveForProject(projectId).ProjectTemplateId;

                //Check that the custom property belongs to the project
                if (property.ProjectTemplateId != projectTemplateId)
                {
                    throw new Exception(Resources.Messages.Services_CustomPropertyNotBelongToProject);
                }

                //Now call the transaction-safe version that also removes any instances of the custom field from all artifacts
                customPropertyManager.CustomPropertyDefinition_RemoveById(customPropertyId);
            }
            catch (Exception exception)
            {
                Common.Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::CustomProperty_UpdateDefinition", exception);
                Common.Logger.Flush();
                throw;
            }
        }
        #endregion

        #region Update Operations

        /// <summary>
        /// Updates an existing custom property definition
        /// </summary>
        /// <param name="remoteCustomProperty">The populated data structure to update</param>
        public void CustomProperty_UpdateDefinition(RemoteCustomProperty remoteCustomProperty)
        {
            Common.Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::CustomProperty_UpdateDefinition");

            #region Initial Validation of Input

            //First see if we should check for authentication
            if (!IsAuthenticated)
            {
                Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::CustomProperty_UpdateDefinition");
                Common.Logger.Flush();
                throw CreateFault(ErrorExceptionTypeEnum.SessionNotAuthenticated, Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = AuthenticatedUserId;

            //Now see if we should check for connection
            if (!IsAuthorized)
            {
                Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::CustomProperty_UpdateDefinition");
                Common.Logger.Flush();
                throw CreateFault(ErrorExceptionTypeEnum.NotConnectedToProject, Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = AuthorizedProject;

            //Finally check for permissions (must be project-owner)
            if (!IsProjectOwner)
            {
                Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::CustomProperty_UpdateDefinition");
                Common.Logger.Flush();
                throw CreateFault(ErrorExceptionTypeEnum.AuthorizationViolation, Resources.Messages.Services_NotAuthorizedUpdateCustomProperties);
            }
            #endregion

            //Call the business object to actually update the custom property definition
            try
            {
                //Custom Property Manager
                Business.CustomPropertyManager customPropertyManager = new Business.CustomPropertyManager();

                //Retrieve the project's template Id
                int projectTemplateId = (new Business.TemplateManager()).RetrieveForProject(projectId).ProjectTemplateId;

                //We first need to get the actual custom property definition so that we can ensure that
                //it belongs to the authorized project.
                DataModel.CustomProperty property = customPropertyManager.CustomPropertyDefinition_RetrieveForArtifactTypeAtPropertyNumber(projectTemplateId, (Artifact.ArtifactTypeEnum)remoteCustomProperty.ArtifactTypeId, remoteCustomProperty.PropertyNumber, false);
                if (property == null)
                {
                    throw new Exception(Resources.Messages.Services_CustomPropertyDoesNotExist);
                }

                //Check that the custom property belongs to the project
                if (property.ProjectTemplateId != projectTemplateId)
                {
                    throw new Exception(Resources.Messages.Services_CustomPropertyNotBelongToProject);
                }

                //Now update the definition with the fields passed in
                property.StartTracking();
                property.Name = remoteCustomProperty.Name;
                property.IsDeleted = remoteCustomProperty.IsDeleted;

                //Now deal with the set of options
                if (remoteCustomProperty.Options != null)
                {
                    //Add any new options that don't already exist
                    foreach (RemoteCustomPropertyOption remoteCustomPropertyOption in remoteCustomProperty.Options)
                    {
                        DataModel.CustomPropertyOptionValue propertyValue = property.Options.FirstOrDefault(o => o.CustomPropertyOptionId == remoteCustomPropertyOption.CustomPropertyOptionId);
                        if (propertyValue == null)
                        {
                            //We need to add it
                            DataModel.CustomPropertyOptionValue option = new DataModel.CustomPropertyOptionValue();
                            option.CustomPropertyOptionId = remoteCustomPropertyOption.CustomPropertyOptionId;
                            option.Value = remoteCustomPropertyOption.Value;
                            property.Options.Add(option);
                        }
                        else
                        {
                            //We need to update it
                            propertyValue.StartTracking();
                            propertyValue.Value = remoteCustomPropertyOption.Value;
                        }
                    }

                    //Remove any options no longer needed
                    List<DataModel.CustomPropertyOptionValue> optionsToRemove = new List<DataModel.CustomPropertyOptionValue>();
                    foreach (DataModel.CustomPropertyOptionValue optionValue in property.Options)
                    {
                        if (!remoteCustomProperty.Options.Any(o => o.CustomPropertyOptionId == optionValue.CustomPropertyOptionId))
                        {
                            //We need to remove it
                            optionsToRemove.Add(optionValue);
                        }
                    }
                    foreach (DataModel.CustomPropertyOptionValue option in optionsToRemove)
                    {
                        property.Options.Remove(option);
                    }
                }

                //Update the definition
                customPropertyManager.CustomPropertyDefinition_Update(property);

                Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::CustomProperty_UpdateDefinition");
                Common.Logger.Flush();
            }
            catch (Exception exception)
            {
                Common.Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::CustomProperty_UpdateDefinition", exception);
                Common.Logger.Flush();
                throw;
            }
        }
        #endregion
        #endregion

        #region Artifact Association Service

        #region Create Operations

        /// <summary>
        /// Makes an association between two artifacts - sets an artifact link between the artifacts
        /// </summary>
        /// <param name="remoteAssociation">Has all the fields for the association to be made</param>
        /// <returns>The association with its new id</returns>
        /// <exception cref="FaultException">Any problems processing the request</exception>
        public RemoteAssociation Association_Create(RemoteAssociation remoteAssociation)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Association_Create");

            #region Initial Validation of Input

            //First make sure that the primary key is null
            if (remoteAssociation.ArtifactLinkId != null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Association_Create");
                Logger.Flush();
                throw CreateFault(ErrorExceptionTypeEnum.DataObjectPrimaryKeyNotNull, Resources.Messages.Services_ArtifactLinkIdNotNull);
            }

            //Next see if we should check for authentication
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Association_Create");
                Logger.Flush();
                throw CreateFault(ErrorExceptionTypeEnum.SessionNotAuthenticated, Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = AuthenticatedUserId;

            //Now see if we should check for connection
            if (!IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Association_Create");
                Logger.Flush();
                throw CreateFault(ErrorExceptionTypeEnum.NotConnectedToProject, Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = AuthorizedProject;

            //Finally check for permissions
            if (ProjectRolePermissions == null || ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRoleId, remoteAssociation.SourceArtifactTypeId, (int)Project.PermissionEnum.Modify) == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Association_Create");
                Logger.Flush();
                throw CreateFault(ErrorExceptionTypeEnum.AuthorizationViolation, Resources.Messages.Services_NotAuthorizedAddAssociations);
            }

            //Make sure the source artifact belongs to the project
            if (!new ArtifactManager().VerifyArtifactExists((Artifact.ArtifactTypeEnum)remoteAssociation.SourceArtifactTypeId, remoteAssociation.SourceArtifactId, projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Association_Create");
                Logger.Flush();
                throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
            }

            #endregion

            #region Data Processing

            try
            {
                //See if the creator is different from the logged-in user
                int creatorId = userId;
                if (remoteAssociation.CreatorId.HasValue)
                {
                    creatorId = remoteAssociation.CreatorId.Value;
                }

                string comment = Common.Strings.MaxLength(remoteAssociation.Comment, 255);

                //See if we set the creation date
                if (remoteAssociation.CreationDate == null)
                {
                    remoteAssociation.CreationDate = DateTime.UtcNow;
                }

                //Add the new association using the business object
                ArtifactLinkManager artifactLinkManager = new ArtifactLinkManager();
                remoteAssociation.ArtifactLinkId = artifactLinkManager.Insert(
                    projectId,
                    (Artifact.ArtifactTypeEnum)remoteAssociation.SourceArtifactTypeId,
                    remoteAssociation.SourceArtifactId,
                    (Artifact.ArtifactTypeEnum)remoteAssociation.DestArtifactTypeId,
                    remoteAssociation.DestArtifactId,
                    creatorId,
                    comment,
                    remoteAssociation.CreationDate.Value,
                    ArtifactLink.ArtifactLinkTypeEnum.Related);
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Association_Create", exception);
                Logger.Flush();
                throw ConvertExceptions(exception);
            }

            #endregion

            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Association_Create");
            Logger.Flush();

            return remoteAssociation;
        }
        #endregion

        #region Update Operations

        /// <summary>
        /// Updates the artifact link
        /// </summary>
        /// <param name="remoteAssociation">The artifact link model object you're updating</param>
        /// <exception cref="FaultException">Any problems processing the request</exception>
        public void Association_Update(RemoteAssociation remoteAssociation)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Incident_Update");

            #region Initial Validation of Input

            //First make sure that the primary key is not null
            if (remoteAssociation.ArtifactLinkId == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Incident_Update");
                Logger.Flush();
                throw CreateFault(ErrorExceptionTypeEnum.ArgumentMissing, Resources.Messages.Services_ArtifactLinkIdMissing);
            }

            //Next make sure that the primary key is not a read-only one (-ve number)
            if (remoteAssociation.ArtifactLinkId < 0)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Incident_Update");
                Logger.Flush();
                throw CreateFault(ErrorExceptionTypeEnum.InvalidArgument, Resources.Messages.Services_ArtifactLinkReadOnly);
            }

            //Next see if we should check for authentication
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Incident_Update");
                Logger.Flush();
                throw CreateFault(ErrorExceptionTypeEnum.SessionNotAuthenticated, Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = AuthenticatedUserId;

            //Now see if we should check for connection
            if (!IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Incident_Update");
                Logger.Flush();
                throw CreateFault(ErrorExceptionTypeEnum.NotConnectedToProject, Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = AuthorizedProject;

            //Finally check for permissions
            if (ProjectRolePermissions == null || ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRoleId, remoteAssociation.SourceArtifactTypeId, (int)Project.PermissionEnum.Modify) == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Incident_Update");
                Logger.Flush();
                throw CreateFault(ErrorExceptionTypeEnum.AuthorizationViolation, Resources.Messages.Services_NotAuthorizedAddAssociations);
            }
            #endregion

            //Use the business object to perform the actual update
            try
            {
                ArtifactLinkManager artifactLinkManager = new ArtifactLinkManager();
                //We cannot just update the data-object directly since we don't know which fields the client passed
                //Instead we need to retrieve the full bizobj object and then just update the relevant non-null fields
                ArtifactLink artifactLink = artifactLinkManager.RetrieveById(remoteAssociation.ArtifactLinkId.Value);
                //Make sure the stored association starts from an artifact of this project that we may modify
                if (!new ArtifactManager().VerifyArtifactExists((Artifact.ArtifactTypeEnum)artifactLink.SourceArtifactTypeId, artifactLink.SourceArtifactId, projectId))
                {
                    throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                }
                if (ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRoleId, artifactLink.SourceArtifactTypeId, (int)Project.PermissionEnum.Modify) == null)
                {
                    throw CreateFault(ErrorExceptionTypeEnum.AuthorizationViolation, Resources.Messages.Services_NotAuthorizedAddAssociations);
                }
                UpdateFunctions.UpdateAssociationData(artifactLink, remoteAssociation);

                //Now update the artifact link
                artifactLinkManager.Update(artifactLink, userId);
            }
            catch (Exception exception)
            {
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Incident_Update", exception.Message);
                //Convert the exception to a service fault
                throw ConvertExceptions(exception);
            }
        }
        #endregion

        #region Retrieve Operations

        /// <summary>
        /// Retrieves a list of all artifact relationships for the specified artifact
        /// </summary>
        /// <param name="artifactTypeId">The id of the artifact type of the artifact of interest</param>
        /// <param name="artifactId">The id of the artifact of interest</param>
        /// <param name="remoteFilters">Any filters to apply to the list</param>
        /// <param name="remoteSort">The sort to use on the list</param>
        /// <returns>List of matching relationships</returns>
        /// <exception cref="FaultException">Any problems processing the request</exception>
        public List<RemoteAssociation> Association_RetrieveForArtifact(int artifactTypeId, int artifactId, List<RemoteFilter> remoteFilters, RemoteSort remoteSort)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Association_RetrieveForArtifact");

            #region Initial Validation of Input

            //First make sure that we were passed a sort
            if (remoteSort == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Association_RetrieveForArtifact");
                Logger.Flush();
                throw CreateFault(ErrorExceptionTypeEnum.ArgumentMissing, Resources.Messages.Services_SortMissing);
            }

            //Next see if we should check for authentication
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Association_RetrieveForArtifact");
                Logger.Flush();
                throw CreateFault(ErrorExceptionTypeEnum.SessionNotAuthenticated, Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = AuthenticatedUserId;

            //Now see if we should check for connection
            if (!IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Association_RetrieveForArtifact");
                Logger.Flush();
                throw CreateFault(ErrorExceptionTypeEnum.NotConnectedToProject, Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = AuthorizedProject;

            //Finally check for permissions
            if (ProjectRolePermissions == null || ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRoleId, artifactTypeId, (int)Project.PermissionEnum.View) == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Association_RetrieveForArtifact");
                Logger.Flush();
                throw CreateFault(ErrorExceptionTypeEnum.AuthorizationViolation, Resources.Messages.Services_NotAuthorizedViewAssociations);
            }

            //Make sure the artifact belongs to the project
            if (!new ArtifactManager().VerifyArtifactExists((Artifact.ArtifactTypeEnum)artifactTypeId, artifactId, projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Association_RetrieveForArtifact");
                Logger.Flush();
                throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
            }
            #endregion

            //Next we need to use the business object to get the relationships
            try
            {
                //Get the filters into a hashtable. First need to convert them to a non-generic collection
                Hashtable filters = PopulationFunctions.PopulateFilters(remoteFilters);

                //Next get the data we actually need
                List<ArtifactLinkView> artifactLinks = new ArtifactLinkManager().RetrieveByArtifactId(
                    (Artifact.ArtifactTypeEnum)artifactTypeId,
                    artifactId,
                    remoteSort.PropertyName,
                    remoteSort.SortAscending,
                    filters,
                    0);

                //Now we need to update the remote list
                List<RemoteAssociation> remoteAssociations = new List<RemoteAssociation>();
                foreach (ArtifactLinkView artifactLink in artifactLinks)
                {
                    RemoteAssociation link = new RemoteAssociation();
                    link.ArtifactLinkId = artifactLink.ArtifactLinkId;
                    link.SourceArtifactId = artifactId;
                    link.SourceArtifactTypeId = artifactTypeId;
                    link.DestArtifactId = artifactLink.ArtifactId;
                    link.DestArtifactTypeId = artifactLink.ArtifactTypeId;
                    link.CreatorId = artifactLink.CreatorId;
                    link.Comment = artifactLink.Comment;
                    link.CreationDate = artifactLink.CreationDate;
                    link.DestArtifactName = artifactLink.ArtifactName;
                    link.DestArtifactTypeName = artifactLink.ArtifactTypeName;
                    link.CreatorName = artifactLink.CreatorName;
                    remoteAssociations.Add(link);
                }
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Association_RetrieveForArtifact");
                Logger.Flush();
                return remoteAssociations;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Association_RetrieveForArtifact", exception);
                //Convert the exception to a service fault
                throw ConvertExceptions(exception);
            }
        }
        #endregion

        #endregion

        #region Artifact Document Service

        #region Retrieve Operations

        /// <summary>
        /// Retrieves a list of documents in a folder - all parameters except the folder are optional
        /// </summary>
        /// <param name="folderId">The id of the folder that you want to filter on</param>
        /// <param name="remoteFilters">Any filters to apply to the list</param>
        /// <param name="remoteSort">The sort to use on the list</param>
        /// <param name="startingRow">Which row to start retrieving from</param>
        /// <param name="numberRows">How many rows to retrieve</param>
        /// <returns>List of matching documents</returns>
        /// <exception cref="FaultException">Any problems processing the request</exception>
        /// <remarks>To get all documents, just pass a null list of filters</remarks>
        public List<RemoteDocument> Document_RetrieveForFolder(int folderId, List<RemoteFilter> remoteFilters, RemoteSort remoteSort, int startingRow, int numberRows)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Document_RetrieveForFolder");

            #region Initial Validation of Input

            //First make sure that we were passed a sort
            if (remoteSort == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Document_RetrieveForFolder");
                Logger.Flush();
                throw CreateFault(ErrorExceptionTypeEnum.ArgumentMissing, Resources.Messages.Services_SortMissing);
            }

            //Next see if we should check for authentication
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Document_RetrieveForFolder");
                Logger.Flush();
                throw CreateFault(ErrorExceptionTypeEnum.SessionNotAuthenticated, Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = AuthenticatedUserId;

            //Now see if we should check for connection
            if (!IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Document_RetrieveForFolder");
                Logger.Flush();
                throw CreateFault(ErrorExceptionTypeEnum.NotConnectedToProject, Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = AuthorizedProject;

            //Finally check for permissions
            if (ProjectRolePermissions == null || ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRoleId, (int)Artifact.ArtifactTypeEnum.Document, (int)Project.PermissionEnum.View) == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Document_RetrieveForFolder");
                Logger.Flush();
                throw CreateFault(ErrorExceptionTypeEnum.AuthorizationViolation, Resources.Messages.Services_NotAuthorizedViewArtifact);
            }

            #endregion

            //Next we need to use the business object to get the actual set of data
            try
            {
                //Get the filters into a hashtable. First need to convert them to a non-generic collection
                Hashtable filters = PopulationFunctions.PopulateFilters(remoteFilters);

                //Next get the set of artifacts we're interested in
                AttachmentManager attachmentManager = new AttachmentManager();
                List<ProjectAttachmentView> attachments = attachmentManager.RetrieveForProject(projectId, folderId, remoteSort.PropertyName, remoteSort.SortAscending, startingRow, numberRows, filters, 0);

                //Now we need to update the remote list
                List<RemoteDocument> remoteAttachments = new List<RemoteDocument>();
                foreach (ProjectAttachmentView attachmentView in attachments)
                {
                    RemoteDocument document = new RemoteDocument();
                    PopulationFunctions.PopulateDocument(document, attachmentView);
                    remoteAttachments.Add(document);
                }
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Document_RetrieveForFolder");
                Logger.Flush();
                return remoteAttachments;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Document_RetrieveForFolder", exception);
                //Convert the exception to a service fault
                throw ConvertExceptions(exception);
            }
        }
        #endregion

        #endregion
    }
}
