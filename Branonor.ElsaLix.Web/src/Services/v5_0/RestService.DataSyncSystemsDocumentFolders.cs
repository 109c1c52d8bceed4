/*
 * Exposes REST operations for registering and updating data-sync plugins, recording the outcome of
 * their runs and writing their events to the database log, plus read and create operations for a
 * project's document types and folders. Each operation first rejects an unauthenticated caller or
 * one with no user id. Depending on the operation, it then checks that the user is a system
 * administrator or a member of the requested project. The route string ids are converted to
 * integers, and the call is forwarded to a new business manager. Returned data objects are filled
 * through PopulationFunctions or UpdateFunctions. Entering and exiting events bracket most calls,
 * and the logger is flushed before most early exits.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.ServiceModel.Web;

using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Services.Rest;
using Branonor.ElsaLix.Web.Services.v5_0.DataObjects;
using Artifact = Branonor.ElsaLix.DataModel.Artifact;
using Project = Branonor.ElsaLix.DataModel.Project;
using RemoteDataSyncSystem = Branonor.ElsaLix.Web.Services.v5_0.DataObjects.RemoteDataSyncSystem;
using DataModel = global::Branonor.ElsaLix.DataModel;

namespace Branonor.ElsaLix.Web.Services.v5_0
{
    /// <summary>
    /// Provides support for data synchronization
    /// </summary>
    public partial class RestService
    {
        #region Operations

        /// <summary>
        /// Creates a new data-sync plugin
        /// </summary>
        /// <param name="remoteDataSyncSystem">The data sync system to create</param>
        /// <returns>The created data sync system</returns>
        public RemoteDataSyncSystem DataSyncSystem_Create(RemoteDataSyncSystem remoteDataSyncSystem)
        {
            // Used as the suffix of the logger source name, so every log entry for this call reads
            // RestService::DataSyncSystem_Create.
            const string METHOD_NAME = "DataSyncSystem_Create";

            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME);

            // Authentication is checked before any database access, so an anonymous request never
            // reaches the manager classes.
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            // A session can be authenticated but still carry no user id; that case is rejected the
            // same way, because the user lookup below needs a value.
            int? userId = this.AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            // The user lookup runs in its own try block so that a missing user record, reported as
            // ArtifactNotExistsException, becomes a plain 401 instead of a conversion through
            // ConvertExceptions.
            try
            {
                //Confirm the user belongs to any project with Administration permission or is a system administrator
                UserManager userManager = new UserManager();
                User user = userManager.GetUserById(userId.Value, false);
                // Only a user whose profile is marked admin and who is active, approved and not
                // locked passes; a null user fails the first test before any property is read.
                if (user == null || !user.Profile.IsAdmin || !user.IsActive || !user.IsApproved || user.IsLocked)
                {
                    throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedCreateUsers, HttpStatusCode.Unauthorized);
                }
            }
            catch (ArtifactNotExistsException)
            {
                // Re-thrown without a message body, so the caller cannot tell a missing account
                // from a rejected one.
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Actually calls the creation function, returning a custom error if the name is not unique
            try
            {
                // Plugins are matched by Name: a second create with the same Name inserts nothing
                // and returns the record already stored.
                DataMappingManager dataMappingManager = new DataMappingManager();
                //Logic Change - If the data sync system already exists (same plugin name), ignore this error and return the existing one unchanged
                DataSyncSystem existingDataSyncSystem = dataMappingManager.RetrieveDataSyncSystemByName(remoteDataSyncSystem.Name);
                // When a match exists, PopulateDataSyncSystem writes the stored values onto the
                // request object, so any differing DisplayName, connection or custom fields sent
                // by the caller are dropped, not saved. For example, re-sending an existing Name
                // with a new ConnectionString returns the old ConnectionString.
                if (existingDataSyncSystem != null)
                {
                    // Return the stored fields
                    PopulationFunctions.PopulateDataSyncSystem(remoteDataSyncSystem, existingDataSyncSystem);
                }
                else
                {
                    // Insert DataSyncSystem
                    int dataSyncSystemId = dataMappingManager.InsertDataSyncSystem(remoteDataSyncSystem.Name, remoteDataSyncSystem.DisplayName,
                        remoteDataSyncSystem.Description,
                        remoteDataSyncSystem.ConnectionString, remoteDataSyncSystem.Login, remoteDataSyncSystem.Password,
                        remoteDataSyncSystem.TimeOffsetHours, remoteDataSyncSystem.AutoMapUsers, remoteDataSyncSystem.Custom01,
                        remoteDataSyncSystem.Custom02, remoteDataSyncSystem.Custom03, remoteDataSyncSystem.Custom04, remoteDataSyncSystem.Custom05,
                        true);

                    // Return newly created dataSyncSystem
                    remoteDataSyncSystem.DataSyncSystemId = dataSyncSystemId;
                }

                // Reached on both the existing and the inserted path; after an insert the returned
                // object is the caller's own input with only DataSyncSystemId filled in from the
                // new row.
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                return remoteDataSyncSystem;
            }
            catch (WebFaultException)
            {
                // A non-generic WebFaultException is passed through unchanged so its status code
                // survives instead of being rewritten by ConvertExceptions.
                throw;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME, exception);
                Logger.Flush();
                // All other failures are logged with the exception and mapped by ConvertExceptions
                // into the fault the client receives.
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Updates a data-sync plugin
        /// </summary>
        /// <param name="data_sync_system_id">The ID of the plugin to udpate</param>
        /// <param name="remoteDataSyncSystem">The updated properties</param>
        public void DataSyncSystem_Update(string data_sync_system_id,
            RemoteDataSyncSystem remoteDataSyncSystem)
        {
            // Same logging prefix pattern as the create operation, naming this update call.
            const string METHOD_NAME = "DataSyncSystem_Update";

            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME);

            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            int? userId = this.AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Validate parameters
            int dataSyncSystemId = RestUtils.ConvertToInt32(data_sync_system_id, "data_sync_system_id");

            // The id was converted before this point, outside any try block, so a conversion
            // failure reaches the caller without being logged or converted by this method.
            try
            {
                //Confirm the user belongs to any project with Administration permission or is a system administrator
                UserManager userManager = new UserManager();
                User user = userManager.GetUserById(userId.Value, false);
                // Same administrator test as the create operation: admin profile, active, approved
                // and not locked.
                if (user == null || !user.Profile.IsAdmin || !user.IsActive || !user.IsApproved || user.IsLocked)
                {
                    throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedCreateUsers, HttpStatusCode.Unauthorized);
                }
            }
            catch (ArtifactNotExistsException)
            {
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Actually calls the update function, returning a custom error if the name is not unique
            try
            {
                // The route id wins over any DataSyncSystemId in the body, because it is written
                // onto the request object before the stored record is loaded.
                DataMappingManager dataMappingManager = new DataMappingManager();

                //Get the existing record
                remoteDataSyncSystem.DataSyncSystemId = dataSyncSystemId;
                // The stored entity is loaded first and then changed, so UpdateDataSyncSystem can
                // copy the request fields onto a tracked record before it is saved.
                DataSyncSystem dataSyncSystem = dataMappingManager.RetrieveDataSyncSystemById(dataSyncSystemId);

                //Update the record
                UpdateFunctions.UpdateDataSyncSystem(dataSyncSystem, remoteDataSyncSystem);
                // Persists the merged entity; failures here, including a missing id from the
                // retrieve above, go to the general catch and through ConvertExceptions.
                dataMappingManager.UpdateDataSyncSystem(dataSyncSystem);

                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME);
                Logger.Flush();
            }
            catch (WebFaultException)
            {
                // Keeps the status code of a non-generic WebFaultException instead of converting
                // it.
                throw;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME, exception);
                Logger.Flush();
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Marks a plugin as failing
        /// </summary>
        /// <param name="data_sync_system_id">The plugin id</param>
        /// <remarks>This is used so an administrator can see which plugins are defined but failing</remarks>
        public void DataSyncSystem_SaveRunFailure(string data_sync_system_id)
        {
            // Used only for the logger source name of this run-failure call.
            const string METHOD_NAME = "DataSyncSystem_SaveRunFailure";

            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME);

            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            // Unlike create and update, the run-status operations need only an authenticated user
            // id; there is no administrator check.
            if (this.AuthenticatedUserId == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Extract the params
            int dataSyncSystemId = RestUtils.ConvertToInt32(data_sync_system_id, "data_sync_system_id");

            //Call the business method
            new DataMappingManager().SaveRunFailure(dataSyncSystemId);

            // There is no try block in this method, so an exception from conversion or from
            // SaveRunFailure leaves without the exiting event or any error log here.
            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME);
            Logger.Flush();
        }

        /// <summary>
        /// Saves the last successful run of a plugin
        /// </summary>
        /// <param name="data_sync_system_id">The plugin id</param>
        /// <param name="lastRunDate">The last successful run date</param>
        public void DataSyncSystem_SaveRunSuccess(string data_sync_system_id, DateTime lastRunDate)
        {
            // Used only for the logger source name of this run-success call.
            const string METHOD_NAME = "DataSyncSystem_SaveRunSuccess";

            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME);

            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            // Any authenticated user with an id may record a successful run; no role is checked.
            if (this.AuthenticatedUserId == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Extract the params
            int dataSyncSystemId = RestUtils.ConvertToInt32(data_sync_system_id, "data_sync_system_id");

            //Call the business method
            new DataMappingManager().SaveRunSuccess(dataSyncSystemId, lastRunDate);

            // As with the failure call, exceptions from the business method propagate unlogged by
            // this method, and the exiting event is written only on success.
            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME);
            Logger.Flush();
        }

        /// <summary>
        /// Saves the last run of a plugin that completed with warnings
        /// </summary>
        /// <param name="data_sync_system_id">The plugin id</param>
        /// <param name="lastRunDate">The last run date</param>
        public void DataSyncSystem_SaveRunWarning(string data_sync_system_id, DateTime lastRunDate)
        {
            // Used only for the logger source name of this run-warning call.
            const string METHOD_NAME = "DataSyncSystem_SaveRunWarning";

            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME);

            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            // Only authentication and a user id are required to record a warning run.
            if (this.AuthenticatedUserId == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Extract the params
            int dataSyncSystemId = RestUtils.ConvertToInt32(data_sync_system_id, "data_sync_system_id");

            //Call the business method
            new DataMappingManager().SaveRunWarning(dataSyncSystemId, lastRunDate);

            // Logged and flushed only when SaveRunWarning returns normally.
            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME);
            Logger.Flush();
        }

        /// <summary>
        /// Writes a new event to the EventLog
        /// </summary>
        /// <param name="remoteEvent">The event details</param>
        public void DataSyncSystem_WriteEvent(RemoteEvent remoteEvent)
        {
            // Also forms the source name stored with the event, as
            // DataSync::DataSyncSystem_WriteEvent, separate from the RestService prefix used for
            // tracing.
            const string METHOD_NAME = "DataSyncSystem_WriteEvent";

            // No entering event is logged for this operation, but an exiting event is still
            // written on the rejection paths.
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            // A user id is required even though it is not used when writing the event.
            if (this.AuthenticatedUserId == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Write the event
            try
            {
                // The numeric EventLogEntryType from the client is cast directly to the
                // System.Diagnostics enum, and the null is cast to Type so the compiler can pick
                // the overload whose parameter is a Type. Entries are tagged with the category
                // Data Synchronization.
                Logger.WriteToDatabase("DataSync::" + METHOD_NAME, remoteEvent.Message, remoteEvent.Details, (System.Diagnostics.EventLogEntryType)remoteEvent.EventLogEntryType, (Type)null, "Data Synchronization");
            }
            catch (Exception)
            {
                //Ignore, most likely because the log is full
            }
        }

        /// <summary>
        /// Retrieves the list of document/attachment types for the specific project
        /// </summary>
        /// <param name="project_id">The id of the project to retrieve</param>
        /// <param name="active_only">Do we only want the active items</param>
        public List<RemoteDocumentType> Document_RetrieveTypes(string project_id, string active_only)
        {
            // Used only for the logger source name of this document-type lookup.
            const string METHOD_NAME = "Document_RetrieveTypes";

            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME);

            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            int? userId = this.AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Make sure the user is member of the project
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            // active_only is parsed before the membership check, so both route values must convert
            // before access is tested.
            bool activeOnly = RestUtils.ConvertToBoolean(active_only, "active_only");
            ProjectManager projectManager = new ProjectManager();
            // Membership is tested against the full list of projects returned for the user; a
            // project id absent from that list gives a 401 whose message includes the id.
            List<ProjectForUserView> userProjects = projectManager.RetrieveForUser(userId.Value);
            if (!userProjects.Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                string errorMessage = String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId);
                throw new WebFaultException<string>(errorMessage, HttpStatusCode.Unauthorized);
            }

            try
            {
                //Get the project's template (to ensure they are globally available)
                TemplateManager templateManager = new TemplateManager();
                // Document types are stored per project template, not per project, so projects
                // that share a template get the same list.
                ProjectTemplate template = templateManager.RetrieveForProject(projectId);
                int templateId = template.ProjectTemplateId;

                //Call the business method
                AttachmentManager attachmentManager = new AttachmentManager();
                // activeOnly decides whether inactive types are returned; the template id comes
                // from the lookup above.
                List<DataModel.DocumentType> documentTypes = attachmentManager.RetrieveDocumentTypes(templateId, activeOnly);

                //Populate a new web service object
                List<RemoteDocumentType> remoteDocumentTypes = new List<RemoteDocumentType>();
                // An empty result from the manager gives an empty list, not an error.
                foreach (DataModel.DocumentType documentType in documentTypes)
                {
                    RemoteDocumentType remoteDocumentType = new RemoteDocumentType();
                    // The requested projectId is passed in so each returned type carries the
                    // project the caller asked about, not only the template it came from.
                    PopulationFunctions.PopulateDocumentType(projectId, remoteDocumentType, documentType);
                    remoteDocumentTypes.Add(remoteDocumentType);
                }

                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                return remoteDocumentTypes;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME, exception);
                // Every failure inside the try, including a project with no template, is returned
                // as 400 with the exception message; the logger is not flushed on this path.
                throw new WebFaultException<string>(exception.Message, HttpStatusCode.BadRequest);
            }
        }

        /// <summary>
        /// Retrieves a list of all the document/attachment folders in the specified project
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <returns>List of folders</returns>
        public List<RemoteDocumentFolder> Document_RetrieveFolders(string project_id)
        {
            // Used only for the logger source name of this folder-list call.
            const string METHOD_NAME = "Document_RetrieveFolders";

            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME);

            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            if (this.AuthenticatedUserId == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Extract the project id
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");

            //Make sure the user is member of the project
            ProjectManager projectManager = new ProjectManager();
            // The user id read here was tested for null just above, so .Value is safe from that
            // check onward.
            List<ProjectForUserView> userProjects = projectManager.RetrieveForUser(this.AuthenticatedUserId.Value);
            // Non-members get 401 before any folder data is read.
            if (!userProjects.Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                string errorMessage = String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId);
                throw new WebFaultException<string>(errorMessage, HttpStatusCode.Unauthorized);
            }

            try
            {
                //Call the business method
                AttachmentManager attachmentManager = new AttachmentManager();
                // The manager returns the project's folders as hierarchy rows; each row is mapped
                // one to one below, so order and count follow the manager's result.
                List<Branonor.ElsaLix.DataModel.ProjectAttachmentFolderHierarchy> attachmentFolders = attachmentManager.RetrieveFoldersByProjectId(projectId);

                //Populate a new web service object
                List<RemoteDocumentFolder> remoteDocumentFolders = new List<RemoteDocumentFolder>();
                foreach (Branonor.ElsaLix.DataModel.ProjectAttachmentFolderHierarchy attachmentFolder in attachmentFolders)
                {
                    RemoteDocumentFolder remoteDocumentFolder = new RemoteDocumentFolder();
                    // Uses the PopulateDocumentFolder overload that takes a hierarchy row.
                    PopulationFunctions.PopulateDocumentFolder(remoteDocumentFolder, attachmentFolder);
                    remoteDocumentFolders.Add(remoteDocumentFolder);
                }

                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                return remoteDocumentFolders;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME, exception);
                // Any failure while reading or mapping becomes a 400 carrying the exception
                // message.
                throw new WebFaultException<string>(exception.Message, HttpStatusCode.BadRequest);
            }
        }

        /// <summary>
        /// Retrieves a document/attachment folder by its id
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="folder_id">The ID of the folder</param>
        /// <returns>The folder</returns>
        public RemoteDocumentFolder Document_RetrieveFolderById(string project_id, string folder_id)
        {
            // Used only for the logger source name of this single-folder lookup.
            const string METHOD_NAME = "Document_RetrieveFolderById";

            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME);

            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            if (this.AuthenticatedUserId == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Extract the parameters
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            // Both ids are converted before the membership check.
            int folderId = RestUtils.ConvertToInt32(folder_id, "folder_id");

            //Make sure the user is member of the project
            ProjectManager projectManager = new ProjectManager();
            List<ProjectForUserView> userProjects = projectManager.RetrieveForUser(this.AuthenticatedUserId.Value);
            // A project the user does not belong to gives 401, before the folder id is looked at.
            if (!userProjects.Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                string errorMessage = String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId);
                throw new WebFaultException<string>(errorMessage, HttpStatusCode.Unauthorized);
            }

            try
            {
                //Call the business method
                AttachmentManager attachmentManager = new AttachmentManager();
                // The folder is loaded by id alone, with no project filter, so the project match
                // is tested afterwards.
                Branonor.ElsaLix.DataModel.ProjectAttachmentFolder attachmentFolder = attachmentManager.RetrieveFolderById(folderId);

                //Make sure the folder belongs to the specified project
                if (attachmentFolder.ProjectId != projectId)
                {
                    // A folder that exists but belongs to another project is reported as 404, the
                    // same status as a folder that does not exist. For example, folder 12 in
                    // project 3 requested under project 7 returns 404.
                    Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME);
                    Logger.Flush();
                    throw new WebFaultException(HttpStatusCode.NotFound);
                }

                //Populate a new web service object
                RemoteDocumentFolder remoteDocumentFolder = new RemoteDocumentFolder();
                // Uses the PopulateDocumentFolder overload that takes a plain folder entity.
                PopulationFunctions.PopulateDocumentFolder(remoteDocumentFolder, attachmentFolder);

                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME);
                return remoteDocumentFolder;
            }
            catch (WebFaultException)
            {
                // Passes the 404 thrown above straight through, so the general catch does not turn
                // it into a 400.
                throw;
            }
            catch (ArtifactNotExistsException exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME, exception);
                // A folder id with no record becomes 404 with the manager's message.
                throw new WebFaultException<string>(exception.Message, HttpStatusCode.NotFound);
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME, exception);
                // Anything else, such as a mapping failure, becomes a 400 with the exception
                // message.
                throw new WebFaultException<string>(exception.Message, HttpStatusCode.BadRequest);
            }
        }

        /// <summary>
        /// Adds a new document/attachment folder to the specified project
        /// </summary>
        /// <param name="project_id">The project id</param>
        /// <param name="remoteDocumentFolder">The folder to add</param>
        public RemoteDocumentFolder Document_AddFolder(string project_id, RemoteDocumentFolder remoteDocumentFolder)
        {
            // Used only for the logger source name of this folder-create call.
            const string METHOD_NAME = "Document_AddFolder";

            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME);

            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            int? userId = this.AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Make sure the user is member of the project
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            ProjectManager projectManager = new ProjectManager();
            List<ProjectForUserView> userProjects = projectManager.RetrieveForUser(userId.Value);
            // First check: the project must be in the user's project list.
            if (!userProjects.Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                string errorMessage = String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId);
                throw new WebFaultException<string>(errorMessage, HttpStatusCode.Unauthorized);
            }
            // Second check: a membership record for this user and project must also exist, or the
            // same 401 is returned.
            ProjectUserView projectMembershipView = projectManager.RetrieveUserMembershipById(projectId, userId.Value);
            if (projectMembershipView == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                string errorMessage = String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId);
                throw new WebFaultException<string>(errorMessage, HttpStatusCode.Unauthorized);
            }
            // Read from the membership record; the permission test below is made through
            // IsAuthorized on the project, not with this value.
            int projectRoleId = projectMembershipView.ProjectRoleId;

            //Make sure the user is authorized to create documents in the project
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Document, Project.PermissionEnum.Create))
            {
                // The user needs Create permission on the Document artifact type in this project
                // to add a folder.
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedAddDocumentFolders, HttpStatusCode.Unauthorized);
            }

            //Actually call the method
            try
            {
                // The parent folder is checked only when the request names one; with no parent the
                // value stays null and is passed as null to the insert.
                AttachmentManager attachmentManager = new AttachmentManager();

                //Make sure the folder belongs to the specified project
                if (remoteDocumentFolder.ParentProjectAttachmentFolderId.HasValue)
                {
                    try
                    {
                        // Loading the named parent confirms it exists and shows which project owns
                        // it.
                        ProjectAttachmentFolder folder = attachmentManager.RetrieveFolderById(remoteDocumentFolder.ParentProjectAttachmentFolderId.Value);
                        // A parent from another project is not rejected; it is replaced by the
                        // target project's default folder. For example, parent 12 owned by project
                        // 3, added under project 7, becomes a child of project 7's default folder.
                        if (folder.ProjectId != projectId)
                        {
                            attachmentManager.GetDefaultProjectFolder(projectId);
                            remoteDocumentFolder.ParentProjectAttachmentFolderId = attachmentManager.GetDefaultProjectFolder(projectId);
                        }
                    }
                    catch (ArtifactNotExistsException)
                    {
                        // A parent id with no record gets the same fallback to the project's
                        // default folder.
                        attachmentManager.GetDefaultProjectFolder(projectId);
                        remoteDocumentFolder.ParentProjectAttachmentFolderId = attachmentManager.GetDefaultProjectFolder(projectId);
                    }
                }

                // The route's project id overrides whatever ProjectId the body carried, so the
                // folder is always created in the project that was authorized.
                remoteDocumentFolder.ProjectId = projectId;
                // The new folder id returned by the insert is written back onto the request
                // object, which is then returned to the caller.
                remoteDocumentFolder.ProjectAttachmentFolderId = attachmentManager.InsertProjectAttachmentFolder(remoteDocumentFolder.ProjectId,
                    remoteDocumentFolder.Name, remoteDocumentFolder.ParentProjectAttachmentFolderId);
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME, exception);
                Logger.Flush();
                // The original exception is re-thrown unchanged after logging, without a status
                // code mapping.
                throw;
            }

            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME);
            Logger.Flush();
            // The returned object is the caller's own input, with ProjectId, the new folder id and
            // any replaced parent id filled in.
            return remoteDocumentFolder;
        }
        #endregion
    }
}
