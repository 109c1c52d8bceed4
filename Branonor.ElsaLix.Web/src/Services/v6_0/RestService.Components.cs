using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.ServiceModel.Activation;

using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Web.Services.v6_0.DataObjects;
using Branonor.ElsaLix.Web.Services.Rest;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.Web.Classes;

namespace Branonor.ElsaLix.Web.Services.v6_0
{
    public partial class RestService : RestServiceBase, IRestService
    {
        /// <summary>
        /// Prefix for every log event name in this partial class, so entries read as class name
        /// followed by method name.
        /// </summary>
        private const string CLASS_NAME = "Branonor.ElsaLix.Web.Services.v6_0.RestService::";
        /// <summary>
        /// Page size available to every part of this partial class.
        /// </summary>
        private const int DEFAULT_PAGINATION_SIZE = 500;

        /// <summary>
        /// Retrieves the list of components in the project
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="active_only">Should we return active values only</param>
        /// <param name="include_deleted">Should we return deleted values also</param>
        /// <returns>List of components</returns>
        public List<RemoteComponent> Component_Retrieve(string project_id, string active_only, string include_deleted)
        {
            // Each early exit below logs the exit and flushes before throwing, so the log pairs
            // every entry with an exit or an error.
            Logger.LogEnteringEvent(CLASS_NAME + "Component_Retrieve");

            //Make sure we're authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(CLASS_NAME + "Component_Retrieve");
                Logger.Flush();
                throw new WebFaultException(System.Net.HttpStatusCode.Unauthorized);
            }
            // IsAuthenticated alone is not enough; a request without a resolvable user id is also
            // refused with 401.
            int? userId = AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent(CLASS_NAME + "Component_Retrieve");
                Logger.Flush();
                throw new WebFaultException(System.Net.HttpStatusCode.Unauthorized);
            }

            //Convert the string parameters
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            bool activeOnly = RestUtils.ConvertToBoolean(active_only, "active_only");
            bool includeDeleted = RestUtils.ConvertToBoolean(include_deleted, "include_deleted");

            //See if the user is in the specified project
            ProjectManager projectManager = new ProjectManager();
            // Membership is checked by loading every project the user belongs to and scanning for
            // the id, so a nonexistent project and a project the user is not in both give the same
            // 401 with the same message.
            if (!projectManager.RetrieveForUser(userId.Value).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent(CLASS_NAME + "Component_Retrieve");
                Logger.Flush();
                // The message text takes the requested project id as its only format argument.
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), System.Net.HttpStatusCode.Unauthorized);
            }

            // Parameter conversion and the membership check sit outside this try, so any exception
            // they raise bypasses the error logging and ConvertExceptions mapping below.
            try
            {
                //Call the business object
                ComponentManager manager = new ComponentManager();
                // The business layer may return null; this method then returns null to the caller
                // without logging an exit or flushing, rather than sending back an empty list.
                List<DataModel.Component> components = manager.Component_Retrieve(projectId, activeOnly, includeDeleted);

                //If we have no components
                if (components == null)
                {
                    return null;
                }
                else
                {
                    //Convert to the data contract objects
                    List<RemoteComponent> remoteComponents = new List<RemoteComponent>();
                    foreach (DataModel.Component component in components)
                    {
                        RemoteComponent remoteComponent = new RemoteComponent();
                        PopulationFunctions.PopulateComponent(remoteComponent, component);
                        remoteComponents.Add(remoteComponent);
                    }

                    //Return to the caller
                    Logger.LogExitingEvent(CLASS_NAME + "Component_Retrieve");
                    Logger.Flush();
                    return remoteComponents;
                }
            }
            catch (WebFaultException)
            {
                //Just rethrow
                throw;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(CLASS_NAME + "Component_Retrieve", exception);
                Logger.Flush();
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Retrieves the specified components's details
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="component_id">The id of the component</param>
        /// <returns>The specified component's properties</returns>
        public RemoteComponent Component_RetrieveById(string project_id, string component_id)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "Component_RetrieveById");

            //Make sure we're authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(CLASS_NAME + "Component_RetrieveById");
                Logger.Flush();
                throw new WebFaultException(System.Net.HttpStatusCode.Unauthorized);
            }
            int? userId = AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent(CLASS_NAME + "Component_RetrieveById");
                Logger.Flush();
                throw new WebFaultException(System.Net.HttpStatusCode.Unauthorized);
            }

            //Convert the string parameters
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int componentId = RestUtils.ConvertToInt32(component_id, "component_id");

            //See if the user is in the specified project
            ProjectManager projectManager = new ProjectManager();
            if (!projectManager.RetrieveForUser(userId.Value).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent(CLASS_NAME + "Component_RetrieveById");
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), System.Net.HttpStatusCode.Unauthorized);
            }

            try
            {
                //Get the business object and retrieve the details
                ComponentManager componentManager = new ComponentManager();

                //Validates that the component belongs to the project
                DataModel.Component component = componentManager.Component_RetrieveById(componentId);
                // A missing component returns null rather than a fault, so callers cannot tell
                // "not found" apart from an empty response.
                if (component == null)
                {
                    return null;
                }
                // The component id is global, so this check stops a member of one project from
                // reading another project's component by passing its own project id.
                if (component.ProjectId != projectId)
                {
                    throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                }

                //Convert To data objects
                RemoteComponent remoteComponent = new RemoteComponent();
                PopulationFunctions.PopulateComponent(remoteComponent, component);

                Logger.LogExitingEvent(CLASS_NAME + "Component_RetrieveById");
                Logger.Flush();
                return remoteComponent;
            }
            catch (WebFaultException)
            {
                //Just rethrow
                throw;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(CLASS_NAME + "Component_RetrieveById", exception);
                Logger.Flush();
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Creates a new component in a project
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="remoteComponent">The new component</param>
        /// <returns>The created component</returns>
        public RemoteComponent Component_Create(string project_id, RemoteComponent remoteComponent)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "Component_Create");

            //Make sure we're authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(CLASS_NAME + "Component_Create");
                Logger.Flush();
                throw new WebFaultException(System.Net.HttpStatusCode.Unauthorized);
            }

            //Make sure we have a valid user that exists in the system and get the authentication token
            int? userId = AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent(CLASS_NAME + "Component_Create");
                Logger.Flush();
                throw new WebFaultException(System.Net.HttpStatusCode.Unauthorized);
            }

            //Convert the string parameters
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");

            //See if the user is in the specified project
            ProjectManager projectManager = new ProjectManager();
            if (!projectManager.RetrieveForUser(userId.Value).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent(CLASS_NAME + "Component_Create");
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), System.Net.HttpStatusCode.Unauthorized);
            }

            //Make sure they have authorization to modify the project
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.None, Project.PermissionEnum.ProjectAdmin))
            {
                Logger.LogExitingEvent(CLASS_NAME + "Component_Create");
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedUpdateComponents, System.Net.HttpStatusCode.Unauthorized);
            }

            try
            {
                ComponentManager manager = new ComponentManager();

                // Only Name and IsActive from the request are stored; the same request object is
                // returned with just its ComponentId filled in, so other fields echo back whatever
                // the caller sent.
                int componentId = manager.Component_Insert(projectId, remoteComponent.Name, remoteComponent.IsActive);
                remoteComponent.ComponentId = componentId;

                //Return the newly inserted component
                Logger.LogExitingEvent(CLASS_NAME + "Component_Create");
                Logger.Flush();
                return remoteComponent;
            }
            catch (WebFaultException)
            {
                //Just rethrow
                throw;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(CLASS_NAME + "Component_Create", exception);
                Logger.Flush();
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Updates an existing component in a project
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="component_id">The id of the component to be updated</param>
        /// <param name="remoteComponent">The component to be updated</param>
        public void Component_Update(string project_id, string component_id, RemoteComponent remoteComponent)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "Component_Update");

            //Make sure we're authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(CLASS_NAME + "Component_Update");
                Logger.Flush();
                throw new WebFaultException(System.Net.HttpStatusCode.Unauthorized);
            }
            int? userId = AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent(CLASS_NAME + "Component_Update");
                Logger.Flush();
                throw new WebFaultException(System.Net.HttpStatusCode.Unauthorized);
            }

            //Convert the string parameters
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int componentId = RestUtils.ConvertToInt32(component_id, "component_id");

            //See if the user is in the specified project
            ProjectManager projectManager = new ProjectManager();
            if (!projectManager.RetrieveForUser(userId.Value).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent(CLASS_NAME + "Component_Update");
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), System.Net.HttpStatusCode.Unauthorized);
            }

            //Make sure they have authorization to modify the project
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.None, Project.PermissionEnum.ProjectAdmin))
            {
                Logger.LogExitingEvent(CLASS_NAME + "Component_Update");
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedUpdateComponents, System.Net.HttpStatusCode.Unauthorized);
            }

            try
            {
                //Call the business object to update the data
                ComponentManager componentManager = new ComponentManager();

                //Validate that the component exists and belongs to the project
                DataModel.Component component = componentManager.Component_RetrieveById(componentId, false);
                if (component == null)
                {
                    throw CreateFault("ArtifactNotExists", Resources.Messages.Services_ComponentDoesNotExist);
                }
                if (component.ProjectId != projectId)
                {
                    throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                }

                //Convert the data contracts to the business objects
                UpdateFunctions.UpdateComponent(component, remoteComponent);

                componentManager.Component_Update(component);
                Logger.LogExitingEvent(CLASS_NAME + "Component_Update");
                Logger.Flush();
            }
            catch (System.Data.OptimisticConcurrencyException exception)
            {
                Logger.LogWarningEvent(CLASS_NAME + "Component_Update", exception.Message);
                throw new WebFaultException<string>(exception.Message, System.Net.HttpStatusCode.Conflict);
            }
            catch (WebFaultException)
            {
                //Just rethrow
                throw;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(CLASS_NAME + "Component_Update", exception);
                Logger.Flush();
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Deletes the specified component
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="component_id">The component to delete</param>
        public void Component_Delete(string project_id, string component_id)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "Component_Delete");

            //Make sure we're authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(CLASS_NAME + "Component_Delete");
                Logger.Flush();
                throw new WebFaultException(System.Net.HttpStatusCode.Unauthorized);
            }
            int? userId = AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent(CLASS_NAME + "Component_Delete");
                Logger.Flush();
                throw new WebFaultException(System.Net.HttpStatusCode.Unauthorized);
            }

            //Convert the string parameters
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int componentId = RestUtils.ConvertToInt32(component_id, "component_id");

            //See if the user is in the specified project
            ProjectManager projectManager = new ProjectManager();
            if (!projectManager.RetrieveForUser(userId.Value).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent(CLASS_NAME + "Component_Delete");
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), System.Net.HttpStatusCode.Unauthorized);
            }

            //Make sure they have authorization to modify the project
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.None, Project.PermissionEnum.ProjectAdmin))
            {
                Logger.LogExitingEvent(CLASS_NAME + "Component_Delete");
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedUpdateComponents, System.Net.HttpStatusCode.Unauthorized);
            }

            try
            {
                //Get the business object and retrieve the details
                ComponentManager componentManager = new ComponentManager();

                //Validates that the component belongs to the project
                DataModel.Component component = componentManager.Component_RetrieveById(componentId);
                // Deleting a component that cannot be found is treated as success, so repeating a
                // delete is harmless.
                if (component == null)
                {
                    return;
                }
                // The project check must come before the delete, or an admin of one project could
                // delete another project's component by id.
                if (component.ProjectId != projectId)
                {
                    throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                }

                //Actually delete the item
                componentManager.Component_Delete(componentId);

                Logger.LogExitingEvent(CLASS_NAME + "Component_Delete");
                Logger.Flush();
            }
            catch (WebFaultException)
            {
                //Just rethrow
                throw;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(CLASS_NAME + "Component_Delete", exception);
                Logger.Flush();
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Undeletes the specified component
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="component_id">The component to undelete</param>
        public void Component_Undelete(string project_id, string component_id)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "Component_Undelete");

            //Make sure we're authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(CLASS_NAME + "Component_Undelete");
                Logger.Flush();
                throw new WebFaultException(System.Net.HttpStatusCode.Unauthorized);
            }
            int? userId = AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent(CLASS_NAME + "Component_Undelete");
                Logger.Flush();
                throw new WebFaultException(System.Net.HttpStatusCode.Unauthorized);
            }

            //Convert the string parameters
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int componentId = RestUtils.ConvertToInt32(component_id, "component_id");

            //See if the user is in the specified project
            ProjectManager projectManager = new ProjectManager();
            if (!projectManager.RetrieveForUser(userId.Value).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent(CLASS_NAME + "Component_Undelete");
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), System.Net.HttpStatusCode.Unauthorized);
            }

            //Make sure they have authorization to modify the project
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.None, Project.PermissionEnum.ProjectAdmin))
            {
                Logger.LogExitingEvent(CLASS_NAME + "Component_Undelete");
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedUpdateComponents, System.Net.HttpStatusCode.Unauthorized);
            }

            try
            {
                //Get the business object and retrieve the details
                ComponentManager componentManager = new ComponentManager();

                //Validates that the component belongs to the project
                DataModel.Component component = componentManager.Component_RetrieveById(componentId, true);
                if (component == null)
                {
                    // Like delete, a missing component ends quietly with no fault and no exit log
                    // entry.
                    return;
                }
                if (component.ProjectId != projectId)
                {
                    throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                }

                //Actually undelete the item
                componentManager.Component_Undelete(componentId);

                Logger.LogExitingEvent(CLASS_NAME + "Component_Undelete");
                Logger.Flush();
            }
            catch (WebFaultException)
            {
                //Just rethrow
                throw;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(CLASS_NAME + "Component_Undelete", exception);
                Logger.Flush();
                throw ConvertExceptions(exception);
            }
        }
    }
}
