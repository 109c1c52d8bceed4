namespace Branonor.ElsaLix.Business
{
    using System;
    using System.Data;

    /// <summary>
    /// Artifact business class
    /// </summary>
    public class Artifact : DataAccess
    {
        private const string CLASS_NAME = "Branonor.ElsaLix.Business.Artifact::";

        /// <summary>
        /// Default constructor
        /// </summary>
        public Artifact()
        {
            // Add logging
            Branonor.ElsaLix.Common.Logger.LogEnteringEvent(CLASS_NAME + ".ctor");

            PopulateTableAndColumnMappings("http://www.branonor.com/ElsaLix/DataSets/ArtifactData.xsd");

            if(_StaticArtifactData == null)
            {
                // The dataset is filled locally and the field is set only after retrieveAll
                // completes, so other instances never see a partly filled cache, and a failed
                // load leaves the field null so a later caller loads it again.
                DataSets.ArtifactData loadedData = new Branonor.ElsaLix.DataSets.ArtifactData();
                // Fills all three tables (Artifact, ArtifactField, ArtifactFieldType) with no
                // filter, so the cache holds inactive and notify-disabled rows as well.
                this.retrieveAll(ref loadedData);
                _StaticArtifactData = loadedData;
            }

            Branonor.ElsaLix.Common.Logger.LogExitingEvent(CLASS_NAME + ".ctor");
        }

        #region Public Methods

        /// <summary>
        /// This should be used to retrieve artifact types.
        /// These are fixed data entities, they should never change for a paticular version of the dabase
        /// </summary>
        public DataSets.ArtifactData RetrieveAllArtifactTypes(bool excludeNotifyDisabled = false, bool includeInactive = false, bool excludeDataSyncDisabled = false)
        {
            //Log the entering of the method
            Branonor.ElsaLix.Common.Logger.LogEnteringEvent(CLASS_NAME + "RetrieveArtifactTypes");
            DataSets.ArtifactData dataSet = new Branonor.ElsaLix.DataSets.ArtifactData();

            try
            {
                string whereClause = "";
                if (!includeInactive)
                {
                    whereClause += "(TAT.ACTIVE_YN = 'Y')";
                }
                if (excludeNotifyDisabled)
                {
                    // " AND " goes in only if an earlier term exists, so the clause never starts
                    // with AND. For example, all three filters on gives "(TAT.ACTIVE_YN = 'Y') AND
                    // (TAT.NOTIFY_YN = 'Y') AND (TAT.DATA_SYNC_YN = 'Y')".
                    if (!String.IsNullOrWhiteSpace(whereClause))
                    {
                        whereClause += " AND ";
                    }
                    whereClause += "(TAT.NOTIFY_YN = 'Y')";
                }
                if (excludeDataSyncDisabled)
                {
                    if (!String.IsNullOrWhiteSpace(whereClause))
                    {
                        whereClause += " AND ";
                    }
                    whereClause += "(TAT.DATA_SYNC_YN = 'Y')";
                }

                if (String.IsNullOrWhiteSpace(whereClause))
                {
                    // When every filter is switched off, "1=1" keeps the WHERE clause valid. For
                    // example, includeInactive true with the other two false gives "WHERE (1=1)".
                    whereClause = "1=1";
                }  

                // Clears the command and parameters left by the previous query on this instance
                // before a new one is built.
                this.Clear();
                this.SelectCommand = "SELECT TAT.* " +
                                     "FROM TST_ARTIFACT_TYPE AS TAT " +
                                     "WHERE (" + whereClause + ")";
                this.Fill(dataSet, "Artifact");
            }
            catch (Exception exception)
            {
                //Log the exception
                Branonor.ElsaLix.Common.Logger.LogErrorEvent(CLASS_NAME + "RetrieveArtifactTypes", exception);

                //Flush log and continue up exception chain...
                Branonor.ElsaLix.Common.Logger.Flush();
                // The original exception is logged and the log flushed before the exception moves
                // on to the caller.
                throw exception;
            }
            return dataSet;
        }

        /// <summary>
        /// This should be used to retrieve a single type of artifact
        /// For when running in the context of a specific artifact type
        /// </summary>
        public DataSets.ArtifactData RetrieveArtifactType(int artifactId)
        {
            //Log the entering of the method
            Branonor.ElsaLix.Common.Logger.LogEnteringEvent(CLASS_NAME + "RetrieveArtifactTypes");
            DataSets.ArtifactData dataSet = new Branonor.ElsaLix.DataSets.ArtifactData();

            try
            {
                this.Clear();
                // The id is passed as a parameter and is not joined into the SQL text.
                this.PropertyItems.Add(new DataAccessProperty("ArtifactTypeId", DataAccessProperty.DataAccessPropertyType.SelectData, artifactId));
                this.SelectCommand = "SELECT TAT.* " +
                                     "FROM TST_ARTIFACT_TYPE AS TAT " +
                                     "WHERE (TAT.ARTIFACT_TYPE_ID = @ArtifactTypeId)";
                this.Fill(dataSet, "Artifact");
                // Runs second because it calls Clear and replaces the command. The fields are then
                // added to the same dataset, beside the type row already filled.
                this.GetArtifactFields(artifactId, ref dataSet);
            }
            catch (Exception exception)
            {
                //Log the exception
                Branonor.ElsaLix.Common.Logger.LogErrorEvent(CLASS_NAME + "RetrieveArtifactTypes", exception);

                //Flush log and continue up exception chain...
                Branonor.ElsaLix.Common.Logger.Flush();
                throw exception;
            }
            return dataSet;
        }

        /// <summary>
        /// Supplementary method, used by RetrieveArtifactType
        /// </summary>
        private void GetArtifactFields(int artifactFieldId, ref DataSets.ArtifactData dataSet)
        {
            //Log the entering of the method
            Branonor.ElsaLix.Common.Logger.LogEnteringEvent(CLASS_NAME + "RetrieveArtifactTypes");

            // Drops the ArtifactTypeId parameter the caller added, so it is not added twice under
            // the same name.
            this.Clear();
            string whereClause = "(TAF.ARTIFACT_TYPE_ID = @ArtifactTypeId)";
            // Despite its name, artifactFieldId holds an artifact type id. It is matched against
            // TAF.ARTIFACT_TYPE_ID.
            this.PropertyItems.Add(new DataAccessProperty("ArtifactTypeId", DataAccessProperty.DataAccessPropertyType.SelectData, artifactFieldId));

            this.SelectCommand = "SELECT TAF.* " +
                                    "FROM TST_ARTIFACT_FIELD AS TAF " +
                                    "WHERE (" + whereClause + ")";
            this.Fill(dataSet, "ArtifactField");
        }

        /// <summary>
        /// Gets all the fields for a specific artifact type
        /// </summary>
        /// <param name="excludeDisabledNotify">Should we exclude fields that can't be notified</param>
        /// <param name="excludeInactive">Should we only get active fields</param>
        /// <returns>DataSet containing fields</returns>
        public DataSets.ArtifactData RetrieveAllFieldsForArtifact(int ArtifactTypeId, bool excludeDisabledNotify = true, bool excludeInactive = true)
        {
            DataSets.ArtifactData returnDataset = new Branonor.ElsaLix.DataSets.ArtifactData();

            this.Clear();
            // The opening parenthesis stays open so the optional AND terms fall inside it. The ")"
            // appended after them closes it, so it must always come last.
            this.SelectCommand = "SELECT TAF.* FROM TST_ARTIFACT_FIELD AS TAF WHERE (ARTIFACT_TYPE_ID = @ArtType";
            this.PropertyItems.Add(new DataAccessProperty("ArtType", DataAccessProperty.DataAccessPropertyType.SelectKey, ArtifactTypeId));

            if (excludeDisabledNotify)
            {
                this.SelectCommand += " AND NOTIFY_YN = @Notify";
                this.PropertyItems.Add(new DataAccessProperty("Notify", DataAccessProperty.DataAccessPropertyType.SelectKey, "Y"));
            }

            if (excludeInactive)
            {
                this.SelectCommand += " AND ACTIVE_YN = @Active";
                this.PropertyItems.Add(new DataAccessProperty("Active", DataAccessProperty.DataAccessPropertyType.SelectKey, "Y"));
            }

            this.SelectCommand += ")";

            // An unknown type id gives an empty ArtifactField table, not an error. This method has
            // no try/catch, so failures go to the caller without being logged.
            this.Fill(returnDataset, "ArtifactField");

            return returnDataset;

        }

        /// <summary>
        /// Gets a single artifact field by its id
        /// </summary>
        /// <param name="ArtifactFieldId">The id of the field</param>
        /// <returns>The field row, or null if not found</returns>
        public DataSets.ArtifactData.ArtifactFieldRow RetrieveIndividualField(int ArtifactFieldId)
        {
            DataSets.ArtifactData returnDataset = new Branonor.ElsaLix.DataSets.ArtifactData();

            this.Clear();
            this.SelectCommand = "SELECT TAF.* FROM TST_ARTIFACT_FIELD AS TAF WHERE (ARTIFACT_FIELD_ID = @ArtField)";
            this.PropertyItems.Add(new DataAccessProperty("ArtField", DataAccessProperty.DataAccessPropertyType.SelectKey, ArtifactFieldId));

            this.Fill(returnDataset, "ArtifactField");

            // Any count other than exactly one returns null. Zero rows means no field has that id.
            if(returnDataset.ArtifactField.Rows.Count == 1)
            {
                return returnDataset.ArtifactField[0];
            }
            else
            {
                return null;
            }

        }
        
        #endregion

        /// <summary>
        /// Used to load up the internal dataset, this is not used by the query methods above!
        /// </summary>
        internal void retrieveAll(ref DataSets.ArtifactData Dataset)
        {
            //This populates all of the internal "Static" resources
            //This saves having to do DB calls for constants
            //Please ensure this is actually static and will never need to be queried during runitime
            this.Clear();
            this.SelectCommand = "SELECT TAT.* " +
                                    "FROM TST_ARTIFACT_TYPE AS TAT " +
                                    "WHERE (1=1)";
            this.Fill(Dataset, "Artifact");
            // Clear runs between fills so each SELECT replaces the previous one instead of adding
            // to it.
            this.Clear();
            this.SelectCommand = "SELECT TAF.* " +
                                    "FROM TST_ARTIFACT_FIELD AS TAF " +
                                    "WHERE (1=1)";
            this.Fill(Dataset, "ArtifactField");
            this.Clear();
            this.SelectCommand = "SELECT TAFT.* " +
                                    "FROM TST_ARTIFACT_FIELD_TYPE AS TAFT " +
                                    "WHERE (1=1)";
            this.Fill(Dataset, "ArtifactFieldType");
        }

        #region Static Methods

        /// <summary>
        /// One copy is shared by every Artifact instance. While it is non-null, later constructors
        /// skip the database.
        /// </summary>
        internal static DataSets.ArtifactData _StaticArtifactData;
        public static DataSets.ArtifactData StaticArtifactData
        {
            get
            {
                // The constructor does the load, so the first read of this property costs three
                // queries. After that the shared dataset is returned and is never refreshed.
                if (_StaticArtifactData == null)
			    {
					//Call the constructor to ensure the data is loaded up
					new Artifact();
			    }

                return _StaticArtifactData;
            }
        }

        #endregion
    }
}
