using System;
using System.Collections.Generic;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;

namespace Branonor.ElsaLix.Business
{
    /// <summary>
    /// The components of a project (requirements and incidents name the component they belong to)
    /// </summary>
    public class ComponentManager : ManagerBase
    {
        private const string CLASS_NAME = "Branonor.ElsaLix.Business.ComponentManager::";

        /// <summary>
        /// Retrieves the components of a project by name
        /// </summary>
        /// <param name="projectId">The project</param>
        /// <param name="activeOnly">Only the active ones</param>
        /// <param name="includeDeleted">Include the deleted ones</param>
        /// <returns>The components</returns>
        public List<Component> Component_Retrieve(int projectId, bool activeOnly = true, bool includeDeleted = false)
        {
            return Query<Component>(
                "SELECT * FROM TST_COMPONENT WHERE PROJECT_ID = @ProjectId AND (IS_ACTIVE OR NOT @ActiveOnly) AND (NOT IS_DELETED OR @IncludeDeleted) ORDER BY NAME, COMPONENT_ID",
                new { ProjectId = projectId, ActiveOnly = activeOnly, IncludeDeleted = includeDeleted });
        }

        /// <summary>
        /// Retrieves a component
        /// </summary>
        /// <param name="componentId">The component</param>
        /// <param name="includeDeleted">Also if it is deleted</param>
        /// <returns>The component</returns>
        /// <exception cref="ArtifactNotExistsException">No such component</exception>
        public Component Component_RetrieveById(int componentId, bool includeDeleted = false)
        {
            Component component = QueryFirst<Component>("SELECT * FROM TST_COMPONENT WHERE COMPONENT_ID = @ComponentId AND (NOT IS_DELETED OR @IncludeDeleted)",
                new { ComponentId = componentId, IncludeDeleted = includeDeleted });
            if (component == null)
            {
                throw new ArtifactNotExistsException("Component " + componentId + " does not exist");
            }
            return component;
        }

        /// <summary>
        /// Inserts a component
        /// </summary>
        /// <param name="projectId">The project</param>
        /// <param name="name">Its name</param>
        /// <param name="isActive">Is it active</param>
        /// <returns>The id of the new component</returns>
        public int Component_Insert(int projectId, string name, bool isActive = true)
        {
            const string METHOD_NAME = "Component_Insert";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);
            if (String.IsNullOrWhiteSpace(name))
            {
                throw new DataValidationException("The name of the component is required");
            }
            Component component = new Component { ProjectId = projectId, Name = name.Trim(), IsActive = isActive };
            int componentId = Insert(component, "TST_COMPONENT", "COMPONENT_ID");
            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
            return componentId;
        }

        /// <summary>
        /// Updates a component (name, active)
        /// </summary>
        /// <param name="component">The component</param>
        public void Component_Update(Component component)
        {
            const string METHOD_NAME = "Component_Update";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);
            if (String.IsNullOrWhiteSpace(component.Name))
            {
                throw new DataValidationException("The name of the component is required");
            }
            if (Execute("UPDATE TST_COMPONENT SET NAME = @Name, IS_ACTIVE = @IsActive WHERE COMPONENT_ID = @ComponentId",
                new { Name = component.Name.Trim(), IsActive = component.IsActive, ComponentId = component.ComponentId }) == 0)
            {
                throw new ArtifactNotExistsException("Component " + component.ComponentId + " does not exist");
            }
            component.AcceptChanges();
            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
        }

        /// <summary>
        /// Marks a component as deleted
        /// </summary>
        /// <param name="componentId">The component</param>
        public void Component_Delete(int componentId)
        {
            SetDeleted(componentId, true);
        }

        /// <summary>
        /// Restores a deleted component
        /// </summary>
        /// <param name="componentId">The component</param>
        public void Component_Undelete(int componentId)
        {
            SetDeleted(componentId, false);
        }

        private static void SetDeleted(int componentId, bool isDeleted)
        {
            if (Execute("UPDATE TST_COMPONENT SET IS_DELETED = @IsDeleted WHERE COMPONENT_ID = @ComponentId", new { IsDeleted = isDeleted, ComponentId = componentId }) == 0)
            {
                throw new ArtifactNotExistsException("Component " + componentId + " does not exist");
            }
        }
    }
}
