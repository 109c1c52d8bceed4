using System;
using System.Collections;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.Web;
using System.Web.Security;
using System.Xml.Serialization;
using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.ServerControls;
using Branonor.ElsaLix.Web.Services.v6_0.DataObjects;

namespace Branonor.ElsaLix.Web.Services.v6_0
{
	/// <summary>
	/// This implements the logic for the soap service operations
	/// An instance is created per session so can store the session variables locally
	/// </summary>
	public partial class SoapService : SoapServiceBase, ISoapService
	{
		#region AutomationHost methods

		#region System_GetProjectIdForArtifact
		/// <summary>
		/// Gets the project ID of a given artifact
		/// </summary>
		/// <param name="credentials">The session state credentials</param>
		/// <param name="artifactTypeId">The type of artifact</param>
		/// <param name="artifactId">The ID of the artifact</param>
		/// <returns>Project ID or 0 if artifact doesn't exist</returns>
		public int System_GetProjectIdForArtifact(RemoteCredentials credentials, int artifactTypeId, int artifactId)
		{
			// Stays 0 when the artifact is not found, when its type has no case below (including
			// any value cast from an unknown integer), or when a test step has no parent test
			// case, so callers must treat 0 as "no project".
			int projectId = 0;

			//Make sure we are authenticated
			if (!this.IsAuthenticated(credentials))
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Branonor.ElsaLix.Web.Services.v6_0.SoapService::System_GetSettings");
				Logger.Flush();
				throw CreateFault("SessionNotAuthenticated", Web.Services.v6_0.Resources.Messages.Services_SessionNotAuthenticated);
			}

			try
			{
				//Find the project ID based on the artifact type (only useful for AH/AE)
				Artifact.ArtifactTypeEnum artifactType = (Artifact.ArtifactTypeEnum)artifactTypeId;
				// Each case reads only the ProjectId of the loaded item; a new artifact type needs
				// its own case here, otherwise it falls through and returns 0.
				switch (artifactType)
				{
					case Artifact.ArtifactTypeEnum.AutomationHost:
						AutomationHostView host = new AutomationManager().RetrieveHostById(artifactId, true);
						if (host != null)
						{
							projectId = host.ProjectId;
						}
						break;

					case Artifact.ArtifactTypeEnum.Incident:
						Incident incident = new IncidentManager().RetrieveById(artifactId, false, true);
						if (incident != null)
						{
							projectId = incident.ProjectId;
						}
						break;

					case Artifact.ArtifactTypeEnum.Release:
						ReleaseView release = new ReleaseManager().RetrieveById2(null, artifactId, true);
						if (release != null)
						{
							projectId = release.ProjectId;
						}
						break;

					case Artifact.ArtifactTypeEnum.Requirement:
						RequirementView req = new RequirementManager().RetrieveById2(null, artifactId, true);
						if (req != null)
						{
							projectId = req.ProjectId;
						}
						break;

					case Artifact.ArtifactTypeEnum.Task:
						DataModel.Task task = new TaskManager().RetrieveById(artifactId, true);
						if (task != null)
						{
							projectId = task.ProjectId;
						}
						break;

					case Artifact.ArtifactTypeEnum.TestCase:
						TestCaseView testCase = new TestCaseManager().RetrieveById(null, artifactId, true);
						if (testCase != null)
						{
							projectId = testCase.ProjectId;
						}
						break;

					case Artifact.ArtifactTypeEnum.TestRun:
						TestRunView testRun = new TestRunManager().RetrieveById(artifactId);
						if (testRun != null)
						{
							projectId = testRun.ProjectId;
						}
						break;

					case Artifact.ArtifactTypeEnum.TestSet:
						TestSetView testSet = new TestSetManager().RetrieveById(null, artifactId, true);
						if (testSet != null)
						{
							projectId = testSet.ProjectId;
						}
						break;

					case Artifact.ArtifactTypeEnum.TestStep:
						TestStep testStep = new TestCaseManager().RetrieveStepById(null, artifactId);
						// A test step carries no project of its own here, so the project comes
						// from its parent test case; both must be loaded or the result stays 0.
						if (testStep != null && testStep.TestCase != null)
						{
							projectId = testStep.TestCase.ProjectId;
						}
						break;

					case Artifact.ArtifactTypeEnum.Risk:
						Risk risk = new RiskManager().Risk_RetrieveById(artifactId);
						if (risk != null)
						{
							projectId = risk.ProjectId;
						}
						break;
				}
			}
			catch (Exception exception)
			{
				// Errors are logged with the requested type and ID and then rethrown unchanged, so
				// the caller gets the original exception, not a fault.
				Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::System_GetSettings", exception, "Pulling project id for: Type #" + artifactTypeId.ToString() + ", ID #" + artifactId.ToString());
				throw;
			}

			return projectId;
		}
		#endregion

		#region AutomationHost_Retrieve
		/// <summary>
		/// Returns a list of automation hosts for a specific project
		/// </summary>
		/// <param name="credentials">The session state credentials</param>
		/// <param name="projectId">The id of the project to retrieve the automation hosts for</param>
		/// <param name="remoteFilters">The list of filters to apply (can be null)</param>
		/// <param name="remoteSort">The sorting to apply (cannot be null)</param>
		/// <param name="startingRow">The paging starting row, 1 based (can be null)</param>
		/// <param name="numberOfRows">The number of rows to return (can be null)</param>
		/// <returns>The list of automation hosts</returns>
		/// <exception cref="InvalidAuthenticationException">Thrown if the credentials are invalid</exception>
		/// <exception cref="AuthorizationFailedException">Thrown if the user doesn't have permission to edit more metadata in this project</exception>
		/// <exception cref="ProjectNotExistsException">Thrown if the project doesn't exist or is a non-active status</exception>
		/// <exception cref="InvalidOperationException">Thrown if you define a custom property filter</exception>
		/// <remarks>The sorting field is required since we must have a consistent order in which to return the items in the list to
		/// ensure that paging works correctly. Just use the AutomationHostId to sort if you don't need any other type of ordering</remarks>
		public List<RemoteAutomationHost> AutomationHost_Retrieve(RemoteCredentials credentials, int projectId, List<RemoteFilter> remoteFilters, RemoteSort remoteSort, int startingRow, int numberOfRows)
		{
			Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::AutomationHost_Retrieve");

			//See if we got a valid sort object
			if (remoteSort == null)
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::AutomationHost_Retrieve");
				Logger.Flush();
				throw CreateFault("ArgumentMissing", Web.Services.v6_0.Resources.Messages.Services_SortMissing);
			}

			//Make sure we are authenticated
			if (!this.IsAuthenticated(credentials))
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::AutomationHost_Retrieve");
				Logger.Flush();
				throw CreateFault("SessionNotAuthenticated", Web.Services.v6_0.Resources.Messages.Services_SessionNotAuthenticated);
			}

			//See if the user is a member of the project
			int userId = credentials.UserId;
			// Two checks run in order: project membership first, then the View permission on
			// automation hosts, so a non-member always gets the NotConnectedToProject fault rather
			// than the permission fault.
			if (!this.IsAuthorized(credentials, projectId))
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::AutomationHost_Retrieve");
				Logger.Flush();
				throw CreateFault("NotConnectedToProject", String.Format(Web.Services.v6_0.Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
			}

			if (!this.IsAuthorized(credentials, projectId, Artifact.ArtifactTypeEnum.AutomationHost, Project.PermissionEnum.View))
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::AutomationHost_Retrieve");
				Logger.Flush();
				throw CreateFault("AuthorizationViolation", Web.Services.v6_0.Resources.Messages.Services_NotAuthorizedViewAutomationHosts);
			}
			// The custom property definitions hang off the project's template, not the project, so
			// the template ID must be resolved before loading them.
			int templateId = new TemplateManager().RetrieveForProject(projectId).ProjectTemplateId;

			//Populate the filters hashtable
			Hashtable filters = PopulationFunctions.PopulateFilters(remoteFilters);

			//Retrieve the list of automation hosts
			List<AutomationHostView> dataItems = new AutomationManager().RetrieveHosts(projectId, remoteSort.PropertyName, remoteSort.SortAscending, startingRow, numberOfRows, filters);

			//Get the custom property definitions
			List<CustomProperty> customProperties = new CustomPropertyManager().CustomPropertyDefinition_RetrieveForArtifactType(templateId, Artifact.ArtifactTypeEnum.AutomationHost);

			//Now populate a parallel list of remoteartifacts
			List<RemoteAutomationHost> remoteItems = new List<RemoteAutomationHost>();
			// The output list keeps the same order as the data list, so the sort and paging chosen
			// above carry through to the client.
			foreach (AutomationHostView dataItem in dataItems)
			{
				RemoteAutomationHost remoteItem = new RemoteAutomationHost();
				PopulationFunctions.PopulateAutomationHost(remoteItem, dataItem);
				PopulationFunctions.PopulateCustomProperties(remoteItem, dataItem, customProperties);
				remoteItems.Add(remoteItem);
			}

			Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::AutomationHost_Retrieve");
			Logger.Flush();
			return remoteItems;
		}

		/// <summary>
		/// Returns a automation host for a specific project
		/// </summary>
		/// <param name="credentials">The session state credentials</param>
		/// <param name="projectId">The id of the project to retrieve the automation host for</param>
		/// <param name="automationHostId">The id of the automation host to retrieve</param>
		/// <returns>The requested automation host</returns>
		/// <exception cref="InvalidAuthenticationException">Thrown if the credentials are invalid</exception>
		/// <exception cref="AuthorizationFailedException">Thrown if the user doesn't have permission to edit more metadata in this project</exception>
		/// <exception cref="ProjectNotExistsException">Thrown if the project doesn't exist or is a non-active status</exception>
		public RemoteAutomationHost AutomationHost_RetrieveById(RemoteCredentials credentials, int projectId, int automationHostId)
		{
			Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::AutomationHost_RetrieveById");

			//Make sure we are authenticated
			if (!this.IsAuthenticated(credentials))
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::AutomationHost_RetrieveById");
				Logger.Flush();
				throw CreateFault("SessionNotAuthenticated", Web.Services.v6_0.Resources.Messages.Services_SessionNotAuthenticated);
			}

			//See if the user is a member of the project
			int userId = credentials.UserId;
			if (!this.IsAuthorized(credentials, projectId))
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::AutomationHost_RetrieveById");
				Logger.Flush();
				throw CreateFault("NotConnectedToProject", String.Format(Web.Services.v6_0.Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
			}

			if (!this.IsAuthorized(credentials, projectId, Artifact.ArtifactTypeEnum.AutomationHost, Project.PermissionEnum.View))
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::AutomationHost_RetrieveById");
				Logger.Flush();
				throw CreateFault("AuthorizationViolation", Web.Services.v6_0.Resources.Messages.Services_NotAuthorizedViewAutomationHosts);
			}

			//Instantiate the necessary objects
			AutomationManager automationManager = new AutomationManager();
			CustomPropertyManager customPropertyManager = new CustomPropertyManager();
			try
			{
				int templateId = new TemplateManager().RetrieveForProject(projectId).ProjectTemplateId;

				//Retrieve the specific automation host and its custom properties
				AutomationHostView dataItem = automationManager.RetrieveHostById(automationHostId);
				// Guards against reading a host from another project by passing a project ID the
				// user does have rights to; the membership checks above only cover projectId, not
				// the host itself.
				if (dataItem.ProjectId != projectId)
				{
					throw CreateFault("ItemNotBelongToProject", Web.Services.v6_0.Resources.Messages.Services_ItemNotBelongToProject);
				}
				// Custom property values are loaded per artifact here, unlike the list call, which
				// fills them from the view row and the template definitions.
				ArtifactCustomProperty dataItemArtifactCustomProperties = new CustomPropertyManager().ArtifactCustomProperty_RetrieveByArtifactId(projectId, templateId, automationHostId, Artifact.ArtifactTypeEnum.AutomationHost, true);

				//Now populate a remoteArtifact
				RemoteAutomationHost remoteItem = new RemoteAutomationHost();
				PopulationFunctions.PopulateAutomationHost(remoteItem, dataItem);
				PopulationFunctions.PopulateCustomProperties(remoteItem, dataItemArtifactCustomProperties);

				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::AutomationHost_RetrieveById");
				Logger.Flush();
				return remoteItem;
			}
			catch (ArtifactNotExistsException)
			{
				//Don't need to log
				Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::AutomationHost_RetrieveById", "Unable to locate requested automation host");
				Logger.Flush();
				// A missing host comes back as null rather than a fault, so clients must check the
				// result for null.
				return null;
			}
		}

		/// <summary>
		/// Retrieves an automation host entry based on the token passed in
		/// </summary>
		/// <param name="credentials">The session state credentials</param>
		/// <param name="projectId">The id of the project to retrieve the automation host for</param>
		/// <param name="token">The unique identifier token for the automation host</param>
		/// <returns>The requested automation host</returns>
		/// <exception cref="InvalidAuthenticationException">Thrown if the credentials are invalid</exception>
		/// <exception cref="AuthorizationFailedException">Thrown if the user doesn't have permission to edit more metadata in this project</exception>
		/// <exception cref="ProjectNotExistsException">Thrown if the project doesn't exist or is a non-active status</exception>
		public RemoteAutomationHost AutomationHost_RetrieveByToken(RemoteCredentials credentials, int projectId, string token)
		{
			Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::AutomationHost_RetrieveByToken");

			//Make sure we are authenticated
			if (!this.IsAuthenticated(credentials))
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::AutomationHost_RetrieveByToken");
				Logger.Flush();
				throw CreateFault("SessionNotAuthenticated", Web.Services.v6_0.Resources.Messages.Services_SessionNotAuthenticated);
			}

			//See if the user is a member of the project
			int userId = credentials.UserId;
			if (!this.IsAuthorized(credentials, projectId))
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::AutomationHost_RetrieveByToken");
				Logger.Flush();
				throw CreateFault("NotConnectedToProject", String.Format(Web.Services.v6_0.Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
			}

			if (!this.IsAuthorized(credentials, projectId, Artifact.ArtifactTypeEnum.AutomationHost, Project.PermissionEnum.View))
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::AutomationHost_RetrieveByToken");
				Logger.Flush();
				throw CreateFault("AuthorizationViolation", Web.Services.v6_0.Resources.Messages.Services_NotAuthorizedViewAutomationHosts);
			}

			//Instantiate the necessary objects
			AutomationManager automationManager = new AutomationManager();
			try
			{
				int templateId = new TemplateManager().RetrieveForProject(projectId).ProjectTemplateId;

				//Retrieve the specific automation host and its custom properties
				AutomationHostView dataItem = automationManager.RetrieveHostByToken(projectId, token);
				List<CustomProperty> customProperties = new CustomPropertyManager().CustomPropertyDefinition_RetrieveForArtifactType(templateId, Artifact.ArtifactTypeEnum.AutomationHost);

				//Now populate a remoteArtifact
				RemoteAutomationHost remoteItem = new RemoteAutomationHost();
				PopulationFunctions.PopulateAutomationHost(remoteItem, dataItem);
				PopulationFunctions.PopulateCustomProperties(remoteItem, dataItem, customProperties);

				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::AutomationHost_RetrieveByToken");
				Logger.Flush();
				return remoteItem;
			}
			catch (ArtifactNotExistsException)
			{
				//Don't need to log
				Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::AutomationHost_RetrieveByToken", "Unable to locate requested automation host");
				Logger.Flush();
				return null;
			}
		}

		/// <summary>
		/// Adds a automation host to a specific project
		/// </summary>
		/// <param name="credentials">The session state credentials</param>
		/// <param name="remoteAutomationHost">The remote automation host object that will be added to the database.
		/// Currently it is most efficient if you create the remote object from scratch rather than retrieve and
		/// modify an existing object</param>
		/// <exception cref="InvalidAuthenticationException">Thrown if the credentials are invalid</exception>
		/// <exception cref="AuthorizationFailedException">Thrown if the user doesn't have permission to edit more metadata in this project</exception>
		/// <exception cref="ProjectNotExistsException">Thrown if the project doesn't exist or is a non-active status</exception>
		/// <exception cref="DataValidationException">Thrown if the model is not valid (see messages for details)</exception>
		/// <exception cref="ArgumentNullException">Thrown if the model is null</exception>
		/// <remarks>The automation host id field should not be set. It will be automatically populated 
		/// by the system. Any other fields that are not populated will stay at their default values.</remarks>
		public RemoteAutomationHost AutomationHost_Create(RemoteCredentials credentials, RemoteAutomationHost remoteAutomationHost)
		{
			Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::AutomationHost_Create");

			//See if we got a valid automation host object
			if (remoteAutomationHost.AutomationHostId.HasValue)
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::AutomationHost_Create");
				Logger.Flush();
				throw CreateFault("DataObjectPrimaryKeyNotNull", Web.Services.v6_0.Resources.Messages.Services_AutomationHostIdNotNull);
			}

			//Make sure we are authenticated
			if (!this.IsAuthenticated(credentials))
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::AutomationHost_Create");
				Logger.Flush();
				throw CreateFault("SessionNotAuthenticated", Web.Services.v6_0.Resources.Messages.Services_SessionNotAuthenticated);
			}

			//See if the user is a member of the project
			int userId = credentials.UserId;
			// Permissions are checked against the project named in the incoming object, so that
			// value decides which project the host is created in.
			int projectId = remoteAutomationHost.ProjectId;
			if (!this.IsAuthorized(credentials, projectId))
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::AutomationHost_Create");
				Logger.Flush();
				throw CreateFault("NotConnectedToProject", String.Format(Web.Services.v6_0.Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
			}

			if (!this.IsAuthorized(credentials, projectId, Artifact.ArtifactTypeEnum.AutomationHost, Project.PermissionEnum.Create))
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::AutomationHost_Create");
				Logger.Flush();
				throw CreateFault("AuthorizationViolation", Web.Services.v6_0.Resources.Messages.Services_NotAuthorizedCreateAutomationHosts);
			}
			int templateId = new TemplateManager().RetrieveForProject(projectId).ProjectTemplateId;

			//We need to create a dataitem from the remote item
			//Make sure that the project Id is from the project chosen
			remoteAutomationHost.ProjectId = projectId;

			//Check the custom property values before the host row is inserted
			ArtifactCustomProperty checkedCustomProperties = null;
			Dictionary<string, string> preInsertMessages = UpdateFunctions.UpdateCustomPropertyData(ref checkedCustomProperties, remoteAutomationHost, projectId, Artifact.ArtifactTypeEnum.AutomationHost, 0, templateId);
			if (preInsertMessages != null && preInsertMessages.Count > 0)
			{
				remoteAutomationHost.AutomationHostId = null;
				throw CreateValidationException(preInsertMessages);
			}

			//Create the new automation host
			AutomationManager automationManager = new AutomationManager();
			// The host row is inserted first because the custom property record below needs the
			// new host ID.
			int newAutomationHostId = automationManager.InsertHost(projectId, remoteAutomationHost.Name, remoteAutomationHost.Token, remoteAutomationHost.Description, remoteAutomationHost.Active, userId);
			// Writing the new ID back lets the custom property update key on it and lets the
			// client see it in the returned object.
			remoteAutomationHost.AutomationHostId = newAutomationHostId;

			//Update the custom properties
			CustomPropertyManager customPropertyManager = new CustomPropertyManager();
			// Starts as null and is passed by ref so the update routine can build a new custom
			// property record for the new host.
			ArtifactCustomProperty artifactCustomProperties = null;
			Dictionary<string, string> validationMessages = UpdateFunctions.UpdateCustomPropertyData(ref artifactCustomProperties, remoteAutomationHost, remoteAutomationHost.ProjectId, Artifact.ArtifactTypeEnum.AutomationHost, (int)remoteAutomationHost.AutomationHostId, templateId);
			// The values were already checked before the insert, so a failure here is not expected.
			if (validationMessages != null && validationMessages.Count > 0)
			{
				throw CreateValidationException(validationMessages);
			}
			customPropertyManager.ArtifactCustomProperty_Save(artifactCustomProperties, userId, null, true);

			return remoteAutomationHost;
		}

		/// <summary>
		/// Updates the specific automation host in the system
		/// </summary>
		/// <param name="credentials">The session state credentials</param>
		/// <param name="remoteAutomationHost">The remote automation host object that will be updated in the database.</param>
		/// <exception cref="InvalidAuthenticationException">Thrown if the credentials are invalid</exception>
		/// <exception cref="AuthorizationFailedException">Thrown if the user doesn't have permission to edit more metadata in this project</exception>
		/// <exception cref="ProjectNotExistsException">Thrown if the project doesn't exist or is a non-active status</exception>
		/// <exception cref="DataValidationException">Thrown if the model is not valid (see messages for details)</exception>
		/// <exception cref="ArgumentNullException">Thrown if the model is null</exception>
		/// <exception cref="ConcurrencyException">Thrown if the remote object has not been updated with the latest
		/// version of the artifact. Refresh the remote object and try again</exception>
		public void AutomationHost_Update(RemoteCredentials credentials, RemoteAutomationHost remoteAutomationHost)
		{
			Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::AutomationHost_Update");

			//See if we got a valid automation host object
			if (!remoteAutomationHost.AutomationHostId.HasValue)
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::AutomationHost_Update");
				Logger.Flush();
				throw CreateFault("ArgumentMissing", Web.Services.v6_0.Resources.Messages.Services_AutomationHostIdMissing);
			}

			//Make sure we are authenticated
			if (!this.IsAuthenticated(credentials))
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::AutomationHost_Update");
				Logger.Flush();
				throw CreateFault("SessionNotAuthenticated", Web.Services.v6_0.Resources.Messages.Services_SessionNotAuthenticated);
			}

			//See if the user is a member of the project
			int userId = credentials.UserId;
			// As in create, the project comes from the incoming object, and the later ProjectId
			// comparison is what ties the stored host to it.
			int projectId = remoteAutomationHost.ProjectId;
			if (!this.IsAuthorized(credentials, projectId))
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::AutomationHost_Update");
				Logger.Flush();
				throw CreateFault("NotConnectedToProject", String.Format(Web.Services.v6_0.Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
			}

			if (!this.IsAuthorized(credentials, projectId, Artifact.ArtifactTypeEnum.AutomationHost, Project.PermissionEnum.Edit))
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::AutomationHost_Update");
				Logger.Flush();
				throw CreateFault("AuthorizationViolation", Web.Services.v6_0.Resources.Messages.Services_NotAuthorizedModifyAutomationHosts);
			}

			//Next see if we have a matching record to update
			try
			{
				int templateId = new TemplateManager().RetrieveForProject(projectId).ProjectTemplateId;

				//Instantiate the necessary objects
				AutomationManager automationManager = new AutomationManager();
				CustomPropertyManager customPropertyManager = new CustomPropertyManager();

				//Now see if this version matches the one in the database (i.e. don't use cached values)
				AutomationHost dataItem = automationManager.RetrieveHostById2(remoteAutomationHost.AutomationHostId.Value);
				ArtifactCustomProperty dataItemArtifactCustomProperties = customPropertyManager.ArtifactCustomProperty_RetrieveByArtifactId(projectId, templateId, remoteAutomationHost.AutomationHostId.Value, Artifact.ArtifactTypeEnum.AutomationHost, true);
				// Checked after both loads but before any field is changed, so a host from another
				// project is never modified.
				if (dataItem.ProjectId != projectId)
				{
					throw CreateFault("ItemNotBelongToProject", Web.Services.v6_0.Resources.Messages.Services_ItemNotBelongToProject);
				}

				//Now update the standard fields
				UpdateFunctions.UpdateAutomationHostData(dataItem, remoteAutomationHost);

				//Now update the custom properties
				Dictionary<string, string> validationMessages = UpdateFunctions.UpdateCustomPropertyData(ref dataItemArtifactCustomProperties, remoteAutomationHost, remoteAutomationHost.ProjectId, Artifact.ArtifactTypeEnum.AutomationHost, (int)remoteAutomationHost.AutomationHostId, templateId);
				if (validationMessages != null && validationMessages.Count > 0)
				{
					throw CreateValidationException(validationMessages);
				}

				//Update the automation host (this will validate the model and custom properties)
				automationManager.UpdateHost(dataItem, userId);
				customPropertyManager.ArtifactCustomProperty_Save(dataItemArtifactCustomProperties, userId, null, true);
			}
			catch (DataValidationException exception)
			{
				Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::AutomationHost_Update", exception.Message);
				throw ConvertExceptions(exception);
			}
			catch (System.Data.OptimisticConcurrencyException exception)
			{
				Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::AutomationHost_Update", exception.Message);
				throw ConvertExceptions(exception);
			}
			catch (ArtifactNotExistsException)
			{
				//Don't need to log
				Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::AutomationHost_Update", "Unable to locate requested automation host");
				Logger.Flush();
			}
		}

		/// <summary>
		/// Marks a specific automation host as deleted in the system
		/// </summary>
		/// <param name="credentials">The session state credentials</param>
		/// <param name="projectId">The ID of the project containing the automation host</param>
		/// <param name="automationHostId">The ID of the automation host</param>
		/// <exception cref="InvalidAuthenticationException">Thrown if the credentials are invalid</exception>
		/// <exception cref="AuthorizationFailedException">Thrown if the user doesn't have permission to edit more metadata in this project</exception>
		/// <exception cref="ProjectNotExistsException">Thrown if the project doesn't exist or is a non-active status</exception>
		/// <exception cref="ConcurrencyException">Thrown if the remote object has not been updated with the latest
		/// version of the artifact. Refresh the remote object and try again</exception>
		public void AutomationHost_Delete(RemoteCredentials credentials, int projectId, int automationHostId)
		{
			Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::AutomationHost_Delete");

			//Make sure we are authenticated
			if (!this.IsAuthenticated(credentials))
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::AutomationHost_Delete");
				Logger.Flush();
				throw CreateFault("SessionNotAuthenticated", Web.Services.v6_0.Resources.Messages.Services_SessionNotAuthenticated);
			}

			//See if the user is a member of the project
			int userId = credentials.UserId;
			if (!this.IsAuthorized(credentials, projectId))
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::AutomationHost_Delete");
				Logger.Flush();
				throw CreateFault("NotConnectedToProject", String.Format(Web.Services.v6_0.Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
			}

			if (!this.IsAuthorized(credentials, projectId, Artifact.ArtifactTypeEnum.AutomationHost, Project.PermissionEnum.Delete))
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::AutomationHost_Delete");
				Logger.Flush();
				throw CreateFault("AuthorizationViolation", Web.Services.v6_0.Resources.Messages.Services_NotAuthorizedDeleteArtifactType);
			}

			//Next see if we have a matching record to update
			try
			{
				//Make sure the automation host belongs to the correct project
				AutomationManager automationManager = new AutomationManager();
				// The host is loaded only to confirm its project before deleting; a missing host
				// raises ArtifactNotExistsException and the call ends without a fault.
				AutomationHostView dataItem = automationManager.RetrieveHostById(automationHostId);
				if (dataItem.ProjectId != projectId)
				{
					throw CreateFault("ItemNotBelongToProject", Web.Services.v6_0.Resources.Messages.Services_ItemNotBelongToProject);
				}

				//Mark for deletion
				automationManager.MarkHostAsDeleted(projectId, automationHostId, userId);
			}
			catch (System.Data.OptimisticConcurrencyException exception)
			{
				Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::AutomationHost_Delete", exception.Message);
				throw ConvertExceptions(exception);
			}
			catch (ArtifactNotExistsException)
			{
				//Don't need to log
				Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::AutomationHost_Delete", "Unable to locate requested automation host");
				Logger.Flush();
			}
		}
		#endregion

		#region AutomationEngine_Retrieve

		/// <summary>
		/// Retrieves an automation engine entry based on the token passed in
		/// </summary>
		/// <param name="credentials">The session state credentials</param>
		/// <param name="token">The unique identifier token for the automation engine</param>
		/// <returns>The requested automation engine</returns>
		/// <exception cref="InvalidAuthenticationException">Thrown if the credentials are invalid</exception>
		/// <exception cref="AuthorizationFailedException">Thrown if the user doesn't have permission to edit more metadata in this project</exception>
		/// <exception cref="ProjectNotExistsException">Thrown if the project doesn't exist or is a non-active status</exception>
		public RemoteAutomationEngine AutomationEngine_RetrieveByToken(RemoteCredentials credentials, string token)
		{
			Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::AutomationEngine_RetrieveByToken");

			//Make sure we are authenticated
			if (!this.IsAuthenticated(credentials))
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::AutomationEngine_RetrieveByToken");
				Logger.Flush();
				throw CreateFault("SessionNotAuthenticated", Web.Services.v6_0.Resources.Messages.Services_SessionNotAuthenticated);
			}

			//Note: This call doesn't require project permissions, only global authentication
			int userId = credentials.UserId;

			//Instantiate the necessary objects
			AutomationManager automationManager = new AutomationManager();
			try
			{
				//Retrieve the specific engine
				AutomationEngine dataItem = automationManager.RetrieveEngineByToken(token);

				//Now populate a remoteArtifact
				RemoteAutomationEngine remoteItem = new RemoteAutomationEngine();
				PopulationFunctions.PopulateAutomationEngine(remoteItem, dataItem);

				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::AutomationEngine_RetrieveByToken");
				Logger.Flush();
				return remoteItem;
			}
			catch (ArtifactNotExistsException)
			{
				//Don't need to log
				Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::AutomationEngine_RetrieveByToken", "Unable to locate requested automation engine");
				Logger.Flush();
				return null;
			}
		}
		#endregion

		#endregion
	}
}
