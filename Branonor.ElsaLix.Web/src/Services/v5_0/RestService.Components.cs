/*
 * Serves REST endpoints for a project's components (list, fetch one, create, update, delete,
 * undelete), the product version, and the automation hosts in a project. Every endpoint except the
 * version call runs the same gate before touching data: require authentication, require a user id,
 * parse the string route values, and confirm the project is among those the user can see.
 * Component create, update, delete and undelete, and the automation host listing, also require a
 * project permission. After the gate, each endpoint calls a business-layer manager and copies
 * data-model entities into remote DTOs through PopulationFunctions. Logger entering and exiting
 * events bracket each call, and the log is flushed before any early throw.
 */
using System;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.Web;
using System.Collections.Generic;
using System.Net;

using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Web.Services.Rest;

namespace Branonor.ElsaLix.Web.Services.v5_0
{
    public partial class RestService : RestServiceBase, IRestService
    {
		/// <summary>
		/// Joined with each method's name to form the METHOD_NAME that every log event in this
		/// class is tagged with, so entries read as class::method.
		/// </summary>
		private const string CLASS_NAME = "Branonor.ElsaLix.Web.Services.v5_0.RestService::";
		private const int DEFAULT_PAGINATION_SIZE = 500;

		#region Component

		public List<DataObjects.RemoteComponent> Component_Retrieve(string project_id, string active_only, string include_deleted)
		{
			const string METHOD_NAME = CLASS_NAME + "Component_Retrieve";
			Logger.LogEnteringEvent(METHOD_NAME);

			//Make sure we're authenticated
			if (!IsAuthenticated)
			{
				// The exiting event and flush must come before the throw, because the throw leaves
				// the method at once. It is raised outside the try below, so it never reaches
				// ConvertExceptions.
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw new WebFaultException(HttpStatusCode.Unauthorized);
			}

			//Get the user information
			int? userId = AuthenticatedUserId;
			// AuthenticatedUserId is nullable, so an authenticated request can still lack an id;
			// that case is rejected with the same bare 401.
			if (!userId.HasValue)
			{
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw new WebFaultException(HttpStatusCode.Unauthorized);
			}

			//Convert the int ids
			int projectId = RestUtils.ConvertToInt32(project_id, "project_id");

			//Convert the boolean
			bool activeOnly = RestUtils.ConvertToBoolean(active_only, "active_only");
			// Both flags are passed unchanged to ComponentManager.Component_Retrieve, which
			// decides what they filter.
			bool includeDeleted = RestUtils.ConvertToBoolean(include_deleted, "include_deleted");

			//Make sure we are authorized for this particular project
			ProjectManager projectManager = new ProjectManager();
			// Access is tested by loading every project the user can see and checking membership
			// with Any. For example, if the user sees projects 1 and 4, a request for project 3
			// fails here with a 401.
			if (!projectManager.RetrieveForUser(userId.Value).Any(p => p.ProjectId == projectId))
			{
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				// Unlike the bare 401s above, this fault carries a string body: the resource
				// message formatted with the requested project id.
				throw new WebFaultException<string>(string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
			}

			// Only the data work sits inside this try, so the gate faults above never pass through
			// the error logging or conversion below.
			try
			{
				//Retrieve the components
				ComponentManager componentManager = new ComponentManager();
				// Entities come back as DataModel.Component and are mapped to RemoteComponent DTOs
				// below.
				List<Branonor.ElsaLix.DataModel.Component> components = componentManager.Component_Retrieve(projectId, activeOnly, includeDeleted);
				if (components == null)
				{
					// A null list from the manager is returned to the caller as null rather than
					// as an empty list, and no exiting event is logged on this path.
					return null;
				}

				// The result keeps the manager's order, one DTO per entity.
				List<DataObjects.RemoteComponent> remoteComponents = new List<DataObjects.RemoteComponent>();
				foreach (Branonor.ElsaLix.DataModel.Component component in components)
				{
					DataObjects.RemoteComponent remoteComponent = new DataObjects.RemoteComponent();
					// The DTO is added before it is populated; the list holds a reference, so
					// filling it afterwards still fills the entry in the list.
					remoteComponents.Add(remoteComponent);
					DataObjects.PopulationFunctions.PopulateComponent(remoteComponent, component);
				}

				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				return remoteComponents;
			}
			catch (WebFaultException)
			{
				//Rethrow
				throw;
			}
			catch (Exception exception)
			{
				// A WebFaultException raised in the try is rethrown unchanged by the catch above.
				// Any other exception reaching here is logged with the method name and flushed,
				// and ConvertExceptions then builds the exception that is thrown to the caller.
				Logger.LogErrorEvent(METHOD_NAME, exception);
				Logger.Flush();
				throw ConvertExceptions(exception);
			}
		}

		/// <summary>
		/// Fetches one component by id. It returns null when none is found and refuses a component
		/// that belongs to a different project from the one in the route.
		/// </summary>
		public DataObjects.RemoteComponent Component_RetrieveById(string project_id, string component_id)
		{
			const string METHOD_NAME = CLASS_NAME + "Component_RetrieveById";
			Logger.LogEnteringEvent(METHOD_NAME);

			//Make sure we're authenticated
			if (!IsAuthenticated)
			{
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw new WebFaultException(HttpStatusCode.Unauthorized);
			}

			//Get the user information
			int? userId = AuthenticatedUserId;
			if (!userId.HasValue)
			{
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw new WebFaultException(HttpStatusCode.Unauthorized);
			}

			//Convert the int id
			int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
			int componentId = RestUtils.ConvertToInt32(component_id, "component_id");

			//Make sure we are authorized for this particular project
			ProjectManager projectManager = new ProjectManager();
			if (!projectManager.RetrieveForUser(userId.Value).Any(p => p.ProjectId == projectId))
			{
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw new WebFaultException<string>(string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
			}

			try
			{
				//Retrieve the component
				ComponentManager componentManager = new ComponentManager();
				// Called with false here, as in Update and Delete; Component_Undelete makes the
				// same lookup with true.
				Component component = componentManager.Component_RetrieveById(componentId, false);
				if (component == null)
				{
					// A missing component yields null rather than a fault, and no exiting event is
					// logged on this path.
					return null;
				}
				// Without this check, a user with access to one project could read another
				// project's component by id. For example, with route project 2 and a component
				// stored under project 5, the call fails with ItemNotBelongToProject.
				if (component.ProjectId != projectId)
				{
					throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
				}

				DataObjects.RemoteComponent remoteComponent = new DataObjects.RemoteComponent();
				DataObjects.PopulationFunctions.PopulateComponent(remoteComponent, component);

				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				return remoteComponent;
			}
			catch (WebFaultException)
			{
				//Rethrow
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
		/// Inserts a new component into the route project and returns the received DTO with its new
		/// id set.
		/// </summary>
		public DataObjects.RemoteComponent Component_Create(string project_id, DataObjects.RemoteComponent remoteComponent)
		{
			const string METHOD_NAME = CLASS_NAME + "Component_Create";
			Logger.LogEnteringEvent(METHOD_NAME);

			//Make sure we're authenticated
			if (!IsAuthenticated)
			{
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw new WebFaultException(HttpStatusCode.Unauthorized);
			}

			//Get the user information
			int? userId = AuthenticatedUserId;
			if (!userId.HasValue)
			{
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw new WebFaultException(HttpStatusCode.Unauthorized);
			}

			//Convert the int ids
			int projectId = RestUtils.ConvertToInt32(project_id, "project_id");

			//Make sure we are authorized for this particular project
			ProjectManager projectManager = new ProjectManager();
			if (!projectManager.RetrieveForUser(userId.Value).Any(p => p.ProjectId == projectId))
			{
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw new WebFaultException<string>(string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
			}

			//Verify that the user is authorized to create components
			if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.None, Project.PermissionEnum.Administrator))
			{
				// Besides project membership, a write requires Administrator permission on the
				// project, checked with ArtifactTypeEnum.None.
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedUpdateComponents, HttpStatusCode.Unauthorized);
			}

			try
			{
				//Save it
				ComponentManager componentManager = new ComponentManager();
				// Only Name and IsActive are read from the request body, along with the project id
				// from the route. The returned id is written back into the same object, so every
				// other field is echoed back as the client sent it.
				int newComponentId = componentManager.Component_Insert(projectId, remoteComponent.Name, remoteComponent.IsActive);
				remoteComponent.ComponentId = newComponentId;

				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				return remoteComponent;
			}
			catch (WebFaultException)
			{
				//Rethrow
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
		/// Loads the stored component, checks that it exists and belongs to the route project,
		/// applies the request body onto it, and saves it.
		/// </summary>
		public void Component_Update(string project_id, string component_id, DataObjects.RemoteComponent remoteComponent)
		{
			const string METHOD_NAME = CLASS_NAME + "Component_Update";
			Logger.LogEnteringEvent(METHOD_NAME);

			//Make sure we're authenticated
			if (!IsAuthenticated)
			{
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw new WebFaultException(HttpStatusCode.Unauthorized);
			}

			//Get the user information
			int? userId = AuthenticatedUserId;
			if (!userId.HasValue)
			{
				// The same gate as the other component writes applies here: 401 for no user id,
				// then project membership, then Administrator permission.
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw new WebFaultException(HttpStatusCode.Unauthorized);
			}

			//Convert the int ids
			int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
			// Parsed before the project check, so a component id that does not convert is handled
			// by RestUtils before any authorization is tested.
			int componentId = RestUtils.ConvertToInt32(component_id, "component_id");

			//Make sure we are authorized for this particular project
			ProjectManager projectManager = new ProjectManager();
			if (!projectManager.RetrieveForUser(userId.Value).Any(p => p.ProjectId == projectId))
			{
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw new WebFaultException<string>(string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
			}

			//Verify that the user is authorized to update components
			if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.None, Project.PermissionEnum.Administrator))
			{
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedUpdateComponents, HttpStatusCode.Unauthorized);
			}

			try
			{
				//First retrieve the existing
				ComponentManager componentManager = new ComponentManager();
				Component existingComponent = componentManager.Component_RetrieveById(componentId, false);
				// Unlike RetrieveById, Delete and Undelete, which return quietly on a missing id,
				// an update of a missing component raises an ArtifactNotExists fault.
				if (existingComponent == null)
				{
					//We need to give an exception here if the component does not exist
					//per the specifications as an enhancement to make the Web API easier to use
					throw CreateFault("ArtifactNotExists", Resources.Messages.Services_ComponentDoesNotExist);
				}
				if (existingComponent.ProjectId != projectId)
				{
					throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
				}
				// Changes are copied onto the entity that was just loaded, and that entity is what
				// Component_Update receives, so values UpdateComponent leaves alone are saved as
				// they were read.
				DataObjects.UpdateFunctions.UpdateComponent(existingComponent, remoteComponent);

				//Save it
				componentManager.Component_Update(existingComponent);

				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
			}
			catch (WebFaultException)
			{
				//Rethrow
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
		/// Deletes a component in the route project. A missing id ends the call without a fault, so
		/// repeating a delete of an id that the lookup below no longer finds is accepted.
		/// </summary>
		public void Component_Delete(string project_id, string component_id)
		{
			const string METHOD_NAME = CLASS_NAME + "Component_Delete";
			Logger.LogEnteringEvent(METHOD_NAME);

			//Make sure we're authenticated
			if (!IsAuthenticated)
			{
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw new WebFaultException(HttpStatusCode.Unauthorized);
			}

			//Get the user information
			int? userId = AuthenticatedUserId;
			if (!userId.HasValue)
			{
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw new WebFaultException(HttpStatusCode.Unauthorized);
			}

			//Convert the int ids
			int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
			int componentId = RestUtils.ConvertToInt32(component_id, "component_id");

			//Make sure we are authorized for this particular project
			ProjectManager projectManager = new ProjectManager();
			if (!projectManager.RetrieveForUser(userId.Value).Any(p => p.ProjectId == projectId))
			{
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw new WebFaultException<string>(string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
			}

			//Verify that the user is authorized to delete components
			if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.None, Project.PermissionEnum.Administrator))
			{
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedUpdateComponents, HttpStatusCode.Unauthorized);
			}

			try
			{
				//First retrieve existing
				ComponentManager componentManager = new ComponentManager();
				// Looked up with false, in contrast to the true used by Undelete.
				Component component = componentManager.Component_RetrieveById(componentId, false);
				if (component == null)
				{
					// Returns without calling Component_Delete, and without logging the exiting
					// event.
					return;
				}
				if (component.ProjectId != projectId)
				{
					// The ownership check runs before the delete, so a component from another
					// project is never removed through this route.
					throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
				}

				//Delete it
				componentManager.Component_Delete(componentId);

				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
			}
			catch (WebFaultException)
			{
				//Rethrow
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
		/// Reverses a delete for a component in the route project, using the same permission as
		/// delete.
		/// </summary>
		public void Component_Undelete(string project_id, string component_id)
		{
			const string METHOD_NAME = CLASS_NAME + "Component_Undelete";
			Logger.LogEnteringEvent(METHOD_NAME);

			//Make sure we're authenticated
			if (!IsAuthenticated)
			{
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw new WebFaultException(HttpStatusCode.Unauthorized);
			}

			//Get the user information
			int? userId = AuthenticatedUserId;
			if (!userId.HasValue)
			{
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw new WebFaultException(HttpStatusCode.Unauthorized);
			}

			//Convert the int ids
			int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
			int componentId = RestUtils.ConvertToInt32(component_id, "component_id");

			//Make sure we are authorized for this particular project
			ProjectManager projectManager = new ProjectManager();
			if (!projectManager.RetrieveForUser(userId.Value).Any(p => p.ProjectId == projectId))
			{
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw new WebFaultException<string>(string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
			}

			//Verify that the user is authorized to delete components
			if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.None, Project.PermissionEnum.Administrator))
			{
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedUpdateComponents, HttpStatusCode.Unauthorized);
			}

			try
			{
				//First retrieve existing
				ComponentManager componentManager = new ComponentManager();
				// Looked up with true, while every other component lookup in this class passes
				// false.
				Component component = componentManager.Component_RetrieveById(componentId, true);
				if (component == null)
				{
					// When the lookup finds nothing, the call ends quietly, as it does in
					// Component_Delete.
					return;
				}
				if (component.ProjectId != projectId)
				{
					// Even a component the lookup finds must belong to the route project before
					// Component_Undelete is called.
					throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
				}

				//Undelete it
				componentManager.Component_Undelete(componentId);

				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
			}
			catch (WebFaultException)
			{
				//Rethrow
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

		#region System

		/// <summary>
		/// Returns the current system version
		/// </summary>
		public DataObjects.RemoteVersion System_GetProductVersion()
		{
			// This endpoint has no authentication or project check and never flushes the logger.
			const string METHOD_NAME = CLASS_NAME + "System_GetProductVersion";
			Logger.LogEnteringEvent(METHOD_NAME);

			//Create the response
			DataObjects.RemoteVersion remoteVersion = new DataObjects.RemoteVersion();
			// The version string and patch number are fixed literals here, not read from an
			// assembly or from configuration.
			remoteVersion.Version = "6.2.0.1";
			remoteVersion.Patch = 1;

			Logger.LogExitingEvent(METHOD_NAME);
			return remoteVersion;
		}

		#endregion

		#region AutomationHost

		/// <summary>
		/// Gets all of the hosts in the project and returns them
		/// </summary>
		public List<DataObjects.RemoteAutomationHost> AutomationHost_Retrieve1(string project_id)
		{
			// Lists every automation host in a project, together with its custom property values.
			// Unlike the component endpoints, it does all of its work without a try block.
			const string METHOD_NAME = CLASS_NAME + "AutomationHost_Retrieve1";
			Logger.LogEnteringEvent(METHOD_NAME);

			//Make sure we're authenticated
			if (!IsAuthenticated)
			{
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw new WebFaultException(HttpStatusCode.Unauthorized);
			}

			//Get the user information
			int? userId = AuthenticatedUserId;
			if (!userId.HasValue)
			{
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw new WebFaultException(HttpStatusCode.Unauthorized);
			}

			//Convert the int ids
			int projectId = RestUtils.ConvertToInt32(project_id, "project_id");

			//Make sure we are authorized for this particular project
			ProjectManager projectManager = new ProjectManager();
			if (!projectManager.RetrieveForUser(userId.Value).Any(p => p.ProjectId == projectId))
			{
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw new WebFaultException<string>(string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
			}

			//Verify that the user is authorized to view automation hosts
			if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.AutomationHost, Project.PermissionEnum.View))
			{
				// Viewing hosts requires View permission for the AutomationHost artifact type, not
				// the Administrator permission that the component writes require.
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewAutomationHosts, HttpStatusCode.Unauthorized);
			}

			//First get the project template id
			TemplateManager templateManager = new TemplateManager();
			// Custom property definitions are looked up by project template, so the project's
			// template id is resolved first.
			int projectTemplateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

			//Now get the hosts
			List<AutomationHostView> hosts = new AutomationManager().RetrieveHosts(projectId, "Name", true, 1, Int32.MaxValue, null, 0, false);

			//For custom properties we need the definitions
			CustomPropertyManager customPropertyManager = new CustomPropertyManager();
			// The definitions are loaded once, before the loop, and the same list is passed to
			// PopulateCustomProperties for each host.
			List<CustomProperty> customPropertyDefinitions = customPropertyManager.CustomPropertyDefinition_RetrieveForArtifactType(projectTemplateId, Artifact.ArtifactTypeEnum.AutomationHost, false, false, false);

			//Create the response data set
			List<DataObjects.RemoteAutomationHost> remoteHosts = new List<DataObjects.RemoteAutomationHost>();
			// One RemoteAutomationHost is built per host row, in the order RetrieveHosts returns
			// them. Scalar fields are copied first, and then custom properties are filled using
			// the shared definitions.
			foreach (AutomationHostView host in hosts)
			{
				//Basic scalar fields
				DataObjects.RemoteAutomationHost remoteHost = new DataObjects.RemoteAutomationHost();
				remoteHosts.Add(remoteHost);
				DataObjects.PopulationFunctions.PopulateAutomationHost(remoteHost, host);

				//Custom Properties
				DataObjects.PopulationFunctions.PopulateCustomProperties(remoteHost, host, customPropertyDefinitions);
			}

			// Reached only when every call above succeeds. The exiting event and flush are not
			// written when one of them throws.
			Logger.LogExitingEvent(METHOD_NAME);
			Logger.Flush();
			return remoteHosts;
		}
		#endregion
	}
}
