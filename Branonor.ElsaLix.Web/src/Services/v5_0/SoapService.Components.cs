using System;
using System.Collections.Generic;
using System.ServiceModel;

using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Services.v5_0.DataObjects;

namespace Branonor.ElsaLix.Web.Services.v5_0
{
    public partial class SoapService
    {
        public List<RemoteComponent> Component_Retrieve(bool activeOnly, bool includeDeleted)
        {
            const string METHOD_NAME = CLASS_NAME + "Component_Retrieve";
            Logger.LogEnteringEvent(METHOD_NAME);

            //Make sure we've authenticated first
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }

            //Make sure we are authorized for this project
            int userId = this.AuthenticatedUserId;
            if (!this.IsAuthorized)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = this.AuthorizedProject;

            try
            {
                //Instantiate the business class
                ComponentManager componentManager = new ComponentManager();

                //Call the underlying method
                List<Component> components = componentManager.Component_Retrieve(projectId, activeOnly, includeDeleted);
                if (components == null)
                {
                    return null;
                }
                else
                {
                    List<RemoteComponent> remoteComponents = new List<RemoteComponent>();
                    foreach (Component tempComponent in components)
                    {
                        RemoteComponent remoteComponent = new RemoteComponent();
                        PopulationFunctions.PopulateComponent(remoteComponent, tempComponent);
                        remoteComponents.Add(remoteComponent);
                    }
                    Logger.LogExitingEvent(METHOD_NAME);
                    Logger.Flush();
                    return remoteComponents;
                }
            }
            catch (FaultException)
            {
                //just pass it through
                throw;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(METHOD_NAME, exception);
                Logger.Flush();
                throw ConvertExceptions(exception);
            }
        }

        public RemoteComponent Component_RetrieveById(Int32 componentId)
        {
            const string METHOD_NAME = CLASS_NAME + "Component_RetrieveById";
            Logger.LogEnteringEvent(METHOD_NAME);

            //Make sure we've authenticated first
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }

            //Make sure we are authorized for this project
            int userId = this.AuthenticatedUserId;
            if (!this.IsAuthorized)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = this.AuthorizedProject;

            try
            {
                //Instantiate the business class
                ComponentManager componentManager = new ComponentManager();

                //Call the underlying method
                Component component = componentManager.Component_RetrieveById(componentId, false);
                if (component == null)
                {
                    return null;
                }
                else
                {
                    //Verify that the user is authorized to this project
                    if (component.ProjectId != projectId)
                    {
                        //Throw exception
                        throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                    }

                    RemoteComponent remoteComponent = new RemoteComponent();
                    PopulationFunctions.PopulateComponent(remoteComponent, component);
                    Logger.LogExitingEvent(METHOD_NAME);
                    Logger.Flush();
                    return remoteComponent;
                }
            }
            catch (FaultException)
            {
                //just pass it through
                throw;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(METHOD_NAME, exception);
                Logger.Flush();
                throw ConvertExceptions(exception);
            }
        }

        public RemoteComponent Component_Create(RemoteComponent remoteComponent)
        {
            const string METHOD_NAME = CLASS_NAME + "Component_Create";
            Logger.LogEnteringEvent(METHOD_NAME);

            //Make sure we've authenticated first
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }

            //Make sure we are authorized for this project
            int userId = this.AuthenticatedUserId;
            if (!this.IsAuthorized)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = this.AuthorizedProject;

            //Make sure we are authorized as a project-owner/administrator
            if (!this.IsProjectOwner)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedUpdateComponents);
            }

            try
            {
                //Instantiate the business class
                ComponentManager componentManager = new ComponentManager();

                //Call the underlying method
                int newId = componentManager.Component_Insert(
                    projectId,
                    remoteComponent.Name,
                    remoteComponent.IsActive);

                //Populate the ID field
                remoteComponent.ComponentId = newId;
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                return remoteComponent;
            }
            catch (FaultException)
            {
                //just pass it through
                throw;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(METHOD_NAME, exception);
                Logger.Flush();
                throw ConvertExceptions(exception);
            }
        }

        public void Component_Update(RemoteComponent remoteComponent)
        {
            const string METHOD_NAME = CLASS_NAME + "Component_Update";
            Logger.LogEnteringEvent(METHOD_NAME);

            //Make sure we've authenticated first
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }

            //Make sure we are authorized for this project
            int userId = this.AuthenticatedUserId;
            if (!this.IsAuthorized)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = this.AuthorizedProject;

            //Make sure we are authorized as a project-owner/administrator
            if (!this.IsProjectOwner)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedUpdateComponents);
            }

            try
            {
                //We need to make sure the remote object has an ID
                if (!remoteComponent.ComponentId.HasValue)
                {
                    throw CreateFault("AuthorizationViolation", Resources.Messages.Services_ComponentIdNotPopulated);
                }

                //Instantiate the business class
                ComponentManager componentManager = new ComponentManager();

                //Next get the old business object, so we can add missing fields
                Component origComponent = componentManager.Component_RetrieveById(remoteComponent.ComponentId.Value, false);
                if (origComponent == null)
                {
                    throw CreateFault("ArtifactNotExists", Resources.Messages.Services_ComponentDoesNotExist);
                }

                //Verify that the user is authorized to this project
                if (origComponent.ProjectId != projectId)
                {
                    //Throw exception
                    throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                }

                //Note that we have to manually assign the values for fields that are localized on the client and should not be replaced
                UpdateFunctions.UpdateComponent(origComponent, remoteComponent);

                //Call the underlying method
                componentManager.Component_Update(
                    origComponent);
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
            }
            catch (FaultException)
            {
                //just pass it through
                throw;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(METHOD_NAME, exception);
                Logger.Flush();
                throw ConvertExceptions(exception);
            }
        }

        public void Component_Delete(Int32 componentId)
        {
            const string METHOD_NAME = CLASS_NAME + "Component_Delete";
            Logger.LogEnteringEvent(METHOD_NAME);

            //Make sure we've authenticated first
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }

            //Make sure we are authorized for this project
            int userId = this.AuthenticatedUserId;
            if (!this.IsAuthorized)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = this.AuthorizedProject;

            //Make sure we are authorized as a project-owner/administrator
            if (!this.IsProjectOwner)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedUpdateComponents);
            }

            try
            {
                //Instantiate the business class
                ComponentManager componentManager = new ComponentManager();

                //Check that the component exists and belongs to the right project before deleting
                Component component = componentManager.Component_RetrieveById(componentId, false);
                if (component == null)
                {
                    //Doesn't exist just return
                    return;
                }

                //Verify that the user is authorized to this project
                if (component.ProjectId != projectId)
                {
                    //Throw exception
                    throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                }

                //Call the underlying method to delete
                componentManager.Component_Delete(componentId);
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
            }
            catch (FaultException)
            {
                //just pass it through
                throw;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(METHOD_NAME, exception);
                Logger.Flush();
                throw ConvertExceptions(exception);
            }
        }

        public void Component_Undelete(Int32 componentId)
        {
            const string METHOD_NAME = CLASS_NAME + "Component_Undelete";
            Logger.LogEnteringEvent(METHOD_NAME);

            //Make sure we've authenticated first
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }

            //Make sure we are authorized for this project
            int userId = this.AuthenticatedUserId;
            if (!this.IsAuthorized)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = this.AuthorizedProject;

            //Make sure we are authorized as a project-owner/administrator
            if (!this.IsProjectOwner)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedUpdateComponents);
            }

            try
            {
                //Instantiate the business class
                ComponentManager componentManager = new ComponentManager();

                //Check that the component exists and belongs to the right project before undeleting
                Component component = componentManager.Component_RetrieveById(componentId, true);
                if (component == null)
                {
                    //Doesn't exist just return
                    return;
                }

                //Verify that the user is authorized to this project
                if (component.ProjectId != projectId)
                {
                    //Throw exception
                    throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                }

                //Call the underlying method to undelete
                componentManager.Component_Undelete(componentId);
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
            }
            catch (FaultException)
            {
                //just pass it through
                throw;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(METHOD_NAME, exception);
                Logger.Flush();
                throw ConvertExceptions(exception);
            }
        }
    }
}
