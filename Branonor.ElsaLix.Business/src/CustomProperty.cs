using System;
using System.Collections.Generic;
using System.Data;
using System.Web;
using System.Resources;

using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataSets;

using System.Linq;

namespace Branonor.ElsaLix.Business
{
    public class CustomProperty : DataAccess
    {
        private const string CLASS_NAME = "Branonor.ElsaLix.Business.CustomProperty::";

        /// <summary>
        /// These prefixes match the start of the LIST_nn and TEXT_nn column names.
        /// </summary>
        public const string CustomPropertyNamePrefix_List = "LIST";
        public const string CustomPropertyNamePrefix_Text = "TEXT";

        public CustomProperty()
            : base()
        {
            const string METHOD_NAME = CLASS_NAME + "CustomProperty";
            Logger.LogEnteringEvent(METHOD_NAME);

            //Populate the table and column mappings
            PopulateTableAndColumnMappings(@"http://www.branonor.com/ElsaLix/DataSets/CustomPropertyDataSet.xsd");

            Logger.LogExitingEvent(METHOD_NAME);
        }

        /// <summary>
        /// An enumeration of the different types of custom property
        /// </summary>
        public enum CustomPropertyType : int
        {
            Text = 1,
            List = 2
        }

        /// <summary>
        /// Returns a list of all the custom properties for the project
        /// </summary>
        /// <param name="projectId">The ID of the project</param>
        /// <returns>Dataset containing the data</returns>
        /// <exception cref="ApplicationException">Thrown if there is a problem</exception>
        protected CustomPropertyData RetrieveProjectCustomProperties(int projectId)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "RetrieveProjectCustomProperties");

            CustomPropertyData dataSet = new CustomPropertyData();

            try
            {
                // Rows are ordered by artifact type and then property id. CopyProject reads all
                // types through this query.
                SelectCommand = "SELECT		PCP.CUSTOM_PROPERTY_ID, PCP.PROJECT_ID, PCP.ARTIFACT_TYPE_ID, PCP.ALIAS, PCP.CUSTOM_PROPERTY_LIST_ID, CPR.NAME AS CUSTOM_PROPERTY_NAME, CPR.CUSTOM_PROPERTY_TYPE_ID, CPT.NAME AS CUSTOM_PROPERTY_TYPE_NAME FROM		TST_PROJECT_CUSTOM_PROPERTY PCP INNER JOIN TST_CUSTOM_PROPERTY CPR ON			PCP.CUSTOM_PROPERTY_ID = CPR.CUSTOM_PROPERTY_ID INNER JOIN TST_CUSTOM_PROPERTY_TYPE CPT ON			CPR.CUSTOM_PROPERTY_TYPE_ID = CPT.CUSTOM_PROPERTY_TYPE_ID WHERE		PCP.PROJECT_ID = " + projectId + " ORDER BY	PCP.ARTIFACT_TYPE_ID ASC, PCP.CUSTOM_PROPERTY_ID ASC";

                //Fill the typed dataset
                Fill(dataSet, "ProjectCustomProperty");
            }
            catch (Exception exception)
            {
                //Log the error
                Logger.LogErrorEvent(CLASS_NAME + "RetrieveProjectCustomProperties", exception);
                Logger.Flush();

                // Errors are logged and flushed before being rethrown, so the log entry survives
                // even if the caller ends the process.
                throw exception;
            }

            Logger.LogExitingEvent(CLASS_NAME + "RetrieveProjectCustomProperties");
            return dataSet;
        }

        /// <summary>
        /// Returns a list of all custom properties for the project/artifacttype
        /// </summary>
        /// <param name="projectId">The ID of the project</param>
        /// <returns>Dataset containing the data</returns>
        /// <exception cref="ApplicationException">Thrown if there is a problem</exception>
        public CustomPropertyData RetrieveProjectCustomProperties(int projectId, ArtifactType artifactType, bool returnEmptyRows, bool retrieveLists)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "RetrieveProjectCustomProperties");

            CustomPropertyData dataSet = new CustomPropertyData();

            try
            {
                // With returnEmptyRows false, only properties configured for this project and
                // artifact type come back.
                if (returnEmptyRows)
                {
                    // The RIGHT JOIN returns every property defined in TST_CUSTOM_PROPERTY,
                    // including ones this project has not set up for the artifact type. Those rows
                    // get the given project and artifact type as constants, an empty ALIAS through
                    // ISNULL, and a null CUSTOM_PROPERTY_LIST_ID.
                    SelectCommand = "SELECT		CPR.CUSTOM_PROPERTY_ID, " + projectId + " AS PROJECT_ID, " + artifactType.GetHashCode() + " AS ARTIFACT_TYPE_ID, ISNULL(PCP.ALIAS, '') AS ALIAS, PCP.CUSTOM_PROPERTY_LIST_ID, CPR.NAME AS CUSTOM_PROPERTY_NAME, CPR.CUSTOM_PROPERTY_TYPE_ID, CPT.NAME AS CUSTOM_PROPERTY_TYPE_NAME FROM		(SELECT * FROM TST_PROJECT_CUSTOM_PROPERTY WHERE PROJECT_ID = " + projectId + " AND ARTIFACT_TYPE_ID = " + artifactType.GetHashCode() + ") PCP RIGHT JOIN TST_CUSTOM_PROPERTY CPR ON			PCP.CUSTOM_PROPERTY_ID = CPR.CUSTOM_PROPERTY_ID INNER JOIN TST_CUSTOM_PROPERTY_TYPE CPT ON			CPR.CUSTOM_PROPERTY_TYPE_ID = CPT.CUSTOM_PROPERTY_TYPE_ID ORDER BY	CPR.CUSTOM_PROPERTY_ID ASC";
                }
                else
                {
                    SelectCommand = "SELECT		PCP.CUSTOM_PROPERTY_ID, PCP.PROJECT_ID, PCP.ARTIFACT_TYPE_ID, PCP.ALIAS, PCP.CUSTOM_PROPERTY_LIST_ID, CPR.NAME AS CUSTOM_PROPERTY_NAME, CPR.CUSTOM_PROPERTY_TYPE_ID, CPT.NAME AS CUSTOM_PROPERTY_TYPE_NAME FROM		TST_PROJECT_CUSTOM_PROPERTY PCP INNER JOIN TST_CUSTOM_PROPERTY CPR ON			PCP.CUSTOM_PROPERTY_ID = CPR.CUSTOM_PROPERTY_ID INNER JOIN TST_CUSTOM_PROPERTY_TYPE CPT ON			CPR.CUSTOM_PROPERTY_TYPE_ID = CPT.CUSTOM_PROPERTY_TYPE_ID WHERE		PCP.PROJECT_ID = " + projectId + " AND		PCP.ARTIFACT_TYPE_ID = " + artifactType.GetHashCode() + " ORDER BY	PCP.CUSTOM_PROPERTY_ID ASC";
                }

                //Fill the typed dataset
                Fill(dataSet, "ProjectCustomProperty");

                //Get the list names if required
                if (retrieveLists)
                {
                    // Only active lists are loaded here, sorted by name, for picking a list. The
                    // project filter is the only link to the properties above.
                    SelectCommand = "SELECT		CPL.CUSTOM_PROPERTY_LIST_ID, CPL.PROJECT_ID, CPL.NAME, CPL.ACTIVE_YN FROM		TST_CUSTOM_PROPERTY_LIST CPL WHERE		CPL.PROJECT_ID = " + projectId + " AND		CPL.ACTIVE_YN = 'Y' ORDER BY	CPL.NAME ASC";

                    //Fill the typed dataset
                    Fill(dataSet, "CustomPropertyList");
                }
            }
            catch (Exception exception)
            {
                //Log the error
                Logger.LogErrorEvent(CLASS_NAME + "RetrieveProjectCustomProperties", exception);
                Logger.Flush();

                throw exception;
            }

            Logger.LogExitingEvent(CLASS_NAME + "RetrieveProjectCustomProperties");
            return dataSet;
        }

        /// <summary>
        /// Returns all the custom property lists for the project
        /// </summary>
        /// <param name="projectId">The ID of the project</param>
        /// <returns>Dataset containing the data</returns>
        /// <exception cref="ApplicationException">Thrown if there is a problem</exception>
        public CustomPropertyData RetrieveProjectLists(int projectId)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "RetrieveProjectLists");

            CustomPropertyData dataSet = new CustomPropertyData();

            try
            {
                // Unlike the query in RetrieveProjectCustomProperties, this one keeps inactive
                // lists and orders them by id.
                SelectCommand = "SELECT		CPL.CUSTOM_PROPERTY_LIST_ID, CPL.PROJECT_ID, CPL.NAME, CPL.ACTIVE_YN FROM		TST_CUSTOM_PROPERTY_LIST CPL WHERE		CPL.PROJECT_ID = " + projectId + " ORDER BY	CPL.CUSTOM_PROPERTY_LIST_ID ASC";

                //Fill the typed dataset
                Fill(dataSet, "CustomPropertyList");
            }
            catch (Exception exception)
            {
                //Log the error
                Logger.LogErrorEvent(CLASS_NAME + "RetrieveProjectLists", exception);
                Logger.Flush();

                throw exception;
            }

            Logger.LogExitingEvent(CLASS_NAME + "RetrieveProjectLists");
            return dataSet;
        }

        /// <summary>
        /// Toggles whether our custom property is shown or hidden to the specified user
        /// </summary>
        /// <param name="projectId">The project Id</param>
        /// <param name="userId">The user id</param>
        /// <param name="artifactType">The artifact type</param>
        /// <param name="customPropertyName">The custom property name</param>
        /// <remarks>Performs an upsert if the entry doesn't exist (default is visible=Y)</remarks>
        public void ToggleListVisibility(int projectId, int userId, ArtifactType artifactType, string customPropertyName)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "ToggleListVisibility");

            try
            {
                DataSet dataSet = new DataSet();

                //First lets try and retrieve the current record, if exists
                SelectCommand = "SELECT	CPR.CUSTOM_PROPERTY_ID AS CustomPropertyId, CPR.NAME AS Name, PCP.ALIAS AS Caption, UCP.VISIBLE_YN AS VisibleYn FROM	TST_PROJECT_CUSTOM_PROPERTY PCP INNER JOIN TST_CUSTOM_PROPERTY CPR ON		PCP.CUSTOM_PROPERTY_ID = CPR.CUSTOM_PROPERTY_ID LEFT JOIN (SELECT * FROM TST_USER_CUSTOM_PROPERTY WHERE PROJECT_ID = " + projectId + " AND USER_ID = " + userId + ") UCP ON		UCP.CUSTOM_PROPERTY_ID = PCP.CUSTOM_PROPERTY_ID AND UCP.PROJECT_ID = PCP.PROJECT_ID AND UCP.ARTIFACT_TYPE_ID = PCP.ARTIFACT_TYPE_ID WHERE 	CPR.ACTIVE_YN = 'Y' AND	PCP.PROJECT_ID = " + projectId + " AND	PCP.ARTIFACT_TYPE_ID = " + artifactType.GetHashCode() + " AND	CPR.NAME = '" + (GetColumnName(customPropertyName) ?? "").Replace("'", "''") + "'";

                //Fill the typed dataset
                Fill(dataSet, "UserCustomProperty");

                //We don't have a record of what the user has as preference, so add
                if (dataSet.Tables["UserCustomProperty"].Rows[0]["VisibleYn"] == DBNull.Value)
                {
                    //Insert a new record
                    int customPropertyId = (int)dataSet.Tables["UserCustomProperty"].Rows[0]["CustomPropertyId"];
                    // "Y" matches the default visibility stated in the remarks above.
                    string visibleYn = "Y";

                    ExecuteNonQuery("INSERT INTO TST_USER_CUSTOM_PROPERTY (CUSTOM_PROPERTY_ID, ARTIFACT_TYPE_ID, PROJECT_ID, USER_ID, VISIBLE_YN) VALUES(" + customPropertyId + ", " + artifactType.GetHashCode() + ", " + projectId + ", " + userId + ", '" + visibleYn + "')", false);
                }
                else
                {
                    //Update existing record
                    int customPropertyId = (int)dataSet.Tables["UserCustomProperty"].Rows[0]["CustomPropertyId"];
                    // Only an exact "Y" turns into "N". Any other stored value becomes "Y".
                    string visibleYn = (((string)dataSet.Tables["UserCustomProperty"].Rows[0]["VisibleYn"]) == "Y" ? "N" : "Y");

                    ExecuteNonQuery("UPDATE TST_USER_CUSTOM_PROPERTY SET VISIBLE_YN = '" + visibleYn + "' WHERE CUSTOM_PROPERTY_ID = " + customPropertyId + " AND PROJECT_ID = " + projectId + " AND ARTIFACT_TYPE_ID = " + artifactType.GetHashCode() + " AND USER_ID = " + userId, false);
                }
            }
            catch (Exception exception)
            {
                //Log the error
                Logger.LogErrorEvent(CLASS_NAME + "ToggleListVisibility", exception);
                Logger.Flush();

                throw exception;
            }

            Logger.LogExitingEvent(CLASS_NAME + "ToggleListVisibility");
        }

        /// <summary>
        /// Returns the active values of the list associated with a custom property
        /// </summary>
        /// <param name="projectId">The project Id</param>
        /// <returns>Datatable containing the values</returns>
        /// <exception cref="ApplicationException">Thrown if there is a problem</exception>
        public CustomPropertyData.CustomPropertyValueDataTable RetrieveProjectLookupValuesDT(int projectId, ArtifactType artifactType, string customPropertyName)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "RetrieveProjectLookupValuesDT");

            CustomPropertyData dataSet = new CustomPropertyData();

            try
            {
                SelectCommand = "SELECT		PCP.CUSTOM_PROPERTY_ID, PCP.PROJECT_ID, PCP.ARTIFACT_TYPE_ID, PCP.ALIAS, PCP.CUSTOM_PROPERTY_LIST_ID, CPR.NAME AS CUSTOM_PROPERTY_NAME, CPR.CUSTOM_PROPERTY_TYPE_ID, CPT.NAME AS CUSTOM_PROPERTY_TYPE_NAME FROM		TST_PROJECT_CUSTOM_PROPERTY PCP INNER JOIN TST_CUSTOM_PROPERTY CPR ON			PCP.CUSTOM_PROPERTY_ID = CPR.CUSTOM_PROPERTY_ID INNER JOIN TST_CUSTOM_PROPERTY_TYPE CPT ON			CPR.CUSTOM_PROPERTY_TYPE_ID = CPT.CUSTOM_PROPERTY_TYPE_ID WHERE		PCP.PROJECT_ID = " + projectId + " AND		PCP.ARTIFACT_TYPE_ID = " + artifactType.GetHashCode() + " AND        CPR.NAME = '" + (GetColumnName(customPropertyName) ?? "").Replace("'", "''") + "' ORDER BY	PCP.CUSTOM_PROPERTY_ID ASC";

                //Fill the typed dataset
                Fill(dataSet, "ProjectCustomProperty");

                //See if we have a list associated with first column
                if (dataSet.ProjectCustomProperty.Count > 0 && !dataSet.ProjectCustomProperty[0].IsCustomPropertyListIdNull())
                {
                    int customPropertyListId = dataSet.ProjectCustomProperty[0].CustomPropertyListId;

                    //Retrieve list values
                    SelectCommand = "SELECT		CPL.CUSTOM_PROPERTY_LIST_ID, CPL.PROJECT_ID, CPL.NAME, CPL.ACTIVE_YN FROM		TST_CUSTOM_PROPERTY_LIST CPL WHERE		CPL.CUSTOM_PROPERTY_LIST_ID = " + customPropertyListId + " AND        CPL.ACTIVE_YN = 'Y' ";

                    //Fill the typed dataset
                    Fill(dataSet, "CustomPropertyList");

                    //Retrieve the actual values in the list
                    SelectCommand = "SELECT		CPV.CUSTOM_PROPERTY_VALUE_ID, CPV.CUSTOM_PROPERTY_LIST_ID, CPV.NAME, CPV.ACTIVE_YN FROM		TST_CUSTOM_PROPERTY_VALUE CPV INNER JOIN TST_CUSTOM_PROPERTY_LIST CPL ON         CPV.CUSTOM_PROPERTY_LIST_ID = CPL.CUSTOM_PROPERTY_LIST_ID WHERE		CPV.CUSTOM_PROPERTY_LIST_ID = " + customPropertyListId + " AND		CPL.ACTIVE_YN = 'Y' AND		CPV.ACTIVE_YN = 'Y' ORDER BY	CPV.CUSTOM_PROPERTY_LIST_ID ASC, CPV.NAME ASC";

                    //Fill the typed dataset
                    Fill(dataSet, "CustomPropertyValue");
                }
            }
            catch (Exception exception)
            {
                //Log the error
                Logger.LogErrorEvent(CLASS_NAME + "RetrieveProjectLookupValuesDT", exception);
                Logger.Flush();

                throw exception;
            }

            Logger.LogExitingEvent(CLASS_NAME + "RetrieveProjectLookupValuesDT");
            // Only the values table is returned. The property and list rows filled above are
            // discarded with the dataset.
            return dataSet.CustomPropertyValue;
        }

        public CustomPropertyData RetrieveProjectLookupValues(int projectId, ArtifactType artifactType)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "RetrieveProjectLookupValues");

            CustomPropertyData dataSet = new CustomPropertyData();

            try
            {
                SelectCommand = "SELECT		PCP.CUSTOM_PROPERTY_ID, PCP.PROJECT_ID, PCP.ARTIFACT_TYPE_ID, PCP.ALIAS, PCP.CUSTOM_PROPERTY_LIST_ID, CPR.NAME AS CUSTOM_PROPERTY_NAME, CPR.CUSTOM_PROPERTY_TYPE_ID, CPT.NAME AS CUSTOM_PROPERTY_TYPE_NAME FROM		TST_PROJECT_CUSTOM_PROPERTY PCP INNER JOIN TST_CUSTOM_PROPERTY CPR ON			PCP.CUSTOM_PROPERTY_ID = CPR.CUSTOM_PROPERTY_ID INNER JOIN TST_CUSTOM_PROPERTY_TYPE CPT ON			CPR.CUSTOM_PROPERTY_TYPE_ID = CPT.CUSTOM_PROPERTY_TYPE_ID WHERE		PCP.PROJECT_ID = " + projectId + " AND		PCP.ARTIFACT_TYPE_ID = " + artifactType.GetHashCode() + " ORDER BY	PCP.CUSTOM_PROPERTY_ID ASC";

                //Fill the typed dataset
                Fill(dataSet, "ProjectCustomProperty");

                // DISTINCT is needed because several properties of one artifact type may point at
                // the same list. Without it the join would return that list once per property. The
                // join also limits the lists to those used by this artifact type.
                SelectCommand = "SELECT		DISTINCT CPL.CUSTOM_PROPERTY_LIST_ID, CPL.PROJECT_ID, CPL.NAME, CPL.ACTIVE_YN FROM		TST_CUSTOM_PROPERTY_LIST CPL INNER JOIN TST_PROJECT_CUSTOM_PROPERTY PCP ON         CPL.CUSTOM_PROPERTY_LIST_ID = PCP.CUSTOM_PROPERTY_LIST_ID WHERE		CPL.PROJECT_ID = " + projectId + " AND		PCP.ARTIFACT_TYPE_ID = " + (int)artifactType + " AND		CPL.ACTIVE_YN = 'Y' ORDER BY	CPL.CUSTOM_PROPERTY_LIST_ID ASC, CPL.NAME ASC";

                //Fill the typed dataset
                Fill(dataSet, "CustomPropertyList");

                // DISTINCT again removes the repeats that come from joining values through every
                // property sharing their list. Inactive lists and inactive values are both left
                // out.
                SelectCommand = "SELECT		DISTINCT CPV.CUSTOM_PROPERTY_VALUE_ID, CPV.CUSTOM_PROPERTY_LIST_ID, CPV.NAME, CPV.ACTIVE_YN FROM		TST_CUSTOM_PROPERTY_VALUE CPV INNER JOIN TST_CUSTOM_PROPERTY_LIST CPL ON         CPV.CUSTOM_PROPERTY_LIST_ID = CPL.CUSTOM_PROPERTY_LIST_ID INNER JOIN TST_PROJECT_CUSTOM_PROPERTY PCP ON         CPV.CUSTOM_PROPERTY_LIST_ID = PCP.CUSTOM_PROPERTY_LIST_ID WHERE		PCP.PROJECT_ID = " + projectId + " AND		PCP.ARTIFACT_TYPE_ID = " + (int)artifactType + " AND		CPL.ACTIVE_YN = 'Y' AND		CPV.ACTIVE_YN = 'Y' ORDER BY	CPV.CUSTOM_PROPERTY_LIST_ID ASC, CPV.NAME ASC";

                //Fill the typed dataset
                Fill(dataSet, "CustomPropertyValue");
            }
            catch (Exception exception)
            {
                //Log the error
                Logger.LogErrorEvent(CLASS_NAME + "RetrieveProjectLookupValues", exception);
                Logger.Flush();

                throw exception;
            }

            Logger.LogExitingEvent(CLASS_NAME + "RetrieveProjectLookupValues");
            return dataSet;
        }

        /// <summary>
        /// Returns a list of all custom properties for the artifact type
        /// </summary>
        /// <param name="projectId">The ID of the project</param>
        /// <param name="artifactType">The type of artifact</param>
        /// <returns>Dataset containing the data</returns>
        /// <exception cref="ApplicationException">Thrown if there is a problem</exception>
        protected internal CustomPropertyData RetrieveByArtifactType(int projectId, ArtifactType artifactType)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "RetrieveByArtifactType");

            // The lookup tables and the artifact data go into one dataset, so callers get
            // properties, lists, values and data together.
            CustomPropertyData dataSet = RetrieveProjectLookupValues(projectId, artifactType);

            try
            {
                // This returns every artifact row of the given type in the project, so a large
                // project gives a large table.
                SelectCommand = "SELECT		ACP.ARTIFACT_ID, ACP.ARTIFACT_TYPE_ID, ACP.PROJECT_ID, 			ACP.TEXT_01, ACP.TEXT_02, ACP.TEXT_03, ACP.TEXT_04, ACP.TEXT_05, ACP.TEXT_06, ACP.TEXT_07, ACP.TEXT_08, ACP.TEXT_09, ACP.TEXT_10, 			ACP.LIST_01, ACP.LIST_02, ACP.LIST_03, ACP.LIST_04, ACP.LIST_05, ACP.LIST_06, ACP.LIST_07, ACP.LIST_08, ACP.LIST_09, ACP.LIST_10 FROM		TST_ARTIFACT_CUSTOM_PROPERTY ACP WHERE		ACP.PROJECT_ID = " + projectId + " AND		ACP.ARTIFACT_TYPE_ID = " + artifactType.GetHashCode();

                //Fill the typed dataset
                Fill(dataSet, "ArtifactCustomProperty");
            }
            catch (Exception exception)
            {
                //Log the error
                Logger.LogErrorEvent(CLASS_NAME + "RetrieveByArtifactType", exception);
                Logger.Flush();

                throw exception;
            }

            Logger.LogExitingEvent(CLASS_NAME + "RetrieveByArtifactType");
            return dataSet;
        }

        /// <summary>
        /// Returns a list of all custom properties for an artifact
        /// </summary>
        /// <param name="projectId">The ID of the project</param>
        /// <param name="artifactId">The ID of the artifact</param>
        /// <param name="artifactType">The type of artifact</param>
        /// <returns>Dataset containing the data</returns>
        /// <exception cref="ApplicationException">Thrown if there is a problem</exception>
        public CustomPropertyData RetrieveByArtifactId(int projectId, int artifactId, ArtifactType artifactType)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "RetrieveByArtifactId");

            // As in RetrieveByArtifactType, the project's properties, lists and values are loaded
            // first, and the artifact row is added to the same dataset.
            CustomPropertyData dataSet = RetrieveProjectLookupValues(projectId, artifactType);

            try
            {
                // This WHERE clause filters on artifact id and artifact type only. projectId
                // affects just the lookup data loaded above.
                SelectCommand = "SELECT		ACP.ARTIFACT_ID, ACP.ARTIFACT_TYPE_ID, ACP.PROJECT_ID, 			ACP.TEXT_01, ACP.TEXT_02, ACP.TEXT_03, ACP.TEXT_04, ACP.TEXT_05, ACP.TEXT_06, ACP.TEXT_07, ACP.TEXT_08, ACP.TEXT_09, ACP.TEXT_10, 			ACP.LIST_01, ACP.LIST_02, ACP.LIST_03, ACP.LIST_04, ACP.LIST_05, ACP.LIST_06, ACP.LIST_07, ACP.LIST_08, ACP.LIST_09, ACP.LIST_10 FROM		TST_ARTIFACT_CUSTOM_PROPERTY ACP WHERE		ACP.ARTIFACT_ID = " + artifactId + " AND		ACP.ARTIFACT_TYPE_ID = " + artifactType.GetHashCode() + " ";

                //Fill the typed dataset
                Fill(dataSet, "ArtifactCustomProperty");
            }
            catch (Exception exception)
            {
                //Log the error
                Logger.LogErrorEvent(CLASS_NAME + "RetrieveByArtifactId", exception);
                Logger.Flush();

                throw exception;
            }

            Logger.LogExitingEvent(CLASS_NAME + "RetrieveByArtifactId");
            return dataSet;
        }

        /// <summary>
        /// Inserts a new custom property list
        /// </summary>
        /// <param name="projectId">The project to insert the list into</param>
        /// <param name="name">The name of the list</param>
        /// <param name="active">Is the list active?</param>
        /// <returns>The custom property list Id</returns>
        /// <exception cref="ApplicationException">Thrown if there is a problem</exception>
        public int InsertList(int projectId, string name, bool active)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "InsertList");

            try
            {
                //Convert to string representations
                string activeYn = (active) ? "Y" : "N";

                //Need to create a single row typed dataset
                CustomPropertyData dataSet = new CustomPropertyData();
                // The typed Add method creates the row with the key left unset; Insert supplies
                // it.
                dataSet.CustomPropertyList.AddCustomPropertyListRow(projectId, name, activeYn);

                //Set-up the data access class
                Clear();
                PropertyItems.Add(new DataAccessProperty("ProjectId", DataAccessProperty.DataAccessPropertyType.InsertData));
                PropertyItems.Add(new DataAccessProperty("Name", DataAccessProperty.DataAccessPropertyType.InsertData));
                PropertyItems.Add(new DataAccessProperty("ActiveYn", DataAccessProperty.DataAccessPropertyType.InsertData));
                // CustomPropertyListId is marked InsertKey, so it is the column that gets the
                // generated id rather than a value that is written.
                PropertyItems.Add(new DataAccessProperty("CustomPropertyListId", DataAccessProperty.DataAccessPropertyType.InsertKey));

                //Insert the row
                Insert(dataSet, "CustomPropertyList");

                //Retrieve new primary key
                int customPropertyListId = dataSet.CustomPropertyList[0].CustomPropertyListId;

                Logger.LogExitingEvent(CLASS_NAME + "InsertList");
                return customPropertyListId;
            }
            catch (Exception exception)
            {
                //Log the error
                Logger.LogErrorEvent(CLASS_NAME + "InsertList", exception);
                Logger.Flush();

                throw exception;
            }
        }

        /// <summary>
        /// Inserts a custom property List Value into a given list
        /// </summary>
        /// <param name="customPropertyListId">The id of the list item</param>
        /// <param name="name">The value of the entry</param>
        /// <param name="active">Is the list itme active?</param>
        /// <returns>The id of the value</returns>
        public int InsertPropertyValue(int customPropertyListId, string name, bool active)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "InsertPropertyValue");

            //First retrieve the existing list to make sure it is valid
            CustomPropertyData retrievalDataSet = RetrieveValuesByCustomPropertyListId(customPropertyListId);
            if (retrievalDataSet.CustomPropertyList.Count == 0)
            {
                throw new CustomPropertyListNotExistsException("Custom Property List " + customPropertyListId + " does not exist in the system");
            }

            try
            {
                //Convert to string representations
                string activeYn = (active) ? "Y" : "N";

                // Passing the parent list row makes the typed dataset set CustomPropertyListId
                // from that row. The new row is appended after the values already loaded for the
                // list.
                retrievalDataSet.CustomPropertyValue.AddCustomPropertyValueRow(retrievalDataSet.CustomPropertyList[0], name, activeYn);

                //Set-up the data access class
                Clear();
                PropertyItems.Add(new DataAccessProperty("CustomPropertyListId", DataAccessProperty.DataAccessPropertyType.InsertData));
                PropertyItems.Add(new DataAccessProperty("Name", DataAccessProperty.DataAccessPropertyType.InsertData));
                PropertyItems.Add(new DataAccessProperty("ActiveYn", DataAccessProperty.DataAccessPropertyType.InsertData));
                // As with lists, the generated value id is written back into this column.
                PropertyItems.Add(new DataAccessProperty("CustomPropertyValueId", DataAccessProperty.DataAccessPropertyType.InsertKey));

                //Insert the row
                Insert(retrievalDataSet, "CustomPropertyValue");

                //Retrieve new primary key
                int customPropertyValueId = retrievalDataSet.CustomPropertyValue[retrievalDataSet.CustomPropertyValue.Count - 1].CustomPropertyValueId;

                Logger.LogExitingEvent(CLASS_NAME + "InsertPropertyValue");
                return customPropertyValueId;
            }
            catch (Exception exception)
            {
                //Log the error
                Logger.LogErrorEvent(CLASS_NAME + "InsertPropertyValue", exception);
                Logger.Flush();

                throw exception;
            }
        }

        /// <summary>
        /// Returns a list of all custom property values for the specified list
        /// </summary>
        /// <param name="customPropertyListId">The ID of the list</param>
        /// <returns>CustomPropertyData containing the data</returns>
        public CustomPropertyData RetrieveValuesByCustomPropertyListId(int customPropertyListId)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "RetrieveValuesByCustomPropertyListId");

            CustomPropertyData dataSet = new CustomPropertyData();

            try
            {
                //SQL Statement 1: Retrieve the List entry
                SelectCommand = "SELECT		CPL.CUSTOM_PROPERTY_LIST_ID, CPL.PROJECT_ID, CPL.NAME, CPL.ACTIVE_YN FROM		TST_CUSTOM_PROPERTY_LIST CPL WHERE		CPL.CUSTOM_PROPERTY_LIST_ID = " + customPropertyListId;

                //Fill the typed dataset
                Fill(dataSet, "CustomPropertyList");

                //Check if our list doesn't exists, throw an exception if so
                if (dataSet.CustomPropertyList.Count == 0)
                {
                    // This throw happens inside the try, so the catch below logs it before
                    // rethrowing.
                    throw new CustomPropertyListNotExistsException("Custom Property List " + customPropertyListId + " does not exist in the system");
                }

                //SQL Statement 2: Retrieve the list values
                SelectCommand = "SELECT		CPV.CUSTOM_PROPERTY_VALUE_ID, CPV.CUSTOM_PROPERTY_LIST_ID, CPV.NAME, CPV.ACTIVE_YN FROM		TST_CUSTOM_PROPERTY_VALUE CPV WHERE		CPV.CUSTOM_PROPERTY_LIST_ID = " + customPropertyListId + " ORDER BY	CPV.CUSTOM_PROPERTY_VALUE_ID ASC";

                //Fill the typed dataset
                Fill(dataSet, "CustomPropertyValue");
            }
            catch (Exception exception)
            {
                //Log the error
                Logger.LogErrorEvent(CLASS_NAME + "RetrieveValuesByCustomPropertyListId", exception);
                Logger.Flush();

                throw exception;
            }

            Logger.LogExitingEvent(CLASS_NAME + "RetrieveValuesByCustomPropertyListId");
            return dataSet;
        }

        /// <summary>
        /// Updates a list of custom property lists names only
        /// </summary>
        /// <param name="customPropertyDataSet">The dataset we need to update</param>
        /// <remarks>Cannot change any other fields</remarks>
        public void UpdateLists(CustomPropertyData customPropertyDataSet)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "UpdateLists");

            try
            {
                //Set-up the data access class
                Clear();
                PropertyItems.Add(new DataAccessProperty("CustomPropertyListId", DataAccessProperty.DataAccessPropertyType.UpdateKey));
                PropertyItems.Add(new DataAccessProperty("Name", DataAccessProperty.DataAccessPropertyType.UpdateData));
                // ActiveYn is saved along with Name, so changes to the active flag also persist.
                PropertyItems.Add(new DataAccessProperty("ActiveYn", DataAccessProperty.DataAccessPropertyType.UpdateData));

                //Update the row
                Save(customPropertyDataSet, "CustomPropertyList");
            }
            catch (Exception exception)
            {
                //Log the error
                Logger.LogErrorEvent(CLASS_NAME + "UpdateLists", exception);
                Logger.Flush();

                throw exception;
            }

            Logger.LogExitingEvent(CLASS_NAME + "UpdateLists");
            Logger.Flush();
        }

        /// <summary>
        /// Updates a list of custom property values
        /// </summary>
        /// <param name="customPropertyDataSet">The dataset we need to update</param>
        /// <remarks>Cannot change any other fields</remarks>
        public void UpdatePropertyValues(CustomPropertyData customPropertyDataSet)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "UpdatePropertyValues");

            try
            {
                //Set-up the data access class
                Clear();
                PropertyItems.Add(new DataAccessProperty("CustomPropertyValueId", DataAccessProperty.DataAccessPropertyType.UpdateKey));
                PropertyItems.Add(new DataAccessProperty("Name", DataAccessProperty.DataAccessPropertyType.UpdateData));
                // Only Name and ActiveYn are written. Other edited columns in the value rows are
                // ignored.
                PropertyItems.Add(new DataAccessProperty("ActiveYn", DataAccessProperty.DataAccessPropertyType.UpdateData));

                //Update the row
                Save(customPropertyDataSet, "CustomPropertyValue");
            }
            catch (Exception exception)
            {
                //Log the error
                Logger.LogErrorEvent(CLASS_NAME + "UpdatePropertyValues", exception);
                Logger.Flush();

                throw exception;
            }

            Logger.LogExitingEvent(CLASS_NAME + "UpdatePropertyValues");
            Logger.Flush();
        }

        /// <summary>
        /// Saves changes to a project's custom properties
        /// </summary>
        /// <param name="customPropertyDataSet">The dataset to update</param>
        /// <exception cref="ApplicationException">Thrown if there is any problem</exception>
        public void SaveProjectProperties(CustomPropertyData customPropertyDataSet)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "SaveProjectProperties");

            try
            {
                //You can't directly handle deletion with the DataAccess class, because the join table requires another deletion first
                //before the project custom property gets deleted.

                //Go through and handle all deletions first
                for (int i = 0; i < customPropertyDataSet.ProjectCustomProperty.Count; i++)
                {
                    //See if the project property has been deleted
                    if (customPropertyDataSet.ProjectCustomProperty[i].RowState == DataRowState.Deleted)
                    {
                        //Get the Id of the project custom property being deleted and delete from all join tables
                        int customPropertyId = (int)customPropertyDataSet.ProjectCustomProperty[i]["CustomPropertyId", DataRowVersion.Original];
                        int projectId = (int)customPropertyDataSet.ProjectCustomProperty[i]["ProjectId", DataRowVersion.Original];
                        int artifactTypeId = (int)customPropertyDataSet.ProjectCustomProperty[i]["ArtifactTypeId", DataRowVersion.Original];

                        //Delete from the TST_USER_CUSTOM_PROPERTY table
                        ExecuteNonQuery("DELETE FROM TST_USER_CUSTOM_PROPERTY WHERE CUSTOM_PROPERTY_ID = " + customPropertyId + " AND PROJECT_ID = " + projectId + " AND ARTIFACT_TYPE_ID = " + artifactTypeId, false);

                        //Delete from the TST_DATA_SYNC_CUSTOM_PROPERTY_MAPPING table
                        ExecuteNonQuery("DELETE FROM TST_DATA_SYNC_CUSTOM_PROPERTY_MAPPING WHERE CUSTOM_PROPERTY_ID = " + customPropertyId + " AND PROJECT_ID = " + projectId + " AND ARTIFACT_TYPE_ID = " + artifactTypeId, false);
                    }
                }

                //Set-up the data access class
                Clear();
                PropertyItems.Add(new DataAccessProperty("CustomPropertyId", DataAccessProperty.DataAccessPropertyType.InsertData));
                PropertyItems.Add(new DataAccessProperty("ProjectId", DataAccessProperty.DataAccessPropertyType.InsertData));
                PropertyItems.Add(new DataAccessProperty("ArtifactTypeId", DataAccessProperty.DataAccessPropertyType.InsertData));
                PropertyItems.Add(new DataAccessProperty("Alias", DataAccessProperty.DataAccessPropertyType.InsertData));
                PropertyItems.Add(new DataAccessProperty("CustomPropertyListId", DataAccessProperty.DataAccessPropertyType.InsertData));
                // Rows are matched on the three-part key of property, project and artifact type.
                // The same trio is used for inserts and deletes.
                PropertyItems.Add(new DataAccessProperty("CustomPropertyId", DataAccessProperty.DataAccessPropertyType.UpdateKey));
                PropertyItems.Add(new DataAccessProperty("ProjectId", DataAccessProperty.DataAccessPropertyType.UpdateKey));
                PropertyItems.Add(new DataAccessProperty("ArtifactTypeId", DataAccessProperty.DataAccessPropertyType.UpdateKey));
                PropertyItems.Add(new DataAccessProperty("Alias", DataAccessProperty.DataAccessPropertyType.UpdateData));
                PropertyItems.Add(new DataAccessProperty("CustomPropertyListId", DataAccessProperty.DataAccessPropertyType.UpdateData));
                // Deletes use the same key that the loop above used to clear the child tables.
                PropertyItems.Add(new DataAccessProperty("CustomPropertyId", DataAccessProperty.DataAccessPropertyType.DeleteKey));
                PropertyItems.Add(new DataAccessProperty("ProjectId", DataAccessProperty.DataAccessPropertyType.DeleteKey));
                PropertyItems.Add(new DataAccessProperty("ArtifactTypeId", DataAccessProperty.DataAccessPropertyType.DeleteKey));

                //Now do the insert/update/select
                Save(customPropertyDataSet, "ProjectCustomProperty");
            }
            catch (Exception exception)
            {
                //Log the error
                Logger.LogErrorEvent(CLASS_NAME + "SaveProjectProperties", exception);
                Logger.Flush();

                throw exception;
            }

            Logger.LogExitingEvent(CLASS_NAME + "SaveProjectProperties");
            Logger.Flush();
        }

        /// <summary>
        /// Saves the custom property artifact data
        /// </summary>
        /// <param name="customPropertyDataSet">The dataset</param>
        /// <exception cref="ApplicationException">Thrown if any problems</exception>
        public void SaveArtifactProperties(CustomPropertyData customPropertyDataSet, ArtifactType artifactType, int changerId, int? intRollbackId = null)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "SaveArtifactProperties");

            try
            {
                //Get the actual change - this must be done before the save
                if (artifactType != ArtifactType.None)
                {
                    History history = new History();
                    // History has to read the dataset while its rows still hold their pending
                    // changes. That is why the comment above puts this step before Save; moving it
                    // after Save would leave LogChanges with a different view of the rows.
                    history.LogChanges(customPropertyDataSet, artifactType, changerId, intRollbackId);
                }

                //Setup the dataaccess
                Clear();
                PropertyItems.Add(new DataAccessProperty("ArtifactId", DataAccessProperty.DataAccessPropertyType.InsertData));
                PropertyItems.Add(new DataAccessProperty("ArtifactTypeId", DataAccessProperty.DataAccessPropertyType.InsertData));
                PropertyItems.Add(new DataAccessProperty("ProjectId", DataAccessProperty.DataAccessPropertyType.InsertData));
                // The ten text slots and ten list slots match the TEXT_01..TEXT_10 and
                // LIST_01..LIST_10 columns in the select queries.
                PropertyItems.Add(new DataAccessProperty("Text01", DataAccessProperty.DataAccessPropertyType.InsertData));
                PropertyItems.Add(new DataAccessProperty("Text02", DataAccessProperty.DataAccessPropertyType.InsertData));
                PropertyItems.Add(new DataAccessProperty("Text03", DataAccessProperty.DataAccessPropertyType.InsertData));
                PropertyItems.Add(new DataAccessProperty("Text04", DataAccessProperty.DataAccessPropertyType.InsertData));
                PropertyItems.Add(new DataAccessProperty("Text05", DataAccessProperty.DataAccessPropertyType.InsertData));
                PropertyItems.Add(new DataAccessProperty("Text06", DataAccessProperty.DataAccessPropertyType.InsertData));
                PropertyItems.Add(new DataAccessProperty("Text07", DataAccessProperty.DataAccessPropertyType.InsertData));
                PropertyItems.Add(new DataAccessProperty("Text08", DataAccessProperty.DataAccessPropertyType.InsertData));
                PropertyItems.Add(new DataAccessProperty("Text09", DataAccessProperty.DataAccessPropertyType.InsertData));
                PropertyItems.Add(new DataAccessProperty("Text10", DataAccessProperty.DataAccessPropertyType.InsertData));

                PropertyItems.Add(new DataAccessProperty("List01", DataAccessProperty.DataAccessPropertyType.InsertData));
                PropertyItems.Add(new DataAccessProperty("List02", DataAccessProperty.DataAccessPropertyType.InsertData));
                PropertyItems.Add(new DataAccessProperty("List03", DataAccessProperty.DataAccessPropertyType.InsertData));
                PropertyItems.Add(new DataAccessProperty("List04", DataAccessProperty.DataAccessPropertyType.InsertData));
                PropertyItems.Add(new DataAccessProperty("List05", DataAccessProperty.DataAccessPropertyType.InsertData));
                PropertyItems.Add(new DataAccessProperty("List06", DataAccessProperty.DataAccessPropertyType.InsertData));
                PropertyItems.Add(new DataAccessProperty("List07", DataAccessProperty.DataAccessPropertyType.InsertData));
                PropertyItems.Add(new DataAccessProperty("List08", DataAccessProperty.DataAccessPropertyType.InsertData));
                PropertyItems.Add(new DataAccessProperty("List09", DataAccessProperty.DataAccessPropertyType.InsertData));
                PropertyItems.Add(new DataAccessProperty("List10", DataAccessProperty.DataAccessPropertyType.InsertData));

                // Artifact data rows are keyed by artifact id, artifact type and project. Each key
                // part is written on insert but never changed on update.
                PropertyItems.Add(new DataAccessProperty("ArtifactId", DataAccessProperty.DataAccessPropertyType.UpdateKey));
                PropertyItems.Add(new DataAccessProperty("ArtifactTypeId", DataAccessProperty.DataAccessPropertyType.UpdateKey));
                PropertyItems.Add(new DataAccessProperty("ProjectId", DataAccessProperty.DataAccessPropertyType.UpdateKey));
                PropertyItems.Add(new DataAccessProperty("Text01", DataAccessProperty.DataAccessPropertyType.UpdateData));
                PropertyItems.Add(new DataAccessProperty("Text02", DataAccessProperty.DataAccessPropertyType.UpdateData));
                PropertyItems.Add(new DataAccessProperty("Text03", DataAccessProperty.DataAccessPropertyType.UpdateData));
                PropertyItems.Add(new DataAccessProperty("Text04", DataAccessProperty.DataAccessPropertyType.UpdateData));
                PropertyItems.Add(new DataAccessProperty("Text05", DataAccessProperty.DataAccessPropertyType.UpdateData));
                PropertyItems.Add(new DataAccessProperty("Text06", DataAccessProperty.DataAccessPropertyType.UpdateData));
                PropertyItems.Add(new DataAccessProperty("Text07", DataAccessProperty.DataAccessPropertyType.UpdateData));
                PropertyItems.Add(new DataAccessProperty("Text08", DataAccessProperty.DataAccessPropertyType.UpdateData));
                PropertyItems.Add(new DataAccessProperty("Text09", DataAccessProperty.DataAccessPropertyType.UpdateData));
                PropertyItems.Add(new DataAccessProperty("Text10", DataAccessProperty.DataAccessPropertyType.UpdateData));

                PropertyItems.Add(new DataAccessProperty("List01", DataAccessProperty.DataAccessPropertyType.UpdateData));
                PropertyItems.Add(new DataAccessProperty("List02", DataAccessProperty.DataAccessPropertyType.UpdateData));
                PropertyItems.Add(new DataAccessProperty("List03", DataAccessProperty.DataAccessPropertyType.UpdateData));
                PropertyItems.Add(new DataAccessProperty("List04", DataAccessProperty.DataAccessPropertyType.UpdateData));
                PropertyItems.Add(new DataAccessProperty("List05", DataAccessProperty.DataAccessPropertyType.UpdateData));
                PropertyItems.Add(new DataAccessProperty("List06", DataAccessProperty.DataAccessPropertyType.UpdateData));
                PropertyItems.Add(new DataAccessProperty("List07", DataAccessProperty.DataAccessPropertyType.UpdateData));
                PropertyItems.Add(new DataAccessProperty("List08", DataAccessProperty.DataAccessPropertyType.UpdateData));
                PropertyItems.Add(new DataAccessProperty("List09", DataAccessProperty.DataAccessPropertyType.UpdateData));
                PropertyItems.Add(new DataAccessProperty("List10", DataAccessProperty.DataAccessPropertyType.UpdateData));

                PropertyItems.Add(new DataAccessProperty("ArtifactId", DataAccessProperty.DataAccessPropertyType.DeleteKey));
                PropertyItems.Add(new DataAccessProperty("ArtifactTypeId", DataAccessProperty.DataAccessPropertyType.DeleteKey));
                PropertyItems.Add(new DataAccessProperty("ProjectId", DataAccessProperty.DataAccessPropertyType.DeleteKey));

                //Now do the insert/update/select
                Save(customPropertyDataSet, "ArtifactCustomProperty");
            }
            catch (Exception exception)
            {
                //Log the error
                Logger.LogErrorEvent(CLASS_NAME + "SaveArtifactProperties", exception);
                Logger.Flush();

                throw exception;
            }

            Logger.LogExitingEvent(CLASS_NAME + "SaveArtifactProperties");
            Logger.Flush();
        }

        /// <summary>
        /// Copies the entire custom properties to another project
        /// </summary>
        /// <param name="existingProjectId">The Id of the source project</param>
        /// <param name="newProjectId">The Id of the destination project</param>
        /// <returns>A dictionary mapping old custom property value ids to new values</returns>
        protected internal Dictionary<int, int> CopyProject(int existingProjectId, int newProjectId)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "CopyProject");

            // Despite its name, this dictionary maps old list ids to new list ids. It is used only
            // inside this method and is not returned.
            Dictionary<int, int> customPropertyMapping = new Dictionary<int, int>();
            // This maps each old value id to its new id and is the method's result. Callers can
            // use it to translate LIST_nn data copied from the old project.
            Dictionary<int, int> customPropertyValueMapping = new Dictionary<int, int>();

            try
            {
                /***** CUSTOM PROPERTY CUSTOM LISTS/VALUES *****/

                //Retrieve all the properties associated with the project
                CustomPropertyData dataSet = RetrieveProjectLists(existingProjectId);

                //Go through all the custom property lists
                foreach (CustomPropertyData.CustomPropertyListRow customPropertyListRow in dataSet.CustomPropertyList)
                {
                    //Get a new list id
                    bool active = (customPropertyListRow.ActiveYn == "Y");
                    int customPropertyListId = InsertList(newProjectId, customPropertyListRow.Name, active);

                    //Add to the mapping table
                    customPropertyMapping.Add(customPropertyListRow.CustomPropertyListId, customPropertyListId);

                    //Now we need to go through all the custom property values for this list
                    CustomPropertyData dataSet2 = RetrieveValuesByCustomPropertyListId(customPropertyListRow.CustomPropertyListId);
                    foreach (CustomPropertyData.CustomPropertyValueRow customPropertyValueRow in dataSet2.CustomPropertyValue)
                    {
                        //Get a new value id
                        bool active2 = (customPropertyValueRow.ActiveYn == "Y");
                        int customPropertyValueRowId = customPropertyValueRow.CustomPropertyValueId;
                        int customPropertyValueId = InsertPropertyValue(customPropertyListId, customPropertyValueRow.Name, active2);

                        //Add to the mapping table
                        customPropertyValueMapping.Add(customPropertyValueRowId, customPropertyValueId);
                    }
                }

                /***** END CUSTOM PROPERTY CUSTOM LISTS/VALUES *****/


                /***** CUSTOM PROPERTIES *****/

                //Now we can actually copy the custom properties
                CustomPropertyData newDataSet = new CustomPropertyData();

                //Retrieve all the custom properties associated with the original project
                dataSet = RetrieveProjectCustomProperties(existingProjectId);
                foreach (CustomPropertyData.ProjectCustomPropertyRow row in dataSet.ProjectCustomProperty)
                {
                    CustomPropertyData.ProjectCustomPropertyRow newRow = newDataSet.ProjectCustomProperty.NewProjectCustomPropertyRow();
                    // The property id is kept because properties are shared across projects. Only
                    // the project and the list reference change.
                    newRow.CustomPropertyId = row.CustomPropertyId;
                    newRow.ProjectId = newProjectId;
                    newRow.ArtifactTypeId = row.ArtifactTypeId;
                    newRow.Alias = row.Alias;

                    //Lookup the list, if applicable
                    if (row.IsCustomPropertyListIdNull())
                    {
                        newRow.SetCustomPropertyListIdNull();
                    }
                    else
                    {
                        //Map to the new value
                        int newCustomPropertyListId = customPropertyMapping[row.CustomPropertyListId];
                        newRow.CustomPropertyListId = newCustomPropertyListId;
                    }

                    // The new rows are in Added state, so SaveProjectProperties inserts them. The
                    // deletion loop there finds nothing to do.
                    newDataSet.ProjectCustomProperty.AddProjectCustomPropertyRow(newRow);
                }

                //Save the new project custom properties
                SaveProjectProperties(newDataSet);

                /***** END CUSTOM PROPERTIES *****/

                Logger.LogExitingEvent(CLASS_NAME + "CopyProject");
                return customPropertyValueMapping;
            }
            catch (Exception exception)
            {
                //Log the error
                Logger.LogErrorEvent(CLASS_NAME + "CopyProject", exception);
                Logger.Flush();

                throw exception;
            }
        }

        /// <summary>
        /// Copy's the custom property associations from one artifact to another
        /// </summary>
        /// <param name="projectId">The project ID</param>
        /// <param name="sourceArtifactId">The source artifact Id</param>
        /// <param name="destArtifactId">The destination artifact Id</param>
        /// <param name="artifactType">The artifact type</param>
        /// <param name="changerId">The user doing the update</param>
        protected internal void Copy(int projectId, int sourceArtifactId, int destArtifactId, ArtifactType artifactType, int changerId)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "Copy");

            try
            {
                // Create data sets
                CustomPropertyData dataSet = new CustomPropertyData();
                // The source dataset also carries lookup tables. Only its ArtifactCustomProperty
                // rows are copied.
                CustomPropertyData dataSet2 = RetrieveByArtifactId(projectId, sourceArtifactId, artifactType);

                //Create the new data rows one-by-one, copying each column across
                for (var loopVar = 0; loopVar < dataSet2.ArtifactCustomProperty.Count; loopVar++)
                {
                    CustomPropertyData.ArtifactCustomPropertyRow newRow = dataSet.ArtifactCustomProperty.NewArtifactCustomPropertyRow();
                    // Columns are copied by position. This works because both datasets are the
                    // same typed CustomPropertyData, so the column layouts match.
                    for (int columnCount = 0; columnCount < dataSet2.ArtifactCustomProperty[loopVar].ItemArray.Length; columnCount++)
                    {
                        newRow[columnCount] = dataSet2.ArtifactCustomProperty[loopVar][columnCount];
                    }
                    // Only the artifact id changes. The project and artifact type stay those of
                    // the source row.
                    newRow.ArtifactId = destArtifactId;
                    // Added rows are inserted by Save, so this creates a new data row for the
                    // destination artifact rather than updating one.
                    dataSet.ArtifactCustomProperty.AddArtifactCustomPropertyRow(newRow);
                }

                // save through main implementation
                SaveArtifactProperties(dataSet, artifactType, changerId);
            }

            catch (Exception exception)
            {
                //Log the error
                Logger.LogErrorEvent(CLASS_NAME + "Copy", exception);
                Logger.Flush();

                throw exception;
            }
            Logger.LogExitingEvent(CLASS_NAME + "Copy");
        }
        /// <summary>
        /// Deletes the specified artifact's property data
        /// </summary>
        /// <param name="artifactId">The ID of the artifact</param>
        /// <param name="artifactType">The type of artifact</param>
        /// <exception cref="ApplicationException">Thrown if any problems</exception>
        protected internal void DeleteByArtifactId(int artifactId, ArtifactType artifactType)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "DeleteByArtifactId");

            try
            {
                // Only the artifact's data row is removed. Project property definitions and lists
                // are untouched.
                ExecuteNonQuery("DELETE FROM TST_ARTIFACT_CUSTOM_PROPERTY WHERE ARTIFACT_ID = " + artifactId + " AND ARTIFACT_TYPE_ID = " + artifactType.GetHashCode(), false);
            }
            catch (Exception exception)
            {
                //Log the error
                Logger.LogErrorEvent(CLASS_NAME + "DeleteByArtifactId", exception);
                Logger.Flush();

                throw exception;
            }

            Logger.LogExitingEvent(CLASS_NAME + "DeleteByArtifactId");
        }

        /// <summary>
        /// Converts a table column name (e.g. TEXT_01) to a property name (e.g. Text01)
        /// </summary>
        /// <param name="columnName">The column name</param>
        /// <returns>The corresponding property name</returns>
        public string GetPropertyName(string columnName)
        {
            string name = columnName;
            // There is no break, so the last matching mapping wins. The comparison ignores case,
            // and an unmapped name is returned unchanged.
            for (int i = 0; i < TableMappings["ArtifactCustomProperty"].ColumnMappings.Count; i++)
            {
                if (TableMappings["ArtifactCustomProperty"].ColumnMappings[i].SourceColumn.ToUpper() == columnName.ToUpper())
                {
                    // Example: a column mapped as TEXT_01 gives back its dataset column, Text01.
                    name = TableMappings["ArtifactCustomProperty"].ColumnMappings[i].DataSetColumn;
                }
            }

            return name;
        }

        /// <summary>
        /// Converts a property name (e.g. Text01) to a table column name (e.g. TEXT_01)
        /// </summary>
        /// <param name="propertyName">The property name</param>
        /// <returns>The corresponding column name</returns>
        public string GetColumnName(string propertyName)
        {
            try
            {
                // GetByDataSetColumn throws when no mapping exists. The catch turns that into
                // returning the input unchanged.
                string columnName = TableMappings["ArtifactCustomProperty"].ColumnMappings.GetByDataSetColumn(propertyName).SourceColumn;
                return columnName;
            }
            catch (Exception)
            {
                //No mapping found, so return the name unchanged
                return propertyName;
            }
        }
    }
}
