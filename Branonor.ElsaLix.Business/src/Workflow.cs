using System;
using System.Collections.Generic;
using System.Linq;

namespace Branonor.ElsaLix.Business
{
    #region Types

    public class Workflow : DataAccess
    {
        #region Enumerations

        /// <summary>
        /// Defines the state of fields within a workflow
        /// </summary>
        public enum WorkflowFieldStateType
        {
            /// <summary>
            /// These values are stored in WORKFLOW_FIELD_STATE_ID. The delete paths in the Set
            /// methods repeat them as the literals 1 and 2. Renumbering them would strand the rows
            /// already stored and make those deletes miss.
            /// </summary>
            Active = 1,
            Required = 2
        }

        public enum WorkflowTransitionRoleType
        {
            /// <summary>
            /// These values are stored in WORKFLOW_TRANSITION_ROLE_TYPE_ID.
            /// RetrieveTransitionByInputStatus embeds Execute's number through GetHashCode, which
            /// for an enum returns the underlying value, here 1.
            /// </summary>
            Execute = 1,
            Notify = 2
        }

        #endregion Enumerations

        private const string CLASS_NAME = "Branonor.ElsaLix.Business.Workflow::";

        protected Branonor.ElsaLix.DataSets.WorkflowData workflowFieldDataSet;
        protected Branonor.ElsaLix.DataSets.WorkflowData workflowCustomPropertyDataSet;
        protected CustomProperty customProperty;

        /// <summary>
        /// -1 means nothing has been loaded. The Refresh and Set methods check it before touching
        /// the database.
        /// </summary>
        protected int workflowId = -1;
        /// <summary>
        /// Field loads and custom property loads share this id and workflowId. Loading either kind
        /// therefore satisfies the id check in both Refresh methods.
        /// </summary>
        protected int incidentStatusId = -1;

        /// <summary>
        /// The default constructor
        /// </summary>
        public Workflow()
        {
            Branonor.ElsaLix.Common.Logger.LogEnteringEvent(CLASS_NAME+"Workflow");

            // Table and column mappings must be loaded before any Fill, Insert, Update or Delete
            // on this instance, because those all run against the DataSet tables named in this
            // schema.
            PopulateTableAndColumnMappings("http://www.branonor.com/ElsaLix/DataSets/WorkflowDataSet.xsd");

            Branonor.ElsaLix.Common.Logger.LogExitingEvent(CLASS_NAME+"Workflow");
        }

        #region Workflow
        /// <summary>
        ///	Returns the default workflow for the project
        /// </summary>
        public int GetDefaultWorkflow(int projectId)
        {
            //First create the dataset and command
            Branonor.ElsaLix.DataSets.WorkflowData workflowDataSet = new Branonor.ElsaLix.DataSets.WorkflowData();

            Branonor.ElsaLix.Common.Logger.LogEnteringEvent(CLASS_NAME+"GetDefaultWorkflow");

            int workflowId = -1;
            try
            {
                //Build the SQL Select statement
                SelectCommand = "SELECT" +
                                "	WORKFLOW_ID, PROJECT_ID, NAME, DEFAULT_YN, NOTIFY_YN, ACTIVE_YN " +
                                "FROM" +
                                "	TST_WORKFLOW " +
                                "WHERE" +
                                "	DEFAULT_YN = 'Y' AND" +
                                "	PROJECT_ID = " + projectId;

                //Fill the dataset, only need the workflow table
                this.Fill(workflowDataSet, "Workflow");
                // With no default workflow for the project, the empty table makes this index
                // throw. The exception is logged and rethrown. If several rows are marked default,
                // the first returned is used, and no ORDER BY fixes which one that is.
                workflowId = workflowDataSet.Workflow[0].WorkflowId;
            }
            catch (Exception exception)
            {
                Common.Logger.LogErrorEvent(CLASS_NAME + "GetDefaultWorkflow", exception);
                Common.Logger.Flush();
                throw;	//re-throw
            }

            Branonor.ElsaLix.Common.Logger.LogExitingEvent(CLASS_NAME + "GetDefaultWorkflow");
            return workflowId;
        }

        /// <summary>
        ///	Returns the workflow for the specified incident type
        /// </summary>
        /// <param name="incidentTypeId">The incident type to retrieve the workflowid for</param>
        public int GetWorkflowForIncidentType(int incidentTypeId)
        {

            Common.Logger.LogEnteringEvent(CLASS_NAME + "GetWorkflowForIncidentType");

            Incident incident = new Incident();
            Branonor.ElsaLix.DataSets.IncidentData incidentType = incident.RetrieveIncidentTypeById(incidentTypeId);
            // An incident type id that returns no row makes this index throw. Nothing here catches
            // it.
            int workflowId = incidentType.IncidentType[0].WorkflowId;

            Common.Logger.LogExitingEvent(CLASS_NAME + "GetWorkflowForIncidentType");
            return workflowId;
        }


        /// <summary>
        ///	Loads in the workflow state for the specified workflow and status id
        /// </summary>
        /// <param name="workflowId">The worklflow id</param>
        /// <param name="incidentStatusId">The incident status id</param>
        public void LoadWorkflowFieldState(int workflowId, int incidentStatusId)
        {
            // These ids are shared with the custom property state. Loading field state here also
            // changes which workflow and status RefreshCustomPropertyState and the custom property
            // Set methods will use.
            this.workflowId = workflowId;
            this.incidentStatusId = incidentStatusId;
            this.workflowFieldDataSet = this.RetrieveFieldStates(workflowId, incidentStatusId);
        }

        /// <summary>
        ///	Refreshes the in-memory workflow state based on current data in the database
        /// </summary>
        public void RefreshFieldState()
        {
            //Check to see if we've loaded the workflow state at all before
            if (workflowId == -1 || incidentStatusId == -1)
            {
                throw new Exception("You need to load the workflow field state before calling this method");
            }

            this.workflowFieldDataSet = this.RetrieveFieldStates(workflowId, incidentStatusId);
        }

        /// <summary>
        ///	Refreshes the in-memory workflow custom property state based on current data in the database
        /// </summary>
        public void RefreshCustomPropertyState()
        {
            //Check to see if we've loaded the workflow state at all before
            if (workflowId == -1 || incidentStatusId == -1)
            {
                throw new Exception("You need to load the workflow custom property state before calling this method");
            }

            this.workflowCustomPropertyDataSet = this.RetrieveCustomPropertyStates(workflowId, incidentStatusId);
        }
        #endregion Workflow

        #region WorkflowField

        /// <summary>
        ///	Sets whether a particular workflow field state is active or not
        /// </summary>
        /// <param name="artifactFieldId">The id of the artifact field</param>
        /// <param name="active">Is the field active?</param>
        public void SetFieldActive(int artifactFieldId, bool active)
        {
            Common.Logger.LogEnteringEvent(CLASS_NAME + "SetFieldActive");

            //Make sure we have loaded a workflow
            if (this.workflowId == -1 || this.incidentStatusId == -1 || this.workflowFieldDataSet == null)
            {
                throw new Exception("You need to load the workflow field state before calling this method");
            }

            //Check if the field is already active, if so do nothing
            if (IsFieldActive(artifactFieldId) == active)
            {
                return;
            }

            try
            {
                //See what we are being asked to do
                if (active)
                {
                    InsertFieldState(this.workflowId, artifactFieldId, Workflow.WorkflowFieldStateType.Active, this.incidentStatusId);
                }
                else
                {
                    //To remove a field active work state, means deleting the row from the workflow field table
                    //Finally call the base method to remove the item
                    this.Clear();
                    PropertyItems.Add(new Branonor.ElsaLix.Business.DataAccessProperty("ArtifactFieldId", DataAccessProperty.DataAccessPropertyType.DeleteKey, artifactFieldId));
                    // The literal 1 has to match WorkflowFieldStateType.Active. Only the 'active'
                    // row for this field, workflow and status is deleted; a 'required' row stays.
                    PropertyItems.Add(new Branonor.ElsaLix.Business.DataAccessProperty("WorkflowFieldStateId", DataAccessProperty.DataAccessPropertyType.DeleteKey, 1));
                    PropertyItems.Add(new Branonor.ElsaLix.Business.DataAccessProperty("WorkflowId", DataAccessProperty.DataAccessPropertyType.DeleteKey, this.workflowId));
                    PropertyItems.Add(new Branonor.ElsaLix.Business.DataAccessProperty("IncidentStatusId", DataAccessProperty.DataAccessPropertyType.DeleteKey, this.incidentStatusId));
                    this.Delete("http://www.branonor.com/ElsaLix/DataSets/WorkflowDataSet.xsd", "WorkflowField");
                }
            }
            catch (Exception exception)
            {
                Common.Logger.LogErrorEvent(CLASS_NAME + "SetFieldActive", exception);
                Common.Logger.Flush();
                throw;	//re-throw
            }
            Common.Logger.LogExitingEvent(CLASS_NAME + "SetFieldActive");
            Common.Logger.Flush();
        }

        /// <summary>
        ///	Sets whether a particular workflow field state is required or not
        /// </summary>
        /// <param name="artifactFieldId">The id of the artifact field</param>
        /// <param name="required">Is the field required?</param>
        public void SetFieldRequired(int artifactFieldId, bool required)
        {

            Common.Logger.LogEnteringEvent(CLASS_NAME + "SetFieldRequired");

            //Make sure we have loaded a dataset
            if (this.workflowId == -1 || this.incidentStatusId == -1 || this.workflowFieldDataSet == null)
            {
                throw new Exception("You need to load the workflow field state before calling this method");
            }

            //Check if the field is already required, if so do nothing
            if (IsFieldRequired(artifactFieldId) == required)
            {
                return;
            }

            //See what we are being asked to do
            try
            {
                //See what we are being asked to do
                if (required)
                {
                    InsertFieldState(this.workflowId, artifactFieldId, Workflow.WorkflowFieldStateType.Required, this.incidentStatusId);
                }
                else
                {
                    //To remove a field active work state, means deleting the row from the workflow field table
                    //Finally call the base method to remove the item
                    this.Clear();
                    PropertyItems.Add(new Branonor.ElsaLix.Business.DataAccessProperty("ArtifactFieldId", DataAccessProperty.DataAccessPropertyType.DeleteKey, artifactFieldId));
                    // The literal 2 has to match WorkflowFieldStateType.Required. Only the
                    // 'required' row is removed, and the 'active' row is left as it was.
                    PropertyItems.Add(new Branonor.ElsaLix.Business.DataAccessProperty("WorkflowFieldStateId", DataAccessProperty.DataAccessPropertyType.DeleteKey, 2));
                    PropertyItems.Add(new Branonor.ElsaLix.Business.DataAccessProperty("WorkflowId", DataAccessProperty.DataAccessPropertyType.DeleteKey, this.workflowId));
                    PropertyItems.Add(new Branonor.ElsaLix.Business.DataAccessProperty("IncidentStatusId", DataAccessProperty.DataAccessPropertyType.DeleteKey, this.incidentStatusId));
                    this.Delete("http://www.branonor.com/ElsaLix/DataSets/WorkflowDataSet.xsd", "WorkflowField");
                }
            }
            catch (Exception exception)
            {
                Common.Logger.LogErrorEvent(CLASS_NAME + "SetFieldRequired", exception);
                Common.Logger.Flush();
                throw;	//re-throw
            }

            Common.Logger.LogExitingEvent(CLASS_NAME + "SetFieldRequired");
            Common.Logger.Flush();
        }

        /// <summary>
        ///	Sets whether a particular workflow custom property state is active or not
        /// </summary>
        /// <param name="customPropertyId">The id of the custom property</param>
        /// <param name="active">Is the field active?</param>
        public void SetCustomPropertyActive(int customPropertyId, bool active)
        {
            Common.Logger.LogEnteringEvent(CLASS_NAME + "SetCustomPropertyActive");

            //Make sure we have loaded a workflow
            if (this.workflowId == -1 || this.incidentStatusId == -1 || this.workflowCustomPropertyDataSet == null)
            {
                throw new Exception("You need to load the workflow custom property state before calling this method");
            }

            //Check if the field is already active, if so do nothing
            if (IsCustomPropertyActive(customPropertyId) == active)
            {
                return;
            }

            try
            {
                //See what we are being asked to do
                if (active)
                {
                    InsertCustomPropertyState(this.workflowId, customPropertyId, Workflow.WorkflowFieldStateType.Active, this.incidentStatusId);
                }
                else
                {
                    //To remove a field active work state, means deleting the row from the workflow field table
                    //Finally call the base method to remove the item
                    this.Clear();
                    PropertyItems.Add(new Branonor.ElsaLix.Business.DataAccessProperty("CustomPropertyId", DataAccessProperty.DataAccessPropertyType.DeleteKey, customPropertyId));
                    // The literal 1 has to match WorkflowFieldStateType.Active. Only the active
                    // row of this custom property for the loaded workflow and status is deleted.
                    PropertyItems.Add(new Branonor.ElsaLix.Business.DataAccessProperty("WorkflowFieldStateId", DataAccessProperty.DataAccessPropertyType.DeleteKey, 1));
                    PropertyItems.Add(new Branonor.ElsaLix.Business.DataAccessProperty("WorkflowId", DataAccessProperty.DataAccessPropertyType.DeleteKey, this.workflowId));
                    PropertyItems.Add(new Branonor.ElsaLix.Business.DataAccessProperty("IncidentStatusId", DataAccessProperty.DataAccessPropertyType.DeleteKey, this.incidentStatusId));
                    this.Delete("http://www.branonor.com/ElsaLix/DataSets/WorkflowDataSet.xsd", "WorkflowCustomProperty");
                }
            }
            catch (Exception exception)
            {
                Common.Logger.LogErrorEvent(CLASS_NAME + "SetCustomPropertyActive", exception);
                Common.Logger.Flush();
                throw;	//re-throw
            }

            Common.Logger.LogExitingEvent(CLASS_NAME + "SetCustomPropertyActive");
            Common.Logger.Flush();
        }

        /// <summary>
        ///	Sets whether a particular workflow field state is required or not
        /// </summary>
        /// <param name="customPropertyId">The id of the custom property</param>
        /// <param name="required">Is the property required?</param>
        public void SetCustomPropertyRequired(int customPropertyId, bool required)
        {

            Common.Logger.LogEnteringEvent(CLASS_NAME + "SetCustomPropertyRequired");

            //Make sure we have loaded a dataset
            if (this.workflowId == -1 || this.incidentStatusId == -1 || this.workflowCustomPropertyDataSet == null)
            {
                throw new Exception("You need to load the workflow custom property state before calling this method");
            }

            //Check if the field is already required, if so do nothing
            if (IsCustomPropertyRequired(customPropertyId) == required)
            {
                return;
            }

            //See what we are being asked to do
            try
            {
                //See what we are being asked to do
                if (required)
                {
                    InsertCustomPropertyState(this.workflowId, customPropertyId, Workflow.WorkflowFieldStateType.Required, this.incidentStatusId);
                }
                else
                {
                    //To remove a field active work state, means deleting the row from the workflow field table
                    //Finally call the base method to remove the item
                    this.Clear();
                    PropertyItems.Add(new Branonor.ElsaLix.Business.DataAccessProperty("CustomPropertyId", DataAccessProperty.DataAccessPropertyType.DeleteKey, customPropertyId));
                    // The literal 2 has to match WorkflowFieldStateType.Required, so only the
                    // required row is deleted.
                    PropertyItems.Add(new Branonor.ElsaLix.Business.DataAccessProperty("WorkflowFieldStateId", DataAccessProperty.DataAccessPropertyType.DeleteKey, 2));
                    PropertyItems.Add(new Branonor.ElsaLix.Business.DataAccessProperty("WorkflowId", DataAccessProperty.DataAccessPropertyType.DeleteKey, this.workflowId));
                    PropertyItems.Add(new Branonor.ElsaLix.Business.DataAccessProperty("IncidentStatusId", DataAccessProperty.DataAccessPropertyType.DeleteKey, this.incidentStatusId));
                    this.Delete("http://www.branonor.com/ElsaLix/DataSets/WorkflowDataSet.xsd", "WorkflowCustomProperty");
                }
            }
            catch (Exception exception)
            {
                Common.Logger.LogErrorEvent(CLASS_NAME + "SetCustomPropertyRequired", exception);
                Common.Logger.Flush();
                throw;	//re-throw
            }

            Common.Logger.LogExitingEvent(CLASS_NAME + "SetCustomPropertyRequired");
            Common.Logger.Flush();
        }



        /// <summary>
        ///	Loads in the workflow state for the specified workflow and status id
        /// </summary>
        /// <param name="workflowId">The worklflow id</param>
        /// <param name="incidentStatusId">The incident status id</param>
        public void LoadWorkflowCustomPropertyState(int workflowId, int incidentStatusId)
        {
            // customProperty is only created here, and every IsCustomProperty method requires it.
            // Refreshing without this load is not enough for those methods.
            this.customProperty = new CustomProperty();
            this.workflowId = workflowId;
            this.incidentStatusId = incidentStatusId;
            this.workflowCustomPropertyDataSet = this.RetrieveCustomPropertyStates(workflowId, incidentStatusId);
        }


        /// <summary>
        /// Returns true/false if the field is 'active' by field name
        /// </summary>
        /// <param name="fieldName">Name of the field</param>
        public bool IsFieldActive(string fieldName)
        {
            //Make sure we loaded it
            if (this.workflowFieldDataSet == null)
            {
                throw new Exception("You need to load the workflow field state before calling this method");
            }

            //Filter the data to see if the field has the active status or not
            this.workflowFieldDataSet.WorkflowField.DefaultView.RowFilter = "ArtifactFieldName = '" + fieldName + "' AND WorkflowFieldStateId = " + ((int)WorkflowFieldStateType.Active);
            bool recordFound = (this.workflowFieldDataSet.WorkflowField.DefaultView.Count > 0) ? true : false;

            return recordFound;
        }

        /// <summary>
        /// Returns true/false if the field is 'active' by id
        /// </summary>
        /// <param name="artifactFieldId">Id of the artifact field</param>
        public bool IsFieldActive(int artifactFieldId)
        {
            //Make sure we loaded it
            if (this.workflowFieldDataSet == null)
            {
                throw new Exception("You need to load the workflow field state before calling this method");
            }

            //Filter the data to see if the field has the active status or not
            this.workflowFieldDataSet.WorkflowField.DefaultView.RowFilter = "ArtifactFieldId = " + artifactFieldId + " AND WorkflowFieldStateId = " + ((int)WorkflowFieldStateType.Active);
            bool recordFound = (this.workflowFieldDataSet.WorkflowField.DefaultView.Count > 0) ? true : false;

            return recordFound;
        }

        /// <summary>
        /// Returns true/false if the field is 'required' by field name
        /// </summary>
        /// <param name="fieldName">Name of the field</param>
        public bool IsFieldRequired(string fieldName)
        {
            //Make sure we loaded it
            if (this.workflowFieldDataSet == null)
            {
                throw new Exception("You need to load the workflow field state before calling this method");
            }

            //Filter the data to see if the field has the active status or not
            this.workflowFieldDataSet.WorkflowField.DefaultView.RowFilter = "ArtifactFieldName = '" + fieldName + "' AND WorkflowFieldStateId = " + ((int)WorkflowFieldStateType.Required);
            bool recordFound = (this.workflowFieldDataSet.WorkflowField.DefaultView.Count > 0) ? true : false;

            return recordFound;
        }

        /// <summary>
        /// Returns true/false if the field is 'required' by field id
        /// </summary>
        /// <param name="artifactFieldId">Id of the artifact field</param>
        public bool IsFieldRequired(int artifactFieldId)
        {
            //Make sure we loaded it
            if (this.workflowFieldDataSet == null)
            {
                throw new Exception("You need to load the workflow field state before calling this method");
            }

            //Filter the data to see if the field has the active status or not
            this.workflowFieldDataSet.WorkflowField.DefaultView.RowFilter = "ArtifactFieldId = " + artifactFieldId + " AND WorkflowFieldStateId = " + ((int)WorkflowFieldStateType.Required);
            bool recordFound = (this.workflowFieldDataSet.WorkflowField.DefaultView.Count > 0) ? true : false;

            return recordFound;
        }


        /// <summary>
        /// Returns true/false if the custom property is 'active' by property name
        /// </summary>
        /// <param name="customPropertyName">Name of the custom property</param>
        public bool IsCustomPropertyActive(string customPropertyName)
        {
            //Make sure we loaded it
            if (this.workflowCustomPropertyDataSet == null || this.customProperty == null)
            {
                throw new Exception("You need to load the workflow custom property state before calling this method");
            }

            //Filter the data to see if the field has the active status or not
            this.workflowCustomPropertyDataSet.WorkflowCustomProperty.DefaultView.RowFilter = "CustomPropertyName = '" + this.customProperty.GetColumnName(customPropertyName) + "' AND WorkflowFieldStateId = " + ((int)WorkflowFieldStateType.Active);
            bool recordFound = (this.workflowCustomPropertyDataSet.WorkflowCustomProperty.DefaultView.Count > 0) ? true : false;

            return recordFound;
        }

        /// <summary>
        /// Returns true/false if the custom property is 'required' by property name
        /// </summary>
        /// <param name="customPropertyName">Name of the custom property</param>
        public bool IsCustomPropertyRequired(string customPropertyName)
        {
            //Make sure we loaded it
            if (this.workflowCustomPropertyDataSet == null || this.customProperty == null)
            {
                throw new Exception("You need to load the workflow custom property state before calling this method");
            }

            //Filter the data to see if the property has the required status or not
            this.workflowCustomPropertyDataSet.WorkflowCustomProperty.DefaultView.RowFilter = "CustomPropertyName = '" + this.customProperty.GetColumnName(customPropertyName) + "' AND WorkflowFieldStateId = " + ((int)WorkflowFieldStateType.Required);
            bool recordFound = (this.workflowCustomPropertyDataSet.WorkflowCustomProperty.DefaultView.Count > 0) ? true : false;

            return recordFound;
        }



        /// <summary>
        /// Returns true/false if the custom property is 'active' by property id
        /// </summary>
        /// <param name="customPropertyId">Id of the custom property</param>
        public bool IsCustomPropertyActive(int customPropertyId)
        {
            //Make sure we loaded it
            if (this.workflowCustomPropertyDataSet == null || this.customProperty == null)
            {
                throw new Exception("You need to load the workflow custom property state before calling this method");
            }

            //Filter the data to see if the field has the active status or not
            this.workflowCustomPropertyDataSet.WorkflowCustomProperty.DefaultView.RowFilter = "CustomPropertyId = " + customPropertyId + " AND WorkflowFieldStateId = " + ((int)WorkflowFieldStateType.Active);
            bool recordFound = (this.workflowCustomPropertyDataSet.WorkflowCustomProperty.DefaultView.Count > 0) ? true : false;

            return recordFound;
        }

        /// <summary>
        /// Returns true/false if the custom property is 'required' by property id
        /// </summary>
        /// <param name="customPropertyId">Id of the custom property</param>
        public bool IsCustomPropertyRequired(int customPropertyId)
        {
            //Make sure we loaded it
            if (this.workflowCustomPropertyDataSet == null || this.customProperty == null)
            {
                throw new Exception("You need to load the workflow custom property state before calling this method");
            }

            //Filter the data to see if the field has the active status or not
            this.workflowCustomPropertyDataSet.WorkflowCustomProperty.DefaultView.RowFilter = "CustomPropertyId = " + customPropertyId + " AND WorkflowFieldStateId = " + ((int)WorkflowFieldStateType.Required);
            bool recordFound = (this.workflowCustomPropertyDataSet.WorkflowCustomProperty.DefaultView.Count > 0) ? true : false;

            return recordFound;
        }
        #endregion WorkflowField

        #region Dispose
        /// <summary>
        ///	Disposes of the current workflow field state
        /// </summary>
        public void DisposeWorkflowFieldState()
        {
            // The ids are left as they are. Refresh methods can reload after a dispose, while the
            // Set and Is methods throw until then.
            this.workflowFieldDataSet = null;
        }

        /// <summary>
        ///	Disposes of the current workflow custom property state
        /// </summary>
        public void DisposeWorkflowCustomPropertyState()
        {
            this.workflowCustomPropertyDataSet = null;
            // Clearing customProperty makes the IsCustomProperty methods throw even if the dataset
            // is later reloaded through RefreshCustomPropertyState.
            this.customProperty = null;
        }
        #endregion Dispose

        #region Selects
        /// <summary>
        ///	Returns the artifact fields that can be used in the workflow processes.
        /// </summary>
        public System.Data.DataSet RetrieveArtifactFields(ArtifactType artifactType)
        {
            System.Data.DataSet dataSet = new System.Data.DataSet();
            Branonor.ElsaLix.Common.Logger.LogEnteringEvent(CLASS_NAME + "RetrieveArtifactFields");
            try
            {
                //Build the SQL Select statement
                //Get the caption and field name of all the selectable artifact fields
                SelectCommand = "SELECT" +
                    "	ARF.ARTIFACT_FIELD_ID AS ArtifactFieldId," +
                    " ARF.NAME AS Name," +
                    " ARF.CAPTION AS Caption" +
                    " FROM" +
                    "	TST_ARTIFACT_FIELD ARF" +
                    " WHERE" +
                    " 	ARF.ACTIVE_YN = 'Y' AND" +
                    " 	ARF.WORKFLOW_CONFIG_YN = 'Y' AND" +
                    "	ARF.ARTIFACT_TYPE_ID = " + ((int)artifactType).ToString() + " ORDER BY Name";

                //Fill the dataset, the tables that are set now are: ArtifactFields
                this.Fill(dataSet, "ArtifactFields");
            }
            catch (Exception exception)
            {
                Common.Logger.LogErrorEvent(CLASS_NAME + "RetrieveArtifactFields", exception);
                Common.Logger.Flush();
                throw;	//re-throw
            }
            Branonor.ElsaLix.Common.Logger.LogExitingEvent(CLASS_NAME + "RetrieveArtifactFields");
            return dataSet;
        }

        /// <summary>
        ///	Returns the workflow state for field for a particular workflow and status (input value)
        /// </summary>
        public Branonor.ElsaLix.DataSets.WorkflowData RetrieveFieldStates(int workflowId, int incidentStatusId)
        {

            Common.Logger.LogEnteringEvent(CLASS_NAME + "RetrieveFieldStates");

            Branonor.ElsaLix.DataSets.WorkflowData dataSet = new Branonor.ElsaLix.DataSets.WorkflowData();
            try
            {
                //Build the SQL Select statement
                SelectCommand = "SELECT" +
                    "	WKF.ARTIFACT_FIELD_ID, WKF.WORKFLOW_FIELD_STATE_ID, WKF.WORKFLOW_ID, WKF.INCIDENT_STATUS_ID, ARF.NAME AS ARTIFACT_FIELD_NAME, ARF.CAPTION AS ARTIFACT_FIELD_CAPTION " +
                    "FROM" +
                    "	TST_WORKFLOW_FIELD WKF INNER JOIN TST_ARTIFACT_FIELD ARF ON" +
                    "		WKF.ARTIFACT_FIELD_ID = ARF.ARTIFACT_FIELD_ID " +
                    "WHERE" +
                    "	ARF.ACTIVE_YN = 'Y' AND" +
                    "	ARF.WORKFLOW_CONFIG_YN = 'Y' AND" +
                    "	WORKFLOW_ID = " + workflowId.ToString() + " AND" +
                    "	INCIDENT_STATUS_ID = " + incidentStatusId.ToString() + " " +
                    "ORDER BY WKF.WORKFLOW_FIELD_STATE_ID, WKF.ARTIFACT_FIELD_ID ";

                //Fill the dataset, the tables that are set now are: WorkflowField
                this.Fill(dataSet, "WorkflowField");
            }
            catch (Exception exception)
            {
                Common.Logger.LogErrorEvent(CLASS_NAME + "RetrieveFieldStates", exception);
                Common.Logger.Flush();
                throw;	//re-throw
            }
            Common.Logger.LogExitingEvent(CLASS_NAME + "RetrieveFieldStates");
            return dataSet;
        }

        /// <summary>
        ///	Returns the workflow state for fields for a particular workflow (entire workflow)
        /// </summary>
        protected internal Branonor.ElsaLix.DataSets.WorkflowData RetrieveFieldStates(int workflowId)
        {

            Common.Logger.LogEnteringEvent(CLASS_NAME + "RetrieveFieldStates");

            Branonor.ElsaLix.DataSets.WorkflowData dataSet = new Branonor.ElsaLix.DataSets.WorkflowData();
            try
            {
                //Build the SQL Select statement
                SelectCommand = "SELECT" +
                    "	WKF.ARTIFACT_FIELD_ID, WKF.WORKFLOW_FIELD_STATE_ID, WKF.WORKFLOW_ID, WKF.INCIDENT_STATUS_ID, ARF.NAME AS ARTIFACT_FIELD_NAME, ARF.CAPTION AS ARTIFACT_FIELD_CAPTION " +
                    "FROM" +
                    "	TST_WORKFLOW_FIELD WKF INNER JOIN TST_ARTIFACT_FIELD ARF ON" +
                    "		WKF.ARTIFACT_FIELD_ID = ARF.ARTIFACT_FIELD_ID " +
                    "WHERE" +
                    "	ARF.ACTIVE_YN = 'Y' AND" +
                    "	ARF.WORKFLOW_CONFIG_YN = 'Y' AND" +
                    "	WORKFLOW_ID = " + workflowId.ToString() + " " +
                    "ORDER BY WKF.WORKFLOW_FIELD_STATE_ID, WKF.ARTIFACT_FIELD_ID ";

                //Fill the dataset, the tables that are set now are: WorkflowField
                this.Fill(dataSet, "WorkflowField");
            }
            catch (Exception exception)
            {
                Common.Logger.LogErrorEvent(CLASS_NAME + "RetrieveFieldStates", exception);
                Common.Logger.Flush();
                throw;	//re-throw
            }
            Common.Logger.LogExitingEvent(CLASS_NAME + "RetrieveFieldStates");
            return dataSet;
        }

        /// <summary>
        ///	Outputs the roles for a particular workflow transition
        /// </summary>
        public Branonor.ElsaLix.DataSets.WorkflowData RetrieveTransitionRoles(int workflowTransitionId, WorkflowTransitionRoleType workflowTransitionRoleType)
        {

            Common.Logger.LogEnteringEvent(CLASS_NAME + "RetrieveTransitionRoles");

            Branonor.ElsaLix.DataSets.WorkflowData dataSet = new Branonor.ElsaLix.DataSets.WorkflowData();
            try
            {
                //Build the SQL Select statement
                SelectCommand = "SELECT" +
                    "	WTR.WORKFLOW_TRANSITION_ID, WTR.PROJECT_ROLE_ID, WTR.WORKFLOW_TRANSITION_ROLE_TYPE_ID, PRR.NAME AS PROJECT_ROLE_NAME " +
                    "FROM" +
                    "	TST_WORKFLOW_TRANSITION_ROLE WTR INNER JOIN TST_PROJECT_ROLE PRR ON" +
                    "		WTR.PROJECT_ROLE_ID = PRR.PROJECT_ROLE_ID " +
                    "WHERE" +
                    "	WTR.WORKFLOW_TRANSITION_ID = " + workflowTransitionId.ToString() + " AND" +
                    "	WTR.WORKFLOW_TRANSITION_ROLE_TYPE_ID = " + ((int)workflowTransitionRoleType).ToString() + " " +
                    "ORDER BY PROJECT_ROLE_NAME ";

                //Fill the dataset, the tables that are set now are: WorkflowTransitionRole
                this.Fill(dataSet, "WorkflowTransitionRole");
            }
            catch (Exception exception)
            {
                Common.Logger.LogErrorEvent(CLASS_NAME + "RetrieveTransitionRoles", exception);
                Common.Logger.Flush();
                throw;	//re-throw
            }
            Common.Logger.LogExitingEvent(CLASS_NAME + "RetrieveTransitionRoles");
            return dataSet;
        }

        /// <summary>
        ///	Returns a particular workflow
        /// </summary>
        public Branonor.ElsaLix.DataSets.WorkflowData RetrieveById(int workflowId)
        {

            Common.Logger.LogEnteringEvent(CLASS_NAME + "RetrieveById");

            Branonor.ElsaLix.DataSets.WorkflowData dataSet = new Branonor.ElsaLix.DataSets.WorkflowData();
            try
            {
                //Build the SQL Select statement
                SelectCommand = "SELECT" +
                    "	WRK.WORKFLOW_ID, WRK.PROJECT_ID, WRK.NAME, WRK.DEFAULT_YN, WRK.NOTIFY_YN, WRK.ACTIVE_YN " +
                    "FROM" +
                    "	TST_WORKFLOW WRK " +
                    "WHERE" +
                    "	WRK.WORKFLOW_ID = " + workflowId.ToString() + " ";

                //Fill the dataset, the tables that are set now are: Workflow
                this.Fill(dataSet, "Workflow");
            }
            catch (Exception exception)
            {
                Common.Logger.LogErrorEvent(CLASS_NAME + "RetrieveById", exception);
                Common.Logger.Flush();
                throw;	//re-throw
            }
            Common.Logger.LogExitingEvent(CLASS_NAME + "RetrieveById");
            return dataSet;
        }

        /// <summary>
        ///	Returns true or false if the workflow is in use for any incidents
        /// </summary>
        protected bool IsInUse(int workflowId)
        {

            Common.Logger.LogEnteringEvent(CLASS_NAME + "IsInUse");

            bool isInUse = false;
            try
            {
                //We need to count the incident types that use the workflow
                System.Data.DataSet workflowInUseDataSet = new System.Data.DataSet();
                //Build the SQL Select statement
                SelectCommand = "SELECT" +
                    "	COUNT(ITP.INCIDENT_TYPE_ID) AS IncidentTypeCount " +
                    "FROM" +
                    "	TST_INCIDENT_TYPE ITP " +
                    "WHERE" +
                    "	ITP.WORKFLOW_ID = " + workflowId.ToString() + " ";
                Fill(workflowInUseDataSet, "WorkflowInUse");

                // COUNT always yields exactly one row, even for zero matches, so Rows[0] is always
                // present. The cast assumes the provider returns the count as Int32.
                int incidentTypeCount = (int)workflowInUseDataSet.Tables["WorkflowInUse"].Rows[0]["IncidentTypeCount"];
                // Only incident types are counted. A workflow that no incident type points to
                // counts as unused, whatever incidents exist.
                if (incidentTypeCount > 0)
                {
                    isInUse = true;
                }
            }
            catch (Exception exception)
            {
                Common.Logger.LogErrorEvent(CLASS_NAME + "IsInUse", exception);
                Common.Logger.Flush();
                throw;	//re-throw
            }
            Common.Logger.LogExitingEvent(CLASS_NAME + "IsInUse");
            return isInUse;
        }

        /// <summary>
        ///	Returns all the matching workflows
        /// </summary>
        public Branonor.ElsaLix.DataSets.WorkflowData Retrieve(int projectId, bool activeOnly)
        {

            Common.Logger.LogEnteringEvent(CLASS_NAME + "Retrieve");

            Branonor.ElsaLix.DataSets.WorkflowData dataSet = new Branonor.ElsaLix.DataSets.WorkflowData();
            try
            {
                //Build the SQL Select statement
                SelectCommand = "SELECT" +
                    "	WRK.WORKFLOW_ID, WRK.PROJECT_ID, WRK.NAME, WRK.DEFAULT_YN, WRK.NOTIFY_YN, WRK.ACTIVE_YN " +
                    "FROM" +
                    "	TST_WORKFLOW WRK " +
                    "WHERE" +
                    "	WRK.PROJECT_ID = " + projectId.ToString() + " ";
                // Active-only results are sorted by name, while the full list is sorted by id.
                if (activeOnly)
                {
                    SelectCommand += "AND WRK.ACTIVE_YN = 'Y' ORDER BY WRK.NAME";
                }
                else
                {
                    SelectCommand += "ORDER BY WRK.WORKFLOW_ID";
                }

                //Fill the dataset, the tables that are set now are: Workflow
                this.Fill(dataSet, "Workflow");
            }
            catch (Exception exception)
            {
                Common.Logger.LogErrorEvent(CLASS_NAME + "Retrieve", exception);
                Common.Logger.Flush();
                throw;	//re-throw
            }
            Common.Logger.LogExitingEvent(CLASS_NAME + "Retrieve");
            return dataSet;
        }

        /// <summary>
        ///	Returns all the matching workflow transitions between the given input and output states
        /// </summary>
        public Branonor.ElsaLix.DataSets.WorkflowData RetrieveTransitionByStatus(int workflowId, int inputIncidentStatusId, int outputIncidentStatusId)
        {
            Common.Logger.LogEnteringEvent(CLASS_NAME + "RetrieveTransitionByStatus");

            //Call the rest of the procedure, set the custom filter sort
            string customFilterSort = "WTN.INPUT_INCIDENT_STATUS_ID = " + inputIncidentStatusId.ToString() + " AND" +
                                      "	WTN.OUTPUT_INCIDENT_STATUS_ID = " + outputIncidentStatusId.ToString() + " ";
            Branonor.ElsaLix.DataSets.WorkflowData dataSet = RetrieveTransition(workflowId, customFilterSort);

            Common.Logger.LogExitingEvent(CLASS_NAME + "RetrieveTransitionByStatus");
            return dataSet;
        }

        /// <summary>
        ///	Returns all the matching workflow transitions (so the valid statuses) for a given role and status
        /// </summary>
        /// <param name="workflowId">The workflow</param>
        /// <param name="inputIncidentStatusId">The original status</param>
        /// <param name="projectRoleId">The role the user has</param>
        /// <param name="isDetector">Is the user the detector?</param>
        /// <param name="isOwner">Is the user the owner of the incident</param>
        public Branonor.ElsaLix.DataSets.WorkflowData RetrieveTransitionByInputStatus(int workflowId, int inputIncidentStatusId, int projectRoleId, bool isDetector, bool isOwner)
        {
            Common.Logger.LogEnteringEvent(CLASS_NAME + "RetrieveTransitionByInputStatus");

            string detectorOwnerFilter = "";
            // These clauses are OR'ed inside the parentheses with the role subquery. A user who is
            // the detector or owner may therefore run a transition flagged for them even without a
            // matching role. With both flags false the role test stands alone.
            if (isDetector)
            {
                detectorOwnerFilter += " OR WTN.EXECUTE_BY_DETECTOR_YN = 'Y'";
            }
            if (isOwner)
            {
                detectorOwnerFilter += " OR WTN.EXECUTE_BY_OWNER_YN = 'Y'";
            }

            //Call the rest of the procedure, set the custom filter sort
            string customFilterSort = "WTN.INPUT_INCIDENT_STATUS_ID = " + inputIncidentStatusId.ToString() + " AND" +
                                      "	(WTN.WORKFLOW_TRANSITION_ID IN " +
                                      "			(SELECT WORKFLOW_TRANSITION_ID FROM TST_WORKFLOW_TRANSITION_ROLE WHERE PROJECT_ROLE_ID = " + projectRoleId.ToString() + 
                                      " 			AND WORKFLOW_TRANSITION_ROLE_TYPE_ID = " + WorkflowTransitionRoleType.Execute.GetHashCode() + ") " + detectorOwnerFilter + ") AND" +
                                      //	ONLY THE OUTPUT STATUS NEEDS TO BE ACTIVE, INPUT STATUSES ARE ALLOWED TO BE INACTIVE
                                      "    OIS.ACTIVE_YN = 'Y' ORDER BY WTN.WORKFLOW_TRANSITION_ID";
            Branonor.ElsaLix.DataSets.WorkflowData dataSet = RetrieveTransition(workflowId, customFilterSort);

            Common.Logger.LogExitingEvent(CLASS_NAME + "RetrieveTransitionByInputStatus");
            return dataSet;
        }

        /// <summary>
        ///	Returns all the matching workflow transitions (all outgoing transitions from a given input state (ignoring project role)
        /// </summary>
        public Branonor.ElsaLix.DataSets.WorkflowData RetrieveTransitionByInputStatus(int workflowId, int inputIncidentStatusId)
        {
            Common.Logger.LogEnteringEvent(CLASS_NAME + "RetrieveTransitionByInputStatus");

            //Call the rest of the procedure, set the custom filter sort
            string customFilterSort = "WTN.INPUT_INCIDENT_STATUS_ID = " + inputIncidentStatusId.ToString();
            Branonor.ElsaLix.DataSets.WorkflowData dataSet = RetrieveTransition(workflowId, customFilterSort);

            Common.Logger.LogExitingEvent(CLASS_NAME + "RetrieveTransitionByInputStatus");
            return dataSet;
        }

        /// <summary>
        ///	Returns all the matching workflow transitions (so the valid statuses) for a given output status
        /// </summary>
        public Branonor.ElsaLix.DataSets.WorkflowData RetrieveTransitionByOutputStatus(int workflowId, int outputIncidentStatusId)
        {
            Common.Logger.LogEnteringEvent(CLASS_NAME + "RetrieveTransitionByOutputStatus");

            //Call the rest of the procedure, set the custom filter sort
            string customFilterSort = "WTN.OUTPUT_INCIDENT_STATUS_ID = " + outputIncidentStatusId.ToString();
            Branonor.ElsaLix.DataSets.WorkflowData dataSet = RetrieveTransition(workflowId, customFilterSort);

            Common.Logger.LogExitingEvent(CLASS_NAME + "RetrieveTransitionByOutputStatus");
            return dataSet;
        }

        /// <summary>
        ///	Returns a particular workflow transition plus the actual input and output incident status names
        /// </summary>
        protected Branonor.ElsaLix.DataSets.WorkflowData RetrieveTransition(int workflowId, string customFilterSort)
        {

            Common.Logger.LogEnteringEvent(CLASS_NAME + "RetrieveTransition");

            Branonor.ElsaLix.DataSets.WorkflowData dataSet;

            try
            {
                //First we need to set the input and output statuses
                dataSet = this.RetrieveById(workflowId);

                //Build the SQL Select statement
                SelectCommand = "SELECT" +
                    "	WTN.WORKFLOW_TRANSITION_ID, WTN.WORKFLOW_ID, WTN.INPUT_INCIDENT_STATUS_ID, WTN.OUTPUT_INCIDENT_STATUS_ID, WTN.NAME, WTN.EXECUTE_BY_DETECTOR_YN, WTN.EXECUTE_BY_OWNER_YN, WTN.NOTIFY_DETECTOR_YN, WTN.NOTIFY_OWNER_YN, IIS.NAME AS INPUT_INCIDENT_STATUS_NAME, OIS.NAME AS OUTPUT_INCIDENT_STATUS_NAME " +
                    "FROM" +
                    "	TST_WORKFLOW_TRANSITION WTN INNER JOIN TST_INCIDENT_STATUS IIS ON" +
                    "	WTN.INPUT_INCIDENT_STATUS_ID = IIS.INCIDENT_STATUS_ID INNER JOIN TST_INCIDENT_STATUS OIS ON" +
                    "	WTN.OUTPUT_INCIDENT_STATUS_ID = OIS.INCIDENT_STATUS_ID " +
                    "WHERE" +
                    "	WTN.WORKFLOW_ID = " + workflowId.ToString() + " AND" + 
                    "	" + customFilterSort;

                //Fill the dataset, the tables that are set now are: Workflow, WorkflowTransition
                this.Fill(dataSet, "WorkflowTransition");
            }
            catch (Exception exception)
            {
                Common.Logger.LogErrorEvent(CLASS_NAME + "RetrieveTransition", exception);
                Common.Logger.Flush();
                throw;	//re-throw
            }
            Common.Logger.LogExitingEvent(CLASS_NAME + "RetrieveTransition");
            return dataSet;
        }

        /// <summary>
        ///	Retrieves all of the transitions of a particular workflow
        /// </summary>
        /// <param name="workflowId">The id of the workflow</param>
        public Branonor.ElsaLix.DataSets.WorkflowData RetrieveTransitions(int workflowId)
        {

            Common.Logger.LogEnteringEvent(CLASS_NAME + "RetrieveTransitions");

            // "1=1" fills the mandatory condition slot after "AND" so that only the sort order
            // takes effect.
            string customFilterSort = "1=1 ORDER BY WTN.NAME ASC";
            Branonor.ElsaLix.DataSets.WorkflowData dataSet = RetrieveTransition(workflowId, customFilterSort);

            Common.Logger.LogExitingEvent(CLASS_NAME + "RetrieveTransitions");
            return dataSet;
        }

        /// <summary>
        ///	Retrieves a particular transition
        /// </summary>
        public Branonor.ElsaLix.DataSets.WorkflowData RetrieveTransitionById(int workflowId, int workflowTransitionId)
        {
            Common.Logger.LogEnteringEvent(CLASS_NAME + "RetrieveTransitionById");

            //Call the base procedure, set the custom filter sort
            string customFilterSort = "WTN.WORKFLOW_TRANSITION_ID = " + workflowTransitionId.ToString();
            Branonor.ElsaLix.DataSets.WorkflowData dataSet = RetrieveTransition(workflowId, customFilterSort);

            Common.Logger.LogExitingEvent(CLASS_NAME + "RetrieveTransitionById");
            return dataSet;
        }

        #endregion Selects

        #region Modifications
        /// <summary>
        /// Updates an existing Workflow and its transitions
        /// </summary>
        /// <param name="workflowDataSet">Workflow Data Set</param>
        public void Update(Branonor.ElsaLix.DataSets.WorkflowData workflowDataSet)
        {
            Common.Logger.LogEnteringEvent(CLASS_NAME + "Update");
            try
            {
                //See if we are changing the state of the workflow from default/active and its in-use
                for (int i = 0; i < workflowDataSet.Workflow.Count; i++)
                {
                    if (workflowDataSet.Workflow[i].RowState == System.Data.DataRowState.Modified)
                    {
                        // A workflow marked default must stay active. The same rule is enforced in
                        // Insert.
                        if (workflowDataSet.Workflow[i].DefaultYn == "Y" && workflowDataSet.Workflow[i].ActiveYn == "N")
                        {
                            throw new WorkflowMustBeActiveException("You cannot make an inactive workflow default");
                        }

                        // Deactivating is refused while any incident type still uses the workflow.
                        // Deactivating an unused workflow is allowed.
                        if (workflowDataSet.Workflow[i].ActiveYn == "N" && IsInUse(workflowDataSet.Workflow[i].WorkflowId))
                        {
                            throw new WorkflowInUseException("You cannot make a workflow that is in use inactive");
                        }
                    }
                }

                //Now update the workflows
                this.Clear();
                PropertyItems.Add(new DataAccessProperty("Name", DataAccessProperty.DataAccessPropertyType.UpdateData));
                PropertyItems.Add(new DataAccessProperty("DefaultYn", DataAccessProperty.DataAccessPropertyType.UpdateData));
                PropertyItems.Add(new DataAccessProperty("NotifyYn", DataAccessProperty.DataAccessPropertyType.UpdateData));
                PropertyItems.Add(new DataAccessProperty("ActiveYn", DataAccessProperty.DataAccessPropertyType.UpdateData));
                PropertyItems.Add(new DataAccessProperty("WorkflowId", DataAccessProperty.DataAccessPropertyType.UpdateKey));
                this.Update(workflowDataSet, "Workflow");

                //Now update the transitions
                this.Clear();
                PropertyItems.Add(new DataAccessProperty("Name", DataAccessProperty.DataAccessPropertyType.UpdateData));
                PropertyItems.Add(new DataAccessProperty("ExecuteByDetectorYn", DataAccessProperty.DataAccessPropertyType.UpdateData));
                PropertyItems.Add(new DataAccessProperty("ExecuteByOwnerYn", DataAccessProperty.DataAccessPropertyType.UpdateData));
                PropertyItems.Add(new DataAccessProperty("NotifyDetectorYn", DataAccessProperty.DataAccessPropertyType.UpdateData));
                PropertyItems.Add(new DataAccessProperty("NotifyOwnerYn", DataAccessProperty.DataAccessPropertyType.UpdateData));
                PropertyItems.Add(new DataAccessProperty("WorkflowTransitionId", DataAccessProperty.DataAccessPropertyType.UpdateKey));
                this.Update(workflowDataSet, "WorkflowTransition");
            }
            catch (Exception exception)
            {
                Common.Logger.LogErrorEvent(CLASS_NAME + "Update", exception);
                Common.Logger.Flush();
                throw;	//re-throw
            }
            Common.Logger.LogExitingEvent(CLASS_NAME + "Update");
        }

        /// <summary>
        /// Creates a new workflow
        /// </summary>
        public int Insert(int projectId, string name, bool defaultWorkflow, bool notify, bool active)
        {
            Common.Logger.LogEnteringEvent(CLASS_NAME + "Insert");

            //Create a dataset that will hold the data
            Branonor.ElsaLix.DataSets.WorkflowData workflowDataSet = new Branonor.ElsaLix.DataSets.WorkflowData();
            int workflowId = -1;
            try
            {
                // Checked before any row is built, so an invalid combination writes nothing.
                if (defaultWorkflow && !active)
                {
                    throw new WorkflowMustBeActiveException("You cannot make an inactive workflow default");
                }

                string defaultYn = (defaultWorkflow) ? "Y" : "N";
                string notifyYn = (notify) ? "Y" : "N";
                string activeYn = (active) ? "Y" : "N";

                //Now update the row
                Branonor.ElsaLix.DataSets.WorkflowData.WorkflowRow workflowRow = workflowDataSet.Workflow.AddWorkflowRow(projectId, name, defaultYn, notifyYn, activeYn);

                //Now insert the new record
                this.Clear();
                PropertyItems.Add(new DataAccessProperty("ProjectId", DataAccessProperty.DataAccessPropertyType.InsertData));
                PropertyItems.Add(new DataAccessProperty("Name", DataAccessProperty.DataAccessPropertyType.InsertData));
                PropertyItems.Add(new DataAccessProperty("DefaultYn", DataAccessProperty.DataAccessPropertyType.InsertData));
                PropertyItems.Add(new DataAccessProperty("NotifyYn", DataAccessProperty.DataAccessPropertyType.InsertData));
                PropertyItems.Add(new DataAccessProperty("ActiveYn", DataAccessProperty.DataAccessPropertyType.InsertData));
                PropertyItems.Add(new DataAccessProperty("WorkflowId", DataAccessProperty.DataAccessPropertyType.InsertKey));
                this.Insert(workflowDataSet, "Workflow");
                // The id is read from the row after Insert, which fills the InsertKey column.
                // Reading it before Insert would return the row's temporary value.
                workflowId = workflowRow.WorkflowId;
            }
            catch (Exception exception)
            {
                Common.Logger.LogErrorEvent(CLASS_NAME + "Insert", exception);
                Common.Logger.Flush();
                throw;	//re-throw
            }
            Common.Logger.LogExitingEvent(CLASS_NAME + "Insert");
            return workflowId;
        }

        /// <summary>
        /// Creates a new workflow transition
        /// </summary>
        public int InsertTransition(int workflowId, int inputIncidentStatusId, int outputIncidentStatusId, string name)
        {
            // Roles and the detector and owner flags all start as false. Use InsertTransitionRole
            // and Update to set them afterwards.
            return InsertTransition(workflowId, inputIncidentStatusId, outputIncidentStatusId, name, false, false, false, false);
        }

        /// <summary>
        /// Creates a new workflow transition
        /// </summary>
        protected internal int InsertTransition(int workflowId, int inputIncidentStatusId, int outputIncidentStatusId, string name, bool executeByDetector, bool executeByOwner, bool notifyDetector, bool notifyOwner)
        {
            Common.Logger.LogEnteringEvent(CLASS_NAME + "InsertTransition");

            int workflowTransitionId = -1;
            try
            {
                //First we need to get the workflow data set for the workflow we are adding the transition to
                Branonor.ElsaLix.DataSets.WorkflowData workflowDataSet = RetrieveById(workflowId);

                //Now add the workflow transition row
                string execDetectorYn = (executeByDetector) ? "Y" : "N";
                string execOwnerYn = (executeByOwner) ? "Y" : "N";
                string notifyDetectorYn = (notifyDetector) ? "Y" : "N";
                string notifyOwnerYn = (notifyOwner) ? "Y" : "N";
                Branonor.ElsaLix.DataSets.WorkflowData.WorkflowTransitionRow workflowTransitionRow = workflowDataSet.WorkflowTransition.AddWorkflowTransitionRow(
                    workflowDataSet.Workflow[0],
                    inputIncidentStatusId,
                    outputIncidentStatusId,
                    name,
                    execDetectorYn,
                    execOwnerYn,
                    notifyDetectorYn,
                    notifyOwnerYn,
                    "",
                    ""
                    );

                //Now insert the new record
                this.Clear();
                PropertyItems.Add(new DataAccessProperty("WorkflowId", DataAccessProperty.DataAccessPropertyType.InsertData));
                PropertyItems.Add(new DataAccessProperty("InputIncidentStatusId", DataAccessProperty.DataAccessPropertyType.InsertData));
                PropertyItems.Add(new DataAccessProperty("OutputIncidentStatusId", DataAccessProperty.DataAccessPropertyType.InsertData));
                PropertyItems.Add(new DataAccessProperty("Name", DataAccessProperty.DataAccessPropertyType.InsertData));
                PropertyItems.Add(new DataAccessProperty("ExecuteByDetectorYn", DataAccessProperty.DataAccessPropertyType.InsertData));
                PropertyItems.Add(new DataAccessProperty("ExecuteByOwnerYn", DataAccessProperty.DataAccessPropertyType.InsertData));
                PropertyItems.Add(new DataAccessProperty("NotifyDetectorYn", DataAccessProperty.DataAccessPropertyType.InsertData));
                PropertyItems.Add(new DataAccessProperty("NotifyOwnerYn", DataAccessProperty.DataAccessPropertyType.InsertData));
                PropertyItems.Add(new DataAccessProperty("WorkflowTransitionId", DataAccessProperty.DataAccessPropertyType.InsertKey));
                this.Insert(workflowDataSet, "WorkflowTransition");
                workflowTransitionId = workflowTransitionRow.WorkflowTransitionId;
            }
            catch (Exception exception)
            {
                Common.Logger.LogErrorEvent(CLASS_NAME + "InsertTransition", exception);
                Common.Logger.Flush();
                throw;	//re-throw
            }
            Common.Logger.LogExitingEvent(CLASS_NAME + "InsertTransition");
            return workflowTransitionId;
        }

        /// <summary>
        /// Adds a role to a workflow transition
        /// </summary>
        public void InsertTransitionRole(int workflowTransitionId, int projectRoleId, WorkflowTransitionRoleType workflowTransitionRoleType)
        {

            Common.Logger.LogEnteringEvent(CLASS_NAME + "InsertTransitionRole");

            try
            {
                //Create a dataset that will hold the data
                Branonor.ElsaLix.DataSets.WorkflowData workflowDataSet = new Branonor.ElsaLix.DataSets.WorkflowData();
                // The empty string fills the role name column, which only the select query's join
                // supplies. Nothing here checks for an existing identical role row.
                workflowDataSet.WorkflowTransitionRole.AddWorkflowTransitionRoleRow(workflowTransitionId, projectRoleId, (int)workflowTransitionRoleType,	"");

                //Now insert the new record
                this.Clear();
                PropertyItems.Add(new DataAccessProperty("WorkflowTransitionId", DataAccessProperty.DataAccessPropertyType.InsertData));
                PropertyItems.Add(new DataAccessProperty("ProjectRoleId", DataAccessProperty.DataAccessPropertyType.InsertData));
                PropertyItems.Add(new DataAccessProperty("WorkflowTransitionRoleTypeId", DataAccessProperty.DataAccessPropertyType.InsertData));
                this.Insert(workflowDataSet, "WorkflowTransitionRole");
            }
            catch (Exception exception)
            {
                Common.Logger.LogErrorEvent(CLASS_NAME + "InsertTransitionRole", exception);
                Common.Logger.Flush();
                throw;	//re-throw
            }
            Common.Logger.LogExitingEvent(CLASS_NAME + "InsertTransitionRole");
        }

        /// <summary>
        /// Adds a workflow field state
        /// </summary>
        protected internal void InsertFieldState(int workflowId, int artifactFieldId, WorkflowFieldStateType workflowFieldStateType, int incidentStatusId)
        {

            Common.Logger.LogEnteringEvent(CLASS_NAME + "InsertFieldState");

            try
            {
                //Create a dataset that will hold the data
                Branonor.ElsaLix.DataSets.WorkflowData workflowDataSet = new Branonor.ElsaLix.DataSets.WorkflowData();
                // The two empty strings fill the name and caption columns, which come from the
                // join with TST_ARTIFACT_FIELD and are not inserted. Nothing here checks whether
                // the state already exists.
                workflowDataSet.WorkflowField.AddWorkflowFieldRow(artifactFieldId, (int)workflowFieldStateType, workflowId, incidentStatusId, "", "");

                //Now insert the new record
                this.Clear();
                PropertyItems.Add(new DataAccessProperty("ArtifactFieldId", DataAccessProperty.DataAccessPropertyType.InsertData));
                PropertyItems.Add(new DataAccessProperty("WorkflowFieldStateId", DataAccessProperty.DataAccessPropertyType.InsertData));
                PropertyItems.Add(new DataAccessProperty("WorkflowId", DataAccessProperty.DataAccessPropertyType.InsertData));
                PropertyItems.Add(new DataAccessProperty("IncidentStatusId", DataAccessProperty.DataAccessPropertyType.InsertData));
                this.Insert(workflowDataSet, "WorkflowField");
            }
            catch (Exception exception)
            {
                Common.Logger.LogErrorEvent(CLASS_NAME + "InsertFieldState", exception);
                Common.Logger.Flush();
                throw;	//re-throw
            }
            Common.Logger.LogExitingEvent(CLASS_NAME + "InsertFieldState");
        }

        /// <summary>
        /// Adds a workflow custom property state
        /// </summary>
        protected internal void InsertCustomPropertyState(int workflowId, int customPropertyId, WorkflowFieldStateType workflowFieldStateType, int incidentStatusId)
        {

            Common.Logger.LogEnteringEvent(CLASS_NAME + "InsertCustomPropertyState");

            try
            {
                //Create a dataset that will hold the data
                Branonor.ElsaLix.DataSets.WorkflowData workflowDataSet = new Branonor.ElsaLix.DataSets.WorkflowData();
                // The empty strings fill columns that come from joins and are not inserted.
                // Duplicates are not checked here.
                workflowDataSet.WorkflowCustomProperty.AddWorkflowCustomPropertyRow(customPropertyId, (int)workflowFieldStateType, workflowId, incidentStatusId, "", "");

                //Now insert the new record
                this.Clear();
                PropertyItems.Add(new DataAccessProperty("CustomPropertyId", DataAccessProperty.DataAccessPropertyType.InsertData));
                PropertyItems.Add(new DataAccessProperty("WorkflowFieldStateId", DataAccessProperty.DataAccessPropertyType.InsertData));
                PropertyItems.Add(new DataAccessProperty("WorkflowId", DataAccessProperty.DataAccessPropertyType.InsertData));
                PropertyItems.Add(new DataAccessProperty("IncidentStatusId", DataAccessProperty.DataAccessPropertyType.InsertData));
                this.Insert(workflowDataSet, "WorkflowCustomProperty");
            }
            catch (Exception exception)
            {
                Common.Logger.LogErrorEvent(CLASS_NAME + "InsertCustomPropertyState", exception);
                Common.Logger.Flush();
                throw;	//re-throw
            }
            Common.Logger.LogExitingEvent(CLASS_NAME + "InsertCustomPropertyState");
        }

        /// <summary>
        /// Deletes a workflow transitions
        /// </summary>
        public void DeleteTransition(int workflowTransitionId)
        {

            Common.Logger.LogEnteringEvent(CLASS_NAME + "DeleteTransition");

            try
            {
                //First we need to delete any associated roles or fields that only apply to them
                //the stored procedure handles this
                this.Clear();
                // The stored procedure removes the roles and fields tied to this transition
                // together with the transition itself.
                this.DeleteCustomCommand = "WORKFLOW_DELETE_TRANSITION";
                PropertyItems.Add(new DataAccessProperty("WorkflowTransitionId", DataAccessProperty.DataAccessPropertyType.DeleteKey, workflowTransitionId));
                this.Delete("http://www.branonor.com/ElsaLix/DataSets/WorkflowDataSet.xsd", "WorkflowTransition");
            }
            catch (Exception exception)
            {
                Common.Logger.LogErrorEvent(CLASS_NAME + "DeleteTransition", exception);
                Common.Logger.Flush();
                throw;	//re-throw
            }

            Common.Logger.LogExitingEvent(CLASS_NAME + "DeleteTransition");
        }

        /// <summary>
        /// Copies an existing workflow including all of its transitions
        /// </summary>
        /// <param name="sourceWorkflowId">The workflow to copy</param>
        public int Copy(int sourceWorkflowId)
        {
            Common.Logger.LogEnteringEvent(CLASS_NAME + "Copy");

            int workflowId = -1;

            // Each insert below is a separate call, and nothing here rolls back. A failure partway
            // through leaves a partial copy behind, and the exception is rethrown.
            try
            {
                //First copy the workflow at the root
                Branonor.ElsaLix.DataSets.WorkflowData sourceDataSet = RetrieveTransitions(sourceWorkflowId);
                // The copy is always created as non-default and inactive, so the project never
                // gains a second default and the copy is not offered until it is activated. The
                // name gets a "Copy of " prefix, for example "Copy of Standard". Only the notify
                // flag is carried over.
                workflowId = this.Insert(sourceDataSet.Workflow[0].ProjectId, "Copy of " + sourceDataSet.Workflow[0].Name, false, sourceDataSet.Workflow[0].NotifyYn == "Y", false);

                //Now add the transitions
                for (int w = 0; w < sourceDataSet.WorkflowTransition.Count; w++)
                {
                    // The source id is kept so that roles can be read from the source transition
                    // while they are written to the new one.
                    int sourceTransitionId = sourceDataSet.WorkflowTransition[w].WorkflowTransitionId;
                    int destTransitionId = this.InsertTransition(
                        workflowId,
                        sourceDataSet.WorkflowTransition[w].InputIncidentStatusId,
                        sourceDataSet.WorkflowTransition[w].OutputIncidentStatusId,
                        sourceDataSet.WorkflowTransition[w].Name,
                        sourceDataSet.WorkflowTransition[w].ExecuteByDetectorYn == "Y",
                        sourceDataSet.WorkflowTransition[w].ExecuteByOwnerYn == "Y",
                        sourceDataSet.WorkflowTransition[w].NotifyDetectorYn == "Y",
                        sourceDataSet.WorkflowTransition[w].NotifyOwnerYn == "Y"
                        );
                    //Add the roles for it
                    Branonor.ElsaLix.DataSets.WorkflowData roleDataSet = this.RetrieveTransitionRoles(sourceTransitionId, WorkflowTransitionRoleType.Execute);
                    for (int r = 0; r < roleDataSet.WorkflowTransitionRole.Count; r++)
                    {
                        this.InsertTransitionRole(destTransitionId, roleDataSet.WorkflowTransitionRole[r].ProjectRoleId, WorkflowTransitionRoleType.Execute);
                    }
                    roleDataSet = this.RetrieveTransitionRoles(sourceTransitionId, WorkflowTransitionRoleType.Notify);
                    for (int r = 0; r < roleDataSet.WorkflowTransitionRole.Count; r++)
                    {
                        this.InsertTransitionRole(destTransitionId, roleDataSet.WorkflowTransitionRole[r].ProjectRoleId, WorkflowTransitionRoleType.Notify);
                    }
                }

                //Now copy the workflow fields
                Branonor.ElsaLix.DataSets.WorkflowData workflowFieldDataSet = RetrieveFieldStates(sourceWorkflowId);
                for (int c = 0; c < workflowFieldDataSet.WorkflowField.Count; c++)
                {
                    // The stored state id is cast straight back to the enum, so it must be one of
                    // the defined values.
                    InsertFieldState(workflowId, workflowFieldDataSet.WorkflowField[c].ArtifactFieldId, (WorkflowFieldStateType)workflowFieldDataSet.WorkflowField[c].WorkflowFieldStateId, workflowFieldDataSet.WorkflowField[c].IncidentStatusId);
                }

                //Now copy the workflow custom properties
                workflowFieldDataSet = RetrieveCustomPropertyStates(sourceWorkflowId);
                for (int c = 0; c < workflowFieldDataSet.WorkflowCustomProperty.Count; c++)
                {
                    InsertCustomPropertyState(workflowId, workflowFieldDataSet.WorkflowCustomProperty[c].CustomPropertyId, (WorkflowFieldStateType)workflowFieldDataSet.WorkflowCustomProperty[c].WorkflowFieldStateId, workflowFieldDataSet.WorkflowCustomProperty[c].IncidentStatusId);
                }

            }
            catch (Exception exception)
            {
                Common.Logger.LogErrorEvent(CLASS_NAME + "Copy", exception);
                Common.Logger.Flush();
                throw;	//re-throw
            }

            Common.Logger.LogExitingEvent(CLASS_NAME + "Copy");
            return workflowId;
        }

        /// <summary>
        /// Deletes an existing workflow with all of its transitions
        /// </summary>
        public void Delete(int workflowId)
        {

            Common.Logger.LogEnteringEvent(CLASS_NAME + "Delete");

            try
            {
                //First make sure it is not in use
                if (IsInUse(workflowId))
                {
                    throw new WorkflowInUseException("You cannot delete a workflow that is in use");
                }

                //Now retrieve, then delete all the transitions
                Branonor.ElsaLix.DataSets.WorkflowData workflowDataSet = this.RetrieveTransitions(workflowId);

                //Make sure this isn't the default record
                if (workflowDataSet.Workflow[0].DefaultYn == "Y")
                {
                    throw new WorkflowInUseException("You cannot delete a workflow that is marked as the default");
                }

                // Transitions are removed one at a time through DeleteTransition, so each one's
                // roles and fields go with it before the workflow itself is deleted.
                for (int i = 0; i < workflowDataSet.WorkflowTransition.Count; i++)
                {
                    this.DeleteTransition(workflowDataSet.WorkflowTransition[i].WorkflowTransitionId);
                }

                //Now delete itself
                this.Clear();
                // The stored procedure deletes the workflow row after its transitions have been
                // removed above.
                this.DeleteCustomCommand = "WORKFLOW_DELETE";
                PropertyItems.Add(new DataAccessProperty("WorkflowId", DataAccessProperty.DataAccessPropertyType.DeleteKey, workflowId));
                this.Delete("http://www.branonor.com/ElsaLix/DataSets/WorkflowDataSet.xsd", "Workflow");
            }
            catch (Exception exception)
            {
                Common.Logger.LogErrorEvent(CLASS_NAME + "Delete", exception);
                Common.Logger.Flush();
                throw;	//re-throw
            }
            Common.Logger.LogExitingEvent(CLASS_NAME + "Delete");
        }

        /// <summary>
        /// Removes a role from a transition
        /// </summary>
        public void DeleteTransitionRole(int workflowTransitionId, int projectRoleId, WorkflowTransitionRoleType workflowTransitionRoleType)
        {

            Common.Logger.LogEnteringEvent(CLASS_NAME + "DeleteTransitionRole");
            try
            {
                this.Clear();
                PropertyItems.Add(new DataAccessProperty("WorkflowTransitionId", DataAccessProperty.DataAccessPropertyType.DeleteKey, workflowTransitionId));
                PropertyItems.Add(new DataAccessProperty("ProjectRoleId", DataAccessProperty.DataAccessPropertyType.DeleteKey, projectRoleId));
                // All three values form the key, so removing an Execute role leaves a Notify role
                // for the same role in place.
                PropertyItems.Add(new DataAccessProperty("WorkflowTransitionRoleTypeId", DataAccessProperty.DataAccessPropertyType.DeleteKey, (int)workflowTransitionRoleType));
                this.Delete("http://www.branonor.com/ElsaLix/DataSets/WorkflowDataSet.xsd", "WorkflowTransitionRole");
            }
            catch (Exception exception)
            {
                Common.Logger.LogErrorEvent(CLASS_NAME + "DeleteTransitionRole", exception);
                Common.Logger.Flush();
                throw;	//re-throw
            }
            Common.Logger.LogExitingEvent(CLASS_NAME + "DeleteTransitionRole");
        }

        /// <summary>
        /// This is the API for using workflow-based notification for incidents
        /// </summary>
        /// <param name="incidentId">The id of the incident being changed</param>
        /// <param name="workflowId">The workflow that the incident follows</param>
        /// <param name="incidentRow">The changed incident row</param>
        public int NotifyStatusChange(int incidentId, int workflowId, Branonor.ElsaLix.DataSets.IncidentData.IncidentRow incidentRow)
        {
            Common.Logger.LogEnteringEvent(CLASS_NAME + "NotifyStatusChange");

            //First see if notification needs to be set
            int notificationResult = 0;
            // Notification is best effort. Every failure is logged and swallowed, so a change of
            // status is never undone or failed because mail could not be built or sent. The method
            // always returns 0.
            try
            {
                //Get the workflow (also checks whether notification must be sent
                Branonor.ElsaLix.DataSets.WorkflowData workflowDataSet = this.RetrieveTransitionByStatus(workflowId, (int)incidentRow["IncidentStatusId", System.Data.DataRowVersion.Original], (int)incidentRow["IncidentStatusId", System.Data.DataRowVersion.Current]);

                //First check if the workflow tells us to send notification
                if (workflowDataSet.Workflow[0].NotifyYn == "Y" && workflowDataSet.WorkflowTransition.Count > 0)
                {
                    Dictionary<int, string> subject = new Dictionary<int, string>();
                    // The old status name comes from the Original version of the caller's row. The
                    // new name is read back from the database, so the incident must be saved
                    // before this is called, or the subject shows the stored status rather than
                    // the new one.
                    string oldStatus = (string)incidentRow["IncidentStatusName", System.Data.DataRowVersion.Original];
                    Incident incidentBll = new Incident();
                    Branonor.ElsaLix.DataSets.IncidentData currentIncidentDataSet = incidentBll.RetrieveById(incidentId, false);
                    
                    Branonor.ElsaLix.DataSets.IncidentData.IncidentRow currentIncidentRow = null;
                    // If the incident cannot be read back, no subject, body or mail is produced
                    // and the method still returns normally.
                    if(currentIncidentDataSet.Incident.Count > 0)
                    {
                        string newStatus = currentIncidentDataSet.Incident[0].IncidentStatusName;
                        // The subject is the only entry, stored under key 0, and every recipient
                        // receives that same subject.
                        String subjectLine = Common.Configuration.GetProductType() + " | " + GlobalResources.General.Global_Incident + " IN:" + incidentId + " " + String.Format(GlobalResources.General.Workflow_ChangeStatusSubject, oldStatus, newStatus);
                        subject.Add(0, subjectLine);

                        //Retrieve the new incident and format the body
                        currentIncidentRow = currentIncidentDataSet.Incident[0];
                        Notification notificationBll = new Notification();
                        string notificationTemplate = notificationBll.RetrieveTemplate(3);
                        string notificationBody = notificationBll.translateTemplate(currentIncidentRow, notificationTemplate);

                        //Now assemble the email addresses
                        Dictionary<string, string> userEmails = new Dictionary<string, string>();

                        //First we need to see if the detector and the owner need to be emailed
                        User userBll = new User();
                        // Only the first matching transition's detector and owner flags are read.
                        // If several transitions link the same two statuses, the flags on the
                        // others are ignored.
                        if (workflowDataSet.WorkflowTransition[0].NotifyDetectorYn == "Y")
                        {
                            Branonor.ElsaLix.DataSets.UserData detectorData = userBll.RetrieveById(incidentRow.OpenerId);
                            // When user control of notification is switched off, everyone selected
                            // gets mail whatever their own EmailEnabledYn says. When it is on,
                            // only users with EmailEnabledYn = 'Y' are added.
                            if (!Common.Configuration.NotificationAllowUserControl || (Common.Configuration.NotificationAllowUserControl && detectorData.User[0].EmailEnabledYn == "Y"))
                            {
                                // Recipients are keyed by full name, so a detector who is also the
                                // owner, or also in a notify role, gets one mail. Two different
                                // users who share a full name also collapse into one entry, and
                                // the first one added wins.
                                if (detectorData.User.Count == 1 && !userEmails.ContainsKey(detectorData.User[0].FullName))
                                {
                                    userEmails.Add(detectorData.User[0].FullName, detectorData.User[0].EmailAddress + '\u000F' + "0");
                                }
                            }
                        }
                        if (workflowDataSet.WorkflowTransition[0].NotifyOwnerYn == "Y")
                        {
                            Branonor.ElsaLix.DataSets.UserData ownerData = userBll.RetrieveById(incidentRow.OwnerId);
                            if (!Common.Configuration.NotificationAllowUserControl || (Common.Configuration.NotificationAllowUserControl && ownerData.User[0].EmailEnabledYn == "Y"))
                            {
                                if (ownerData.User.Count == 1 && !userEmails.ContainsKey(ownerData.User[0].FullName))
                                {
                                    userEmails.Add(ownerData.User[0].FullName, ownerData.User[0].EmailAddress + '\u000F' + "0");
                                }
                            }
                        }

                        //Now from the transitions (all output points), retrieve the notification list
                        Branonor.ElsaLix.DataSets.UserData notifyDataSet = userBll.RetrieveNotifyListForWorkflowRole(workflowId, (int)incidentRow["IncidentStatusId", System.Data.DataRowVersion.Original], (int)incidentRow["IncidentStatusId", System.Data.DataRowVersion.Current]);
                        for (int i = 0; i < notifyDataSet.User.Count; i++)
                        {
                            if (!Common.Configuration.NotificationAllowUserControl || (Common.Configuration.NotificationAllowUserControl && notifyDataSet.User[i].EmailEnabledYn == "Y"))
                            {
                                // The same name-keyed check applies here. Someone already added as
                                // detector or owner is not added a second time from the role list.
                                if (!userEmails.ContainsKey(notifyDataSet.User[i].FullName))
                                {
                                    userEmails.Add(notifyDataSet.User[i].FullName, notifyDataSet.User[i].EmailAddress + '\u000F' + "0");
                                }
                            }
                        }
                        // The same body and subject go to every address collected above.
                        notificationBll.sendEmail(userEmails, subject, notificationBody);
                    }
                }
            }
            catch (Exception exception)
            {
                Common.Logger.LogErrorEvent(CLASS_NAME + "NotifyStatusChange", exception);
                Common.Logger.Flush();
                //don't re-throw
            }
            Common.Logger.LogExitingEvent(CLASS_NAME + "NotifyStatusChange");
            // Callers cannot learn from the result whether mail was sent, because it is never
            // changed from its initial value.
            return notificationResult;
        }

        #endregion Modifications

        #region CustomProperty

        /// <summary>
        ///	Returns the workflow state for custom property for a particular workflow for a status (input value)
        /// </summary>
        public Branonor.ElsaLix.DataSets.WorkflowData RetrieveCustomPropertyStates(int workflowId, int incidentStatusId)
        {
            Common.Logger.LogEnteringEvent(CLASS_NAME + "RetrieveCustomPropertyStates");

            Branonor.ElsaLix.DataSets.WorkflowData dataSet = new Branonor.ElsaLix.DataSets.WorkflowData();
            try
            {
                //Build the SQL Select statement
                SelectCommand = "SELECT" +
                    "	WCP.CUSTOM_PROPERTY_ID, WCP.WORKFLOW_FIELD_STATE_ID, WCP.WORKFLOW_ID, WCP.INCIDENT_STATUS_ID, CPR.NAME AS CUSTOM_PROPERTY_NAME " +
                    "FROM" +
                    "	TST_WORKFLOW_CUSTOM_PROPERTY WCP INNER JOIN TST_CUSTOM_PROPERTY CPR ON" +
                    "		WCP.CUSTOM_PROPERTY_ID = CPR.CUSTOM_PROPERTY_ID " +
                    "WHERE" +
                    "	CPR.ACTIVE_YN = 'Y' AND" +
                    "	WORKFLOW_ID = " + workflowId.ToString() + " AND" +
                    "	INCIDENT_STATUS_ID = " + incidentStatusId.ToString() + " " +
                    "ORDER BY WCP.WORKFLOW_FIELD_STATE_ID, WCP.CUSTOM_PROPERTY_ID";

                //Fill the dataset, the tables that are set now are: WorkflowCustomProperty
                this.Fill(dataSet, "WorkflowCustomProperty");
            }
            catch (Exception exception)
            {
                Common.Logger.LogErrorEvent(CLASS_NAME + "RetrieveCustomPropertyStates", exception);
                Common.Logger.Flush();
                throw;	//re-throw
            }
            Common.Logger.LogExitingEvent(CLASS_NAME + "RetrieveCustomPropertyStates");
            return dataSet;
        }

        /// <summary>
        ///	Returns the workflow state for custom property for all the statuses in a particular workflow
        /// </summary>
        protected internal Branonor.ElsaLix.DataSets.WorkflowData RetrieveCustomPropertyStates(int workflowId)
        {
            Common.Logger.LogEnteringEvent(CLASS_NAME + "RetrieveCustomPropertyStates");

            Branonor.ElsaLix.DataSets.WorkflowData dataSet = new Branonor.ElsaLix.DataSets.WorkflowData();
            try
            {
                //Build the SQL Select statement
                SelectCommand = "SELECT" +
                    "	WCP.CUSTOM_PROPERTY_ID, WCP.WORKFLOW_FIELD_STATE_ID, WCP.WORKFLOW_ID, WCP.INCIDENT_STATUS_ID, CPR.NAME AS CUSTOM_PROPERTY_NAME " +
                    "FROM" +
                    "	TST_WORKFLOW_CUSTOM_PROPERTY WCP INNER JOIN TST_CUSTOM_PROPERTY CPR ON" +
                    "		WCP.CUSTOM_PROPERTY_ID = CPR.CUSTOM_PROPERTY_ID " +
                    "WHERE" +
                    "	CPR.ACTIVE_YN = 'Y' AND" +
                    "	WORKFLOW_ID = " + workflowId.ToString() + " " +
                    "ORDER BY WCP.WORKFLOW_FIELD_STATE_ID, WCP.CUSTOM_PROPERTY_ID";

                //Fill the dataset, the tables that are set now are: WorkflowCustomProperty
                this.Fill(dataSet, "WorkflowCustomProperty");
            }
            catch (Exception exception)
            {
                Common.Logger.LogErrorEvent(CLASS_NAME + "RetrieveCustomPropertyStates", exception);
                Common.Logger.Flush();
                throw;	//re-throw
            }
            Common.Logger.LogExitingEvent(CLASS_NAME + "RetrieveCustomPropertyStates");
            return dataSet;
        }
        #endregion CustomProperty
    }
    #endregion Types
}
