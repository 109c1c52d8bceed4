/*
 * Manages the workflows of one kind of artifact in PostgreSQL. It builds its SQL from table and
 * column names given to the constructor, maps rows onto entity types through ManagerBase, and
 * reaches entity members by column name through reflection. Every transition read goes through one
 * private query, which then attaches the role rows and, where the entity type has them, the input
 * and output status entities. Writes keep one default workflow per project template by clearing
 * the others after the row is saved, and refuse to deactivate or delete a workflow that is in use.
 * The store keeps no state beyond the names fixed at construction, so each call opens its own
 * connection or goes through ManagerBase.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Branonor.ElsaLix.Business.GlobalResources;
using Branonor.ElsaLix.DataModel;
using Npgsql;

namespace Branonor.ElsaLix.Business
{
    /// <summary>
    /// The storage of the workflows of one artifact type: the workflows of a project template, their transitions
    /// (with the project roles that may execute them or are notified), and the state (active/required) of the
    /// fields and custom properties for each status. The workflow managers of incidents, requirements, releases,
    /// tasks and risks share it; their tables differ only by name (TST_TASK_WORKFLOW, TASK_WORKFLOW_ID,
    /// INPUT_TASK_STATUS_ID, ...).
    /// </summary>
    internal sealed class WorkflowStore<TWorkflow, TTransition, TRole, TField, TCustomProperty>
        where TWorkflow : Entity, new()
        where TTransition : Entity, new()
        where TRole : Entity, new()
        where TField : Entity, new()
        where TCustomProperty : Entity, new()
    {
        /// <summary>
        /// The role type id that grants the right to execute a transition; role rows with any other
        /// type id are still read and copied with the transition but never let a user execute it in
        /// RetrieveTransitionsByInputStatus.
        /// </summary>
        private const int ROLE_TYPE_EXECUTE = 1;

        /// <summary>
        /// These names are concatenated straight into SQL text, so they must come only from the
        /// fixed table and column names passed to the constructor; none of them changes after
        /// construction.
        /// </summary>
        private readonly string className;
        private readonly string workflowTable;
        private readonly string workflowKey;
        private readonly string transitionTable;
        private readonly string roleTable;
        private readonly string fieldTable;
        private readonly string customPropertyTable;
        /// <summary>
        /// The same status column name serves the field and custom property state tables and the
        /// status lookup table, which is why LoadStatus can query statusTable by it.
        /// </summary>
        private readonly string statusColumn;
        private readonly string inputStatusColumn;
        private readonly string outputStatusColumn;
        private readonly string creatorColumn;
        private readonly string statusTable;
        private readonly string typeTable;
        private readonly string typeKey;

        /// <param name="className">The manager's class name for the log</param>
        /// <param name="workflowTable">The workflow table (TST_TASK_WORKFLOW); the other tables are named after it</param>
        /// <param name="workflowKey">Its key (TASK_WORKFLOW_ID), also the workflow column of the other tables</param>
        /// <param name="statusColumn">The status column of the field states (TASK_STATUS_ID); INPUT_/OUTPUT_ on transitions</param>
        /// <param name="creatorColumn">The flag of the transitions that the creator may execute</param>
        /// <param name="statusTable">The status lookup (its rows have IS_ACTIVE)</param>
        /// <param name="typeTable">The artifact types that point to a workflow by WORKFLOW_ID (null if none)</param>
        /// <param name="typeKey">The key of the type table</param>
        public WorkflowStore(string className, string workflowTable, string workflowKey, string statusColumn, string creatorColumn,
            string statusTable, string typeTable, string typeKey)
        {
            this.className = className;
            this.workflowTable = workflowTable;
            this.workflowKey = workflowKey;
            // For a workflowTable of TST_TASK_WORKFLOW the derived tables are
            // TST_TASK_WORKFLOW_TRANSITION, TST_TASK_WORKFLOW_TRANSITION_ROLE,
            // TST_TASK_WORKFLOW_FIELD and TST_TASK_WORKFLOW_CUSTOM_PROPERTY, so the database must
            // follow exactly this naming.
            this.transitionTable = workflowTable + "_TRANSITION";
            this.roleTable = workflowTable + "_TRANSITION_ROLE";
            this.fieldTable = workflowTable + "_FIELD";
            this.customPropertyTable = workflowTable + "_CUSTOM_PROPERTY";
            this.statusColumn = statusColumn;
            // A statusColumn of TASK_STATUS_ID gives INPUT_TASK_STATUS_ID and
            // OUTPUT_TASK_STATUS_ID; LoadStatus later strips the trailing _ID from these to find
            // the status navigation property.
            this.inputStatusColumn = "INPUT_" + statusColumn;
            this.outputStatusColumn = "OUTPUT_" + statusColumn;
            this.creatorColumn = creatorColumn;
            this.statusTable = statusTable;
            // typeTable may be null; IsInUse then falls back to the default flag, while GetForType
            // needs a type table to work.
            this.typeTable = typeTable;
            this.typeKey = typeKey;
        }

        #region Workflows

        /// <summary>The workflows of a project template, by name</summary>
        public List<TWorkflow> RetrieveWorkflows(int projectTemplateId, bool activeOnly)
        {
            // With activeOnly false the condition IS_ACTIVE OR NOT @ActiveOnly is true for every
            // row, so inactive workflows are included; ordering by the key after the name keeps
            // workflows with equal names in a stable order.
            return ManagerBase.Query<TWorkflow>(
                "SELECT * FROM " + workflowTable + " WHERE PROJECT_TEMPLATE_ID = @ProjectTemplateId AND (IS_ACTIVE OR NOT @ActiveOnly) ORDER BY NAME, " + workflowKey,
                new { ProjectTemplateId = projectTemplateId, ActiveOnly = activeOnly });
        }

        /// <summary>A workflow, optionally with its transitions (and their roles); null if there is no such (active) workflow</summary>
        public TWorkflow RetrieveWorkflowById(int workflowId, bool includeTransitions, bool activeOnly)
        {
            // Same active filter as RetrieveWorkflows; with activeOnly true an inactive workflow
            // gives null, just as a missing id does.
            TWorkflow workflow = ManagerBase.QueryFirst<TWorkflow>("SELECT * FROM " + workflowTable + " WHERE " + workflowKey + " = @WorkflowId AND (IS_ACTIVE OR NOT @ActiveOnly)",
                new { WorkflowId = workflowId, ActiveOnly = activeOnly });
            if (workflow != null && includeTransitions)
            {
                // TWorkflow must have a Transitions property whose value is an IList; the
                // transitions are appended to it already carrying their roles and statuses from
                // RetrieveTransitions.
                IList transitions = (IList)typeof(TWorkflow).GetProperty("Transitions").GetValue(workflow, null);
                foreach (TTransition transition in RetrieveTransitions("WTN." + workflowKey + " = @WorkflowId", new { WorkflowId = workflowId }))
                {
                    transitions.Add(transition);
                }
                // Changes are accepted after the list is filled, so the returned workflow reads as
                // loaded rather than as edited by the appends.
                workflow.AcceptChanges();
            }
            return workflow;
        }

        /// <summary>Inserts a workflow; a default one makes the others of the template non-default</summary>
        public TWorkflow InsertWorkflow(int projectTemplateId, string name, bool isDefault, bool isActive)
        {
            // The check runs before anything is written, so a rejected call leaves the database
            // untouched.
            if (isDefault && !isActive)
            {
                throw new WorkflowMustBeActiveException("You cannot make an inactive workflow default");
            }
            // The entity is filled by column name so the same code serves any TWorkflow; each of
            // these columns must map to a property of it.
            TWorkflow workflow = new TWorkflow();
            SetValue(workflow, "PROJECT_TEMPLATE_ID", projectTemplateId);
            SetValue(workflow, "NAME", name);
            SetValue(workflow, "IS_DEFAULT", isDefault);
            SetValue(workflow, "IS_ACTIVE", isActive);
            // The generated key is read back from the entity just below, so this insert must leave
            // the new key on the entity.
            ManagerBase.Insert(workflow, workflowTable, workflowKey);
            // Clearing comes after the insert because the new id is needed to exclude this
            // workflow from the reset; inserting default workflow 9 into a template whose default
            // was 4 leaves only 9 marked default.
            if (isDefault)
            {
                ClearOtherDefaults(projectTemplateId, (int)GetValue(workflow, workflowKey));
            }
            return workflow;
        }

        /// <summary>Updates a workflow (name, default, active)</summary>
        public void UpdateWorkflow(TWorkflow workflow)
        {
            // The rules are checked on the values the caller set on the entity, except IsInUse,
            // which reads the database.
            int workflowId = (int)GetValue(workflow, workflowKey);
            bool isDefault = (bool)GetValue(workflow, "IS_DEFAULT");
            bool isActive = (bool)GetValue(workflow, "IS_ACTIVE");
            if (isDefault && !isActive)
            {
                throw new WorkflowMustBeActiveException("You cannot make an inactive workflow default");
            }
            // With no type table IsInUse reports the stored default flag, so a workflow that is
            // default in the database cannot be made inactive even if this same update also clears
            // IS_DEFAULT; it first has to lose that flag by another workflow becoming default.
            if (!isActive && IsInUse(workflowId))
            {
                throw new WorkflowInUseException("You cannot make a workflow that is in use inactive");
            }
            // A zero count means no row has this key; the checks above run first, so a missing id
            // sent as default and inactive still raises WorkflowMustBeActiveException instead.
            if (ManagerBase.Update(workflow, workflowTable, workflowKey) == 0)
            {
                throw new ArtifactNotExistsException("Workflow " + workflowId + " does not exist");
            }
            // As in InsertWorkflow, the other workflows lose their default flag only after this
            // row is saved; the template id comes from the entity, so it must hold the stored
            // template.
            if (isDefault)
            {
                ClearOtherDefaults((int)GetValue(workflow, "PROJECT_TEMPLATE_ID"), workflowId);
            }
        }

        /// <summary>
        /// Copies a workflow with its transitions, their roles and the field and custom property states. The copy
        /// is named "Copy of ..." and is neither default nor active.
        /// </summary>
        public TWorkflow CopyWorkflow(int sourceWorkflowId)
        {
            // The source is read whether active or not, and without transitions, since those are
            // copied by SQL below.
            TWorkflow source = RetrieveWorkflowById(sourceWorkflowId, false, false);
            if (source == null)
            {
                throw new ArtifactNotExistsException("Workflow " + sourceWorkflowId + " does not exist");
            }
            // The copy goes through InsertWorkflow with default and active both false, so it
            // passes the default check and leaves every other default flag alone; its row is
            // written before the transaction opens, and its key is what the copied rows point to.
            TWorkflow copy = InsertWorkflow((int)GetValue(source, "PROJECT_TEMPLATE_ID"), General.Global_CopyOf + " " + (string)GetValue(source, "NAME"), false, false);
            int workflowId = (int)GetValue(copy, workflowKey);

            // Transitions, roles and states are copied on one connection in one transaction
            // committed at the end; if a command throws before Commit, disposing the transaction
            // rolls these rows back.
            using (NpgsqlConnection connection = ManagerBase.OpenConnection())
            using (NpgsqlTransaction transaction = connection.BeginTransaction())
            {
                // The source transition ids are read into a list first because the reader must be
                // closed before the same connection can run the inserts below.
                List<int> transitionIds = new List<int>();
                using (NpgsqlCommand command = new NpgsqlCommand("SELECT WORKFLOW_TRANSITION_ID FROM " + transitionTable + " WHERE " + workflowKey + " = @Source ORDER BY WORKFLOW_TRANSITION_ID", connection, transaction))
                {
                    command.Parameters.AddWithValue("Source", sourceWorkflowId);
                    using (NpgsqlDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            transitionIds.Add(reader.GetInt32(0));
                        }
                    }
                }
                // Each insert returns the new transition id, which the role copy needs; source
                // transitions 12 and 15 become new rows such as 40 and 41, and the roles of 12 are
                // copied onto 40, those of 15 onto 41.
                foreach (int sourceTransitionId in transitionIds)
                {
                    int newTransitionId;
                    using (NpgsqlCommand command = new NpgsqlCommand(
                        "INSERT INTO " + transitionTable + " (" + workflowKey + ", " + inputStatusColumn + ", " + outputStatusColumn + ", NAME, " + creatorColumn + ", IS_EXECUTE_BY_OWNER, IS_SIGNATURE_REQUIRED) " +
                        "SELECT @Workflow, " + inputStatusColumn + ", " + outputStatusColumn + ", NAME, " + creatorColumn + ", IS_EXECUTE_BY_OWNER, IS_SIGNATURE_REQUIRED FROM " + transitionTable +
                        " WHERE WORKFLOW_TRANSITION_ID = @Transition RETURNING WORKFLOW_TRANSITION_ID", connection, transaction))
                    {
                        command.Parameters.AddWithValue("Workflow", workflowId);
                        command.Parameters.AddWithValue("Transition", sourceTransitionId);
                        newTransitionId = Convert.ToInt32(command.ExecuteScalar());
                    }
                    using (NpgsqlCommand command = new NpgsqlCommand(
                        "INSERT INTO " + roleTable + " (WORKFLOW_TRANSITION_ID, PROJECT_ROLE_ID, WORKFLOW_TRANSITION_ROLE_TYPE_ID) " +
                        "SELECT @NewTransition, PROJECT_ROLE_ID, WORKFLOW_TRANSITION_ROLE_TYPE_ID FROM " + roleTable + " WHERE WORKFLOW_TRANSITION_ID = @Transition", connection, transaction))
                    {
                        command.Parameters.AddWithValue("NewTransition", newTransitionId);
                        command.Parameters.AddWithValue("Transition", sourceTransitionId);
                        command.ExecuteNonQuery();
                    }
                }
                // Field and custom property states are copied by one command holding two
                // statements that share the Workflow and Source parameters; statuses, fields and
                // states stay as they are and only the workflow key changes.
                using (NpgsqlCommand command = new NpgsqlCommand(
                    "INSERT INTO " + fieldTable + " (" + workflowKey + ", " + statusColumn + ", ARTIFACT_FIELD_ID, WORKFLOW_FIELD_STATE_ID) " +
                    "SELECT @Workflow, " + statusColumn + ", ARTIFACT_FIELD_ID, WORKFLOW_FIELD_STATE_ID FROM " + fieldTable + " WHERE " + workflowKey + " = @Source; " +
                    "INSERT INTO " + customPropertyTable + " (" + workflowKey + ", " + statusColumn + ", CUSTOM_PROPERTY_ID, WORKFLOW_FIELD_STATE_ID) " +
                    "SELECT @Workflow, " + statusColumn + ", CUSTOM_PROPERTY_ID, WORKFLOW_FIELD_STATE_ID FROM " + customPropertyTable + " WHERE " + workflowKey + " = @Source", connection, transaction))
                {
                    command.Parameters.AddWithValue("Workflow", workflowId);
                    command.Parameters.AddWithValue("Source", sourceWorkflowId);
                    command.ExecuteNonQuery();
                }
                // Disposing the transaction without this commit would undo every copied row; the
                // workflow row from InsertWorkflow was saved separately and is not part of it.
                transaction.Commit();
            }
            return copy;
        }

        /// <summary>Deletes a workflow with its transitions and states, unless an artifact type uses it</summary>
        public void DeleteWorkflow(int workflowId)
        {
            // With a type table this means some type points at the workflow; without one it means
            // the workflow is the default of its template.
            if (IsInUse(workflowId))
            {
                throw new WorkflowInUseException("You cannot delete a workflow that is in use");
            }
            ManagerBase.Execute("DELETE FROM " + workflowTable + " WHERE " + workflowKey + " = @WorkflowId", new { WorkflowId = workflowId });
        }

        /// <summary>The default workflow of a project template (else its first active one)</summary>
        public int GetDefault(int projectTemplateId)
        {
            // Only active workflows qualify; IS_DEFAULT DESC puts true before false, then the
            // lowest key wins. With active workflows 3, 5 and 8, and 8 default, the result is 8;
            // if none is default it is 3.
            int? workflowId = ManagerBase.Scalar<int?>(
                "SELECT " + workflowKey + " FROM " + workflowTable + " WHERE PROJECT_TEMPLATE_ID = @ProjectTemplateId AND IS_ACTIVE ORDER BY IS_DEFAULT DESC, " + workflowKey + " LIMIT 1",
                new { ProjectTemplateId = projectTemplateId });
            // A template with no active workflow at all, default or not, has no answer and raises
            // ArtifactNotExistsException.
            if (!workflowId.HasValue)
            {
                throw new ArtifactNotExistsException("Project template " + projectTemplateId + " has no active workflow");
            }
            return workflowId.Value;
        }

        /// <summary>The workflow of an artifact type: the one the type names, else the default of its template</summary>
        public int GetForType(int typeId)
        {
            // A null template id is taken to mean the type does not exist, before any workflow is
            // looked for.
            int? projectTemplateId = ManagerBase.Scalar<int?>("SELECT PROJECT_TEMPLATE_ID FROM " + typeTable + " WHERE " + typeKey + " = @TypeId", new { TypeId = typeId });
            if (!projectTemplateId.HasValue)
            {
                throw new ArtifactNotExistsException("Type " + typeId + " does not exist");
            }
            // The inner join yields no row when WORKFLOW_ID is null or names no workflow row, so
            // the result is null; IS_ACTIVE is not checked, so an inactive workflow named by the
            // type is still returned.
            int? workflowId = ManagerBase.Scalar<int?>(
                "SELECT WFL." + workflowKey + " FROM " + typeTable + " TYP INNER JOIN " + workflowTable + " WFL ON WFL." + workflowKey + " = TYP.WORKFLOW_ID WHERE TYP." + typeKey + " = @TypeId",
                new { TypeId = typeId });
            // A type with WORKFLOW_ID 7 gets 7; a type with none falls back to GetDefault for its
            // template, which throws if that template has no active workflow.
            return workflowId ?? GetDefault(projectTemplateId.Value);
        }

        /// <summary>Is a workflow used by an artifact type (else: is it the default of its template)</summary>
        private bool IsInUse(int workflowId)
        {
            // Any count above zero means in use, however many types share the workflow.
            if (typeTable != null)
            {
                return ManagerBase.Scalar<long>("SELECT COUNT(*) FROM " + typeTable + " WHERE WORKFLOW_ID = @WorkflowId", new { WorkflowId = workflowId }) > 0;
            }
            // Comparing the nullable result with true makes a missing row or a null flag count as
            // not in use.
            return ManagerBase.Scalar<bool?>("SELECT IS_DEFAULT FROM " + workflowTable + " WHERE " + workflowKey + " = @WorkflowId", new { WorkflowId = workflowId }) == true;
        }

        /// <summary>
        /// Sets IS_DEFAULT to false on every other workflow of the template; callers run it only
        /// for a default workflow and after their own write, so that workflow is left as the
        /// template's single default.
        /// </summary>
        private void ClearOtherDefaults(int projectTemplateId, int workflowId)
        {
            ManagerBase.Execute("UPDATE " + workflowTable + " SET IS_DEFAULT = FALSE WHERE PROJECT_TEMPLATE_ID = @ProjectTemplateId AND " + workflowKey + " <> @WorkflowId",
                new { ProjectTemplateId = projectTemplateId, WorkflowId = workflowId });
        }

        #endregion

        #region Field and custom property states

        /// <summary>The state of the fields in a status of a workflow, with the fields</summary>
        public List<TField> RetrieveFieldStates(int workflowId, int statusId)
        {
            // Each joined row is mapped twice from the same reader row: once as the state and,
            // where TField has a Field property, once as an ArtifactField.
            List<TField> states = new List<TField>();
            PropertyInfo fieldProperty = typeof(TField).GetProperty("Field");
            // Rows come ordered by artifact field, then by state id, so several states of one
            // field stay together; a field with no state row in this status does not appear.
            using (NpgsqlConnection connection = ManagerBase.OpenConnection())
            using (NpgsqlCommand command = new NpgsqlCommand(
                "SELECT WFF.*, AFD.ARTIFACT_TYPE_ID, AFD.ARTIFACT_FIELD_TYPE_ID, AFD.NAME, AFD.CAPTION, AFD.IS_ACTIVE, AFD.IS_WORKFLOW_CONFIG FROM " + fieldTable + " WFF " +
                "INNER JOIN TST_ARTIFACT_FIELD AFD ON AFD.ARTIFACT_FIELD_ID = WFF.ARTIFACT_FIELD_ID " +
                "WHERE WFF." + workflowKey + " = @WorkflowId AND WFF." + statusColumn + " = @StatusId ORDER BY AFD.ARTIFACT_FIELD_ID, WFF.WORKFLOW_FIELD_STATE_ID", connection))
            {
                command.Parameters.AddWithValue("WorkflowId", workflowId);
                command.Parameters.AddWithValue("StatusId", statusId);
                using (NpgsqlDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        TField state = ManagerBase.Map<TField>(reader);
                        // When TField has no Field property, the state is added as mapped, without
                        // the AcceptChanges call that follows attaching a field.
                        if (fieldProperty != null)
                        {
                            fieldProperty.SetValue(state, ManagerBase.Map<ArtifactField>(reader), null);
                            state.AcceptChanges();
                        }
                        states.Add(state);
                    }
                }
            }
            return states;
        }

        /// <summary>The state of the custom properties in a status of a workflow, with the properties</summary>
        public List<TCustomProperty> RetrieveCustomPropertyStates(int workflowId, int statusId)
        {
            List<TCustomProperty> states = new List<TCustomProperty>();
            // As with field states, TCustomProperty may have no CustomProperty property, in which
            // case only the state is mapped.
            PropertyInfo customPropertyProperty = typeof(TCustomProperty).GetProperty("CustomProperty");
            // Custom properties flagged as deleted are left out by the WHERE clause, so IS_DELETED
            // is false on every property returned; rows are ordered by property number.
            using (NpgsqlConnection connection = ManagerBase.OpenConnection())
            using (NpgsqlCommand command = new NpgsqlCommand(
                "SELECT WCP.*, CUS.PROJECT_TEMPLATE_ID, CUS.ARTIFACT_TYPE_ID, CUS.CUSTOM_PROPERTY_TYPE_ID, CUS.CUSTOM_PROPERTY_LIST_ID, CUS.NAME, CUS.LEGACY_NAME, CUS.PROPERTY_NUMBER, CUS.IS_DELETED " +
                "FROM " + customPropertyTable + " WCP INNER JOIN TST_CUSTOM_PROPERTY CUS ON CUS.CUSTOM_PROPERTY_ID = WCP.CUSTOM_PROPERTY_ID " +
                "WHERE WCP." + workflowKey + " = @WorkflowId AND WCP." + statusColumn + " = @StatusId AND NOT CUS.IS_DELETED ORDER BY CUS.PROPERTY_NUMBER, WCP.WORKFLOW_FIELD_STATE_ID", connection))
            {
                command.Parameters.AddWithValue("WorkflowId", workflowId);
                command.Parameters.AddWithValue("StatusId", statusId);
                using (NpgsqlDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        TCustomProperty state = ManagerBase.Map<TCustomProperty>(reader);
                        if (customPropertyProperty != null)
                        {
                            customPropertyProperty.SetValue(state, ManagerBase.Map<CustomProperty>(reader), null);
                            state.AcceptChanges();
                        }
                        states.Add(state);
                    }
                }
            }
            return states;
        }

        #endregion

        #region Transitions

        /// <summary>All the transitions that leave a status (whoever may execute them)</summary>
        public List<TTransition> RetrieveTransitionsByInputStatus(int workflowId, int inputStatusId)
        {
            // Only the workflow and the input status filter the rows, so transitions into inactive
            // statuses are included too.
            return RetrieveTransitions("WTN." + workflowKey + " = @WorkflowId AND WTN." + inputStatusColumn + " = @StatusId",
                new { WorkflowId = workflowId, StatusId = inputStatusId });
        }

        /// <summary>
        /// The transitions that leave a status which a user may execute: those his project role may execute, those
        /// for the creator (detector) if he is it, those for the owner if he is it. Only the transitions into an
        /// active status are returned (the input status may be inactive).
        /// </summary>
        public List<TTransition> RetrieveTransitionsByInputStatus(int workflowId, int inputStatusId, int projectRoleId, bool isCreator, bool isOwner)
        {
            // The role, creator and owner clauses are joined by OR inside one pair of parentheses,
            // so any one of them grants the transition. For a user in role 4 who is the owner but
            // not the creator, a transition with IS_EXECUTE_BY_OWNER set is returned even without
            // a role 4 row, while one open only to the creator is not; either is dropped if its
            // output status is inactive.
            return RetrieveTransitions(
                "WTN." + workflowKey + " = @WorkflowId AND WTN." + inputStatusColumn + " = @StatusId AND (" +
                "WTN.WORKFLOW_TRANSITION_ID IN (SELECT WORKFLOW_TRANSITION_ID FROM " + roleTable + " WHERE PROJECT_ROLE_ID = @ProjectRoleId AND WORKFLOW_TRANSITION_ROLE_TYPE_ID = @Execute)" +
                " OR (@IsCreator AND WTN." + creatorColumn + ") OR (@IsOwner AND WTN.IS_EXECUTE_BY_OWNER))" +
                " AND EXISTS (SELECT 1 FROM " + statusTable + " OST WHERE OST." + statusColumn + " = WTN." + outputStatusColumn + " AND OST.IS_ACTIVE)",
                new { WorkflowId = workflowId, StatusId = inputStatusId, ProjectRoleId = projectRoleId, Execute = ROLE_TYPE_EXECUTE, IsCreator = isCreator, IsOwner = isOwner });
        }

        /// <summary>A transition of a workflow with its roles</summary>
        /// <exception cref="ArtifactNotExistsException">No such transition in the workflow</exception>
        public TTransition RetrieveTransitionById(int workflowId, int workflowTransitionId)
        {
            // Filtering on the workflow as well means a transition id that belongs to another
            // workflow is reported as missing.
            TTransition transition = RetrieveTransitions("WTN." + workflowKey + " = @WorkflowId AND WTN.WORKFLOW_TRANSITION_ID = @TransitionId",
                new { WorkflowId = workflowId, TransitionId = workflowTransitionId }).FirstOrDefault();
            if (transition == null)
            {
                throw new ArtifactNotExistsException("Workflow transition " + workflowTransitionId + " does not exist");
            }
            return transition;
        }

        /// <summary>Inserts a transition, with the project roles that may execute it</summary>
        public TTransition InsertTransition(int workflowId, int inputStatusId, int outputStatusId, string name, bool isExecuteByCreator, bool isExecuteByOwner, IEnumerable<int> executeProjectRoleIds)
        {
            // Here the signature flag is always set to false, whatever the caller wants.
            TTransition transition = new TTransition();
            SetValue(transition, workflowKey, workflowId);
            SetValue(transition, inputStatusColumn, inputStatusId);
            SetValue(transition, outputStatusColumn, outputStatusId);
            SetValue(transition, "NAME", name);
            SetValue(transition, creatorColumn, isExecuteByCreator);
            SetValue(transition, "IS_EXECUTE_BY_OWNER", isExecuteByOwner);
            SetValue(transition, "IS_SIGNATURE_REQUIRED", false);
            // The return value of this insert is used as the new transition id, whereas
            // InsertWorkflow reads the key off the entity.
            int transitionId = ManagerBase.Insert(transition, transitionTable, "WORKFLOW_TRANSITION_ID");
            if (executeProjectRoleIds != null)
            {
                // Distinct keeps a role listed twice from producing two identical rows; a null
                // list inserts no roles, and each row gets the execute role type.
                foreach (int projectRoleId in executeProjectRoleIds.Distinct())
                {
                    ManagerBase.Execute("INSERT INTO " + roleTable + " (WORKFLOW_TRANSITION_ID, PROJECT_ROLE_ID, WORKFLOW_TRANSITION_ROLE_TYPE_ID) VALUES (@TransitionId, @ProjectRoleId, @Execute)",
                        new { TransitionId = transitionId, ProjectRoleId = projectRoleId, Execute = ROLE_TYPE_EXECUTE });
                }
            }
            // The transition is read back so the result carries its roles and statuses as
            // RetrieveTransitions builds them, rather than the bare entity built above.
            return RetrieveTransitionById(workflowId, transitionId);
        }

        /// <summary>
        /// Updates a transition and its roles: the roles added to TransitionRoles are inserted, those marked as
        /// deleted are removed
        /// </summary>
        public void UpdateTransition(TTransition transition)
        {
            // TTransition must expose a TransitionRoles property holding an IList; a null value
            // skips the role handling, and only the transition row is updated.
            int transitionId = (int)GetValue(transition, "WORKFLOW_TRANSITION_ID");
            IList roles = (IList)typeof(TTransition).GetProperty("TransitionRoles").GetValue(transition, null);
            // A zero count raises before any role row is touched.
            if (ManagerBase.Update(transition, transitionTable, "WORKFLOW_TRANSITION_ID") == 0)
            {
                throw new ArtifactNotExistsException("Workflow transition " + transitionId + " does not exist");
            }
            if (roles != null)
            {
                List<TRole> kept = new List<TRole>();
                // The roles are copied with ToList because the collection is cleared and refilled
                // after the loop.
                foreach (TRole role in roles.Cast<TRole>().ToList())
                {
                    int projectRoleId = (int)GetValue(role, "PROJECT_ROLE_ID");
                    int roleTypeId = (int)GetValue(role, "WORKFLOW_TRANSITION_ROLE_TYPE_ID");
                    // Each role row is matched on transition, project role and role type; roles in
                    // Deleted state are removed, every other role is inserted if absent, and a
                    // role missing from the collection is left unchanged in the table.
                    if (role.ChangeTracker.State == ObjectState.Deleted)
                    {
                        ManagerBase.Execute("DELETE FROM " + roleTable + " WHERE WORKFLOW_TRANSITION_ID = @TransitionId AND PROJECT_ROLE_ID = @ProjectRoleId AND WORKFLOW_TRANSITION_ROLE_TYPE_ID = @RoleTypeId",
                            new { TransitionId = transitionId, ProjectRoleId = projectRoleId, RoleTypeId = roleTypeId });
                    }
                    else
                    {
                        // ON CONFLICT DO NOTHING leaves an existing role row as it is, provided a
                        // unique constraint on these columns raises the conflict. With role A
                        // unchanged, B deleted and C added, A's insert is skipped, B's row is
                        // deleted and C's is inserted.
                        ManagerBase.Execute("INSERT INTO " + roleTable + " (WORKFLOW_TRANSITION_ID, PROJECT_ROLE_ID, WORKFLOW_TRANSITION_ROLE_TYPE_ID) VALUES (@TransitionId, @ProjectRoleId, @RoleTypeId) ON CONFLICT DO NOTHING",
                            new { TransitionId = transitionId, ProjectRoleId = projectRoleId, RoleTypeId = roleTypeId });
                        // Kept roles get the transition id set and their changes accepted, so new
                        // ones read as saved.
                        SetValue(role, "WORKFLOW_TRANSITION_ID", transitionId);
                        role.AcceptChanges();
                        kept.Add(role);
                    }
                }
                // The collection is rebuilt from the kept roles, so deleted roles also drop out of
                // the in-memory list; in the example it ends as A and C.
                roles.Clear();
                foreach (TRole role in kept)
                {
                    roles.Add(role);
                }
            }
            transition.AcceptChanges();
        }

        /// <summary>Deletes a transition and its roles</summary>
        public void DeleteTransition(int workflowTransitionId)
        {
            // No workflow id is checked here; the transition is found by its own id alone.
            ManagerBase.Execute("DELETE FROM " + transitionTable + " WHERE WORKFLOW_TRANSITION_ID = @TransitionId", new { TransitionId = workflowTransitionId });
        }

        /// <summary>The transitions that match a condition on WTN (the transition table), with their roles</summary>
        private List<TTransition> RetrieveTransitions(string condition, object parameters)
        {
            // The condition is SQL text spliced in after WHERE and must refer to the transition
            // table as WTN; the callers in this class pass fixed text and bind their values as
            // parameters.
            List<TTransition> transitions = ManagerBase.Query<TTransition>(
                "SELECT WTN.* FROM " + transitionTable + " WTN WHERE " + condition + " ORDER BY WTN.WORKFLOW_TRANSITION_ID", parameters);
            // Returning early avoids running the role query with an empty id array.
            if (transitions.Count == 0)
            {
                return transitions;
            }

            //The roles of the transitions, with the project roles
            int[] transitionIds = transitions.Select(t => (int)GetValue(t, "WORKFLOW_TRANSITION_ID")).ToArray();
            // TRole may have no Role property, in which case role rows are attached without their
            // project role.
            PropertyInfo roleProperty = typeof(TRole).GetProperty("Role");
            using (NpgsqlConnection connection = ManagerBase.OpenConnection())
            using (NpgsqlCommand command = new NpgsqlCommand(
                "SELECT WTR.WORKFLOW_TRANSITION_ID, WTR.PROJECT_ROLE_ID, WTR.WORKFLOW_TRANSITION_ROLE_TYPE_ID, ROL.NAME, ROL.DESCRIPTION, ROL.IS_ACTIVE, ROL.IS_ADMIN, " +
                "ROL.IS_DISCUSSIONS_ADD, ROL.IS_SOURCE_CODE_VIEW, ROL.IS_SOURCE_CODE_EDIT FROM " + roleTable + " WTR " +
                "INNER JOIN TST_PROJECT_ROLE ROL ON ROL.PROJECT_ROLE_ID = WTR.PROJECT_ROLE_ID " +
                "WHERE WTR.WORKFLOW_TRANSITION_ID = ANY(@TransitionIds) ORDER BY WTR.WORKFLOW_TRANSITION_ROLE_TYPE_ID, ROL.NAME", connection))
            {
                // The int array binds as a PostgreSQL array for ANY, so the roles of all
                // transitions come back in one query, sorted by role type and then role name,
                // which is also their order in each transition's list.
                command.Parameters.AddWithValue("TransitionIds", transitionIds);
                using (NpgsqlDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        TRole role = ManagerBase.Map<TRole>(reader);
                        if (roleProperty != null)
                        {
                            roleProperty.SetValue(role, ManagerBase.Map<ProjectRole>(reader), null);
                            role.AcceptChanges();
                        }
                        // Each role row is matched back to its transition by the first selected
                        // column; the query asks only for these ids, so a match always exists. The
                        // search is a linear scan for each row.
                        TTransition transition = transitions.First(t => (int)GetValue(t, "WORKFLOW_TRANSITION_ID") == reader.GetInt32(0));
                        ((IList)typeof(TTransition).GetProperty("TransitionRoles").GetValue(transition, null)).Add(role);
                    }
                }
            }

            //The input and output statuses, where the transition entity has them
            foreach (TTransition transition in transitions)
            {
                // Status loading runs up to two more queries per transition, one for each status
                // column.
                LoadStatus(transition, inputStatusColumn);
                LoadStatus(transition, outputStatusColumn);
                // Changes are accepted last, after roles and statuses are set, so these
                // assignments do not leave the transition marked as edited.
                transition.AcceptChanges();
            }
            return transitions;
        }

        /// <summary>Sets the status entity (InputTaskStatus, ...) of a transition from its id, if the entity has one</summary>
        private void LoadStatus(TTransition transition, string idColumn)
        {
            // INPUT_TASK_STATUS_ID becomes INPUT_TASK_STATUS, which PropertyForColumn maps to the
            // transition's navigation property if there is one.
            string navigationName = idColumn.Substring(0, idColumn.Length - "_ID".Length);
            PropertyInfo navigation = ManagerBase.PropertyForColumn(typeof(TTransition), navigationName);
            // If there is no such property, or it is read-only or not an Entity, the transition
            // keeps no status and the method returns quietly.
            if (navigation == null || !navigation.CanWrite || !typeof(Entity).IsAssignableFrom(navigation.PropertyType))
            {
                return;
            }
            // The status type is known only at run time, so the generic Query is closed over the
            // property's type by reflection and invoked as static with a null target.
            MethodInfo query = typeof(ManagerBase).GetMethod("Query").MakeGenericMethod(navigation.PropertyType);
            // Reads the status row whose key equals the transition's id in that column; no active
            // filter applies here.
            IList statuses = (IList)query.Invoke(null, new object[] { "SELECT * FROM " + statusTable + " WHERE " + statusColumn + " = @StatusId", new { StatusId = (int)GetValue(transition, idColumn) } });
            // A missing status row sets the property to null; otherwise the first row is used.
            navigation.SetValue(transition, statuses.Count > 0 ? statuses[0] : null, null);
        }

        #endregion

        #region Helpers

        /// <summary>The value of the property of an entity that a column maps to</summary>
        private static object GetValue(object entity, string column)
        {
            // The property is looked up on the entity's runtime type, and every column passed here
            // must map to a property of that type.
            return ManagerBase.PropertyForColumn(entity.GetType(), column).GetValue(entity, null);
        }

        /// <summary>Sets the property of an entity that a column maps to</summary>
        private static void SetValue(object entity, string column, object value)
        {
            // The value is set as given, so its runtime type must fit the property, such as an int
            // for a key and a bool for a flag.
            ManagerBase.PropertyForColumn(entity.GetType(), column).SetValue(entity, value, null);
        }

        #endregion
    }
}
