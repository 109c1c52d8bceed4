using System;
using System.Collections.Generic;
using System.Linq;
using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.Web.Services.v5_0.DataObjects;

namespace Branonor.ElsaLix.Web.Services.v5_0
{
    public partial class SoapService : SoapServiceBase, ISoapService
	{
		/// <summary>
		/// Retrieves a custom list
        /// </summary>
        /// <exception cref="SoapException">This method throws an exception if the list doesn't exist, the user is not authenticated or the list doesn't belong to the authenticated project</exception>
		/// <returns>List of custom list values</returns>
		public RemoteCustomList CustomProperty_RetrieveCustomListById(int customListId)
		{
			Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::CustomProperty_RetrieveCustomListById");

            if (!this.IsAuthenticated)
            {
                // Every early exit logs the exiting event and flushes before throwing, so each
                // entering event in the log has a matching exit.
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::CustomProperty_RetrieveCustomListById");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }

			if (!this.IsAuthorized)
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::CustomProperty_RetrieveCustomListById");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
			}
			// The project ID is read only after both the authentication and project checks have
			// passed.
			int projectId = this.AuthorizedProject;

			try
			{
				//First we need to get the template we are using
				int projectTemplateId = new TemplateManager().RetrieveForProject(projectId).ProjectTemplateId;

				//Then we select the lists that are available to that template
				CustomPropertyManager customPropertyManager = new CustomPropertyManager();

				//We need to make sure the list exists and belongs to the project template we're using, so just retrieve the single one
				CustomPropertyList customList = customPropertyManager.CustomPropertyList_RetrieveById(customListId, true, true, false);
                if (customList == null)		
                {
                    throw new Exception(Resources.Messages.Services_CustomListDoesNotExist);
                }
                // Lookup by ID does not consider the project, so a list that exists under another
                // template is rejected here rather than returned.
                if (customList.ProjectTemplateId != projectTemplateId)
                {
                    throw new Exception(Resources.Messages.Services_CustomListNotBelongToProject);
                }

				//Now convert to the serializable list output object
                var remoteCustomList = new RemoteCustomList(projectId, customList);
                // Values are copied into new output objects here, whereas
                // CustomProperty_RetrieveCustomLists returns lists with no values filled in.
                remoteCustomList.Values = new List<RemoteCustomListValue>();
                foreach (var customValue in customList.Values)
                {
                    var remoteCustomListValue = new RemoteCustomListValue(customValue);
                    remoteCustomList.Values.Add(remoteCustomListValue);
                }

				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::CustomProperty_RetrieveCustomListById");
                Logger.Flush();
                return remoteCustomList;
			}
			catch (Exception exception)
			{
				//Log and then throw new exception to Web Service client
				Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::CustomProperty_RetrieveCustomListById", exception);
				// The exceptions thrown by the existence and template checks above also end up
				// here, and are logged before being converted for the client.
				throw ConvertExceptions(exception);
			}
		}

        /// <summary>
        /// Retrieves the custom lists of the project's template
        /// </summary>
        /// <returns>List of custom lists</returns>
        public List<RemoteCustomList> CustomProperty_RetrieveCustomLists()
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::CustomProperty_RetrieveCustomLists");

            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::CustomProperty_RetrieveCustomLists");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }

            if (!this.IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::CustomProperty_RetrieveCustomLists");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = this.AuthorizedProject;

            try
            {
                //First we need to get the template we are using
                int projectTemplateId = new TemplateManager().RetrieveForProject(projectId).ProjectTemplateId;

                //Then we select the lists that are available to that template
                CustomPropertyManager customPropertyManager = new CustomPropertyManager();
                List<DataModel.CustomPropertyList> customLists = customPropertyManager.CustomPropertyList_RetrieveForProjectTemplate(projectTemplateId, false, false);

                //Now convert to the serializable list output object
                var remoteCustomLists = new List<RemoteCustomList>();
                foreach (var customList in customLists)
                {
                    //Don't populate all the lists values
                    var remoteCustomList = new RemoteCustomList(projectId, customList);
                    remoteCustomLists.Add(remoteCustomList);
                }

                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::CustomProperty_RetrieveCustomLists");
                Logger.Flush();
                return remoteCustomLists;
            }
            catch (Exception exception)
            {
                //Log and then throw new exception to Web Service client
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::CustomProperty_RetrieveCustomLists", exception);
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Updates a custom list and any custom list values
        /// </summary>
        /// <param name="remoteCustomList">The custom list and its values to be updated</param>
        /// <remarks>
        /// You're only allowed to update the name, value names and active indicators
        /// </remarks>
        public void CustomProperty_UpdateCustomList(RemoteCustomList remoteCustomList)
		{
			Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::CustomProperty_UpdateCustomList");

            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::CustomProperty_UpdateCustomList");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            var authenticatedUserId = this.AuthenticatedUserId;

			if (!this.IsAuthorized)
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::CustomProperty_UpdateCustomList");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
			}
			int projectId = this.AuthorizedProject;

            //Make sure the user is the owner of the project
            if (!IsProjectOwner)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::CustomProperty_UpdateCustomList");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedUpdateCustomProperties);
            }

			// Faults from the authentication, project and owner checks are thrown outside this
			// try, so they are not logged as error events.
			try
			{
				//First we need to get the template we are using
				int projectTemplateId = new TemplateManager().RetrieveForProject(projectId).ProjectTemplateId;

				//Then we select the lists that are available to that template
				CustomPropertyManager customPropertyManager = new CustomPropertyManager();

                //We need to make sure the list exists and belongs to the project template we're updating
                DataModel.CustomPropertyList existingList = customPropertyManager.CustomPropertyList_RetrieveById(remoteCustomList.CustomPropertyListId.Value, true, false, false);
                if (existingList.ProjectTemplateId != projectTemplateId)
                {
                    throw new Exception(Resources.Messages.Services_CustomListNotBelongToProject);
                }

                //Now we need to update the table fields
                existingList.StartTracking();
                // Only the name and active flag are copied from the request; every other list
                // field keeps its stored value.
                existingList.Name = remoteCustomList.Name;
                existingList.IsActive = remoteCustomList.Active;

                //Now we need go update the list values
                if (remoteCustomList.Values != null)
                {
                    // With a null Values collection the list name and flag are still updated and
                    // every stored value is left as it is.
                    foreach (var remoteCustomListValue in remoteCustomList.Values)
                    {
                        // Entries without an ID, or whose ID is not among this list's values, are
                        // skipped without error, so this method never adds or removes values and
                        // only edits ones already stored.
                        if (remoteCustomListValue.CustomPropertyValueId.HasValue)
                        {
                            var existingValue = existingList.Values.FirstOrDefault(cv => cv.CustomPropertyValueId == remoteCustomListValue.CustomPropertyValueId);
                            if (existingValue != null)
                            {
                                // Tracking is started before the assignments, the same order used
                                // for the list itself.
                                existingValue.StartTracking();
                                existingValue.Name = remoteCustomListValue.Name;
                                existingValue.IsActive = remoteCustomListValue.Active;
                            }
                        }
                    }
                }

				// The list fields and every value edit made above are handed to this single update
				// call.
				customPropertyManager.CustomPropertyList_Update(existingList);

				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::CustomProperty_UpdateCustomList");
                Logger.Flush();
            }
            catch (Exception exception)
            {
				//Log and then rethrow to Web Service client
				Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::CustomProperty_UpdateCustomList", exception);
				Logger.Flush();
                // A bare throw rethrows the original exception with its stack trace; unlike the
                // retrieve methods, it is not passed through ConvertExceptions first.
                throw;
			}
		}

        /// <summary>
        /// Adds a new custom list
        /// </summary>
        /// <param name="remoteCustomList">The custom list to be created (and any values)</param>
        /// <returns>The new custom list object</returns>
        /// <exception cref="SoapException">If the CustomListId is specified</exception>
        public RemoteCustomList CustomProperty_AddCustomList(RemoteCustomList remoteCustomList)
        {
            // The primary key check runs before authentication, so a request that carries a list
            // ID fails with DataObjectPrimaryKeyNotNull even when the session is not
            // authenticated.
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::CustomProperty_AddCustomList");

            //If the 'primary key' is specified, this is an error
            if (remoteCustomList.CustomPropertyListId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::CustomProperty_AddCustomList");
                Logger.Flush();
                throw CreateFault("DataObjectPrimaryKeyNotNull", Resources.Messages.Services_CustomListIdNotNull);
            }

            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::CustomProperty_AddCustomList");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            var authenticatedUserId = this.AuthenticatedUserId;

            if (!this.IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::CustomProperty_AddCustomList");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = this.AuthorizedProject;

            //Make sure the user is the owner of the project
            if (!IsProjectOwner)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::CustomProperty_AddCustomList");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedAddCustomLists);
            }

            try
            {
                //First we need to get the template we are using
                int projectTemplateId = new TemplateManager().RetrieveForProject(projectId).ProjectTemplateId;

                //Then we select the lists that are available to that template
                CustomPropertyManager customPropertyManager = new CustomPropertyManager();

                //First add the new custom Property List
                var customlist = customPropertyManager.CustomPropertyList_Add(projectTemplateId, remoteCustomList.Name, remoteCustomList.Active, true);
                // The new ID is written back into the caller's own object, which is then returned
                // as the result; each value ID below is filled in the same way.
                remoteCustomList.CustomPropertyListId = customlist.CustomPropertyListId;

                //Now add any list values
                if (remoteCustomList.Values != null)
                {
                    foreach (var remoteCustomListValue in remoteCustomList.Values)
                    {
                        // Values are added only after the list exists, because each one needs the
                        // list ID assigned just above.
                        var customValue = customPropertyManager.CustomPropertyList_AddValue(remoteCustomList.CustomPropertyListId.Value, remoteCustomListValue.Name, remoteCustomListValue.Active, false);
                        remoteCustomListValue.CustomPropertyValueId = customValue.CustomPropertyValueId;
                    }
                }

                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::CustomProperty_AddCustomList");
                Logger.Flush();
                return remoteCustomList;
            }
            catch (Exception exception)
            {
                //Log and then rethrow to Web Service client
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::CustomProperty_AddCustomList", exception);
                Logger.Flush();
                // A bare throw rethrows the original exception with its stack trace; unlike the
                // retrieve methods, it is not passed through ConvertExceptions first.
                throw;
            }
        }
	}
}
