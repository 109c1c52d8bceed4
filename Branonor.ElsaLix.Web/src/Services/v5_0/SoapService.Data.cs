using System;
using System.Collections;
using System.Collections.Generic;
using System.ServiceModel;
using Branonor.ElsaLix.Web.Services.Utils;
using Branonor.ElsaLix.DataModel;

namespace Branonor.ElsaLix.Web.Services.v5_0
{
	/// <summary>
	/// Services provided by VS2005 Web Service. This is the data portion that includes data methods
	/// </summary>
	public partial class SoapService
	{
		/// <summary>
		/// Returns the list of incident priority values.
		/// </summary>
		/// <returns>List of priority values and their properties.</returns>
		/// <exception cref="FaultException">An unexpected internal server error.</exception>
		/// <exception cref="FaultException">The user does not have the permission to perform this operation.</exception>
		/// <exception cref="FaultException">The user has not logged in to a valid session.</exception>
		/// <remarks>
		/// This will only return the active incident priorities.
		/// </remarks>
		public List<Web.Services.v5_0.DataObjects.RemoteIncidentPriority> Incident_RetrievePriorities()
		{
			Common.Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Incident_RetrievePriorities");

			//First make sure that the user is authenticated, if not exit
			if (!IsAuthenticated)
			{
				Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Incident_RetrievePriorities");
				// Each early exit flushes the log before throwing the fault, so the exit event is
				// written even though the method ends abnormally.
				Common.Logger.Flush();
				throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
			}
			else
			{
				//Pull the authorized user info
				int userId = this.AuthenticatedUserId;
				// Authentication is checked before project connection, so a caller with no session
				// always gets SessionNotAuthenticated rather than NotConnectedToProject.
				if (!IsAuthorized)
				{
					Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Incident_RetrievePriorities");
					Common.Logger.Flush();
					throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
				}
				else
				{
					//Everything is fine, return the requested values

					//Retrieve the arguments from the call
					int projectId = this.AuthorizedProject;
					try
					{
						// Incident lookup values belong to the project's template, so the template
						// id is resolved from the session's project first.
						int templateId = (new Business.TemplateManager()).RetrieveForProject(projectId).ProjectTemplateId;

                        //Now actually call the business object
                        List<DataModel.IncidentPriority> incidentPriorities = (new Business.IncidentManager()).RetrieveIncidentPriorities(templateId, true);

						//Convert the data model objects to exportable types
						List<Web.Services.v5_0.DataObjects.RemoteIncidentPriority> incidentPrioritiesExport = new List<Web.Services.v5_0.DataObjects.RemoteIncidentPriority>();
						foreach (DataModel.IncidentPriority incidentPriority in incidentPriorities)
						{
							DataObjects.RemoteIncidentPriority incidentPriorityExport = new Web.Services.v5_0.DataObjects.RemoteIncidentPriority();
							// The export object is added to the list before its fields are filled.
							// This works because the list holds a reference to the same object.
							incidentPrioritiesExport.Add(incidentPriorityExport);

							//Now copy the fields
							incidentPriorityExport.PriorityId = incidentPriority.PriorityId;
							incidentPriorityExport.Name = incidentPriority.Name;
							incidentPriorityExport.Color = incidentPriority.Color;
							incidentPriorityExport.Active = incidentPriority.IsActive;

						}
						Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Incident_RetrievePriorities");
						Common.Logger.Flush();
						return incidentPrioritiesExport;
					}
					catch (Exception exception)
					{
						//Log and rethrow
						Common.Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Incident_RetrievePriorities", exception);
						Common.Logger.Flush();
						// A bare throw keeps the original stack trace, and the error has already
						// been logged and flushed.
						throw;
					}
				}
			}
		}

		/// <summary>
		/// Returns the list of incident severity values.
		/// </summary>
		/// <returns>List of severity values and their properties.</returns>
		/// <exception cref="FaultException">An unexpected internal server error.</exception>
		/// <exception cref="FaultException">The user does not have the permission to perform this operation.</exception>
		/// <exception cref="FaultException">The user has not logged in to a valid session.</exception>
		/// <remarks>
		/// This will only return the active incident severities.
		/// </remarks>
		public List<Web.Services.v5_0.DataObjects.RemoteIncidentSeverity> Incident_RetrieveSeverities()
		{
			Common.Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Incident_RetrieveSeverities");

			//First make sure that the user is authenticated, if not exit
			if (!IsAuthenticated)
			{
				Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Incident_RetrieveSeverities");
				Common.Logger.Flush();
				throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
			}
			else
			{
				//Pull the authorized user info
				int userId = this.AuthenticatedUserId;
				if (!IsAuthorized)
				{
					Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Incident_RetrieveSeverities");
					Common.Logger.Flush();
					throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
				}
				else
				{
					//Everything is fine, return the requested values

					//Retrieve the arguments from the call
					int projectId = this.AuthorizedProject;
					try
					{
						// Severities belong to the project's template, so the template id is
						// resolved from the session's project first.
						int templateId = (new Business.TemplateManager()).RetrieveForProject(projectId).ProjectTemplateId;
                        //Now actually call the business object
                        List<DataModel.IncidentSeverity> incidentSeverities = (new Business.IncidentManager()).RetrieveIncidentSeverities(templateId, true);

						//Convert the data model objects to exportable types
						List<Web.Services.v5_0.DataObjects.RemoteIncidentSeverity> incidentSeveritiesExport = new List<Web.Services.v5_0.DataObjects.RemoteIncidentSeverity>();
						foreach (DataModel.IncidentSeverity incidentSeverity in incidentSeverities)
						{
							DataObjects.RemoteIncidentSeverity incidentSeverityExport = new Web.Services.v5_0.DataObjects.RemoteIncidentSeverity();
							// The export object is added to the list before its fields are filled.
							// This works because the list holds a reference to the same object.
							incidentSeveritiesExport.Add(incidentSeverityExport);

							//Now copy the fields
							incidentSeverityExport.SeverityId = incidentSeverity.SeverityId;
							incidentSeverityExport.Name = incidentSeverity.Name;
							incidentSeverityExport.Color = incidentSeverity.Color;
							incidentSeverityExport.Active = incidentSeverity.IsActive;
						}
						Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Incident_RetrieveSeverities");
						Common.Logger.Flush();
						return incidentSeveritiesExport;
					}
					catch (Exception exception)
					{
						//Log and rethrow
						Common.Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Incident_RetrieveSeverities", exception);
						Common.Logger.Flush();
						// A bare throw keeps the original stack trace, and the error has already
						// been logged and flushed.
						throw;
					}
				}
			}
		}

		/// <summary>
		/// Returns the list of incident type values.
		/// </summary>
		/// <returns>List of type values and their properties.</returns>
		/// <exception cref="FaultException">An unexpected internal server error.</exception>
		/// <exception cref="FaultException">The user does not have the permission to perform this operation.</exception>
		/// <exception cref="FaultException">The user has not logged in to a valid session.</exception>
		/// <remarks>
		/// This will only return the active incident type values.
		/// </remarks>
		public List<Web.Services.v5_0.DataObjects.RemoteIncidentType> Incident_RetrieveTypes()
		{
			Common.Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Incident_RetrieveTypes");

			//First make sure that the user is authenticated, if not exit
			if (!IsAuthenticated)
			{
				Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Incident_RetrieveTypes");
				Common.Logger.Flush();
				throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
			}
			else
			{
				//Pull the authorized user info
				int userId = this.AuthenticatedUserId;
				if (!IsAuthorized)
				{
					Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Incident_RetrieveTypes");
					Common.Logger.Flush();
					throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
				}
				else
				{
					//Everything is fine, return the requested values

					//Retrieve the arguments from the call
					int projectId = this.AuthorizedProject;
					try
					{
						// Incident types belong to the project's template, so the template id is
						// resolved from the session's project first.
						int templateId = (new Business.TemplateManager()).RetrieveForProject(projectId).ProjectTemplateId;
						//Now actually call the business object
						Business.IncidentManager incidentManager = new Business.IncidentManager();
						List<DataModel.IncidentType> incidentTypes = incidentManager.RetrieveIncidentTypes(templateId, true);

						//Convert the data model objects to exportable types
						List<Web.Services.v5_0.DataObjects.RemoteIncidentType> incidentTypesExport = new List<Web.Services.v5_0.DataObjects.RemoteIncidentType>();
						foreach (DataModel.IncidentType incidentType in incidentTypes)
						{
							DataObjects.RemoteIncidentType incidentTypeExport = new Web.Services.v5_0.DataObjects.RemoteIncidentType();
							// The export object is added to the list before its fields are filled.
							// This works because the list holds a reference to the same object.
							incidentTypesExport.Add(incidentTypeExport);

							//Now copy the fields
							incidentTypeExport.IncidentTypeId = incidentType.IncidentTypeId;
							incidentTypeExport.Name = incidentType.Name;
							incidentTypeExport.Risk = incidentType.IsRisk;
							incidentTypeExport.Issue = incidentType.IsIssue;
							incidentTypeExport.Active = incidentType.IsActive;
							incidentTypeExport.WorkflowId = incidentType.WorkflowId;
						}
						Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Incident_RetrieveTypes");
						Common.Logger.Flush();
						return incidentTypesExport;
					}
					catch (Exception exception)
					{
						//Log and rethrow
						Common.Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Incident_RetrieveTypes", exception);
						Common.Logger.Flush();
						// A bare throw keeps the original stack trace, and the error has already
						// been logged and flushed.
						throw;
					}
				}
			}
		}

		/// <summary>
		/// Returns the list of incident status values.
		/// </summary>
		/// <returns>List of status values and their properties.</returns>
		/// <exception cref="FaultException">An unexpected internal server error.</exception>
		/// <exception cref="FaultException">The user does not have the permission to perform this operation.</exception>
		/// <exception cref="FaultException">The user has not logged in to a valid session.</exception>
		/// <remarks>
		/// This will only return the active incident status values.
		/// </remarks>
		public List<Web.Services.v5_0.DataObjects.RemoteIncidentStatus> Incident_RetrieveStatuses()
		{
			Common.Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Incident_RetrieveStatuses");

			//First make sure that the user is authenticated, if not exit
			if (!IsAuthenticated)
			{
				Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Incident_RetrieveStatuses");
				Common.Logger.Flush();
				throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
			}
			else
			{
				//Pull the authorized user info
				int userId = this.AuthenticatedUserId;
				if (!IsAuthorized)
				{
					Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Incident_RetrieveStatuses");
					Common.Logger.Flush();
					throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
				}
				else
				{
					//Everything is fine, return the requested values

					//Retrieve the arguments from the call
					int projectId = this.AuthorizedProject;
					try
					{
						// Statuses belong to the project's template, so the template id is
						// resolved from the session's project first.
						int templateId = (new Business.TemplateManager()).RetrieveForProject(projectId).ProjectTemplateId;

                        //Now actually call the business object
                        List<DataModel.IncidentStatus> incidentStatuses = (new Business.IncidentManager()).IncidentStatus_Retrieve(templateId, true, false);

						//Convert the data model objects to exportable types
						List<Web.Services.v5_0.DataObjects.RemoteIncidentStatus> incidentStatusesExport = new List<Web.Services.v5_0.DataObjects.RemoteIncidentStatus>();
						foreach (DataModel.IncidentStatus incidentStatus in incidentStatuses)
						{
							DataObjects.RemoteIncidentStatus incidentStatusExport = new DataObjects.RemoteIncidentStatus();
							// The export object is added to the list before its fields are filled.
							// This works because the list holds a reference to the same object.
							incidentStatusesExport.Add(incidentStatusExport);

							//Now copy the fields
							incidentStatusExport.IncidentStatusId = incidentStatus.IncidentStatusId;
							incidentStatusExport.Name = incidentStatus.Name;
							incidentStatusExport.Open = incidentStatus.IsOpenStatus;
							incidentStatusExport.Active = incidentStatus.IsActive;
						}
						Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Incident_RetrieveStatuses");
						Common.Logger.Flush();
						return incidentStatusesExport;
					}
					catch (Exception exception)
					{
						//Log and rethrow
						Common.Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Incident_RetrieveStatuses", exception);
						Common.Logger.Flush();
						// A bare throw keeps the original stack trace, and the error has already
						// been logged and flushed.
						throw;
					}
				}
			}
		}

		/// <summary>
		/// Returns the default incident status of a project
		/// </summary>
		/// <returns>The default RemoteIncidentStatus object</returns>
		/// <exception cref="FaultException">An unexpected internal server error.</exception>
		/// <exception cref="FaultException">The user does not have the permission to perform this operation.</exception>
		/// <exception cref="FaultException">The user has not logged in to a valid session.</exception>
		public DataObjects.RemoteIncidentStatus Incident_RetrieveDefaultStatus()
		{
			Common.Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Incident_RetrieveDefaultStatus");

			//First make sure that the user is authenticated, if not exit
			if (!IsAuthenticated)
			{
				Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Incident_RetrieveDefaultStatus");
				Common.Logger.Flush();
				throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
			}
			else
			{
				//Pull the authorized user info
				int userId = this.AuthenticatedUserId;
				if (!IsAuthorized)
				{
					Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Incident_RetrieveDefaultStatus");
					Common.Logger.Flush();
					throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
				}
				else
				{
					//Everything is fine, return the requested values
					int projectId = AuthorizedProject;

					try
					{
						//First we need to get the default incident status - requires project template id
						int templateId = (new Business.TemplateManager()).RetrieveForProject(projectId).ProjectTemplateId;

						//Now actually call the business object
						DataModel.IncidentStatus incidentStatus = (new Business.IncidentManager()).IncidentStatus_RetrieveDefault(templateId);

						//Convert the data model objects to exportable types
						DataObjects.RemoteIncidentStatus incidentStatusExport = new DataObjects.RemoteIncidentStatus();

						//Now copy the fields
						incidentStatusExport.IncidentStatusId = incidentStatus.IncidentStatusId;
						incidentStatusExport.Name = incidentStatus.Name;
						incidentStatusExport.Open = incidentStatus.IsOpenStatus;
						incidentStatusExport.Active = incidentStatus.IsActive;
						Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Incident_RetrieveDefaultStatus");
						Common.Logger.Flush();
						return incidentStatusExport;
					}
					catch (Exception exception)
					{
						//Log and rethrow
						Common.Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Incident_RetrieveDefaultStatus", exception);
						Common.Logger.Flush();
						// A bare throw keeps the original stack trace, and the error has already
						// been logged and flushed.
						throw;
					}
				}
			}
		}

		/// <summary>
		/// Returns the default incident type of a project
		/// </summary>
		/// <returns>The default RemoteIncidentType</returns>
		/// <exception cref="FaultException">An unexpected internal server error.</exception>
		/// <exception cref="FaultException">The user does not have the permission to perform this operation.</exception>
		/// <exception cref="FaultException">The user has not logged in to a valid session.</exception>
		public DataObjects.RemoteIncidentType Incident_RetrieveDefaultType()
		{
			Common.Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Incident_RetrieveDefaultType");

			//First make sure that the user is authenticated, if not exit
			if (!IsAuthenticated)
			{
				Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Incident_RetrieveDefaultType");
				Common.Logger.Flush();
				throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
			}
			else
			{
				//Pull the authorized user info
				int userId = this.AuthenticatedUserId;
				if (!IsAuthorized)
				{
					Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Incident_RetrieveDefaultType");
					Common.Logger.Flush();
					throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
				}
				else
				{
					//Everything is fine, return the requested values
					int projectId = AuthorizedProject;

					try
					{
						//First we need to get the default incident type - requires project template id
						int templateId = (new Business.TemplateManager()).RetrieveForProject(projectId).ProjectTemplateId;
						Business.IncidentManager incidentManager = new Business.IncidentManager();
						// The default type id is resolved first, and the full type is then loaded
						// by id. The same manager instance serves both calls.
						int incidentTypeId = incidentManager.GetDefaultIncidentType(templateId);

						//Now actually call the business object
						DataModel.IncidentType incidentType = incidentManager.RetrieveIncidentTypeById(incidentTypeId);

						//Convert the data model objects to exportable types
						DataObjects.RemoteIncidentType incidentTypeExport = new DataObjects.RemoteIncidentType();

						//Now copy the fields
						incidentTypeExport.IncidentTypeId = incidentType.IncidentTypeId;
						incidentTypeExport.Name = incidentType.Name;
						incidentTypeExport.Risk = incidentType.IsRisk;
						incidentTypeExport.Issue = incidentType.IsIssue;
						incidentTypeExport.Active = incidentType.IsActive;
						incidentTypeExport.WorkflowId = incidentType.WorkflowId;
						Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Incident_RetrieveDefaultType");
						Common.Logger.Flush();
						return incidentTypeExport;
					}
					catch (Exception exception)
					{
						//Log and rethrow
						Common.Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Incident_RetrieveDefaultType", exception);
						Common.Logger.Flush();
						// A bare throw keeps the original stack trace, and the error has already
						// been logged and flushed.
						throw;
					}
				}
			}
		}



		/// <summary>
		/// Returns a list of the possible incident workflow transitions available for the
		/// current user in the current project.
		/// </summary>
		/// <param name="currentTypeId">The incident type id they are currently in (not relevant to transition)</param>
		/// <param name="currentStatusId">The artifact status id they are currently in</param>
		/// <param name="isDetector">Whether the user is the detector on the artifact</param>
		/// <param name="isOwner">Whether the user is the owner on the artifact</param>
		/// <remarks>
		/// Access Control:
		///		The user will only see transitions allowed based on their current project role.
		///</remarks>
		/// <exception cref="FaultException">An unexpected internal server error.</exception>
		/// <exception cref="FaultException">The user does not have the permission to perform this operation.</exception>
		/// <exception cref="FaultException">The user has not logged in to a valid session.</exception>
		public List<Web.Services.v5_0.DataObjects.RemoteWorkflowTransition> Incident_RetrieveWorkflowTransitions(int currentTypeId, int currentStatusId, bool isDetector, bool isOwner)
		{
			//First make sure that the user is authenticated and connected to a project
			if (!IsAuthenticated)
			{
				// These workflow methods check the session and project but do no entry or exit
				// logging. Any business-layer exception leaves them without being logged here.
				throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
			}
			if (!IsAuthorized)
			{
				throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
			}

			//Local variable for storing the results
			List<Web.Services.v5_0.DataObjects.RemoteWorkflowTransition> transitions = new List<DataObjects.RemoteWorkflowTransition>();

			//First get the user's project role
			int projectRoleId = ProjectRoleId;

			//We need to find out the incident workflow associated wtith the incident type
			//Local variables
			int currentWorkflowId = -1;
			// The project comes from the session, not from the caller, so the lookup is always
			// limited to the project the user is connected to.
			int projectId = AuthorizedProject;

			//First get the project template 
			int projectTemplateId = (new Business.TemplateManager()).RetrieveForProject(projectId).ProjectTemplateId;

			//Now the type
			List<DataModel.IncidentType> incidentTypes = new Business.IncidentManager().RetrieveIncidentTypes(projectTemplateId, false);
			// Only the first incident type whose id matches is used, because the loop stops once a
			// workflow id has been found. If no type matches, currentWorkflowId stays at -1 and
			// that value is passed to the workflow manager as it is.
			for (int i = 0; i < incidentTypes.Count && currentWorkflowId < 0; i++)
			{
				if (incidentTypes[i].IncidentTypeId == currentTypeId)
				{
					currentWorkflowId = incidentTypes[i].WorkflowId;
				}
			}

			//Now actually call the business object
			List<DataModel.WorkflowTransition> bizTransitions = new Business.WorkflowManager().WorkflowTransition_RetrieveByInputStatus(currentWorkflowId, currentStatusId, projectRoleId, isDetector, isOwner);

			//Now we need to convert to the serialization version
			foreach (DataModel.WorkflowTransition bizTransition in bizTransitions)
			{
				DataObjects.RemoteWorkflowTransition transition = new DataObjects.RemoteWorkflowTransition();
				// The population function copies the business transition into the remote type that
				// the service returns.
				DataObjects.PopulationFunctions.PopulateWorkflowTransition(transition, bizTransition);
				transitions.Add(transition);
			}

			//Finally return the results
			return transitions;
		}

		/// <summary>
		/// Returns a list of the incident workflow field states appropriate for the specified artifact
		/// </summary>
		/// <param name="currentTypeId">The incident type id they are currently in</param>
		/// <param name="currentStatusId">The artifact status id they are currently in</param>
		/// <returns>List of fields and their states</returns>
		/// Access Control:
		///		The user will see artifact workflow that is determined by their current project and workflow.
		///</remarks>
		/// <exception cref="FaultException">An unexpected internal server error.</exception>
		/// <exception cref="FaultException">The user does not have the permission to perform this operation.</exception>
		/// <exception cref="FaultException">The user has not logged in to a valid session.</exception>
		public List<Web.Services.v5_0.DataObjects.RemoteWorkflowField> Incident_RetrieveWorkflowFields(int currentTypeId, int currentStatusId)
		{
			//First make sure that the user is authenticated and connected to a project
			if (!IsAuthenticated)
			{
				throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
			}
			if (!IsAuthorized)
			{
				throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
			}

			//Local variable for storing the results
			List<Web.Services.v5_0.DataObjects.RemoteWorkflowField> workflowFields = new List<DataObjects.RemoteWorkflowField>();

			//We need to find out the incident workflow associated wtith the incident type
			//Local variables
			int currentWorkflowId = -1;
			int projectId = AuthorizedProject;

			//First get the project template 
			int projectTemplateId = (new Business.TemplateManager()).RetrieveForProject(projectId).ProjectTemplateId;

			//Now the type
			List<DataModel.IncidentType> incidentTypes = new Business.IncidentManager().RetrieveIncidentTypes(projectTemplateId, false);
			// Only the first incident type whose id matches is used. If none matches,
			// currentWorkflowId stays at -1 and that value is what gets passed on to fetch the
			// field states.
			for (int i = 0; i < incidentTypes.Count && currentWorkflowId < 0; i++)
			{
				if (incidentTypes[i].IncidentTypeId == currentTypeId)
				{
					currentWorkflowId = incidentTypes[i].WorkflowId;
				}
			}

			//Now actually call the business object
			List<DataModel.WorkflowField> workflowFieldStates = new Business.WorkflowManager().Workflow_RetrieveFieldStates(currentWorkflowId, currentStatusId);

			//Now we need to convert to the serialization version
			foreach (DataModel.WorkflowField workflowFieldState in workflowFieldStates)
			{
				DataObjects.RemoteWorkflowField field = new DataObjects.RemoteWorkflowField();
				DataObjects.PopulationFunctions.PopulateWorkflowField(field, workflowFieldState);
				workflowFields.Add(field);
			}

			//Finally return the results
			return workflowFields;
		}

		/// <summary>
		/// Returns an array containing the states for each of the workflow custom properties
		/// </summary>
		/// <param name="currentTypeId">The incident type id they are currently in</param>
		/// <param name="currentStatusId">The artifact status id they are currently in</param>
		/// <returns>List containing the custom property states</returns>
		/// <remarks>
		/// Access Control:
		///		The user will see artifact workflow custom property states that is determined by their current project and workflow.
		///</remarks>
		/// <exception cref="FaultException">An unexpected internal server error.</exception>
		/// <exception cref="FaultException">The user does not have the permission to perform this operation.</exception>
		/// <exception cref="FaultException">The user has not logged in to a valid session.</exception>
		public List<Web.Services.v5_0.DataObjects.RemoteWorkflowCustomProperty> Incident_RetrieveWorkflowCustomProperties(int currentTypeId, int currentStatusId)
		{
			//First make sure that the user is authenticated and connected to a project
			if (!IsAuthenticated)
			{
				throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
			}
			if (!IsAuthorized)
			{
				throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
			}

			//Local variable for storing the results
			List<Web.Services.v5_0.DataObjects.RemoteWorkflowCustomProperty> customProperties = new List<DataObjects.RemoteWorkflowCustomProperty>();

			//We need to find out the incident workflow associated wtith the incident type
			//Local variables
			int currentWorkflowId = -1;
			int projectId = AuthorizedProject;

			//First get the project template 
			int projectTemplateId = (new Business.TemplateManager()).RetrieveForProject(projectId).ProjectTemplateId;

			//Now the type
			List<DataModel.IncidentType> incidentTypes = new Business.IncidentManager().RetrieveIncidentTypes(projectTemplateId, false);
			// Only the first incident type whose id matches is used. If none matches,
			// currentWorkflowId stays at -1 and that value is what gets passed on to fetch the
			// custom property states.
			for (int i = 0; i < incidentTypes.Count && currentWorkflowId < 0; i++)
			{
				if (incidentTypes[i].IncidentTypeId == currentTypeId)
				{
					currentWorkflowId = incidentTypes[i].WorkflowId;
				}
			}

			//Now actually call the business object
			List<DataModel.WorkflowCustomProperty> workflowCustomPropertyStates = new Business.WorkflowManager().Workflow_RetrieveCustomPropertyStates(currentWorkflowId, currentStatusId);

			//Now we need to convert to the serialization version
			foreach (DataModel.WorkflowCustomProperty workflowCustomPropertyState in workflowCustomPropertyStates)
			{
				DataObjects.RemoteWorkflowCustomProperty customProperty = new DataObjects.RemoteWorkflowCustomProperty();
				DataObjects.PopulationFunctions.PopulateWorkflowCustomProperty(customProperty, workflowCustomPropertyState);
				customProperties.Add(customProperty);
			}

			//Finally return the results
			return customProperties;
		}

		/// <summary>
		/// Retrieves the total number of releases that match a filter clause
		/// </summary>
		/// <param name="remoteFilters">A list of the filters to apply</param>
		/// <returns>A count of the number of releases that match the filters</returns>
		/// <exception cref="FaultException">An unexpected internal server error.</exception>
		/// <exception cref="FaultException">The user does not have the permission to perform this operation.</exception>
		/// <exception cref="FaultException">The user has not logged in to a valid session.</exception>
		/// Access Control:
		/// Users that are not logged in cannot access this method
		/// Users must be a member of the appropriate role/project to access the releases
		public long Release_Count(List<DataObjects.RemoteFilter> remoteFilters)
		{
			// The method name is held in one constant so the entering and exiting log events
			// always use the same text.
			const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v5_0.SoapService::Release_Count";
			Common.Logger.LogEnteringEvent(METHOD_NAME);

			//First make sure that the user is authenticated, if not exit
			if (!IsAuthenticated)
			{
				Common.Logger.LogExitingEvent(METHOD_NAME);
				throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
			}
			else
			{
				//Get the userid from the session
				int userId = this.AuthenticatedUserId;

				//Make sure that they are connected to a project
				if (!IsAuthorized)
				{
					Common.Logger.LogExitingEvent(METHOD_NAME);
					throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
				}
				else
				{
					//Get the project id from the session
					int projectId = this.AuthorizedProject;

					//Make sure user has permission to view Releases
					if (ProjectRolePermissions == null || ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRoleId, (int)DataModel.Artifact.ArtifactTypeEnum.Release, (int)DataModel.Project.PermissionEnum.View) == null)
					{
						Common.Logger.LogExitingEvent(METHOD_NAME);
						throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewReleases);
					}
					else
					{
						//Create the filters
						Hashtable filters = DataObjects.PopulationFunctions.PopulateFilters(remoteFilters);

						//Call the count method
						long count = (new Business.ReleaseManager()).Count(-1, projectId, filters, 0, false);

						Common.Logger.LogExitingEvent(METHOD_NAME);
						return count;
					}
				}
			}
		}

		/// <summary>
		/// Retrieves a list of all the release statuses
		/// </summary>
		/// <returns>The list of release statuses</returns>
		/// <exception cref="FaultException">An unexpected internal server error.</exception>
		/// <exception cref="FaultException">The user does not have the permission to perform this operation.</exception>
		/// <exception cref="FaultException">The user has not logged in to a valid session.</exception>
		/// Access Control:
		/// Users must be a member of the appropriate role/project to access the release
		public List<DataObjects.RemoteReleaseStatus> Release_RetrieveStatuses()
		{
			Common.Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Release_RetrieveStatuses");

			//First make sure that the user is authenticated, if not exit
			if (!IsAuthenticated)
			{
				Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Release_RetrieveStatuses");
				Common.Logger.Flush();
				throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
			}
			else
			{
				//Pull the authorized user info
				int userId = this.AuthenticatedUserId;
				if (!IsAuthorized)
				{
					Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Release_RetrieveStatuses");
					Common.Logger.Flush();
					throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
				}
				else
				{
					//Everything is fine, return the requested values

					//Retrieve the arguments from the call
					int projectId = this.AuthorizedProject;

					//Make sure user has permission to view Releases
					if (ProjectRolePermissions == null || ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRoleId, (int)DataModel.Artifact.ArtifactTypeEnum.Release, (int)DataModel.Project.PermissionEnum.View) == null)
					{
						Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Release_RetrieveStatuses");
						Common.Logger.Flush();
						throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewReleases);
					}
					else
					{
						Business.ReleaseManager releaseManager = new Business.ReleaseManager();
						// Only the retrieval and conversion are inside the try. The authentication
						// and permission faults above are thrown without going through
						// ConvertExceptions.
						try
						{
							//Now actually call the business object

							List<DataModel.ReleaseStatus> releaseStatuses = releaseManager.RetrieveStatuses();

							//Convert the data model objects to exportable types
							List<DataObjects.RemoteReleaseStatus> releaseStatusesExport = new List<DataObjects.RemoteReleaseStatus>();
							foreach (DataModel.ReleaseStatus releaseStatus in releaseStatuses)
							{
								DataObjects.RemoteReleaseStatus releaseStatusExport = new DataObjects.RemoteReleaseStatus();
								DataObjects.PopulationFunctions.PopulateReleaseStatus(releaseStatusExport, releaseStatus);
								releaseStatusesExport.Add(releaseStatusExport);
							}
							Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Release_RetrieveStatuses");
							Common.Logger.Flush();
							return releaseStatusesExport;
						}
						catch (Exception exception)
						{
							//Log and convert to fault exception
							Common.Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Release_RetrieveStatuses", exception);

							// Unlike the incident methods, which rethrow the original exception,
							// this one hands the exception to ConvertExceptions so the client gets
							// a fault.
							throw ConvertExceptions(exception);
						}
					}
				}
			}
		}

		/// <summary>
		/// Retrieves a list of all the release types
		/// </summary>
		/// <returns>The list of release types</returns>
		/// <exception cref="FaultException">An unexpected internal server error.</exception>
		/// <exception cref="FaultException">The user does not have the permission to perform this operation.</exception>
		/// <exception cref="FaultException">The user has not logged in to a valid session.</exception>
		/// Access Control:
		/// Users must be a member of the appropriate role/project to access the releases
		public List<DataObjects.RemoteReleaseType> Release_RetrieveTypes()
		{
			Common.Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Release_RetrieveTypes");

			//First make sure that the user is authenticated, if not exit
			if (!IsAuthenticated)
			{
				Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Release_RetrieveTypes");
				Common.Logger.Flush();
				throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
			}
			else
			{
				//Pull the authorized user info
				int userId = this.AuthenticatedUserId;
				if (!IsAuthorized)
				{
					Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Release_RetrieveTypes");
					Common.Logger.Flush();
					throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
				}
				else
				{
					//Everything is fine, return the requested values

					//Retrieve the arguments from the call
					int projectId = this.AuthorizedProject;

					//Make sure user has permission to view Releases
					if (ProjectRolePermissions == null || ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRoleId, (int)DataModel.Artifact.ArtifactTypeEnum.Release, (int)DataModel.Project.PermissionEnum.View) == null)
					{
						Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Release_RetrieveTypes");
						Common.Logger.Flush();
						throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewReleases);
					}
					else
					{
						Business.ReleaseManager releaseManager = new Business.ReleaseManager();
						Business.ReleaseWorkflowManager workflowManager = new Business.ReleaseWorkflowManager();
						try
						{
							//Get the template used by the project
							int templateId = (new Business.TemplateManager()).RetrieveForProject(projectId).ProjectTemplateId;

							//Now actually call the business object
							List<DataModel.ReleaseType> releaseTypes = releaseManager.RetrieveTypes();

							//Convert the data model objects to exportable types
							List<DataObjects.RemoteReleaseType> releaseTypesExport = new List<DataObjects.RemoteReleaseType>();
							foreach (DataModel.ReleaseType releaseType in releaseTypes)
							{
								DataObjects.RemoteReleaseType releaseTypeExport = new DataObjects.RemoteReleaseType();
								DataObjects.PopulationFunctions.PopulateReleaseType(releaseTypeExport, releaseType);
								releaseTypesExport.Add(releaseTypeExport);

								//Get the workflow id
								releaseTypeExport.WorkflowId = workflowManager.Workflow_GetForReleaseType(templateId, releaseType.ReleaseTypeId);
							}
							Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Release_RetrieveTypes");
							Common.Logger.Flush();
							return releaseTypesExport;
						}
						catch (Exception exception)
						{
							//Log and convert to fault exception
							Common.Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Release_RetrieveTypes", exception);

							// Unlike the incident methods, which rethrow the original exception,
							// this one hands the exception to ConvertExceptions so the client gets
							// a fault.
							throw ConvertExceptions(exception);
						}
					}
				}
			}
		}


	}
}
