using System;
using System.Data;
using System.Linq;

using Branonor.ElsaLix.Common;

namespace Branonor.ElsaLix.Business
{
    /// -----------------------------------------------------------------------------
    /// Project	 : ElsaLix
    /// Class	 : Report
    /// 
    /// -----------------------------------------------------------------------------
    /// <summary>
    /// This is the class that handles the ReportData object
    /// </summary>
    /// -----------------------------------------------------------------------------
    public class Report : DataAccess
    {
        #region Enumerations

        /// <summary>
        /// Represents the available report formats
        /// </summary>
        public enum ReportFormat
        {
            /// <summary>
            /// These values are compared with REPORT_FORMAT_ID values passed in as ints, so the
            /// numbers matter as well as the names.
            /// </summary>
            Html = 1,
            MsWord2003 = 2,
            MsExcel2003 = 3,
            MsProj2003 = 4,
            Xml = 5
        }

        /// <summary>
        /// Represents the standard built-in report templates
        /// </summary>
        public enum StandardReports
        {
            /// <summary>
            /// The numbers are not contiguous (there is no 3 or 8), so code must not treat them as
            /// a dense range or iterate from 1 to a maximum.
            /// </summary>
            RequirementSummary = 1,
            RequirementDetailed = 2,
            TestCaseSummary = 4,
            TestCaseDetailed = 5,
            TestSetSummary = 6,
            TestSetDetailed = 7,
            TestRunSummary = 9,
            TestRunDetailed = 10,
            IncidentSummary = 11,
            IncidentDetailed = 12,
            TaskSummary = 13,
            TaskDetailed = 14,
            ReleaseSummary = 15,
            ReleaseDetailed = 16
        }
        #endregion

        /// <summary>
        /// Prefixed to every method name passed to Logger, so each log entry identifies both the
        /// class and the method.
        /// </summary>
        const string CLASS_NAME = "Branonor.ElsaLix.Business.Report::";

        /// <summary>
        /// Constructor, gets the artifacts schemas
        /// </summary>
        public Report()
        {
            // This is logged as the entry and exit of the constructor, around loading the table
            // and column mappings.
            const string METHOD_NAME = "Report";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);

            //Populate the table and column mappings
            PopulateTableAndColumnMappings("http://www.branonor.com/ElsaLix/DataSets/ReportDataSet.xsd");
            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
        }

        /// <summary>
        /// Retrieves all the available report categories
        /// </summary>
        /// <returns>Dataset containing all the categories</returns>
        public DataSet RetrieveCategories()
        {
            const string METHOD_NAME = "RetrieveCategories";
            var returnDataSet = new DataSet();
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);

            try
            {
                //Set up the select command
                this.SelectCommand = @"SELECT
	                REPORT_CATEGORY_ID AS ReportCategoryId,
	                NAME AS Name,
	                POSITION AS Position,
	                ARTIFACT_TYPE_ID AS ArtifactTypeId,
	                ACTIVE_YN AS ActiveYn
                FROM
	                TST_REPORT_CATEGORY
                WHERE
	                ACTIVE_YN = 'Y'
                ORDER BY
	                POSITION ASC";

                // Only active categories are returned, sorted by their Position value rather than
                // by id or name.
                this.Fill(returnDataSet, "ReportCategory");

                Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
                // The return sits inside the try, so the exit event is logged only when the fill
                // succeeds.
                return returnDataSet;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(CLASS_NAME + METHOD_NAME, exception);
                // Flush runs before the rethrow so the error entry is written even if the
                // exception ends the process.
                Logger.Flush();
                // A bare throw rethrows the original exception with its stack trace after it has
                // been logged and flushed.
                throw;
            }
        }

        /// <summary>
        /// Retrieves all the available reports in a category
        /// </summary>
        /// <param name="reportCategoryId">The category id to retrieve</param>
        /// <returns>Dataset containing the reports</returns>
        public DataSet RetrieveByCategoryId(int reportCategoryId)
        {
            const string METHOD_NAME = "RetrieveByCategoryId";
            var returnDataSet = new DataSet();
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);

            try
            {
                //Set up the select command
                this.SelectCommand = @"SELECT
	                REPORT_ID AS ReportId,
                    REPORT_CATEGORY_ID AS ReportCategoryId,
                    TOKEN AS Token,
	                NAME AS Name,
	                DESCRIPTION AS Description,
	                ACTIVE_YN AS ActiveYn
                FROM
	                TST_REPORT
                WHERE
	                ACTIVE_YN = 'Y'
                AND
                    REPORT_CATEGORY_ID = " + reportCategoryId.ToString() + @"
                ORDER BY
	                REPORT_ID ASC";

                // The category id is an int, so the concatenated text is always a plain number. An
                // unknown id gives an empty Report table, not an exception.
                this.Fill(returnDataSet, "Report");

                Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
                return returnDataSet;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(CLASS_NAME + METHOD_NAME, exception);
                Logger.Flush();
                throw;
            }
        }

        /// <summary>
        /// Retrieves all the saved reports for a particular user using their id
        /// </summary>
        /// <param name="userId">The id of the user</param>
        /// <returns>Returns a data table containing saved reports for this user</returns>
        /// <remarks>This method returns all the info in a list view (i.e. we don't need
        /// to retrieve the parameters)</remarks>
        public DataSets.ReportData RetrieveSaved(int userId)
        {
            const string METHOD_NAME = "RetrieveSavedById";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);

            try
            {
                // A new typed dataset is created on each call, so results from earlier calls never
                // accumulate in the returned data.
                DataSets.ReportData returnValue = new DataSets.ReportData();

                //Set up the select command
                this.SelectCommand = @"SELECT
    REPORT_SAVED_ID,
    REPORT_ID,
    REPORT_FORMAT_ID,
    USER_ID,
    PROJECT_ID,
    NAME,
    PARAMETERS,
    SHARE_YN,
    USER_NAME,
    PROJECT_NAME
FROM
	VW_REPORT_SAVED
WHERE
	USER_ID = " + userId.ToString() + @"
ORDER BY
    PROJECT_ID, NAME";

                //Fill the dataset
                this.Fill(returnValue, "ReportSaved");

                Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
                // The rows are ordered by PROJECT_ID and then NAME, so a user's saved reports come
                // grouped by project. Rows with a null project, meaning all projects, sort
                // together.
                return returnValue;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(CLASS_NAME + METHOD_NAME, exception);
                Logger.Flush();
                throw;
            }
        }

        /// <summary>
        /// Retrieves all the saved reports for a particular user using their id
        /// </summary>
        /// <param name="userId">The id of the user</param>
        /// <param name="projectId">The id of the project</param>
        /// <param name="includeShared">Whether to include shared reports from other users</param>
        /// <returns>Returns a data table containing saved reports for this user</returns>
        /// <remarks>This method returns all the info in a list view (i.e. we don't need
        /// to retrieve the parameters). It only retrieves reports for a particular project</remarks>
        public DataSets.ReportData RetrieveSaved(int userId, int projectId, bool includeShared)
        {
            const string METHOD_NAME = "RetrieveSavedById";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);

            try
            {
                // This overload limits results to one project. Saved reports stored with a null
                // project do not match PROJECT_ID = projectId and are not returned here.
                DataSets.ReportData returnValue = new DataSets.ReportData();

                //See if we need to exclude shared reports from other users
                string userSql = "USER_ID = " + userId.ToString();
                // When this is false, only the user's own saved reports are returned, even if
                // other users have shared reports in the same project.
                if (includeShared)
                {
                    // The parentheses keep the OR from binding with the PROJECT_ID condition that
                    // follows. Without them, any shared report from any project would match,
                    // whatever projectId was passed.
                    userSql = "(" + userSql + " OR SHARE_YN = 'Y')";
                }

                //Set up the select command
                this.SelectCommand = @"SELECT
    REPORT_SAVED_ID,
    REPORT_ID,
    REPORT_FORMAT_ID,
    USER_ID,
    PROJECT_ID,
    NAME,
    PARAMETERS,
    SHARE_YN,
    USER_NAME,
    PROJECT_NAME
FROM
	VW_REPORT_SAVED
WHERE
	" + userSql + @"
AND
    PROJECT_ID = " + projectId.ToString() + @"
ORDER BY
    PROJECT_ID, NAME";

                //Fill the dataset
                this.Fill(returnValue, "ReportSaved");

                Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
                return returnValue;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(CLASS_NAME + METHOD_NAME, exception);
                Logger.Flush();
                throw;
            }
        }

        /// <summary>
        /// Deletes a saved report
        /// </summary>
        /// <param name="reportSavedId">The id of the saved report</param>
        public void DeleteSaved(int reportSavedId)
        {
            const string METHOD_NAME = "DeleteSaved";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);

            try
            {
                // Clear resets the shared property list, so items left from an earlier call on
                // this instance are not applied to this delete.
                this.Clear();
                // The saved report id is registered as the delete key, so only the row with that
                // ReportSavedId is targeted.
                this.PropertyItems.Add(new DataAccessProperty("ReportSavedId", DataAccessProperty.DataAccessPropertyType.DeleteKey, reportSavedId));
                this.Delete("http://www.branonor.com/ElsaLix/DataSets/ReportDataSet.xsd", "ReportSaved");
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(CLASS_NAME + METHOD_NAME, exception);
                Logger.Flush();
                throw;
            }

            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
        }

        /// <summary>
        /// Creates a new saved item
        /// </summary>
        /// <param name="reportId">The report</param>
        /// <param name="reportFormatId">The format</param>
        /// <param name="userId">The user</param>
        /// <param name="projectId">The project id (or -1 for all projects)</param>
        /// <param name="name">The name</param>
        /// <param name="parameters">The arguments string</param>
        /// <param name="share">Whether shared</param>
        /// <returns>The id of the newly inserted object</returns>
        public int InsertSaved(int reportId, int reportFormatId, int userId, int projectId, string name, string parameters, bool share)
        {
            const string METHOD_NAME = "InsertSaved";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);

            //Create the data object with the values to insert
            DataSets.ReportData dataObject = new DataSets.ReportData();

            try
            {
                // The share flag is stored as the single characters Y or N, matching the SHARE_YN
                // = 'Y' test used when shared reports are listed.
                string inputShareYn = (share) ? "Y" : "N";
                // The two empty strings fill the UserName and ProjectName columns of the typed
                // row. Neither is in the PropertyItems list below, so only the listed columns take
                // part in the insert.
                DataSets.ReportData.ReportSavedRow insertRow = dataObject.ReportSaved.AddReportSavedRow(reportId, reportFormatId, userId, projectId, name, parameters, inputShareYn, "", "");
                //If no project, set to null
                if (projectId == -1)
                {
                    // The row is built with the raw projectId and then its ProjectId is set to
                    // null when it is -1. A saved report for all projects is therefore stored with
                    // a null project, not -1. For example, projectId = -1 stores PROJECT_ID as
                    // NULL, while projectId = 7 stores 7.
                    insertRow.SetProjectIdNull();
                }

                // The property list is cleared before it is populated, for the same reason as in
                // DeleteSaved.
                this.Clear();

                //Populate the property list
                this.PropertyItems.Add(new DataAccessProperty("ReportId", DataAccessProperty.DataAccessPropertyType.InsertData));
                this.PropertyItems.Add(new DataAccessProperty("ReportFormatId", DataAccessProperty.DataAccessPropertyType.InsertData));
                this.PropertyItems.Add(new DataAccessProperty("UserId", DataAccessProperty.DataAccessPropertyType.InsertData));
                this.PropertyItems.Add(new DataAccessProperty("ProjectId", DataAccessProperty.DataAccessPropertyType.InsertData));
                this.PropertyItems.Add(new DataAccessProperty("Name", DataAccessProperty.DataAccessPropertyType.InsertData));
                this.PropertyItems.Add(new DataAccessProperty("Parameters", DataAccessProperty.DataAccessPropertyType.InsertData));
                this.PropertyItems.Add(new DataAccessProperty("ShareYn", DataAccessProperty.DataAccessPropertyType.InsertData));
                // ReportSavedId is registered as the insert key rather than as insert data. Insert
                // writes the new id back into the row, and it is read from there after the call.
                this.PropertyItems.Add(new DataAccessProperty("ReportSavedId", DataAccessProperty.DataAccessPropertyType.InsertKey));

                //Insert the row(s), this will automatically update the values in the strongly typed dataTable
                this.Insert(dataObject, "ReportSaved");

                //Retrieve the id that was inserted (should only be one row in this table
                int insertedId = dataObject.ReportSaved[0].ReportSavedId;

                Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
                return insertedId;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(CLASS_NAME + METHOD_NAME, exception);
                Logger.Flush();
                throw;
            }
        }

        /// <summary>
        /// Retrieves a saved report
        /// </summary>
        /// <param name="reportSavedId">The id of the saved report we're interested in</param>
        /// <returns>Datatable containing the artifact details</returns>
        public DataSets.ReportData RetrieveSavedById(int reportSavedId)
        {
            const string METHOD_NAME = "RetrieveSavedById";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);

            try
            {
                DataSets.ReportData returnValue= new DataSets.ReportData();

                //Set up the select command
                this.SelectCommand = @"SELECT
	REPORT_SAVED_ID,
    REPORT_ID,
	USER_ID,
    REPORT_FORMAT_ID,
	PROJECT_ID,
	NAME,
	PARAMETERS,
	SHARE_YN,
	USER_NAME,
	PROJECT_NAME
FROM
	VW_REPORT_SAVED
WHERE
	REPORT_SAVED_ID = " + reportSavedId.ToString();

                this.Fill(returnValue, "ReportSaved");

                //See if the saved report exists
                if (returnValue.ReportSaved.Count == 0)
                {
                    // The message includes the requested id, so the log entry written by the catch
                    // shows which saved report was missing.
                    throw new ArtifactNotExistsException("Saved Report " + reportSavedId.ToString() + " doesn't exist in the system.");
                }

                Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
                return returnValue;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(CLASS_NAME + METHOD_NAME, exception);
                Logger.Flush();
                throw;
            }
        }

        /// <summary>
        /// Retrieves the fields for an artifact type for report building
        /// </summary>
        /// <param name="artifactType">The artifact type we're interested in</param>
        /// <returns>Dataset containing the field names</returns>
        public DataSet RetrieveArtifactFields(DataAccess.ArtifactType artifactType)
        {
            const string METHOD_NAME = "RetrieveArtifactFields";
            DataSet returnValue = new DataSet();
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);

            try
            {
                //Set up the select command
                this.SelectCommand = @"SELECT
	ARTIFACT_TYPE_ID ArtifactTypeId,
	ARTIFACT_FIELD_ID AS ArtifactFieldId,
    ARTIFACT_FIELD_TYPE_ID AS ArtifactFieldTypeId,
	NAME AS Name,
	CAPTION AS Caption,
	LIST_DEFAULT_YN AS ListDefaultYn,
	LIST_DEFAULT_POSITION AS ListDefaultPosition,
	ACTIVE_YN AS ActiveYn
FROM
	TST_ARTIFACT_FIELD
WHERE
	ACTIVE_YN = 'Y'
AND
    REPORT_YN = 'Y'
AND
	ARTIFACT_TYPE_ID = " + ((int)artifactType).ToString() + @"
ORDER BY
	ARTIFACT_FIELD_TYPE_ID, CAPTION";

                // Only fields that are both active and flagged for reporting are returned, grouped
                // by field type and then sorted by caption within each type.
                this.Fill(returnValue, "ArtifactField");

            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(CLASS_NAME + METHOD_NAME, exception);
                Logger.Flush();
                throw;
            }

            // The exit event is logged only on success, because any exception is rethrown from the
            // catch before reaching this line.
            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
            return returnValue;
        }

        /// <summary>
        /// Retrieves details of a specific format
        /// </summary>
        /// <param name="reportFormatId">The format id we're interested in</param>
        /// <returns>Dataset containing the format details</returns>
        public DataSet RetrieveFormatById(int reportFormatId)
        {
            const string METHOD_NAME = "RetrieveFormatById";
            DataSet returnValue = new DataSet();
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);

            try
            {
                this.SelectCommand = @"SELECT
	RFM.REPORT_FORMAT_ID AS ReportFormatId,
    RFM.TOKEN AS Token,
	RFM.NAME AS Name,
	RFM.DESCRIPTION AS Description,
    RFM.ICON_FILENAME AS IconFilename,
    RFM.CONTENT_TYPE AS ContentType,
    RFM.CONTENT_DISPOSITION AS ContentDisposition,
    RFM.ACTIVE_YN AS ActiveYn
FROM
	TST_REPORT_FORMAT RFM
WHERE
	RFM.REPORT_FORMAT_ID = " + reportFormatId.ToString();

                this.Fill(returnValue, "ReportFormat");

                //Make sure it exists
                if (returnValue.Tables["ReportFormat"].Rows.Count == 0)
                {
                    throw new ArtifactNotExistsException("Report Format " + reportFormatId.ToString() + " doesn't exist in the system.");
                }

            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(CLASS_NAME + METHOD_NAME, exception);
                Logger.Flush();
                throw;
            }

            // The format dataset is returned with the single ReportFormat table filled by the
            // query above.
            return returnValue;
        }

        /// <summary>
        /// Retrieves a report by its id
        /// </summary>
        /// <param name="reportId">The id</param>
        /// <returns>Dataset containing the report details</returns>
        /// <remarks>Also populates the fomats, sections and elements that are available
        /// for this report</remarks>
        public DataSet RetrieveById(int reportId)
        {
            const string METHOD_NAME = "RetrieveById";
            DataSet returnValue = new DataSet();
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);

            try
            {
                //Set up the select command
                this.SelectCommand = @"SELECT
	REPORT_ID AS ReportId,
    REPORT_CATEGORY_ID AS ReportCategoryId,
    TOKEN AS Token,
	NAME AS Name,
	DESCRIPTION AS Description,
	ACTIVE_YN AS ActiveYn
FROM
	TST_REPORT
WHERE
	REPORT_ID = " + reportId.ToString();

                this.Fill(returnValue, "Report");

                //Make sure it exists
                if (returnValue.Tables["Report"].Rows.Count == 0)
                {
                    // This is thrown inside the try, so it is logged and rethrown by the catch
                    // below like any other failure.
                    throw new ArtifactNotExistsException("Report " + reportId.ToString() + " doesn't exist in the system.");
                }

                // Only active formats linked to this report through TST_REPORT_AVAILABLE_FORMAT
                // are returned, ordered by name. A report with no linked formats leaves the
                // ReportFormat table empty rather than throwing.
                this.SelectCommand = @"SELECT
	RFM.REPORT_FORMAT_ID AS ReportFormatId,
    RFM.TOKEN AS Token,
	RFM.NAME AS Name,
	RFM.DESCRIPTION AS Description,
    RFM.ICON_FILENAME AS IconFilename,
    RFM.CONTENT_TYPE AS ContentType,
    RFM.CONTENT_DISPOSITION AS ContentDisposition,
    RFM.ACTIVE_YN AS ActiveYn
FROM
	TST_REPORT_FORMAT RFM
INNER JOIN
    TST_REPORT_AVAILABLE_FORMAT RAF ON RFM.REPORT_FORMAT_ID = RAF.REPORT_FORMAT_ID
WHERE
	RAF.REPORT_ID = " + reportId.ToString() + @"
AND
    RFM.ACTIVE_YN = 'Y'
ORDER BY RFM.NAME";

                this.Fill(returnValue, "ReportFormat");

                // The LEFT JOIN keeps sections that have no artifact type, and ArtifactTypeName is
                // null for them. The INNER JOIN limits the result to sections made available to
                // this report.
                this.SelectCommand = @"SELECT
	RSC.REPORT_SECTION_ID AS ReportSectionId,
    RSC.ARTIFACT_TYPE_ID AS ArtifactTypeId,
    RSC.TOKEN AS Token,
	RSC.NAME AS Name,
	RSC.DESCRIPTION AS Description,
	RSC.ACTIVE_YN AS ActiveYn,
    ART.NAME AS ArtifactTypeName
FROM
	TST_REPORT_SECTION RSC
INNER JOIN
    TST_REPORT_AVAILABLE_SECTION RAS ON RSC.REPORT_SECTION_ID = RAS.REPORT_SECTION_ID
LEFT JOIN
    TST_ARTIFACT_TYPE ART ON RSC.ARTIFACT_TYPE_ID = ART.ARTIFACT_TYPE_ID
WHERE
	RAS.REPORT_ID = " + reportId.ToString() + @"
AND
    RSC.ACTIVE_YN = 'Y'
ORDER BY RSC.REPORT_SECTION_ID";

                this.Fill(returnValue, "ReportSection");

                // Elements are reached only through sections available to this report. Both the
                // section and the element must be active. The ordering keeps each section's
                // elements together, sorted by element name.
                this.SelectCommand = @"SELECT
    RSC.REPORT_SECTION_ID AS ReportSectionId,
    RSC.NAME AS ReportSectionName,
	REL.REPORT_ELEMENT_ID AS ReportElementId,
    REL.TOKEN AS Token,
	REL.NAME AS Name,
	REL.DESCRIPTION AS Description,
	REL.ACTIVE_YN AS ActiveYn
FROM
	TST_REPORT_ELEMENT REL
INNER JOIN
    TST_REPORT_SECTION_ELEMENT RSE ON REL.REPORT_ELEMENT_ID = RSE.REPORT_ELEMENT_ID
INNER JOIN
    TST_REPORT_SECTION RSC ON RSE.REPORT_SECTION_ID = RSC.REPORT_SECTION_ID
INNER JOIN
    TST_REPORT_AVAILABLE_SECTION RAS ON RSC.REPORT_SECTION_ID = RAS.REPORT_SECTION_ID
WHERE
	RAS.REPORT_ID = " + reportId.ToString() + @"
AND
    RSC.ACTIVE_YN = 'Y'
AND
    REL.ACTIVE_YN = 'Y'
ORDER BY
    RSC.REPORT_SECTION_ID, REL.NAME";

                // An element shared by several available sections appears once per section, each
                // row tagged with its ReportSectionId and ReportSectionName.
                this.Fill(returnValue, "ReportElement");

            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(CLASS_NAME + METHOD_NAME, exception);
                Logger.Flush();
                throw;
            }

            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
            // The returned dataset holds four tables, Report, ReportFormat, ReportSection and
            // ReportElement, and the last three may be empty.
            return returnValue;
        }
    }
}
