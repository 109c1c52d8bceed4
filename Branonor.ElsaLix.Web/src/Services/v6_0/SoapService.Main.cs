using System;
using System.Collections.Generic;
using System.ServiceModel;

using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Web.Services.v6_0.DataObjects;
using InfT = Branonor.ElsaLix.DataModel;
using InfW = Branonor.ElsaLix.Web.Services.v6_0.DataObjects;
using Pop = Branonor.ElsaLix.Web.Services.v6_0.DataObjects.PopulationFunctions;

namespace Branonor.ElsaLix.Web.Services.v6_0
{
	/// <summary>
	/// This class provides the web service interface to 3rd party clients
	/// </summary>
	/// <remarks>
	/// Note: All boolean properties must all be Nullable (bool?) in WSDL to ensure validation
	/// </remarks>
	public partial class SoapService : SoapServiceBase, ISoapService
	{
		/// <summary>
		/// Prefix for every log entry in this class, so that CLASS_NAME + "Component_Retrieve" logs
		/// as "Branonor.ElsaLix.Web.Services.v6_0.SoapService::Component_Retrieve".
		/// </summary>
		const string CLASS_NAME = "Branonor.ElsaLix.Web.Services.v6_0.SoapService::";

		#region Connection Methods

		/// <summary>
		/// Authenticates the user using their username/password
		/// </summary>
		/// <param name="userName">The username for authentication</param>
		/// <param name="password">The password for authentication.</param>
		/// <param name="plugInName">The name of the 3rd-party plug-in application (will be logged)</param>
		/// <returns>
		/// The remote credentials object, or null if authentication fails
		/// </returns>
		public RemoteCredentials Connection_Authenticate1(string userName, string password, string plugInName)
		{
			Logger.LogEnteringEvent(CLASS_NAME + "Connection_Authenticate1");

			//Check to see if we are authenticated
			RemoteCredentials credentials = new RemoteCredentials();
			credentials.UserName = userName;
			credentials.Password = password;
			credentials.PlugInName = plugInName;
			// A failed login returns null rather than throwing a fault. Callers must test for null
			// before passing the credentials to any other method.
			if (!IsAuthenticated(credentials))
			{
				credentials = null;
			}

			Logger.LogExitingEvent(CLASS_NAME + "Connection_Authenticate1");

			return credentials;

		}

		/// <summary>
		/// Authenticates the user using their username/API-Key
		/// </summary>
		/// <param name="userName">The username for authentication</param>
		/// <param name="apiKey">The API-Key/RSS-Token for authentication.</param>
		/// <param name="plugInName">The name of the 3rd-party plug-in application (will be logged)</param>
		/// <returns>
		/// The remote credentials object, or null if authentication fails
		/// </returns>
		public RemoteCredentials Connection_Authenticate2(string userName, string apiKey, string plugInName)
		{
			Logger.LogEnteringEvent(CLASS_NAME + "Connection_Authenticate1");

			//Check to see if we are authenticated
			RemoteCredentials credentials = new RemoteCredentials();
			credentials.UserName = userName;
			credentials.ApiKey = apiKey;
			credentials.PlugInName = plugInName;
			// As with the password form, failure gives null instead of a fault, so both login
			// methods have the same contract for the client.
			if (!IsAuthenticated(credentials))
			{
				credentials = null;
			}

			Logger.LogExitingEvent(CLASS_NAME + "Connection_Authenticate1");

			return credentials;

		}

		#endregion

		#region System Methods

		/// <summary>
		/// Gets the current date and time on the server
		/// </summary>
		/// <returns>the current date and time (in UTC)</returns>
		/// <remarks>
		/// Used for testing the connection and getting server time
		/// </remarks>
		public DateTime System_GetServerDateTime()
		{
			// UTC keeps the result independent of the server's time zone. Clients can compare it
			// with their own clock to find the offset.
			return DateTime.UtcNow;
		}

		/// <summary>
		/// Returns the base web server path (includes domain, directory and port)
		/// </summary>
		public string System_GetWebServerUrl()
		{
			// Read from configuration, not from the incoming request, so it reports the configured
			// address even behind a proxy or alias.
			return ConfigurationSettings.Default.General_WebServerUrl;
		}

		/// <summary>
		/// Returns the name of the product to the caller
		/// </summary>
		public string System_GetProductName()
		{
			return ConfigurationSettings.Default.License_ProductType;
		}

		#endregion

		#region Component Methods

		/// <summary>
		/// Returns the list of components for a particular project
		/// </summary>
		/// <param name="credentials">The credentials of the logged in user</param>
		/// <param name="projectId">The id of the project to retrieve</param>
		/// <param name="activeOnly">Do we filter out inactive components</param>
		/// <param name="includeDeleted">Do we include deleted items</param>
		public List<RemoteComponent> Component_Retrieve(RemoteCredentials credentials, int projectId, bool activeOnly, bool includeDeleted)
		{
			const string METHOD_NAME = CLASS_NAME + "Component_Retrieve";
			Logger.LogEnteringEvent(METHOD_NAME);

			// Authentication is checked before project access, so an unknown session always gets
			// SessionNotAuthenticated and never a project fault. These checks sit outside the try
			// block. The fault therefore reaches the client directly and is not logged as an
			// error. The exit event is written before the throw because the throw skips the normal
			// exit logging.
			if (!IsAuthenticated(credentials))
			{
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
			}
			// The fault message is formatted with the project id, so the client sees which project
			// it was refused.
			if (!IsAuthorized(credentials, projectId))
			{
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw CreateFault("NotConnectedToProject", String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
			}

			// Faults thrown inside the try block are rethrown unchanged by the FaultException
			// catch. They keep their fault code instead of being wrapped by ConvertExceptions.
			try
			{
				//First retrieve the list of project components
				ComponentManager componentManager = new ComponentManager();
				List<DataModel.Component> componentsList = componentManager.Component_Retrieve(projectId, activeOnly, includeDeleted);
				// A null list from the manager is passed back as null, not as an empty list. An
				// empty list from the manager gives an empty result.
				if (componentsList == null)
				{
					return null;
				}

				List<RemoteComponent> remoteComponentsList = new List<RemoteComponent>();
				foreach (DataModel.Component component in componentsList)
				{
					RemoteComponent remoteComponent = new RemoteComponent();
					Pop.PopulateComponent(remoteComponent, component);
					remoteComponentsList.Add(remoteComponent);
				}

				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				return remoteComponentsList;
			}
			catch (FaultException)
			{
				throw;
			}
			catch (Exception exception)
			{
				Logger.LogErrorEvent(METHOD_NAME, exception);
				Logger.Flush();
				throw ConvertExceptions(exception);
			}
		}

		/// <summary>
		/// Returns the specified component
		/// </summary>
		/// <param name="credentials">The credentials of the logged in user</param>
		/// <param name="projectId">The id of the project</param>
		/// <param name="componentId">The id of the component to retrieve</param>
		public RemoteComponent Component_RetrieveById(RemoteCredentials credentials, int projectId, int componentId)
		{
			const string METHOD_NAME = CLASS_NAME + "Component_RetrieveById";
			Logger.LogEnteringEvent(METHOD_NAME);

			if (!IsAuthenticated(credentials))
			{
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
			}
			if (!IsAuthorized(credentials, projectId))
			{
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw CreateFault("NotConnectedToProject", String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
			}

			try
			{
				//Retrieve the specified component
				ComponentManager componentManager = new ComponentManager();
				DataModel.Component component = componentManager.Component_RetrieveById(componentId, false);
				// An unknown id is not a fault here. The client receives null.
				if (component == null)
				{
					return null;
				}

				//Make sure the component actually belongs to the passed in project
				if (component.ProjectId != projectId)
				{
					// Without this check, a user authorized for one project could read another
					// project's component by guessing its id.
					throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
				}

				RemoteComponent remoteComponent = new RemoteComponent();
				Pop.PopulateComponent(remoteComponent, component);

				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				return remoteComponent;
			}
			catch (FaultException)
			{
				throw;
			}
			catch (Exception exception)
			{
				Logger.LogErrorEvent(METHOD_NAME, exception);
				Logger.Flush();
				throw ConvertExceptions(exception);
			}
		}

		/// <summary>
		/// Creates a new component
		/// </summary>
		/// <param name="credentials">The credentials of the logged in user</param>
		/// <param name="remoteComponent">The new component to be created</param>
		/// <returns>The newly created component object</returns>
		public RemoteComponent Component_Create(RemoteCredentials credentials, RemoteComponent remoteComponent)
		{
			const string METHOD_NAME = CLASS_NAME + "Component_Create";
			Logger.LogEnteringEvent(METHOD_NAME);

			if (!IsAuthenticated(credentials))
			{
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
			}
			// The project comes from the client's payload, so authorization applies to the project
			// the client names. Update also compares it with the stored component's project.
			int projectId = remoteComponent.ProjectId;
			if (!IsAuthorized(credentials, projectId))
			{
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw CreateFault("NotConnectedToProject", String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
			}
			// Project membership alone is not enough to change components. Create, update and
			// delete also need the All permission at project level, which is why the artifact type
			// is None.
			if (!IsAuthorized(credentials, projectId, DataModel.Artifact.ArtifactTypeEnum.None, DataModel.Project.PermissionEnum.All))
			{
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedUpdateComponents);
			}

			try
			{
				//Now actually insert the new component
				ComponentManager componentManager = new ComponentManager();
				// Only the new id is copied back. The returned object is otherwise the caller's
				// own input and is not reloaded from the store.
				int componentId = componentManager.Component_Insert(projectId, remoteComponent.Name, remoteComponent.IsActive);
				remoteComponent.ComponentId = componentId;

				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				return remoteComponent;
			}
			catch (FaultException)
			{
				throw;
			}
			catch (Exception exception)
			{
				Logger.LogErrorEvent(METHOD_NAME, exception);
				Logger.Flush();
				throw ConvertExceptions(exception);
			}
		}

		/// <summary>
		/// Updates a component
		/// </summary>
		/// <param name="credentials">The credentials of the logged in user</param>
		/// <param name="remoteComponent">The component to update</param>
		public void Component_Update(RemoteCredentials credentials, RemoteComponent remoteComponent)
		{
			const string METHOD_NAME = CLASS_NAME + "Component_Update";
			Logger.LogEnteringEvent(METHOD_NAME);

			if (!IsAuthenticated(credentials))
			{
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
			}
			int projectId = remoteComponent.ProjectId;
			if (!IsAuthorized(credentials, projectId))
			{
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw CreateFault("NotConnectedToProject", String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
			}
			if (!IsAuthorized(credentials, projectId, DataModel.Artifact.ArtifactTypeEnum.None, DataModel.Project.PermissionEnum.All))
			{
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedUpdateComponents);
			}

			try
			{
				// ComponentId is nullable in the payload. A missing id is rejected here, because
				// reading Value on an empty nullable would throw InvalidOperationException.
				if (!remoteComponent.ComponentId.HasValue)
				{
					throw CreateFault("AuthorizationViolation", Resources.Messages.Services_ComponentIdNotPopulated);
				}

				//First we have to make sure that the component exists already and is in the current project
				ComponentManager componentManager = new ComponentManager();
				DataModel.Component component = componentManager.Component_RetrieveById(remoteComponent.ComponentId.Value, false);
				if (component == null)
				{
					// Unlike Component_RetrieveById, a missing component is a fault here, since
					// there is nothing to update.
					throw CreateFault("ArtifactNotExists", Resources.Messages.Services_ComponentDoesNotExist);
				}

				//Make sure the component actually belongs to the passed in project
				if (component.ProjectId != projectId)
				{
					throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
				}

				//Now actually update the component
				UpdateFunctions.UpdateComponent(component, remoteComponent);
				componentManager.Component_Update(component);

				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
			}
			catch (FaultException)
			{
				throw;
			}
			catch (Exception exception)
			{
				Logger.LogErrorEvent(METHOD_NAME, exception);
				Logger.Flush();
				throw ConvertExceptions(exception);
			}
		}

		/// <summary>
		/// Deletes a component
		/// </summary>
		/// <param name="credentials">The credentials of the logged in user</param>
		/// <param name="projectId">The id of the project</param>
		/// <param name="componentId">The id of the component to delete</param>
		public void Component_Delete(RemoteCredentials credentials, int projectId, int componentId)
		{
			const string METHOD_NAME = CLASS_NAME + "Component_Delete";
			Logger.LogEnteringEvent(METHOD_NAME);

			if (!IsAuthenticated(credentials))
			{
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
			}
			if (!IsAuthorized(credentials, projectId))
			{
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw CreateFault("NotConnectedToProject", String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
			}
			if (!IsAuthorized(credentials, projectId, DataModel.Artifact.ArtifactTypeEnum.None, DataModel.Project.PermissionEnum.All))
			{
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedUpdateComponents);
			}

			try
			{
				ComponentManager componentManager = new ComponentManager();
				//First we have to make sure that the component exists already and is in the current project
				DataModel.Component component = componentManager.Component_RetrieveById(componentId, false);
				// A repeated delete of the same id therefore succeeds with no error.
				if (component == null)
				{
					//Silently ignore, since it is already deleted
					return;
				}

				//Make sure the component actually belongs to the passed in project
				if (component.ProjectId != projectId)
				{
					throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
				}

				//Now actually delete the component
				componentManager.Component_Delete(componentId);

				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
			}
			catch (FaultException)
			{
				throw;
			}
			catch (Exception exception)
			{
				Logger.LogErrorEvent(METHOD_NAME, exception);
				Logger.Flush();
				throw ConvertExceptions(exception);
			}
		}

		#endregion


		#region DataSyncSystem Methods

		/// <summary>
		/// Returns the specified sync system
		/// </summary>
		/// <param name="credentials">The credentials of the logged in user</param>
		/// <param name="dataSyncSystemId">The id of the data sync system</param>
		public RemoteDataSyncSystem DataSyncSystem_RetrieveById(RemoteCredentials credentials, int dataSyncSystemId)
		{
			const string METHOD_NAME = CLASS_NAME + "DataSyncSystem_RetrieveById";
			Logger.LogEnteringEvent(METHOD_NAME);

			// Reading a sync system needs only a valid session. Sync systems take no project id,
			// so there is no project check.
			if (!IsAuthenticated(credentials))
			{
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
			}

			try
			{
				//Get the specified data sync system
				DataMappingManager dataMappingManager = new DataMappingManager();
				DataModel.DataSyncSystem dataSyncSystem = dataMappingManager.RetrieveDataSyncSystemById(dataSyncSystemId);

				RemoteDataSyncSystem remoteDataSyncSystem = new RemoteDataSyncSystem();
				// An unknown id returns an empty RemoteDataSyncSystem, not null. Callers must
				// inspect its fields to tell that nothing was found.
				if (dataSyncSystem != null)
				{
					Pop.PopulateDataSyncSystem(remoteDataSyncSystem, dataSyncSystem);
				}

				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				return remoteDataSyncSystem;
			}
			catch (Exception exception)
			{
				Logger.LogErrorEvent(METHOD_NAME, exception);
				Logger.Flush();
				throw ConvertExceptions(exception);
			}
		}

		/// <summary>
		/// Creates a new data sync system
		/// </summary>
		/// <param name="credentials">The credentials of the logged in user</param>
		/// <param name="remoteDataSyncSystem">The data sync system to be created</param>
		public RemoteDataSyncSystem DataSyncSystem_Create(RemoteCredentials credentials, RemoteDataSyncSystem remoteDataSyncSystem)
		{
			const string METHOD_NAME = CLASS_NAME + "DataSyncSystem_Create";
			Logger.LogEnteringEvent(METHOD_NAME);

			if (!IsAuthenticated(credentials))
			{
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
			}
			// Creating or changing sync systems is limited to system administrators, whatever
			// their project permissions.
			if (!credentials.IsSystemAdmin)
			{
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedModifyDataSyncs);
			}

			try
			{
				//Make sure there isn't already a system with this same name
				DataMappingManager dataMappingManager = new DataMappingManager();
				// The name acts as a unique key. If a system with this name exists, its stored
				// values overwrite the caller's object, nothing is inserted, and the caller's
				// other fields are discarded. Calling create twice with the same name is therefore
				// harmless.
				DataModel.DataSyncSystem dataSyncSystem = dataMappingManager.RetrieveDataSyncSystemByName(remoteDataSyncSystem.Name);
				if (dataSyncSystem != null)
				{
					Pop.PopulateDataSyncSystem(remoteDataSyncSystem, dataSyncSystem);
				}
				else
				{
					//Now actually insert the new sync system
					int dataSyncSystemId = dataMappingManager.InsertDataSyncSystem(remoteDataSyncSystem.Name, remoteDataSyncSystem.DisplayName, remoteDataSyncSystem.Description,
						remoteDataSyncSystem.ConnectionString, remoteDataSyncSystem.Login, remoteDataSyncSystem.Password, remoteDataSyncSystem.TimeOffsetHours, remoteDataSyncSystem.AutoMapUsers,
						remoteDataSyncSystem.Custom01, remoteDataSyncSystem.Custom02, remoteDataSyncSystem.Custom03, remoteDataSyncSystem.Custom04, remoteDataSyncSystem.Custom05, true);
                    // The caller's object is returned with the new id set, so the client can use
                    // it in later calls.
                    remoteDataSyncSystem.DataSyncSystemId = dataSyncSystemId;
				}

				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				return remoteDataSyncSystem;
			}
			catch (FaultException)
			{
				throw;
			}
			catch (Exception exception)
			{
				Logger.LogErrorEvent(METHOD_NAME, exception);
				Logger.Flush();
				throw ConvertExceptions(exception);
			}
		}

		/// <summary>
		/// Updates a data sync system
		/// </summary>
		/// <param name="credentials">The credentials of the logged in user</param>
		/// <param name="remoteDataSyncSystem">The data sync system to update</param>
		public void DataSyncSystem_Update(RemoteCredentials credentials, RemoteDataSyncSystem remoteDataSyncSystem)
		{
			const string METHOD_NAME = CLASS_NAME + "DataSyncSystem_Update";
			Logger.LogEnteringEvent(METHOD_NAME);

			if (!IsAuthenticated(credentials))
			{
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
			}
			if (!credentials.IsSystemAdmin)
			{
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedModifyDataSyncs);
			}

			try
			{
				//First retrieve the existing data sync system
				DataMappingManager dataMappingManager = new DataMappingManager();
				// The record to update is chosen by the id in the payload. The payload's name is
				// not used to find it.
				DataModel.DataSyncSystem dataSyncSystem = dataMappingManager.RetrieveDataSyncSystemById(remoteDataSyncSystem.DataSyncSystemId);

				//Now actually update the data sync system
				UpdateFunctions.UpdateDataSyncSystem(dataSyncSystem, remoteDataSyncSystem);
				dataMappingManager.UpdateDataSyncSystem(dataSyncSystem);

				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
			}
			catch (FaultException)
			{
				throw;
			}
			catch (Exception exception)
			{
				Logger.LogErrorEvent(METHOD_NAME, exception);
				Logger.Flush();
				throw ConvertExceptions(exception);
			}
		}

		/// <summary>
		/// Retrieves all data sync systems
		/// </summary>
		/// <param name="credentials">The credentials of the logged in user</param>
		public List<RemoteDataSyncSystem> DataSyncSystem_Retrieve(RemoteCredentials credentials)
		{
			const string METHOD_NAME = CLASS_NAME + "DataSyncSystem_Retrieve";
			Logger.LogEnteringEvent(METHOD_NAME);

			if (!IsAuthenticated(credentials))
			{
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
			}

			//First retrieve the list of all data sync systems
			DataMappingManager dataMappingManager = new DataMappingManager();
			List<DataModel.DataSyncSystem> dataSyncSystemList = dataMappingManager.RetrieveDataSyncSystems(true);
			List<RemoteDataSyncSystem> remoteDataSyncSystemList = new List<RemoteDataSyncSystem>();
			foreach (DataModel.DataSyncSystem dataSyncSystem in dataSyncSystemList)
			{
				RemoteDataSyncSystem remoteDataSyncSystem = new RemoteDataSyncSystem();
				Pop.PopulateDataSyncSystem(remoteDataSyncSystem, dataSyncSystem);
				remoteDataSyncSystemList.Add(remoteDataSyncSystem);
			}

			Logger.LogExitingEvent(METHOD_NAME);
			Logger.Flush();
			return remoteDataSyncSystemList;
		}

		/// <summary>
		/// performs the logic when a run fails execution
		/// </summary>
		/// <param name="credentials">The credentials of the logged in user</param>
		/// <param name="dataSyncSystemId">The id of the data sync system</param>
		public void DataSyncSystem_SaveRunFailure(RemoteCredentials credentials, int dataSyncSystemId)
		{
			const string METHOD_NAME = CLASS_NAME + "DataSyncSystem_SaveRunFailure";
			Logger.LogEnteringEvent(METHOD_NAME);

			if (!IsAuthenticated(credentials))
			{
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
			}

			DataMappingManager dataSyncManager = new DataMappingManager();
			// A failure records no run date, unlike success and warning, which store the date the
			// client passes.
			dataSyncManager.SaveRunFailure(dataSyncSystemId);

			Logger.LogExitingEvent(METHOD_NAME);
			Logger.Flush();
		}

		/// <summary>
		/// performs the logic when a run completes successfully
		/// </summary>
		/// <param name="credentials">The credentials of the logged in user</param>
		/// <param name="dataSyncSystemId">The id of the data sync system</param>
		/// <param name="lastRunDate">The date last run</param>
		public void DataSyncSystem_SaveRunSuccess(RemoteCredentials credentials, int dataSyncSystemId, DateTime lastRunDate)
		{
			const string METHOD_NAME = CLASS_NAME + "DataSyncSystem_SaveRunSuccess";
			Logger.LogEnteringEvent(METHOD_NAME);

			if (!IsAuthenticated(credentials))
			{
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
			}

			DataMappingManager dataSyncManager = new DataMappingManager();
			// The run date comes from the client, not the server clock, so the stored value
			// follows the sync engine's own timing.
			dataSyncManager.SaveRunSuccess(dataSyncSystemId, lastRunDate);

			Logger.LogExitingEvent(METHOD_NAME);
			Logger.Flush();
		}

		/// <summary>
		/// performs the logic when a run completes with warnings
		/// </summary>
		/// <param name="credentials">The credentials of the logged in user</param>
		/// <param name="dataSyncSystemId">The id of the data sync system</param>
		/// <param name="lastRunDate">The date last run</param>
		public void DataSyncSystem_SaveRunWarning(RemoteCredentials credentials, int dataSyncSystemId, DateTime lastRunDate)
		{
			const string METHOD_NAME = CLASS_NAME + "DataSyncSystem_SaveRunWarning";
			Logger.LogEnteringEvent(METHOD_NAME);

			if (!IsAuthenticated(credentials))
			{
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
			}

			DataMappingManager dataSyncManager = new DataMappingManager();
			dataSyncManager.SaveRunWarning(dataSyncSystemId, lastRunDate);

			Logger.LogExitingEvent(METHOD_NAME);
			Logger.Flush();
		}

		/// <summary>
		/// Allows the sync engine to write to the main Spira event log
		/// </summary>
		/// <param name="credentials">The credentials of the logged in user</param>
		/// <param name="message">The main message</param>
		/// <param name="details">The optional details</param>
		/// <param name="eventLogEntryType">The type of event</param>
		public void DataSyncSystem_WriteEvent(RemoteCredentials credentials, String message, String details, int eventLogEntryType)
		{
			const string METHOD_NAME = CLASS_NAME + "DataSyncSystem_SaveRunWarning";
			Logger.LogEnteringEvent(METHOD_NAME);

			if (!IsAuthenticated(credentials))
			{
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
			}

			try
			{
				// The integer is cast directly to System.Diagnostics.EventLogEntryType, whose
				// values are Error = 1, Warning = 2, Information = 4, SuccessAudit = 8 and
				// FailureAudit = 16. The cast does not check the value, so any other integer
				// passes through as an undefined enum value. The source name and the "Data
				// Synchronization" category are fixed, so every sync-engine entry can be grouped
				// in the log. Because of the empty catch, a failure to write the log never reaches
				// the caller, and the call still completes.
				Common.Logger.WriteToDatabase("DataSync::DataSyncSystem_WriteEvent", message, details, (System.Diagnostics.EventLogEntryType)eventLogEntryType, null, "Data Synchronization");
			}
			catch
			{
				//Silently ignore
			}

			Logger.LogExitingEvent(METHOD_NAME);
			Logger.Flush();
		}

		#endregion
	}
}
