using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using Branonor.ElsaLix.DataSets;
using Branonor.ElsaLix.Common;

namespace Branonor.ElsaLix.Business
{
    /// <summary>
    /// This class contains all the CRUD operations for the Project
    /// </summary>
    /// <remarks>
    /// Inherits from DataAccess to get access to the underlying data-source
    /// Use this to edit and create new Projects as well as handling the
    /// permissions of project team members
    /// </remarks>
    public class Project : DataAccess
    {
        //Error messages
        private const string CLASS_NAME = "Branonor.ElsaLix.Business.Project::";

        //Constants
        public const int ProjectRoleProjectOwner = 1;
        protected const int ProjectRoleManager = 2;
        protected const int ProjectRoleDeveloper = 3;
        protected const int ProjectRoleTester = 4;
        protected const int ProjectRoleObserver = 5;
        protected const int ProjectRoleIncidentUser = 6;

        public const int ProjectIdSampleProject = 1;		//The ID of the sample project created for new silverlight clients

        public const int ProjectRoleIdForDemoAccount = 2;   //The ID of the project role used for the demo account (used by Silverlight client to flag read-only project roles).

        //Static fields
        private static ProjectData authorizedProjectRoleDataSet;

        /// <summary>
        /// Selects the kind of permission you want to check for
        /// </summary>
        public enum Permission
        {
            None = -1,
            ProjectAdmin = -2,
            SystemAdmin = -3,
            ProjectGroupAdmin = -4,
            Create = 1,
            Modify = 2,
            Delete = 3,
            View = 4
        }

        /// <summary>
        /// Selects which type of notification to retrieve
        /// </summary>
        public enum ProjectArtifactNotifyType
        {
            Creator = 1,
            Owner = 2
        }

        /// <summary>
        /// Constructor, use this to create a new project and fill it with the correct stored procedures and mappings.
        /// Note that this also creates a copy of the project roles and permissions for authorization checking
        /// </summary>
        public Project()
        {
            const string METHOD_NAME = CLASS_NAME + "Project";

            Logger.LogEnteringEvent(METHOD_NAME);

            //Hook up to dataset
            PopulateTableAndColumnMappings("http://www.branonor.com/ElsaLix/DataSets/ProjectDataSet.xsd");

            //Load the authorized permissions for all project roles if they aren't already loaded
            if (authorizedProjectRoleDataSet == null)
            {
                Logger.LogTraceEvent(METHOD_NAME, "Loading Roles and Permissions into memory...");
                authorizedProjectRoleDataSet = this.RetrieveRolePermissions();
            }

            Logger.LogExitingEvent(METHOD_NAME);
        }

        /// <summary>
        /// Used to determine whether a user role is authorized to see source code
        /// </summary>
        /// <param name="projectRoleId">The checked project role</param>
        /// <returns>True/False</returns>
        public bool IsAuthorizedToViewSourceCode(int projectRoleId)
        {
            //Get the artifact permissions for project of that type
            ProjectData.ProjectRoleRow projectRoleRow = authorizedProjectRoleDataSet.ProjectRole.FindByProjectRoleId(projectRoleId);
            // A role ID that is not in the cached role table counts as not authorized.
            if (projectRoleRow != null)
            {
                if (projectRoleRow.SourceCodeViewYn == "Y")
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Checks for a specific artifact permission
        /// </summary>
        /// <param name="projectRoleId">The project role of the user</param>
        /// <param name="artifactType">The artifact type to check, use the constants in the DataAccess class</param>
        /// <param name="permission">The required permission, use the constants in the Project class</param>
        /// <returns>True/False</returns>
        /// <remarks>Use this method to check whether a user has a particular permission for an artifact</remarks>
        public bool IsAuthorized(int projectRoleId, ArtifactType artifactType, Permission permission)
        {
            //Anonymous group members are always authorized to 'view' artifacts
            if (permission == Permission.None)
            {
                return true;
            }

            bool authorized = false;

            // ProjectAdmin does not use the permission table. It only looks at the role's AdminYn
            // flag, so the artifactType passed in matters only to the license check below.
            if (permission == Permission.ProjectAdmin)
            {
                //Determine if the logged in user is the project owner
                ProjectData.ProjectRoleRow projectRoleRow = authorizedProjectRoleDataSet.ProjectRole.FindByProjectRoleId(projectRoleId);
                if (projectRoleRow != null)
                {
                    if (projectRoleRow.AdminYn == "Y")
                    {
                        authorized = true;
                    }
                }
            }
            else
            {
                //Get the artifact permissions for project of that type
                ProjectData.ProjectRolePermissionRow permissionRow = authorizedProjectRoleDataSet.ProjectRolePermission.FindByProjectRoleIdArtifactTypeIdPermissionId(projectRoleId, (int)artifactType, (int)permission);
                if (permissionRow != null)
                {
                    authorized = true;
                }
            }

            //Also check the license as well - just return false if not valid
            if (!(DataAccess.IsSupportedByLicense(artifactType)))
            {
                authorized = false;
            }

            return authorized;
        }

        /// <summary>
        /// Updates a specific setting value
        /// </summary>
        /// <param name="projectId">The ID of the project</param>
        /// <param name="userId">The ID of the user</param>
        /// <param name="collectionName">The name of the collection</param>
        /// <param name="entryKey">The name of the entry</param>
        /// <param name="entryValue">The value of the entry</param>
        /// <param name="typeCode">The type of the entry</param>
        /// <remarks>
        /// Use this method to update an existing entry
        /// </remarks>
        internal void UpdateSetting(int projectId, int userId, string collectionName, string entryKey, string entryValue, int typeCode)
        {
            const string METHOD_NAME = "Branonor.ElsaLix.Business.Project::UpdateSetting";
            Logger.LogEnteringEvent(METHOD_NAME);
            DataSet resultsDataSet = new DataSet();
            try
            {
                //Build the filter command
                ExecuteNonQuery("DECLARE @PROJECT_COLLECTION_ID INT; " +
                    "SELECT @PROJECT_COLLECTION_ID = PROJECT_COLLECTION_ID FROM TST_PROJECT_COLLECTION WHERE NAME = '" + SqlEncode(collectionName) + "'; " +
                    "UPDATE	TST_PROJECT_COLLECTION_ENTRY " +
                    "SET	" +
                    "	ENTRY_VALUE = '" + SqlEncode(entryValue) + "', " +
                    "   ENTRY_TYPE_CODE = " + typeCode + " " +
                    "WHERE	" +
                    "	PROJECT_ID = " + projectId.ToString() + " AND" +
                    "	USER_ID = " + userId.ToString() + " AND" +
                    "	ENTRY_KEY = '" + SqlEncode(entryKey) + "'" +
                    "AND" +
                    "	PROJECT_COLLECTION_ID = @PROJECT_COLLECTION_ID; ", false);
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(METHOD_NAME, exception);
                Logger.Flush();
                throw exception;
            }

            Logger.LogExitingEvent(METHOD_NAME);
        }

        /// <summary>
        /// Creates a new specific setting value
        /// </summary>
        /// <param name="projectId">The ID of the project</param>
        /// <param name="userId">The ID of the user</param>
        /// <param name="collectionName">The name of the collection</param>
        /// <param name="entryKey">The name of the entry</param>
        /// <param name="entryValue">The value of the entry</param>
        /// <param name="typeCode">The type of the entry</param>
        /// <remarks>
        /// Use this method to insert a new entry, nothing is inserted if the project or user ID is -1
        /// </remarks>
        internal void InsertSetting(int projectId, int userId, string collectionName, string entryKey, string entryValue, int typeCode)
        {
            const string METHOD_NAME = "Branonor.ElsaLix.Business.Project::InsertSetting";
            Logger.LogEnteringEvent(METHOD_NAME);
            DataSet resultsDataSet = new DataSet();
            try
            {
                //Don't attempt to insert any users/projects if the ID is blank. Only applies to nonproject-specific settings
                if (projectId == -1 || userId == -1)
                {
                    return;
                }
                
                //Build the insert command
                ExecuteNonQuery("DECLARE @PROJECT_COLLECTION_ID INT; " +
                    "SELECT @PROJECT_COLLECTION_ID = PROJECT_COLLECTION_ID FROM TST_PROJECT_COLLECTION WHERE NAME = '" + SqlEncode(collectionName) + "'; " +
                    "INSERT INTO TST_PROJECT_COLLECTION_ENTRY (" +
                    "	PROJECT_ID," +
                    "	USER_ID," +
                    "   PROJECT_COLLECTION_ID," +
                    "	ENTRY_KEY," +
                    "	ENTRY_VALUE, " +
                    "	ENTRY_TYPE_CODE " +
                    ") VALUES (" +
                    "	" + projectId.ToString() + ", " +
                    "	" + userId.ToString() + ", " +
                    "   @PROJECT_COLLECTION_ID," +
                    "	'" + SqlEncode(entryKey) + "', " +
                    "	'" + SqlEncode(entryValue) + "', " +
                    "	" + typeCode.ToString() + ");", false);
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(METHOD_NAME, exception);
                Logger.Flush();
                throw exception;
            }

            Logger.LogExitingEvent(METHOD_NAME);
        }

        /// <summary>
        /// Deletes a specific project/user specific setting
        /// </summary>
        /// <param name="projectId">The ID of the project</param>
        /// <param name="userId">The ID of the user</param>
        /// <param name="collectionName">The name of the collection</param>
        /// <param name="entryKey">The name of the entry</param>
        /// <remarks>
        /// Use this method to delete a specific project/user setting
        /// </remarks>
        internal void DeleteSetting(int projectId, int userId, string collectionName, string entryKey)
        {
            const string METHOD_NAME = "Branonor.ElsaLix.Business.Project::DeleteSetting";
            Logger.LogEnteringEvent(METHOD_NAME);
            DataSet resultsDataSet = new DataSet();
            try
            {
                // If the collection name is unknown, the variable stays NULL and nothing is
                // deleted.
                ExecuteNonQuery("DECLARE @PROJECT_COLLECTION_ID INT; " +
                    "SELECT @PROJECT_COLLECTION_ID = PROJECT_COLLECTION_ID FROM TST_PROJECT_COLLECTION WHERE NAME = '" + SqlEncode(collectionName) + "'; " +
                    "DELETE FROM TST_PROJECT_COLLECTION_ENTRY WHERE " +
                    "	PROJECT_ID = " + projectId.ToString() + " AND" +
                    "	USER_ID = " + userId.ToString() + " AND" +
                    "	ENTRY_KEY = '" + SqlEncode(entryKey) + "'" +
                    "AND" +
                    "	PROJECT_COLLECTION_ID = @PROJECT_COLLECTION_ID; ", false);
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(METHOD_NAME, exception);
                Logger.Flush();
                throw exception;
            }

            Logger.LogExitingEvent(METHOD_NAME);
        }

        /// <summary>
        /// Retrieves a project/user associated setting set
        /// </summary>
        /// <param name="projectId">The ID of the project</param>
        /// <param name="userId">The ID of the user</param>
        /// <param name="collectionName">The name of the project collection to retrieve</param>
        /// <returns>Dataset</returns>
        internal DataSet RetrieveSettings(int projectId, int userId, string collectionName)
        {
            const string METHOD_NAME = "Branonor.ElsaLix.Business.Project::RetrieveSettings";
            Logger.LogEnteringEvent(METHOD_NAME);
            DataSet resultsDataSet = new DataSet();
            try
            {
                //Build the filter command
                SelectCommand = "SELECT	" +
                    "	PCE.ENTRY_KEY AS EntryKey, " +
                    "	PCE.ENTRY_VALUE AS EntryValue," +
                    "	PCE.ENTRY_TYPE_CODE AS EntryTypeCode " +
                    "FROM	" +
                    "	TST_PROJECT_COLLECTION_ENTRY PCE INNER JOIN TST_PROJECT_COLLECTION PCL ON" +
                    "		PCE.PROJECT_COLLECTION_ID = PCL.PROJECT_COLLECTION_ID" +
                    " WHERE	" +
                    "	PCE.USER_ID = " + userId.ToString() + " AND" +
                    "	PCE.PROJECT_ID = " + projectId.ToString() + " AND" +
                    "	PCL.NAME = '" + SqlEncode(collectionName) + "'" +
                    " ORDER BY ENTRY_KEY";
                Fill(resultsDataSet, "ProjectCollection");
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(METHOD_NAME, exception);
                Logger.Flush();
                throw exception;
            }

            Logger.LogExitingEvent(METHOD_NAME);
            return resultsDataSet;
        }

        /// <summary>
        /// Retrieves a list of projects
        /// </summary>
        /// <returns>Dateset containing list of projects</returns>
        /// <param name="filters">A hash containing the various filter fields</param>
        /// <param name="projectOwnerId">The ID of the project owner used to filter by, if -1 ignore</param>
        public ProjectData Retrieve(Hashtable filters, int projectOwnerId)
        {
            const string METHOD_NAME = "Branonor.ElsaLix.Business.Project::Retrieve";
            Logger.LogEnteringEvent(METHOD_NAME);
            ProjectData resultsDataSet = new ProjectData();
            try
            {
                //Build the filter command
                string whereClause = "";
                // With a null filter table there is no WHERE clause at all. Otherwise the trailing
                // "1=1" absorbs the last " AND ", so an empty table gives "WHERE 1=1".
                if (filters != null)
                {
                    whereClause += "WHERE ";
                    if (filters["Name"] != null)
                    {
                        // Name and website use a prefix LIKE match.
                        whereClause += "PRJ.NAME LIKE '" + SqlEncode((string)filters["Name"]) + "%' AND ";
                    }
                    if (filters["WebSite"] != null)
                    {
                        whereClause += "PRJ.WEBSITE LIKE '" + SqlEncode((string)filters["WebSite"]) + "%' AND ";
                    }
                    if (filters["ProjectGroupId"] != null)
                    {
                        whereClause += "PRJ.PROJECT_GROUP_ID = " + (int)filters["ProjectGroupId"] + " AND ";
                    }
                    if (filters["CreationDate"] != null)
                    {
                        //Could be passed a string or date time
                        if (filters["CreationDate"].GetType() == typeof(string))
                        {
                            DateTime creationDate = DateTime.Parse((string)filters["CreationDate"]);
                            whereClause += "PRJ.CREATION_DATE = " + CultureInvariantDateTime(creationDate) + " AND ";
                        }
                        if (filters["CreationDate"].GetType() == typeof(DateTime))
                        {
                            DateTime creationDate = (DateTime)filters["CreationDate"];
                            whereClause += "PRJ.CREATION_DATE = " + CultureInvariantDateTime(creationDate) + " AND ";
                        }
                    }
                    if (filters["ActiveYn"] != null)
                    {
                        whereClause += "PRJ.ACTIVE_YN = '" + SqlEncode((string)filters["ActiveYn"]) + "' AND ";
                    }
                    if (filters["ProjectId"] != null)
                    {
                        int projectId;
                        // The project ID filter is expected as a string. A non-numeric value is
                        // silently ignored.
                        if (int.TryParse((string)filters["ProjectId"], out projectId))
                        {
                            whereClause += "PRJ.PROJECT_ID = " + projectId + " AND ";
                        }
                    }

                    //Use a pseudo-clause to prevent ands if not passed any filters
                    whereClause += "1=1 ";
                }

                //Now apply to the query itself
                if (projectOwnerId == -1)
                {
                    SelectCommand = "SELECT" +
                        "	PRJ.PROJECT_ID, PRJ.PROJECT_GROUP_ID, PRJ.NAME, PRJ.DESCRIPTION, PRJ.WEBSITE, PRJ.CREATION_DATE, PRJ.ACTIVE_YN," +
                        "        PRJ.WORKING_HOURS, PRJ.WORKING_DAYS, PRJ.NON_WORKING_HOURS, PRJ.TIME_TRACK_INCIDENTS_YN, PRJ.TIME_TRACK_TASKS_YN, PRJ.EFFORT_INCIDENTS_YN, PRJ.EFFORT_TASKS_YN," +
                        "        PRJ.TASKS_AUTO_CREATE_YN, PRJ.REQ_DEFAULT_EFFORT, PRJ.TASK_DEFAULT_EFFORT, PRG.NAME AS PROJECT_GROUP_NAME " +
                        "FROM" +
                        "	TST_PROJECT PRJ INNER JOIN TST_PROJECT_GROUP PRG ON " +
                        "    PRJ.PROJECT_GROUP_ID = PRG.PROJECT_GROUP_ID " + whereClause + 
                        " ORDER BY PRJ.NAME ASC";
                }
                else
                {
                    SelectCommand = "SELECT" +
                        "	PRJ.PROJECT_ID, PRJ.PROJECT_GROUP_ID, PRJ.NAME, PRJ.DESCRIPTION, PRJ.WEBSITE, PRJ.CREATION_DATE, PRJ.ACTIVE_YN," +
                        "        PRJ.WORKING_HOURS, PRJ.WORKING_DAYS, PRJ.NON_WORKING_HOURS, PRJ.TIME_TRACK_INCIDENTS_YN, PRJ.TIME_TRACK_TASKS_YN, PRJ.EFFORT_INCIDENTS_YN, PRJ.EFFORT_TASKS_YN," +
                        "        PRJ.TASKS_AUTO_CREATE_YN, PRJ.REQ_DEFAULT_EFFORT, PRJ.TASK_DEFAULT_EFFORT, PRG.NAME AS PROJECT_GROUP_NAME " +
                        "FROM" +
                        "	TST_PROJECT PRJ INNER JOIN TST_PROJECT_USER PRU ON" +
                        "		PRJ.PROJECT_ID = PRU.PROJECT_ID INNER JOIN TST_PROJECT_GROUP PRG ON " +
                        "    PRJ.PROJECT_GROUP_ID = PRG.PROJECT_GROUP_ID " + whereClause + 
                        " AND" +
                        "	PRU.USER_ID = " + projectOwnerId.ToString() + " AND" +
                        "	PRU.PROJECT_ROLE_ID = " + ProjectRoleProjectOwner.ToString() +
                        " ORDER BY PRJ.NAME ASC";
                }

                Fill(resultsDataSet, "Project");
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(METHOD_NAME, exception);
                Logger.Flush();
                throw exception;
            }

            Logger.LogExitingEvent(METHOD_NAME);
            return resultsDataSet;
        }

        /// <summary>
        /// Retrieves a project by the project ID
        /// </summary>
        /// <param name="projectId">The ID of the project</param>
        /// <returns>Dateset containing list of projects</returns>
        /// <exception cref="ArtifactNotExistsException">If a bad ID is supplied</exception>
        public ProjectData RetrieveById(int projectId)
        {
            const string METHOD_NAME = "Branonor.ElsaLix.Business.Project::RetrieveById";
            Logger.LogEnteringEvent(METHOD_NAME);
            ProjectData resultsDataSet = new ProjectData();
            try
            {
                //Build up the command to get the project
                SelectCommand = "SELECT" +
                    "	PRJ.PROJECT_ID, PRJ.PROJECT_GROUP_ID, PRJ.NAME, PRJ.DESCRIPTION, PRJ.WEBSITE, PRJ.CREATION_DATE, PRJ.ACTIVE_YN," +
                    "        PRJ.WORKING_HOURS, PRJ.WORKING_DAYS, PRJ.NON_WORKING_HOURS, PRJ.TIME_TRACK_INCIDENTS_YN, PRJ.TIME_TRACK_TASKS_YN, PRJ.EFFORT_INCIDENTS_YN, PRJ.EFFORT_TASKS_YN," +
                    "        PRJ.TASKS_AUTO_CREATE_YN, PRJ.REQ_DEFAULT_EFFORT, PRJ.TASK_DEFAULT_EFFORT, PRG.NAME AS PROJECT_GROUP_NAME " +
                    "FROM" +
                    "	TST_PROJECT PRJ INNER JOIN TST_PROJECT_GROUP PRG ON " +
                    "    PRJ.PROJECT_GROUP_ID = PRG.PROJECT_GROUP_ID " +
                    "WHERE" +
                    "	PROJECT_ID = " + projectId.ToString();

                Fill(resultsDataSet, "Project");

                //If we've got no rows returned, means the ID doesn't exist, throw exception
                if (resultsDataSet.Project.Count == 0)
                {
                    throw new ArtifactNotExistsException("Project " + projectId + " doesn't exist in the system");
                }
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(METHOD_NAME, exception);
                Logger.Flush();
                throw exception;
            }

            Logger.LogExitingEvent(METHOD_NAME);
            return resultsDataSet;
        }

        /// <summary>
        /// Retrieves all permissions in the system
        /// </summary>
        /// <returns>Dataset of permissions</returns>
        public DataSet RetrievePermissions()
        {
            const string METHOD_NAME = "Branonor.ElsaLix.Business.Project::RetrievePermissions";
            DataSet resultsDataSet = new DataSet();
            Logger.LogEnteringEvent(METHOD_NAME);

            try
            {
                //Build up the command to get the permissions
                SelectCommand = "SELECT" +
                    "		PERMISSION_ID AS PermissionId, NAME AS Name, ACTIVE_YN AS ActiveYn" +
                    " FROM" +
                    "		TST_PERMISSION" +
                    " WHERE" +
                    "		ACTIVE_YN = 'Y' " +
                    " ORDER BY" +
                    "	PERMISSION_ID ASC";

                Fill(resultsDataSet, "Permission");
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(METHOD_NAME, exception);
                Logger.Flush();
                throw exception;
            }

            Logger.LogExitingEvent(METHOD_NAME);
            return resultsDataSet;
        }

        /// <summary>
        /// Refreshes the cached planned effort and task progress for the requirements in a project
        /// </summary>
        /// <param name="projectId">The ID of the project</param>
        public void RefreshTaskProgressCache(int projectId)
        {
            ProjectData projectDataSet = new ProjectData();
            Logger.LogEnteringEvent("Branonor.ElsaLix.Business.Project::RefreshTaskProgressCache");

            try
            {
                //First retrieve the requirements
                Requirement requirementObject = new Requirement();
                RequirementData requirementDataSet = requirementObject.Retrieve(0, projectId, false);

                //Then go through each requirement and refresh
                foreach (RequirementData.RequirementRow requirementRow in requirementDataSet.Requirement)
                {
                    requirementObject.RefreshTaskProgressAndEffort(projectId, requirementRow.RequirementId);
                }

                //Then go through each release and refresh
                Release releaseObject = new Release();
                ReleaseData releaseDataSet = releaseObject.RetrieveByProjectId(0, projectId, false, true, false);
                foreach (ReleaseData.ReleaseRow releaseRow in releaseDataSet.Release)
                {
                    releaseObject.RefreshProgressAndEffort(projectId, releaseRow.ReleaseId);
                }
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Business.Project::RefreshTaskProgressCache", exception);
                Logger.Flush();
                throw exception;
            }

            Logger.LogExitingEvent("Branonor.ElsaLix.Business.Project::RefreshTaskProgressCache");
        }

        /// <summary>
        /// Refreshes the parent requirement status and test run status for all test cases/requirements in the project
        /// </summary>
        /// <param name="projectId">The ID of the project</param>
        public void RefreshTestStatusCache(int projectId)
        {
            ProjectData projectDataSet = new ProjectData();
            Logger.LogEnteringEvent("Branonor.ElsaLix.Business.Project::RefreshTestStatusCache");

            try
            {
                //First do the testcase folders
                //We do this first because it can change the test run status on testcases
                //which should be set before checking on the requirements
                TestCase testCaseObj = new TestCase();
                testCaseObj.RefreshFolderCounts(projectId);

                //First retrieve the requirements
                Requirement requirementObject = new Requirement();
                RequirementData requirementDataSet = requirementObject.Retrieve(0, projectId, false);

                //Then go through each requirement and determine its coverage status
                foreach (RequirementData.RequirementRow requirementRow in requirementDataSet.Requirement)
                {
                    requirementObject.RefreshCoverageStatus(projectId, requirementRow.RequirementId);
                }

                //Then go through each release and refresh
                Release releaseObject = new Release();
                ReleaseData releaseDataSet = releaseObject.RetrieveByProjectId(0, projectId, false, true, false);
                foreach (ReleaseData.ReleaseRow releaseRow in releaseDataSet.Release)
                {
                    releaseObject.RefreshTestStatus(projectId, releaseRow.ReleaseId);
                }
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Business.Project::RefreshTestStatusCache", exception);
                Logger.Flush();
                throw exception;
            }

            Logger.LogExitingEvent("Branonor.ElsaLix.Business.Project::RefreshTestStatusCache");
        }
        /// <summary>
        /// Retrieves the various permissions assigned to a project role
        /// </summary>
        /// <returns>Dataset of project role permissions</returns>
        public ProjectData RetrieveRolePermissions(int projectRoleId)
        {
            ProjectData resultsDataSet = new ProjectData();
            Logger.LogEnteringEvent("Branonor.ElsaLix.Business.Project::RetrieveRolePermissions");
            try
            {
                SelectCommand = "SELECT" +
                    "	PROJECT_ROLE_ID, NAME, DESCRIPTION, ADMIN_YN, ACTIVE_YN, DOCUMENTS_ADD_YN, DOCUMENTS_EDIT_YN, DOCUMENTS_DELETE_YN, DISCUSSIONS_ADD_YN, SOURCE_CODE_VIEW_YN" +
                    " FROM" +
                    "	TST_PROJECT_ROLE" +
                    " WHERE" +
                    "		PROJECT_ROLE_ID = " + projectRoleId.ToString();
                Fill(resultsDataSet, "ProjectRole");

                //Now get the project role permissions as well - order by artifact type
                SelectCommand = "SELECT" +
                    "		PROJECT_ROLE_ID, ARTIFACT_TYPE_ID, PERMISSION_ID" +
                    " FROM" +
                    "		TST_PROJECT_ROLE_PERMISSION" +
                    " WHERE" +
                    "		PROJECT_ROLE_ID = " + projectRoleId.ToString() +
                    " ORDER BY" +
                    "	ARTIFACT_TYPE_ID ASC";

                Fill(resultsDataSet, "ProjectRolePermission");
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Business.Project::RetrieveRolePermissions", exception);
                Logger.Flush();
                throw exception;
            }

            Logger.LogExitingEvent("Branonor.ElsaLix.Business.Project::RetrieveRolePermissions");
            return resultsDataSet;
        }

        /// <summary>
        /// Retrieves the entire set of project role permissions
        /// </summary>
        /// <returns>Dataset of project role permissions</returns>
        public ProjectData RetrieveRolePermissions()
        {
            const string METHOD_NAME = "Branonor.ElsaLix.Business.Project::RetrieveRolePermissions";
            Logger.LogEnteringEvent(METHOD_NAME);
            ProjectData resultsDataSet;
            try
            {
                // Only active roles and their permission rows are loaded. An inactive role is
                // therefore not found by the authorization checks.
                resultsDataSet = this.RetrieveProjectRoles(true);

                //Now get the project role permissions as well - order by artifact type
                SelectCommand = "SELECT" +
                    "		PROJECT_ROLE_ID, ARTIFACT_TYPE_ID, PERMISSION_ID" +
                    " FROM" +
                    "		TST_PROJECT_ROLE_PERMISSION " +
                    " ORDER BY" +
                    "	PROJECT_ROLE_ID, ARTIFACT_TYPE_ID";

                Fill(resultsDataSet, "ProjectRolePermission");
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(METHOD_NAME, exception);
                Logger.Flush();
                throw exception;
            }

            Logger.LogExitingEvent(METHOD_NAME);
            return resultsDataSet;
        }

        /// <summary>
        /// Retrieves the entire set of project roles
        /// </summary>
        /// <returns>Dataset of project roles</returns>
        public ProjectData RetrieveProjectRoles(bool activeOnly)
        {
            ProjectData resultsDataSet = new ProjectData();
            Logger.LogEnteringEvent("Branonor.ElsaLix.Business.Project::RetrieveProjectRoles");
            try
            {
                SelectCommand = "SELECT" +
                    "	PROJECT_ROLE_ID, NAME, DESCRIPTION, ADMIN_YN, ACTIVE_YN, DOCUMENTS_ADD_YN, DOCUMENTS_EDIT_YN, DOCUMENTS_DELETE_YN, DISCUSSIONS_ADD_YN, SOURCE_CODE_VIEW_YN" +
                    " FROM" +
                    "	TST_PROJECT_ROLE ";

                // With activeOnly false, inactive roles are included as well.
                if (activeOnly)
                {
                    SelectCommand += "WHERE ACTIVE_YN = 'Y' ";
                }

                SelectCommand += "ORDER BY PROJECT_ROLE_ID";

                Fill(resultsDataSet, "ProjectRole");
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Business.Project::RetrieveProjectRoles", exception);
                Logger.Flush();
                throw exception;
            }

            Logger.LogExitingEvent("Branonor.ElsaLix.Business.Project::RetrieveProjectRoles");
            return resultsDataSet;
        }

        /// <summary>
        /// Retrieves the resource information for a particular release
        /// </summary>
        /// <param name="projectId">The ID of the project the release belongs to</param>
        /// <param name="releaseId">The ID of the release, or -1 for the whole project</param>
        /// <returns>Dataset of project resources</returns>
        public ProjectData RetrieveResources(int projectId, int releaseId)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Business.Project::RetrieveResources");
            ProjectData resultsDataSet = new ProjectData();
            try
            {
                if (releaseId == -1)
                {
                    //Rollup all incidents assigned to the selected staff, based on project
                    SelectCommand = "SELECT" +
                        "	PROJECT_ID, USER_ID, MIN(PROJECT_ROLE_ID) AS PROJECT_ROLE_ID, MIN(FULL_NAME) AS FULL_NAME, MIN(PROJECT_ROLE_NAME) AS PROJECT_ROLE_NAME, ISNULL(SUM(INCIDENT_EFFORT),0) AS INCIDENT_EFFORT, ISNULL(SUM(TASK_EFFORT),0) AS TASK_EFFORT, 0 AS TOTAL_EFFORT, 0 AS REMAINING_EFFORT, 'N' AS OVERRUN_YN" +
                        " FROM" +
                        "	VW_PROJECT_RESOURCES" +
                        " WHERE" +
                        "	PROJECT_ID = " + projectId.ToString() +
                        " GROUP BY" +
                        " PROJECT_ID, USER_ID" +
                        " ORDER BY FULL_NAME";
                }
                else
                {
                    //First, get the list of release IDs under the selected release/iteration
                    Release releaseObject = new Release();
                    // The release and its iterations are rolled up together. The returned list is
                    // pasted straight into the IN clause.
                    string releaseList = releaseObject.GetSelfAndIterationList(projectId, releaseId, false);

                    //Rollup all incidents assigned to the selected staff, restricted to the release IDs retrieved
                    SelectCommand = "SELECT" +
                        "	PROJECT_ID, USER_ID, MIN(PROJECT_ROLE_ID) AS PROJECT_ROLE_ID, MIN(FULL_NAME) AS FULL_NAME, MIN(PROJECT_ROLE_NAME) AS PROJECT_ROLE_NAME, ISNULL(SUM(INCIDENT_EFFORT),0) AS INCIDENT_EFFORT, ISNULL(SUM(TASK_EFFORT),0) AS TASK_EFFORT, 0 AS TOTAL_EFFORT, 0 AS REMAINING_EFFORT, 'N' AS OVERRUN_YN" +
                        " FROM" +
                        "	VW_PROJECT_RESOURCES_RELEASE_ROLLUP" +
                        " WHERE" +
                        "	PROJECT_ID = " + projectId +
                        " AND" +
                        "    RELEASE_ID IN (" + releaseList + ")" +
                        " GROUP BY" +
                        " PROJECT_ID, USER_ID" +
                        " ORDER BY FULL_NAME";
                }

                Fill(resultsDataSet, "ProjectResources");

                //Now retrieve the project planned and required fields
                ProjectData projectDataSet = this.RetrieveById(projectId);
                // A value of -1 means there is no planned effort. It stays -1 for the whole
                // project, and also when the release ID does not exist, and then ResourceEffort,
                // overrun and remaining are all left unset.
                int plannedEffort = -1;

                //Calculate the planned effort if required
                if (releaseId != -1)
                {
                    Release releaseObject = new Release();
                    try
                    {
                        ReleaseData releaseDataSet = releaseObject.RetrieveById(0, projectId, releaseId, false);
                        ReleaseData.ReleaseRow releaseRow = releaseDataSet.Release[0];
                        int daysPerWeek = projectDataSet.Project[0].WorkingDays;
                        int hoursPerDay = projectDataSet.Project[0].WorkingHours;
                        int nonWorkingHoursPerMonth = projectDataSet.Project[0].NonWorkingHours;

                        // Planned effort comes from the release's start and end dates and the
                        // project's working days, hours and non-working hours. The same value is
                        // applied to every resource row.
                        plannedEffort = Release.CalculatePlannedEffort(
                            releaseRow.StartDate,
                            releaseRow.EndDate,
                            1,
                            daysPerWeek,
                            hoursPerDay,
                            nonWorkingHoursPerMonth,
                            0);
                    }
                    catch (ArtifactNotExistsException)
                    {
                        //Just means the release passed doesn't exist, we ignore this, planned effort remains -1
                    }
                }
                //Go through each row and calculate the various fields
                foreach (ProjectData.ProjectResourcesRow resourceRow in resultsDataSet.ProjectResources)
                {
                    //Planned effort is the same for all
                    if (plannedEffort != -1)
                    {
                        resourceRow.ResourceEffort = plannedEffort;
                    }

                    //Total is just the sum of the various incident/task efforts
                    if (projectDataSet.Project[0].EffortTasksYn == "Y")
                    {
                        resourceRow.TotalEffort += resourceRow.TaskEffort;
                    }
                    if (projectDataSet.Project[0].EffortIncidentsYn == "Y")
                    {
                        resourceRow.TotalEffort += resourceRow.IncidentEffort;
                    }

                    //Overrun/remaining
                    if ((resourceRow.TotalEffort > plannedEffort) && plannedEffort != -1)
                    {
                        resourceRow.OverrunYn = "Y";
                    }
                    if (plannedEffort != -1)
                    {
                        resourceRow.RemainingEffort = plannedEffort - resourceRow.TotalEffort;
                    }
                }

				//Need to accept changes so that the new calculated columns can be accessed
				resultsDataSet.AcceptChanges();

            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Business.Project::RetrieveResources", exception);
                Logger.Flush();
                throw exception;
            }

            Logger.LogExitingEvent("Branonor.ElsaLix.Business.Project::RetrieveResources");
            return resultsDataSet;
        }

        /// <summary>
        /// Calcualtes the resource progress values
        /// </summary>
        /// <param name="resourceRow">The row to extract resource info from</param>
        /// <param name="percentGreen">Returns the percentage of complete tasks</param>
        /// <param name="percentRed">Returns the percentage of blocked tasks</param>
        /// <param name="percentYellow">Returns the percentage of in-progress tasks</param>
        /// <param name="percentGray">Returns the percentage of remaining tasks</param>
        /// <returns>The tooltip text</returns>
        public static string CalculateResourceProgress(ProjectData.ProjectResourcesRow resourceRow, out int percentGreen, out int percentRed, out int percentYellow, out int percentGray)
        {
            //Default values
            percentGreen = 0;
            percentRed = 0;
            percentYellow = 0;
            percentGray = 100;
            string tip = "";

			//Not applicable to incident only rows
			if (resourceRow.IsResourceEffortNull())
			{
				return tip;
			}

            //Work out the percentage green
            decimal overallPercentageAllocation = ((decimal)resourceRow.TotalEffort / (decimal)resourceRow.ResourceEffort) * 100M;

			//Need to record overrun
			if (overallPercentageAllocation > 100)
			{
				percentRed = 100;
				percentGray = 0;
			}
			else
			{
				// The cast truncates the fraction, so 66.7 becomes 66 green and 34 gray. The tip
				// text rounds instead and shows 67.
				percentGreen = (int)(overallPercentageAllocation);
				percentGray = 100 - percentGreen;
			}

			tip = overallPercentageAllocation.ToString("0") + "% " + GlobalResources.General.Project_ResourceAllocated;

            return tip;
        }

        /// <summary>
        /// Retrieves the various users that are team members of a project
        /// </summary>
        /// <returns>Dataset of users</returns>
        public ProjectData RetrieveUserMembershipById(int projectId)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Business.Project::RetrieveUserMembershipById");
            ProjectData resultsDataSet = new ProjectData();
            try
            {
                //Build up the command to get the list of project users
                SelectCommand = "SELECT" +
                    "	PRU.PROJECT_ID, PRU.USER_ID, PRU.PROJECT_ROLE_ID, PRJ.NAME AS PROJECT_NAME, (RTRIM(USR.FIRST_NAME + ' ' + ISNULL(USR.MIDDLE_INITIAL,'')) + ' ' + USR.LAST_NAME) AS FULL_NAME, USR.USER_NAME, PRR.NAME AS PROJECT_ROLE_NAME," +
                    "	USR.FIRST_NAME, USR.MIDDLE_INITIAL, USR.LAST_NAME, USR.LDAP_DN, USR.EMAIL_ADDRESS, USR.ADMIN_YN, USR.ACTIVE_YN" +
                    " FROM" +
                    "	TST_PROJECT PRJ INNER JOIN TST_PROJECT_USER PRU ON" +
                    "		PRJ.PROJECT_ID = PRU.PROJECT_ID INNER JOIN TST_USER USR ON" +
                    "		PRU.USER_ID = USR.USER_ID INNER JOIN TST_PROJECT_ROLE PRR ON" +
                    "		PRU.PROJECT_ROLE_ID = PRR.PROJECT_ROLE_ID" +
                    " WHERE" +
                    "	PRU.PROJECT_ID = " + projectId.ToString() +
                    " ORDER BY" +
                    "	FULL_NAME ";

                Fill(resultsDataSet, "ProjectUser");
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Business.Project::RetrieveUserMembershipById", exception);
                Logger.Flush();
                throw exception;
            }

            Logger.LogExitingEvent("Branonor.ElsaLix.Business.Project::RetrieveUserMembershipById");
            return resultsDataSet;
        }

        /// <summary>
        /// Retrieves the active projects that a user is a team member of
        /// </summary>
        /// <returns>Dataset of project memberships</returns>
        public ProjectData RetrieveProjectMembershipForUser(int userId)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Business.Project::RetrieveProjectMembershipForUser");
            ProjectData resultsDataSet = new ProjectData();
            try
            {
                //Build up the command to get the list of project users
                SelectCommand = "SELECT" +
                    "	PRU.PROJECT_ID, PRU.USER_ID, PRU.PROJECT_ROLE_ID, PRJ.NAME AS PROJECT_NAME, (RTRIM(USR.FIRST_NAME + ' ' + ISNULL(USR.MIDDLE_INITIAL,'')) + ' ' + USR.LAST_NAME) AS FULL_NAME, USR.USER_NAME, PRR.NAME AS PROJECT_ROLE_NAME," +
                    "	USR.FIRST_NAME, USR.MIDDLE_INITIAL, USR.LAST_NAME, USR.LDAP_DN, USR.EMAIL_ADDRESS, USR.ADMIN_YN, USR.ACTIVE_YN" +
                    " FROM" +
                    "	TST_PROJECT PRJ INNER JOIN TST_PROJECT_USER PRU ON" +
                    "		PRJ.PROJECT_ID = PRU.PROJECT_ID INNER JOIN TST_USER USR ON" +
                    "		PRU.USER_ID = USR.USER_ID INNER JOIN TST_PROJECT_ROLE PRR ON" +
                    "		PRU.PROJECT_ROLE_ID = PRR.PROJECT_ROLE_ID" +
                    " WHERE" +
                    "	PRU.USER_ID = " + userId.ToString() + " AND" +
                    "	PRJ.ACTIVE_YN = 'Y'" +
                    " ORDER BY" +
                    "	PROJECT_NAME ";

                Fill(resultsDataSet, "ProjectUser");
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Business.Project::RetrieveProjectMembershipForUser", exception);
                Logger.Flush();
                throw exception;
            }

            Logger.LogExitingEvent("Branonor.ElsaLix.Business.Project::RetrieveProjectMembershipForUser");
            return resultsDataSet;
        }

        /// <summary>
        /// Retrieves the a user's membership for a particular project
        /// </summary>
        /// <param name="projectId">The ID of the project</param>
        /// <param name="userId">The ID of the user</param>
        /// <returns>Dataset of users</returns>
        /// <remarks>Useful method to get the role for a particular user in a project, just
        /// use the first row returned (if any)</remarks>
        public ProjectData RetrieveUserMembershipById(int projectId, int userId)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Business.Project::RetrieveUserMembershipById");
            ProjectData resultsDataSet = new ProjectData();
            try
            {
                //Build up the command to get the list of project users
                SelectCommand = "SELECT" +
                    "	PROJECT_ID, USER_ID, PROJECT_ROLE_ID, PROJECT_NAME, FULL_NAME, USER_NAME, PROJECT_ROLE_NAME," +
                    "	FIRST_NAME, MIDDLE_INITIAL, LAST_NAME, LDAP_DN, EMAIL_ADDRESS, ADMIN_YN, ACTIVE_YN" +
                    " FROM" +
                    "	VW_PROJECT_USER" +
                    " WHERE" +
                    "	PROJECT_ID = " + projectId.ToString() +
                    " AND" +
                    "	USER_ID = " + userId.ToString() +
                    " ORDER BY" +
                    "	FULL_NAME ";

                Fill(resultsDataSet, "ProjectUser");
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Business.Project::RetrieveUserMembershipById", exception);
                Logger.Flush();
                throw exception;
            }

            Logger.LogExitingEvent("Branonor.ElsaLix.Business.Project::RetrieveUserMembershipById");
            return resultsDataSet;
        }

        /// <summary>
        /// Retrieves the list of projects that a user is a member of
        /// </summary>
        /// <param name="userId">The ID of the user</param>
        /// <returns>Dateset containing list of projects</returns>
        public ProjectData RetrieveForUser(int userId)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Business.Project::RetrieveForUser");

            ProjectData resultsDataSet = new ProjectData();
            try
            {
                //Get the list of projects the user is a member of
                SelectCommand = "SELECT" +
                        "	PROJECT_ID, PROJECT_GROUP_ID, NAME, DESCRIPTION, WEBSITE, CREATION_DATE, ACTIVE_YN," +
                        "        WORKING_HOURS, WORKING_DAYS, NON_WORKING_HOURS, TIME_TRACK_INCIDENTS_YN, TIME_TRACK_TASKS_YN, EFFORT_INCIDENTS_YN, EFFORT_TASKS_YN," +
                        "        TASKS_AUTO_CREATE_YN, REQ_DEFAULT_EFFORT, TASK_DEFAULT_EFFORT, PROJECT_GROUP_NAME" +
                        " FROM" +
                        "	VW_PROJECT_USERS" +
                        " WHERE" +
                        "	USER_ID = " + userId.ToString() +
                        " ORDER BY NAME ASC";
                Fill(resultsDataSet, "Project");
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Business.Project::RetrieveForUser", exception);
                Logger.Flush();
                throw exception;
            }

            Logger.LogExitingEvent("Branonor.ElsaLix.Business.Project::RetrieveForUser");
            return resultsDataSet;
        }

        /// <summary>
        /// Inserts a new project role type
        /// </summary>
        /// <param name="name">The project role name</param>
        /// <param name="description">The project role description</param>
        /// <param name="admin">Whether this role has all permissions</param>
        /// <param name="active">Whether the role is active</param>
        /// <param name="documentsAdd">Can users with this role add documents</param>
        /// <param name="documentsEdit">Can users with this role edit documents</param>
        /// <param name="documentsDelete">Can users with this role delete documents</param>
        /// <param name="discussionsAdd">Can users with this role create (but not edit/delete) their own discussions</param>
        /// <param name="sourceCodeView">Can users with this role view source code</param>
        /// <returns>The ID of the new project role</returns>
        /// <remarks>
        /// Creates a new role type which can then be assigned cell by cell
        /// </remarks>
        public int InsertProjectRole(
            string name,
            string description,
            bool admin,
            bool active,
            bool documentsAdd,
            bool documentsEdit,
            bool documentsDelete,
            bool discussionsAdd,
            bool sourceCodeView
            )
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Business.Project::InsertProjectRole");
            ProjectData resultsDataSet = new ProjectData();
            int projectRoleId = -1;

            try
            {
                //Insert a new row into the data table normally
                string dbAdmin = (admin) ? "Y" : "N";
                string dbActive = (active) ? "Y" : "N";
                string dbDocumentsAdd = (documentsAdd) ? "Y" : "N";
                string dbDocumentsEdit = (documentsEdit) ? "Y" : "N";
                string dbDocumentsDelete = (documentsDelete) ? "Y" : "N";
                string dbDiscussionsAdd = (discussionsAdd) ? "Y" : "N";
                string dbSourceViewCode = (sourceCodeView) ? "Y" : "N";

                //Add the new row to the project role data table
                ProjectData.ProjectRoleRow newRow = resultsDataSet.ProjectRole.AddProjectRoleRow(
                    name,
                    description,
                    dbAdmin,
                    dbActive,
                    dbDocumentsAdd,
                    dbDocumentsEdit,
                    dbDocumentsDelete,
                    dbDiscussionsAdd,
                    dbSourceViewCode
                    );
                //Remove the description if empty but needs to be set to null rather than an empty string
                if (description == "")
                {
                    newRow.SetDescriptionNull();
                }

                //Select the insert command
                Clear();

                //Add the various properties
                PropertyItems.Add(new DataAccessProperty("Name", DataAccessProperty.DataAccessPropertyType.InsertData));
                PropertyItems.Add(new DataAccessProperty("Description", DataAccessProperty.DataAccessPropertyType.InsertData));
                PropertyItems.Add(new DataAccessProperty("AdminYn", DataAccessProperty.DataAccessPropertyType.InsertData));
                PropertyItems.Add(new DataAccessProperty("ActiveYn", DataAccessProperty.DataAccessPropertyType.InsertData));
                PropertyItems.Add(new DataAccessProperty("DocumentsAddYn", DataAccessProperty.DataAccessPropertyType.InsertData));
                PropertyItems.Add(new DataAccessProperty("DocumentsEditYn", DataAccessProperty.DataAccessPropertyType.InsertData));
                PropertyItems.Add(new DataAccessProperty("DocumentsDeleteYn", DataAccessProperty.DataAccessPropertyType.InsertData));
                PropertyItems.Add(new DataAccessProperty("DiscussionsAddYn", DataAccessProperty.DataAccessPropertyType.InsertData));
                PropertyItems.Add(new DataAccessProperty("SourceCodeViewYn", DataAccessProperty.DataAccessPropertyType.InsertData));
                PropertyItems.Add(new DataAccessProperty("ProjectRoleId", DataAccessProperty.DataAccessPropertyType.InsertKey));

                //Make the changes
                Insert(resultsDataSet, "ProjectRole");

                // The new ID is only available after Insert has written the generated key back
                // into the row.
                projectRoleId = newRow.ProjectRoleId;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Business.Project::InsertProjectRole", exception);
                Logger.Flush();
                throw exception;
            }

            Logger.LogExitingEvent("Branonor.ElsaLix.Business.Project::InsertProjectRole");
            return projectRoleId;
        }

        /// <summary>
        /// Updates a project role type and its permissions
        /// </summary>
        /// <param name="projectRoleDataSet">The project role dataset to update</param>
        /// <remarks>
        /// Also reloads the cached role permissions used for authorization
        /// </remarks>
        public void UpdateProjectRole(ProjectData projectRoleDataSet)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Business.Project::UpdateProjectRole");

            try
            {
                Clear();

                //Add the various properties
                PropertyItems.Add(new DataAccessProperty("Name", DataAccessProperty.DataAccessPropertyType.UpdateData));
                PropertyItems.Add(new DataAccessProperty("Description", DataAccessProperty.DataAccessPropertyType.UpdateData));
                PropertyItems.Add(new DataAccessProperty("AdminYn", DataAccessProperty.DataAccessPropertyType.UpdateData));
                PropertyItems.Add(new DataAccessProperty("ActiveYn", DataAccessProperty.DataAccessPropertyType.UpdateData));
                PropertyItems.Add(new DataAccessProperty("DocumentsAddYn", DataAccessProperty.DataAccessPropertyType.UpdateData));
                PropertyItems.Add(new DataAccessProperty("DocumentsEditYn", DataAccessProperty.DataAccessPropertyType.UpdateData));
                PropertyItems.Add(new DataAccessProperty("DocumentsDeleteYn", DataAccessProperty.DataAccessPropertyType.UpdateData));
                PropertyItems.Add(new DataAccessProperty("DiscussionsAddYn", DataAccessProperty.DataAccessPropertyType.UpdateData));
                PropertyItems.Add(new DataAccessProperty("SourceCodeViewYn", DataAccessProperty.DataAccessPropertyType.UpdateData));
                PropertyItems.Add(new DataAccessProperty("ProjectRoleId", DataAccessProperty.DataAccessPropertyType.UpdateKey));

                //Make the changes
                Update(projectRoleDataSet, "ProjectRole", ArtifactType.None, -1, null, false, false, null);

                //Make the changes to the permissions
                Clear();
                this.UpdateCustomCommand = "GENERIC_DO_NOTHING";    //Need to explicitly request since others map to it
                PropertyItems.Add(new DataAccessProperty("ProjectRoleId", DataAccessProperty.DataAccessPropertyType.InsertData));
                PropertyItems.Add(new DataAccessProperty("ArtifactTypeId", DataAccessProperty.DataAccessPropertyType.InsertData));
                PropertyItems.Add(new DataAccessProperty("PermissionId", DataAccessProperty.DataAccessPropertyType.InsertData));
                PropertyItems.Add(new DataAccessProperty("ProjectRoleId", DataAccessProperty.DataAccessPropertyType.DeleteKey));
                PropertyItems.Add(new DataAccessProperty("ArtifactTypeId", DataAccessProperty.DataAccessPropertyType.DeleteKey));
                PropertyItems.Add(new DataAccessProperty("PermissionId", DataAccessProperty.DataAccessPropertyType.DeleteKey));
                // Save inserts the added permission rows and deletes the removed ones in the
                // dataset. Existing rows are not updated.
                Save(projectRoleDataSet, "ProjectRolePermission");

                //Reload the authorization dataset since the project role permissions may have changed
                authorizedProjectRoleDataSet = this.RetrieveRolePermissions();
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Business.Project::UpdateProjectRole", exception);
                Logger.Flush();
                throw exception;
            }

            Logger.LogExitingEvent("Branonor.ElsaLix.Business.Project::UpdateProjectRole");
        }

        /// <summary>
        /// Deletes a project role type (and its associated permissions)
        /// </summary>
        /// <param name="projectRoleId">The ID of the project role to delete</param>
        /// <remarks>
        /// Deletes a project role, if its one of the defaults will throw an exception
        /// </remarks>
        public void DeleteProjectRole(int projectRoleId)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Business.Project::DeleteProjectRole");
            try
            {
                //Make sure that it isn't one of the default project roles
                if (projectRoleId == ProjectRoleProjectOwner || projectRoleId == ProjectRoleManager ||
                    projectRoleId == ProjectRoleDeveloper || projectRoleId == ProjectRoleTester ||
                    projectRoleId == ProjectRoleObserver || projectRoleId == ProjectRoleIncidentUser)
                {
                    throw new ProjectRoleNotDeletableException("You cannot delete one of the default project roles");
                }

                Clear();

                //Select the special SPROC
                DeleteCustomCommand = "PROJECT_DELETE_PROJECT_ROLE";

                //First the main Project Role
                PropertyItems.Add(new DataAccessProperty("ProjectRoleId", DataAccessProperty.DataAccessPropertyType.DeleteKey, projectRoleId));
                Delete("http://www.branonor.com/ElsaLix/DataSets/ProjectDataSet.xsd", "ProjectRole");
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Business.Project::DeleteProjectRole", exception);
                Logger.Flush();
                throw exception;
            }

            Logger.LogExitingEvent("Branonor.ElsaLix.Business.Project::DeleteProjectRole");
        }

        /// <summary>
        /// Deletes a project and all of its associations
        /// </summary>
        /// <param name="userId">The user performing the action</param>
        /// <param name="projectId">The ID of the project to delete</param>
        /// <param name="updateBackgroundProcessStatus">If a delegate is supplied, will be called with progress intervals</param>
        /// <remarks>
        /// Deletes a project and all its associations: requirements, traces, defects, tests, test runs
        /// </remarks>
        public void Delete(int userId, int projectId, UpdateBackgroundProcessStatus updateBackgroundProcessStatus = null)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Business.Project::Delete");

            try
            {
				//Step 1) First Instance - Delete the external datamappings

				if (updateBackgroundProcessStatus != null)
				{
					updateBackgroundProcessStatus(0, GlobalResources.Messages.Project_Delete_DataMappings);
				}
				// Data mappings go first, and the progress values run from 0 to 100 in the step
				// order used below.
				ExecuteNonQuery("DELETE FROM TST_DATA_SYNC_CUSTOM_PROPERTY_VALUE_MAPPING WHERE PROJECT_ID = " + projectId, false);
				ExecuteNonQuery("DELETE FROM TST_DATA_SYNC_CUSTOM_PROPERTY_MAPPING WHERE PROJECT_ID = " + projectId, false);

				//Step 2) Second Instance - Delete the attachments

				if (updateBackgroundProcessStatus != null)
				{
					updateBackgroundProcessStatus(10, GlobalResources.Messages.Project_Delete_Attachments);
				}
				Attachment attachmentObj = new Attachment();
                attachmentObj.DeleteAllProjectAttachmentInfo(projectId);

                //Step 3) Third Instance - Delete all incidents and resolutions
                //Data source, artifact type Incident = 3
                ExecuteNonQuery("DELETE FROM TST_ARTIFACT_LINK WHERE SOURCE_ARTIFACT_TYPE_ID = 3 AND SOURCE_ARTIFACT_ID IN (SELECT INCIDENT_ID FROM TST_INCIDENT WHERE PROJECT_ID = " + projectId + ")", false);

                //Data source, artifact type Incident = 3
                ExecuteNonQuery("DELETE FROM TST_ARTIFACT_LINK WHERE DEST_ARTIFACT_TYPE_ID = 3 AND DEST_ARTIFACT_ID IN (SELECT INCIDENT_ID FROM TST_INCIDENT WHERE PROJECT_ID = " + projectId + ")", false);

                // Resolutions are deleted before the incidents they belong to, because the
                // subquery needs the incident rows to still exist.
                ExecuteNonQuery("DELETE FROM TST_INCIDENT_RESOLUTION WHERE INCIDENT_ID IN (SELECT INCIDENT_ID FROM TST_INCIDENT WHERE PROJECT_ID = " + projectId + ")", false);

                ExecuteNonQuery("DELETE FROM TST_INCIDENT WHERE PROJECT_ID = " + projectId, false);

                //Step 4) Fourth Instance - Delete the associations and all test runs
                if (updateBackgroundProcessStatus != null)
                {
                    updateBackgroundProcessStatus(20, GlobalResources.Messages.Project_Delete_Associations);
                }

                //Data source, artifact type Incident = 3
                ExecuteNonQuery("DELETE FROM TST_ARTIFACT_LINK WHERE SOURCE_ARTIFACT_TYPE_ID = 3 AND SOURCE_ARTIFACT_ID IN (SELECT INCIDENT_ID FROM TST_INCIDENT WHERE PROJECT_ID = " + projectId + ")", false);

                //Data source, artifact type Incident = 3
                ExecuteNonQuery("DELETE FROM TST_ARTIFACT_LINK WHERE DEST_ARTIFACT_TYPE_ID = 3 AND DEST_ARTIFACT_ID IN (SELECT INCIDENT_ID FROM TST_INCIDENT WHERE PROJECT_ID = " + projectId + ")", false);

                if (updateBackgroundProcessStatus != null)
                {
                    updateBackgroundProcessStatus(30, GlobalResources.Messages.Project_Delete_TestRuns);
                }
                // Test run steps come before their runs, and runs come before the test cases they
                // reference. Each subquery depends on the parent rows still being present.
                ExecuteNonQuery("DELETE FROM TST_TEST_RUN_STEP WHERE TEST_RUN_ID IN (SELECT TEST_RUN_ID FROM TST_TEST_RUN WHERE TEST_CASE_ID IN (SELECT TEST_CASE_ID FROM TST_TEST_CASE WHERE PROJECT_ID = " + projectId + "))", false);

                ExecuteNonQuery("DELETE FROM TST_TEST_RUN WHERE TEST_CASE_ID IN (SELECT TEST_CASE_ID FROM TST_TEST_CASE WHERE PROJECT_ID = " + projectId + ")", false);

                ExecuteNonQuery("DELETE FROM TST_TEST_RUNS_PENDING WHERE PROJECT_ID = " + projectId, false);

				//Step 5) Fifth instance - Delete test sets and mappings
				if (updateBackgroundProcessStatus != null)
				{
					updateBackgroundProcessStatus(40, GlobalResources.Messages.Project_Delete_TestSets);
				}
				// Parameter rows are deleted first, then the test case mappings, then the set
				// users, and the sets themselves last. Each step selects its rows through the
				// parent table.
				ExecuteNonQuery("DELETE FROM TST_TEST_SET_TEST_CASE_PARAMETER WHERE TEST_SET_TEST_CASE_ID IN (SELECT TEST_SET_TEST_CASE_ID FROM TST_TEST_SET_TEST_CASE WHERE TEST_SET_ID IN (SELECT TEST_SET_ID FROM TST_TEST_SET WHERE PROJECT_ID = " + projectId + "))", false);

				ExecuteNonQuery("DELETE FROM TST_TEST_SET_TEST_CASE WHERE TEST_SET_ID IN (SELECT TEST_SET_ID FROM TST_TEST_SET WHERE PROJECT_ID = " + projectId + ")", false);

				ExecuteNonQuery("DELETE FROM TST_TEST_SET_USER WHERE TEST_SET_ID IN (SELECT TEST_SET_ID FROM TST_TEST_SET WHERE PROJECT_ID = " + projectId + ")", false);

				ExecuteNonQuery("DELETE FROM TST_TEST_SET WHERE PROJECT_ID = " + projectId, false);

				//Step 6) Sixth instance - Delete test cases and mappings
				if (updateBackgroundProcessStatus != null)
				{
					updateBackgroundProcessStatus(50, GlobalResources.Messages.Project_Delete_TestCases);
				}
				// Step parameters come before steps, and every mapping table comes before
				// TST_TEST_CASE itself, because they are all selected through that table.
				ExecuteNonQuery("DELETE FROM TST_TEST_STEP_PARAMETER WHERE TEST_STEP_ID IN (SELECT TEST_STEP_ID FROM TST_TEST_STEP WHERE TEST_CASE_ID IN (SELECT TEST_CASE_ID FROM TST_TEST_CASE WHERE PROJECT_ID = " + projectId + "))", false);

                ExecuteNonQuery("DELETE FROM TST_TEST_STEP WHERE TEST_CASE_ID IN (SELECT TEST_CASE_ID FROM TST_TEST_CASE WHERE PROJECT_ID = " + projectId + ")", false);

				ExecuteNonQuery("DELETE FROM TST_TEST_CASE_PARAMETER WHERE TEST_CASE_ID IN (SELECT TEST_CASE_ID FROM TST_TEST_CASE WHERE PROJECT_ID = " + projectId + ")", false);

				ExecuteNonQuery("DELETE FROM TST_REQUIREMENT_TEST_CASE WHERE TEST_CASE_ID IN (SELECT TEST_CASE_ID FROM TST_TEST_CASE WHERE PROJECT_ID = " + projectId + ")", false);

                ExecuteNonQuery("DELETE FROM TST_RELEASE_TEST_CASE WHERE TEST_CASE_ID IN (SELECT TEST_CASE_ID FROM TST_TEST_CASE WHERE PROJECT_ID = " + projectId + ")", false);

				ExecuteNonQuery("DELETE FROM TST_TEST_CASE_USER WHERE TEST_CASE_ID IN (SELECT TEST_CASE_ID FROM TST_TEST_CASE WHERE PROJECT_ID = " + projectId + ")", false);

				ExecuteNonQuery("DELETE FROM TST_TEST_CASE WHERE PROJECT_ID = " + projectId, false);

				//Step 7) Seventh instance - Delete requirements and mappings
				if (updateBackgroundProcessStatus != null)
				{
					updateBackgroundProcessStatus(60, GlobalResources.Messages.Project_Delete_Requirements);
				}
                // In TST_ARTIFACT_LINK, artifact type 1 is used here for requirements. Links where
                // the requirement is the source and links where it is the destination are both
                // removed.
                ExecuteNonQuery("DELETE FROM TST_ARTIFACT_LINK WHERE SOURCE_ARTIFACT_TYPE_ID = 1 AND SOURCE_ARTIFACT_ID IN (SELECT REQUIREMENT_ID FROM TST_REQUIREMENT WHERE PROJECT_ID = " + projectId + ")", false);
                ExecuteNonQuery("DELETE FROM TST_ARTIFACT_LINK WHERE DEST_ARTIFACT_TYPE_ID = 1 AND DEST_ARTIFACT_ID IN (SELECT REQUIREMENT_ID FROM TST_REQUIREMENT WHERE PROJECT_ID = " + projectId + ")", false);

                ExecuteNonQuery("DELETE FROM TST_REQUIREMENT_TEST_CASE WHERE REQUIREMENT_ID IN (SELECT REQUIREMENT_ID FROM TST_REQUIREMENT WHERE PROJECT_ID = " + projectId + ")", false);

				ExecuteNonQuery("DELETE FROM TST_REQUIREMENT_USER WHERE REQUIREMENT_ID IN (SELECT REQUIREMENT_ID FROM TST_REQUIREMENT WHERE PROJECT_ID = " + projectId + ")", false);

				ExecuteNonQuery("DELETE FROM TST_REQUIREMENT WHERE PROJECT_ID = " + projectId, false);

                //Step 8) Eigth instance - Delete releases
                if (updateBackgroundProcessStatus != null)
                {
                    updateBackgroundProcessStatus(70, GlobalResources.Messages.Project_Delete_Releases);
                }
                // Releases are deleted only after test sets, requirements and release mappings are
                // gone. Those tables refer to release IDs.
                ExecuteNonQuery("DELETE FROM TST_RELEASE WHERE PROJECT_ID = " + projectId, false);

                //Step 9) Ninth instance - Delete hosts
                ExecuteNonQuery("DELETE FROM TST_AUTOMATION_HOST WHERE PROJECT_ID = " + projectId, false);

				//Step 10) Tenth instance - Delete incident types and workflows
				if (updateBackgroundProcessStatus != null)
				{
					updateBackgroundProcessStatus(80, GlobalResources.Messages.Project_Delete_IncidentWorkflows);
				}
				// Incident types are deleted before the workflows because the types refer to a
				// workflow.
				ExecuteNonQuery("DELETE FROM TST_INCIDENT_TYPE WHERE PROJECT_ID = " + projectId.ToString(), false);
                //Incidents workflows can refer to incident types/statuses across projects, so in order to be able to delete:
                //(1) Set the DefaultYn to N so that the cross-project foreign key doesn't block us
                //(2) Set ActiveYn to N as well just in case it somehow gets set as default later
                //(3) Update all the other workflows, and then delete
                Workflow workflowObj = new Workflow();
                DataSets.WorkflowData workflowDataSet = workflowObj.Retrieve(projectId, false);
                // Each workflow is cleared of its default and active flags and saved before it is
                // deleted. The whole dataset is saved on every pass, so earlier rows that have
                // already been deleted are saved again too.
                for (int i = 0; i < workflowDataSet.Workflow.Count; i++)
                {
                    workflowDataSet.Workflow[i].DefaultYn = "N";
                    workflowDataSet.Workflow[i].ActiveYn = "N";
                    workflowObj.Update(workflowDataSet);
                    workflowObj.Delete(workflowDataSet.Workflow[i].WorkflowId);
                }

				//Step 11) Eleven instance - Delete reports
				if (updateBackgroundProcessStatus != null)
				{
					updateBackgroundProcessStatus(85, GlobalResources.Messages.Project_Delete_Reports);
				}
				ExecuteNonQuery("DELETE FROM TST_REPORT_SAVED WHERE PROJECT_ID = " + projectId.ToString(), false);

                //Make sure we set the last opened project of all users to be null or it will break user deletion!
                ExecuteNonQuery("UPDATE TST_USER SET LAST_OPENED_PROJECT_ID = NULL WHERE LAST_OPENED_PROJECT_ID = " + projectId.ToString(), false);

				//Step 12) Twelfth instance - Delete the project
				if (updateBackgroundProcessStatus != null)
				{
					updateBackgroundProcessStatus(90, GlobalResources.Messages.Project_Delete_Project);
				}
                ExecuteNonQuery("DELETE FROM TST_PROJECT WHERE PROJECT_ID = " + projectId.ToString(), false);

                //Delete the history as well
                History historyObj = new History();
                // History is purged last, under the ID of the project that has just been deleted.
                historyObj.LogPurge(projectId, userId, DataAccess.ArtifactType.Project, projectId, DateTime.Now);

				//Actual completion
				if (updateBackgroundProcessStatus != null)
				{
					updateBackgroundProcessStatus(100, "");
				}
			}
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Business.Project::Delete", exception);
                Logger.Flush();
                // Every failure is rethrown wrapped as "Cannot Delete Project", with the original
                // kept as the inner exception. Steps that already ran are not undone by this
                // method.
                throw new Exception("Cannot Delete Project", exception);
            }

            Logger.LogExitingEvent("Branonor.ElsaLix.Business.Project::Delete");
        }

        /// <summary>
        /// Creates a new project as a copy of an existing one
        /// </summary>
        /// <param name="userId">The user performing the copy</param>
        /// <param name="existingProjectId">The ID of the existing project</param>
        /// <param name="updateBackgroundProcessStatus">A delegate used to update the background processing status</param>
        /// <returns>The ID of the new project</returns>
        public int Copy(int userId, int existingProjectId, UpdateBackgroundProcessStatus updateBackgroundProcessStatus = null)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Business.Project::Copy");

            try
            {
                //First create the shell project
                if (updateBackgroundProcessStatus != null)
                {
                    updateBackgroundProcessStatus(0, GlobalResources.Messages.Project_Copy_CreateShell);
                }

				//Used to convert new/old IDs for requirements, test cases, etc.
				Dictionary<int, int> relatedReqList = new Dictionary<int, int>();
				Dictionary<int, int> relatedTestList = new Dictionary<int, int>();
                Dictionary<int, int> relatedReleaseList = new Dictionary<int, int>();

                ProjectData existingProjectDataSet = this.RetrieveById(existingProjectId);
                if (existingProjectDataSet.Project.Count < 1)
                {
                    //Throw exception
                    throw new ArtifactNotExistsException(String.Format(GlobalResources.Messages.Project_ArtifactNotExists, existingProjectId));
                }

                string name = GlobalResources.General.Global_CopyOf + " " + existingProjectDataSet.Project[0].Name;
                string description = "";
                if (!existingProjectDataSet.Project[0].IsDescriptionNull())
                {
                    description = existingProjectDataSet.Project[0].Description;
                }
                string website = "";
                if (!existingProjectDataSet.Project[0].IsWebsiteNull())
                {
                    website = existingProjectDataSet.Project[0].Website;
                }

                int newProjectId;
                Dictionary<int, int> propertyValueMapping, attachmentFolderMapping, attachmentTypeMapping;
                // CreateFromExisting builds the shell project and returns the lookup maps that the
                // attachment and custom property steps use below.
                newProjectId = this.CreateFromExisting(name, description, website, existingProjectId, out propertyValueMapping, out attachmentFolderMapping, out attachmentTypeMapping);

                //Now copy attachments
                if (updateBackgroundProcessStatus != null)
                {
                    updateBackgroundProcessStatus(10, GlobalResources.Messages.Project_Copy_Attachments);
                }
                Attachment attachmentObject = new Attachment();
                attachmentObject.CopyAllProjectAttachments(existingProjectId, newProjectId, attachmentFolderMapping, attachmentTypeMapping);

                //Now copy the releases
                if (updateBackgroundProcessStatus != null)
                {
                    updateBackgroundProcessStatus(20, GlobalResources.Messages.Project_Copy_Releases);
                }
                Release releaseObj = new Release();
                // Releases are copied first so that relatedReleaseList is complete before
                // requirements and test sets look up their release.
                ReleaseData releaseDataSet = releaseObj.RetrieveByProjectId(0, existingProjectId, false, true, false);
                for (int releaseRowNumber = 0; releaseRowNumber < releaseDataSet.Release.Count; releaseRowNumber++)
                {
                    string releaseDescription = "";
                    if (!releaseDataSet.Release[releaseRowNumber].IsDescriptionNull())
                    {
                        releaseDescription = releaseDataSet.Release[releaseRowNumber].Description;
                    }
                    int existingReleaseId = releaseDataSet.Release[releaseRowNumber].ReleaseId;                    
                    // Releases are inserted in the order they were retrieved, with their indent
                    // level, so the copy keeps the source hierarchy.
                    int newReleaseId = releaseObj.Insert(userId, newProjectId, releaseDataSet.Release[releaseRowNumber].CreatorId, releaseDataSet.Release[releaseRowNumber].Name, releaseDescription, releaseDataSet.Release[releaseRowNumber].VersionNumber, releaseDataSet.Release[releaseRowNumber].IndentLevel, (releaseDataSet.Release[releaseRowNumber].ActiveYn == "Y"), (releaseDataSet.Release[releaseRowNumber].IterationYn == "Y"), releaseDataSet.Release[releaseRowNumber].StartDate, releaseDataSet.Release[releaseRowNumber].EndDate, releaseDataSet.Release[releaseRowNumber].ResourceCount, releaseDataSet.Release[releaseRowNumber].DaysNonWorking);
                    relatedReleaseList.Add(existingReleaseId, newReleaseId);
                    // The summary and expanded flags are not Insert arguments. They are set on the
                    // new row afterwards with a positional update.
                    if (releaseDataSet.Release[releaseRowNumber].SummaryYn == "Y")
                    {
                        ReleaseData releaseTempDataSet = releaseObj.RetrieveById(userId, newProjectId, newReleaseId, false);
                        releaseTempDataSet.Release[0].SummaryYn = "Y";
                        releaseTempDataSet.Release[0].ExpandedYn = "Y";
                        releaseObj.UpdatePositionalData(userId, releaseTempDataSet);
                    }

                    //Copy the attachments
                    attachmentObject.Copy(existingProjectId, ArtifactType.Release, existingReleaseId, newProjectId, newReleaseId);
                }
                //Now copy the requirements
                if (updateBackgroundProcessStatus != null)
                {
                    updateBackgroundProcessStatus(30, GlobalResources.Messages.Project_Copy_Requirements);
                }
                Requirement requirementObj = new Requirement();
                RequirementData requirementDataSet = requirementObj.Retrieve(0, existingProjectId, false);
				for (int reqRowNum = 0; reqRowNum < requirementDataSet.Requirement.Count; reqRowNum++)
				{
					string requirementDescription = "";
					if (!requirementDataSet.Requirement[reqRowNum].IsDescriptionNull())
					{
						requirementDescription = requirementDataSet.Requirement[reqRowNum].Description;
					}
					int importanceId = -1;
					if (!requirementDataSet.Requirement[reqRowNum].IsImportanceIdNull())
					{
						importanceId = requirementDataSet.Requirement[reqRowNum].ImportanceId;
					}
					int ownerId = -1;
					if (!requirementDataSet.Requirement[reqRowNum].IsOwnerIdNull())
					{
						ownerId = requirementDataSet.Requirement[reqRowNum].OwnerId;
					}
                    int releaseId = -1;
                    // TryGetValue leaves releaseId at 0 when it fails, so the value is reset to
                    // -1. A null release also stays -1.
                    if (!requirementDataSet.Requirement[reqRowNum].IsReleaseIdNull() && !relatedReleaseList.TryGetValue(requirementDataSet.Requirement[reqRowNum].ReleaseId, out releaseId))
                    {
                        releaseId = -1;
                    }
                    int plannedEffort = -1;
					if (!requirementDataSet.Requirement[reqRowNum].IsPlannedEffortNull())
					{
						plannedEffort = requirementDataSet.Requirement[reqRowNum].PlannedEffort;
					}
					int reqId = requirementDataSet.Requirement[reqRowNum].RequirementId;
					// A missing importance is passed as -1 cast to the enum, and a missing owner
					// or planned effort as -1.
					int newReqId = requirementObj.Insert(userId, newProjectId, releaseId, requirementDataSet.Requirement[reqRowNum].IndentLevel,
						(Requirement.RequirementScopeLevel)requirementDataSet.Requirement[reqRowNum].ScopeLevelId, 
						requirementDataSet.Requirement[reqRowNum].AuthorId, 
						ownerId, 
						(Requirement.RequirementImportance)importanceId, 
						requirementDataSet.Requirement[reqRowNum].Name, 
						requirementDescription, 
						plannedEffort,
						userId);
					relatedReqList.Add(reqId, newReqId);
                    if (requirementDataSet.Requirement[reqRowNum].SummaryYn == "Y")
                    {
                        RequirementData requirementTempDataSet = requirementObj.RetrieveById(userId, newProjectId, newReqId, false);
                        requirementTempDataSet.Requirement[0].SummaryYn = "Y";
                        requirementTempDataSet.Requirement[0].ExpandedYn = "Y";
                        requirementObj.UpdatePositionalData(userId, requirementTempDataSet);
                    }

                    //Copy the attachments
                    attachmentObject.Copy(existingProjectId, ArtifactType.Requirement, reqId, newProjectId, newReqId);
				}

                //Now go back and re-create the various requirement inter-linkages
                ArtifactLink artifactLinkObject = new ArtifactLink();
                foreach (RequirementData.RequirementRow requirementRow in requirementDataSet.Requirement)
                {
                    ArtifactLinkData artifactLinkDataSet = artifactLinkObject.RetrieveByArtifactId(ArtifactType.Requirement, requirementRow.RequirementId, ArtifactType.Requirement);
                    foreach (ArtifactLinkData.ArtifactLinkRow artifactLinkRow in artifactLinkDataSet.ArtifactLink)
                    {
                        // A requirement link is recreated only when both ends were copied. The new
                        // link's creation time is the time of the copy, not the original time.
                        if (relatedReqList.ContainsKey(requirementRow.RequirementId) && relatedReqList.ContainsKey(artifactLinkRow.ArtifactId))
                        {
                            int newSourceArtifactId = relatedReqList[requirementRow.RequirementId];
                            int newDestArtifactId = relatedReqList[artifactLinkRow.ArtifactId];
                            string comment = "";
                            if (!artifactLinkRow.IsCommentNull())
                            {
                                comment = artifactLinkRow.Comment;
                            }
                            artifactLinkObject.Insert(newProjectId, ArtifactType.Requirement, newSourceArtifactId, ArtifactType.Requirement, newDestArtifactId, artifactLinkRow.CreatorId, comment, DateTime.Now);
                        }
                    }
                }

                //Now copy the test cases
                if (updateBackgroundProcessStatus != null)
                {
                    updateBackgroundProcessStatus(50, GlobalResources.Messages.Project_Copy_TestCases);
                }
                TestCase testObj = new TestCase();
                TestCaseData testDataSet = testObj.Retrieve(0, existingProjectId, false);
                
                //The first pass inserts only the test cases/folders
                for (int testRowNum = 0; testRowNum < testDataSet.TestCase.Count; testRowNum++)
                {
                    string testCaseDescription = "";
                    if (!testDataSet.TestCase[testRowNum].IsDescriptionNull())
                    {
                        testCaseDescription = testDataSet.TestCase[testRowNum].Description;
                    }
                    int ownerId = -1;
                    if (!testDataSet.TestCase[testRowNum].IsOwnerIdNull())
                    {
                        ownerId = testDataSet.TestCase[testRowNum].OwnerId;
                    }
                    int priorityId = -1;
                    if (!testDataSet.TestCase[testRowNum].IsTestCasePriorityIdNull())
                    {
                        priorityId = testDataSet.TestCase[testRowNum].TestCasePriorityId;
                    }
                    int estimatedDuration = -1;
                    if (!testDataSet.TestCase[testRowNum].IsEstimatedDurationNull())
                    {
                        estimatedDuration = testDataSet.TestCase[testRowNum].EstimatedDuration;
                    }

                    int testCaseId = testDataSet.TestCase[testRowNum].TestCaseId;
                    if (testDataSet.TestCase[testRowNum].FolderYn == "Y")
                    {
                        int newTestCaseId = testObj.InsertFolder(userId, newProjectId, testDataSet.TestCase[testRowNum].IndentLevel,
                            testDataSet.TestCase[testRowNum].AuthorId,
                            ownerId,
                            testDataSet.TestCase[testRowNum].Name,
                            testCaseDescription,
                            priorityId);
                        relatedTestList.Add(testCaseId, newTestCaseId);
                    }
                    else
                    {
                        // Only non-folder test cases get attachments and parameters copied.
                        // Folders carry neither here.
                        int newTestCaseId = testObj.Insert(userId, newProjectId, testDataSet.TestCase[testRowNum].IndentLevel,
                            testDataSet.TestCase[testRowNum].AuthorId,
                            ownerId,
                            testDataSet.TestCase[testRowNum].Name,
                            testCaseDescription,
                            (testDataSet.TestCase[testRowNum].ActiveYn == "Y"),
                            priorityId,
                            estimatedDuration,
                            null,
                            null);
                        relatedTestList.Add(testCaseId, newTestCaseId);

                        //Copy the attachments
                        attachmentObject.Copy(existingProjectId, ArtifactType.TestCase, testCaseId, newProjectId, newTestCaseId);

                        //Copy the parameters
                        TestCaseData testTempDataSet = testObj.RetrieveParameters(testCaseId);
                        for (int i = 0; i < testTempDataSet.TestCaseParameter.Count; i++)
                        {
                            string defaultValue = "";
                            if (!testTempDataSet.TestCaseParameter[i].IsDefaultValueNull())
                            {
                                defaultValue = testTempDataSet.TestCaseParameter[i].DefaultValue;
                            }
                            testObj.InsertParameter(newTestCaseId, testTempDataSet.TestCaseParameter[i].Name, defaultValue);
                        }
                    }
                }

                //The second pass first adds the steps then goes back and creates any links
                foreach (KeyValuePair<int, int> testCaseIdPair in relatedTestList)
                {
                    int existingTestCaseId = testCaseIdPair.Key;
                    int newTestCaseId = testCaseIdPair.Value;
                    testDataSet = testObj.RetrieveByIdWithSteps(0, existingTestCaseId, false);
                    for (int testRowNum = 0; testRowNum < testDataSet.TestStep.Count; testRowNum++)
                    {
                        int testStepId = testDataSet.TestStep[testRowNum].TestStepId;
                        if (testDataSet.TestStep[testRowNum].IsLinkedTestCaseIdNull())
                        {
                            string expectedResult = "";
                            if (!testDataSet.TestStep[testRowNum].IsExpectedResultNull())
                            {
                                expectedResult = testDataSet.TestStep[testRowNum].ExpectedResult;
                            }
                            string sampleData = "";
                            if (!testDataSet.TestStep[testRowNum].IsSampleDataNull())
                            {
                                sampleData = testDataSet.TestStep[testRowNum].SampleData;
                            }
                            int newStepId = testObj.InsertStep(userId, newTestCaseId, -1, testDataSet.TestStep[testRowNum].Description, expectedResult, sampleData, false);
                            attachmentObject.Copy(existingProjectId, ArtifactType.TestStep, testStepId, newProjectId, newStepId);
                        }
                        else
                        {
                            int existingLinkedTestCaseId = testDataSet.TestStep[testRowNum].LinkedTestCaseId;
                            int newLinkedTestCaseId;
                            // A step that links to a test case with no copy is dropped. Only
                            // parameter values are carried over to the new link.
                            if (relatedTestList.TryGetValue(existingLinkedTestCaseId, out newLinkedTestCaseId))
                            {
                                Dictionary<string, string> parameters = new Dictionary<string, string>();
                                TestCaseData testTempDataSet = testObj.RetrieveParameterValues(testDataSet.TestStep[testRowNum].TestStepId);
                                for (int i = 0; i < testTempDataSet.TestStepParameter.Count; i++)
                                {
                                    parameters.Add(testTempDataSet.TestStepParameter[i].Name, testTempDataSet.TestStepParameter[i].Value);
                                }
                                testObj.InsertLink(userId, newTestCaseId, -1, newLinkedTestCaseId, parameters);
                            }
                        }
                    }
                }

                //Next the test sets
                if (updateBackgroundProcessStatus != null)
                {
                    updateBackgroundProcessStatus(70, GlobalResources.Messages.Project_Copy_TestSets);
                }
                TestSet testSetObj = new TestSet();
                TestSetData testsetDataSet = testSetObj.Retrieve(0, existingProjectId, false);
                for (int testsetRowNum = 0; testsetRowNum < testsetDataSet.TestSet.Count; testsetRowNum++)
                {
                    string testSetDescription = "";
                    if (!testsetDataSet.TestSet[testsetRowNum].IsDescriptionNull())
                    {
                        testSetDescription = testsetDataSet.TestSet[testsetRowNum].Description;
                    }
					int ownerId = -1;
					if (!testsetDataSet.TestSet[testsetRowNum].IsOwnerIdNull())
					{
						ownerId = testsetDataSet.TestSet[testsetRowNum].OwnerId;
					}
					DateTime plannedDate = DataAccess.NullParameterDateTime;
					if (!testsetDataSet.TestSet[testsetRowNum].IsPlannedDateNull())
					{
						plannedDate = testsetDataSet.TestSet[testsetRowNum].PlannedDate;
					}
                    int releaseId = -1;
                    // TryGetValue sets releaseId to 0 on a miss, so it is set back to -1. Folders
                    // never get a release.
                    if (!testsetDataSet.TestSet[testsetRowNum].IsReleaseIdNull() && !relatedReleaseList.TryGetValue(testsetDataSet.TestSet[testsetRowNum].ReleaseId, out releaseId))
                    {
                        releaseId = -1;
                    }
                    // Test sets with no run type are copied as Manual. Every copy starts as
                    // NotStarted, with no automation engine.
                    TestRun.TestRunType testRunTypeId = TestRun.TestRunType.Manual;
                    if (!testsetDataSet.TestSet[testsetRowNum].IsTestRunTypeIdNull())
                    {
                        testRunTypeId = (TestRun.TestRunType)testsetDataSet.TestSet[testsetRowNum].TestRunTypeId;
                    }
                    int? automationEngineId = null;
                    int existingTestSetId = testsetDataSet.TestSet[testsetRowNum].TestSetId;
                    int newTestSetId;
                    if (testsetDataSet.TestSet[testsetRowNum].FolderYn == "Y")
                    {
                        newTestSetId = testSetObj.InsertFolder(userId, newProjectId, testsetDataSet.TestSet[testsetRowNum].IndentLevel,
                            testsetDataSet.TestSet[testsetRowNum].CreatorId,
                            ownerId,
                            testsetDataSet.TestSet[testsetRowNum].Name,
                            testSetDescription,
                            userId);
                    }
                    else
                    {
                        newTestSetId = testSetObj.Insert(userId, newProjectId, testsetDataSet.TestSet[testsetRowNum].IndentLevel,
                            releaseId,
                            testsetDataSet.TestSet[testsetRowNum].CreatorId,
                            ownerId,
                            TestSet.TestSetStatus.NotStarted,
                            testsetDataSet.TestSet[testsetRowNum].Name,
                            testSetDescription,
                            plannedDate,
                            testRunTypeId,
                            automationEngineId,
                            userId);
                    }

                    //Now do the mappings
                    TestSetData testMappingDataSet = testSetObj.RetrieveTestCases(existingTestSetId, false);
                    for (int mappingRow = 0; mappingRow < testMappingDataSet.TestSetTestCase.Count; mappingRow++)
                    {
                        int existingTestCaseId = testMappingDataSet.TestSetTestCase[mappingRow].TestCaseId;
                        int newTestCaseId;
                        // Test cases with no copy are left out of the new set.
                        if (relatedTestList.TryGetValue(existingTestCaseId, out newTestCaseId))
                        {
                            testSetObj.AddTestCase(newProjectId, newTestSetId, newTestCaseId, null, null);
                        }
                    }

                    //Copy attachments
                    attachmentObject.Copy(existingProjectId, ArtifactType.TestSet, existingTestSetId, newProjectId, newTestSetId);
                }

                //Finally copy the mapping
                if (updateBackgroundProcessStatus != null)
                {
                    updateBackgroundProcessStatus(80, GlobalResources.Messages.Project_Copy_Mappings);
                }
                foreach (KeyValuePair<int, int> testCaseIdPair in relatedTestList)
                {
                    int existingTestCaseId = testCaseIdPair.Key;
                    int newTestCaseId = testCaseIdPair.Value;
                    // Requirement and release coverage is rebuilt per test case from the maps.
                    // Items that were not copied are left out, and an empty list is still passed
                    // on.
                    requirementDataSet = requirementObj.RetrieveCoveredByTestCaseId(userId, existingProjectId, existingTestCaseId, false);
                    List<int> newRequirementIds = new List<int>();
                    foreach (RequirementData.RequirementRow requirementRow in requirementDataSet.Requirement)
                    {
                        int existingRequirementId = requirementRow.RequirementId;
                        int newRequirementId;
                        if (relatedReqList.TryGetValue(existingRequirementId, out newRequirementId))
                        {
                            newRequirementIds.Add(newRequirementId);
                        }
                    }
                    requirementObj.AddToTestCase(newProjectId, newTestCaseId, newRequirementIds);

                    //Next add the mappings to releases
                    releaseDataSet = releaseObj.RetrieveMappedByTestCaseId(userId, existingProjectId, existingTestCaseId, false);
                    List<int> newReleaseIds = new List<int>();
                    for (int releaseRow = 0; releaseRow < releaseDataSet.Release.Count; releaseRow++)
                    {
                        int existingReleaseId = releaseDataSet.Release[releaseRow].ReleaseId;
                        int newReleaseId;
                        if (relatedReleaseList.TryGetValue(existingReleaseId, out newReleaseId))
                        {
                            newReleaseIds.Add(newReleaseId);
                        }
                    }
                    releaseObj.AddToTestCase(newProjectId, newTestCaseId, newReleaseIds);
                }

                //Copy custom properties
                if (updateBackgroundProcessStatus != null)
                {
                    updateBackgroundProcessStatus(90, GlobalResources.Messages.Project_Copy_CustomProperties);
                }
                CustomProperty customPropertyObj = new CustomProperty();
                CustomPropertyData customPropertiesDataSet = customPropertyObj.RetrieveByArtifactType(existingProjectId, DataAccess.ArtifactType.Requirement);
                CustomPropertyData customPropertiesModifiedDataSet = new CustomPropertyData();
                // Only custom property rows of artifacts that were copied are carried over.
                // Requirement, test case and release properties are all handled the same way.
                for (int customPropertyRowIndex = 0; customPropertyRowIndex < customPropertiesDataSet.ArtifactCustomProperty.Count; customPropertyRowIndex++)
                {
                    int existingArtifactId = customPropertiesDataSet.ArtifactCustomProperty[customPropertyRowIndex].ArtifactId;
                    int newArtifactId;

                    //Look up the mapping
                    if (relatedReqList.TryGetValue(existingArtifactId, out newArtifactId))
                    {
                        //Copy the entire set of properties to a new dataset custom property row but change the IDs
                        CustomPropertyData.ArtifactCustomPropertyRow newCustomPropertyRow = customPropertiesModifiedDataSet.ArtifactCustomProperty.NewArtifactCustomPropertyRow();
                        for (int i = 0; i < customPropertiesDataSet.ArtifactCustomProperty[customPropertyRowIndex].ItemArray.Length; i++)
                        {
                            if (customPropertiesDataSet.ArtifactCustomProperty.Columns[i].ColumnName == "ProjectId")
                            {
                                //Use the new project id
                                newCustomPropertyRow[i] = newProjectId;
                            }
                            else if (customPropertiesDataSet.ArtifactCustomProperty.Columns[i].ColumnName == "ArtifactId")
                            {
                                //Use the new artifact Id
                                newCustomPropertyRow[i] = newArtifactId;
                            }
                            else if (this.Truncate(customPropertiesDataSet.ArtifactCustomProperty.Columns[i].ColumnName, 4).ToLower() == "list")
                            {
                                //List values have to be converted to the new list value ID
                                if (customPropertiesDataSet.ArtifactCustomProperty[customPropertyRowIndex][i] != System.DBNull.Value)
                                {
                                    int oldCustomPropertyValueId = (int)customPropertiesDataSet.ArtifactCustomProperty[customPropertyRowIndex][i];
                                    //Make sure we have a mapping, otherwise set as null
                                    if (!propertyValueMapping.ContainsKey(oldCustomPropertyValueId))
                                    {
                                        newCustomPropertyRow[i] = System.DBNull.Value;
                                    }
                                    else
                                    {
                                        int newCustomPropertyValueId = propertyValueMapping[oldCustomPropertyValueId];
                                        newCustomPropertyRow[i] = newCustomPropertyValueId;
                                    }
                                }
                            }
                            else
                            {
                                //All other fields can be copied directly
                                newCustomPropertyRow[i] = customPropertiesDataSet.ArtifactCustomProperty[customPropertyRowIndex][i];
                            }
                        }
                        customPropertiesModifiedDataSet.ArtifactCustomProperty.AddArtifactCustomPropertyRow(newCustomPropertyRow);
                    }
                }
                customPropertyObj.SaveArtifactProperties(customPropertiesModifiedDataSet, DataAccess.ArtifactType.Requirement, userId, null);

                // Same translation as for requirements, but looked up through relatedTestList.
                customPropertiesDataSet = customPropertyObj.RetrieveByArtifactType(existingProjectId, DataAccess.ArtifactType.TestCase);
                customPropertiesModifiedDataSet = new CustomPropertyData();
                for (int customPropertyRowIndex = 0; customPropertyRowIndex < customPropertiesDataSet.ArtifactCustomProperty.Count; customPropertyRowIndex++)
                {
                    int existingArtifactId = customPropertiesDataSet.ArtifactCustomProperty[customPropertyRowIndex].ArtifactId;
                    int newArtifactId;

                    //Look up the mapping
                    if (relatedTestList.TryGetValue(existingArtifactId, out newArtifactId))
                    {
                        //Copy the entire set of properties to a new dataset custom property row but change the IDs
                        CustomPropertyData.ArtifactCustomPropertyRow newCustomPropertyRow = customPropertiesModifiedDataSet.ArtifactCustomProperty.NewArtifactCustomPropertyRow();
                        for (int i = 0; i < customPropertiesDataSet.ArtifactCustomProperty[customPropertyRowIndex].ItemArray.Length; i++)
                        {
                            if (customPropertiesDataSet.ArtifactCustomProperty.Columns[i].ColumnName == "ProjectId")
                            {
                                //Use the new project id
                                newCustomPropertyRow[i] = newProjectId;
                            }
                            else if (customPropertiesDataSet.ArtifactCustomProperty.Columns[i].ColumnName == "ArtifactId")
                            {
                                //Use the new artifact Id
                                newCustomPropertyRow[i] = newArtifactId;
                            }
                            else if (this.Truncate(customPropertiesDataSet.ArtifactCustomProperty.Columns[i].ColumnName, 4).ToLower() == "list")
                            {
                                //List values have to be converted to the new list value ID
                                if (customPropertiesDataSet.ArtifactCustomProperty[customPropertyRowIndex][i] != System.DBNull.Value)
                                {
                                    int oldCustomPropertyValueId = (int)customPropertiesDataSet.ArtifactCustomProperty[customPropertyRowIndex][i];
                                    //Make sure we have a mapping, otherwise set as null
                                    if (!propertyValueMapping.ContainsKey(oldCustomPropertyValueId ))
                                    {
                                        newCustomPropertyRow[i] = System.DBNull.Value;
                                    }
                                    else
                                    {
                                        int newCustomPropertyValueId = propertyValueMapping[oldCustomPropertyValueId];
                                        newCustomPropertyRow[i] = newCustomPropertyValueId;
                                    }
                                }
                            }
                            else
                            {
                                //All other fields can be copied directly
                                newCustomPropertyRow[i] = customPropertiesDataSet.ArtifactCustomProperty[customPropertyRowIndex][i];
                            }
                        }
                        customPropertiesModifiedDataSet.ArtifactCustomProperty.AddArtifactCustomPropertyRow(newCustomPropertyRow);
                    }
                }
                customPropertyObj.SaveArtifactProperties(customPropertiesModifiedDataSet, DataAccess.ArtifactType.TestCase, userId, null);

                // Same translation as for requirements, but looked up through relatedReleaseList.
                customPropertiesDataSet = customPropertyObj.RetrieveByArtifactType(existingProjectId, DataAccess.ArtifactType.Release);
                customPropertiesModifiedDataSet = new CustomPropertyData();
                for (int customPropertyRowIndex = 0; customPropertyRowIndex < customPropertiesDataSet.ArtifactCustomProperty.Count; customPropertyRowIndex++)
                {
                    int existingArtifactId = customPropertiesDataSet.ArtifactCustomProperty[customPropertyRowIndex].ArtifactId;
                    int newArtifactId;

                    //Look up the mapping
                    if (relatedReleaseList.TryGetValue(existingArtifactId, out newArtifactId))
                    {
                        //Copy the entire set of properties to a new dataset custom property row but change the IDs
                        CustomPropertyData.ArtifactCustomPropertyRow newCustomPropertyRow = customPropertiesModifiedDataSet.ArtifactCustomProperty.NewArtifactCustomPropertyRow();
                        for (int i = 0; i < customPropertiesDataSet.ArtifactCustomProperty[customPropertyRowIndex].ItemArray.Length; i++)
                        {
                            if (customPropertiesDataSet.ArtifactCustomProperty.Columns[i].ColumnName == "ProjectId")
                            {
                                //Use the new project id
                                newCustomPropertyRow[i] = newProjectId;
                            }
                            else if (customPropertiesDataSet.ArtifactCustomProperty.Columns[i].ColumnName == "ArtifactId")
                            {
                                //Use the new artifact Id
                                newCustomPropertyRow[i] = newArtifactId;
                            }
                            else if (this.Truncate(customPropertiesDataSet.ArtifactCustomProperty.Columns[i].ColumnName, 4).ToLower() == "list")
                            {
                                //List values have to be converted to the new list value ID
                                if (customPropertiesDataSet.ArtifactCustomProperty[customPropertyRowIndex][i] != System.DBNull.Value)
                                {
                                    int oldCustomPropertyValueId = (int)customPropertiesDataSet.ArtifactCustomProperty[customPropertyRowIndex][i];
                                    //Make sure we have a mapping, otherwise set as null
                                    if (!propertyValueMapping.ContainsKey(oldCustomPropertyValueId))
                                    {
                                        newCustomPropertyRow[i] = System.DBNull.Value;
                                    }
                                    else
                                    {
                                        int newCustomPropertyValueId = propertyValueMapping[oldCustomPropertyValueId];
                                        newCustomPropertyRow[i] = newCustomPropertyValueId;
                                    }
                                }
                            }
                            else
                            {
                                //All other fields can be copied directly
                                newCustomPropertyRow[i] = customPropertiesDataSet.ArtifactCustomProperty[customPropertyRowIndex][i];
                            }
                        }
                        customPropertiesModifiedDataSet.ArtifactCustomProperty.AddArtifactCustomPropertyRow(newCustomPropertyRow);
                    }
                }
                customPropertyObj.SaveArtifactProperties(customPropertiesModifiedDataSet, DataAccess.ArtifactType.Release, userId, null);

				//Actual completion
				if (updateBackgroundProcessStatus != null)
				{
					updateBackgroundProcessStatus(100, "");
				}

                Logger.LogExitingEvent("Branonor.ElsaLix.Business.Project::Copy");
                return newProjectId;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Business.Project::Copy", exception);
                Logger.Flush();
                throw exception;
            }
        }

        /// <summary>
        /// Creates a new project as a clone of an existing one (without artifact instances)
        /// </summary>
        /// <param name="name">The name for the new project</param>
        /// <param name="description">The description for the new project</param>
        /// <param name="website">The website for the new project</param>
        /// <param name="existingProjectId">The ID of the existing project</param>
        /// <returns>The ID of the new project</returns>		
        public int CreateFromExisting(string name, string description, string website, int existingProjectId)
        {
            Dictionary<int, int> propertyValueMapping, attachmentFolderMapping, attachmentTypeMapping;
            return CreateFromExisting(name, description, website, existingProjectId, out propertyValueMapping, out attachmentFolderMapping, out attachmentTypeMapping);
        }

        /// <summary>
        /// Creates a new project as a clone of an existing one (without artifact instances)
        /// </summary>
        /// <param name="name">The name for the new project</param>
        /// <param name="description">The description for the new project</param>
        /// <param name="website">The website for the new project</param>
        /// <param name="existingProjectId">The ID of the existing project</param>
        /// <param name="propertyValueMapping">The custom property value mappings</param>
        /// <param name="attachmentFolderMapping">The attachment folder mappings</param>
        /// <param name="attachmentTypeMapping">The attachment type mappings</param>
        /// <returns>The ID of the new project</returns>		
        public int CreateFromExisting(string name, string description, string website, int existingProjectId, out Dictionary<int, int> propertyValueMapping, out Dictionary<int, int> attachmentFolderMapping, out Dictionary<int, int> attachmentTypeMapping)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Business.Project::CreateFromExisting");

            try
            {
                //First create a teporary dictionary used to convert old Workflow/incident type/status Ids to new ones
                Dictionary<int, int> relatedWorkflowIdList = new Dictionary<int, int>();
                Dictionary<int, int> relatedIncidentStatusIdList = new Dictionary<int, int>();
                Dictionary<int, int> relatedIncidentTypeIdList = new Dictionary<int, int>();
                Dictionary<int, int> relatedPriorityIdList = new Dictionary<int, int>();
                Dictionary<int, int> relatedSeverityIdList = new Dictionary<int, int>();

                //First get the existing project
                ProjectData existingProjectDataSet = this.RetrieveById(existingProjectId);

                bool timeTrackIncidents = (existingProjectDataSet.Project[0].TimeTrackIncidentsYn == "Y");
                bool timeTrackTasks = (existingProjectDataSet.Project[0].TimeTrackTasksYn == "Y");
                bool effortIncidents = (existingProjectDataSet.Project[0].EffortIncidentsYn == "Y");
                bool effortTasks = (existingProjectDataSet.Project[0].EffortTasksYn == "Y");
                bool tasksAutoCreate = (existingProjectDataSet.Project[0].TasksAutoCreateYn == "Y");

                //Insert a row with these values
                int newProjectId = this.Insert(
                    name,
                    existingProjectDataSet.Project[0].ProjectGroupId,
                    description,
                    website,
                    true,
                    false,
                    existingProjectDataSet.Project[0].WorkingHours,
                    existingProjectDataSet.Project[0].WorkingDays,
                    existingProjectDataSet.Project[0].NonWorkingHours,
                    timeTrackIncidents,
                    timeTrackTasks,
                    effortIncidents,
                    effortTasks,
                    tasksAutoCreate,
                    (!existingProjectDataSet.Project[0].IsReqDefaultEffortNull() ? (int?)existingProjectDataSet.Project[0].ReqDefaultEffort : null), 
                    (!existingProjectDataSet.Project[0].IsTaskDefaultEffortNull() ? (int?)existingProjectDataSet.Project[0].TaskDefaultEffort : null));

                //Now get the existing users and add these to the new project
                ProjectData projectUsersDataSet = this.RetrieveUserMembershipById(existingProjectId);
                // Every source member is added with the same role. User 1 is not added by Insert
                // here, because createDefaultEntries is false, so it is copied only if it is a
                // source member.
                for (int i = 0; i < projectUsersDataSet.ProjectUser.Count; i++)
                {
                    this.InsertUserMembership(projectUsersDataSet.ProjectUser[i].UserId, newProjectId, projectUsersDataSet.ProjectUser[i].ProjectRoleId);
                }

                //Now add the default data that is added when a project is created - attachment folders/types, statuses, priorties, severities
                Attachment attachmentObject = new Attachment();
                attachmentFolderMapping = attachmentObject.CopyFolders(existingProjectId, newProjectId);
                attachmentTypeMapping = attachmentObject.CopyTypes(existingProjectId, newProjectId);

                Incident incidentTempObject = new Incident();

                //Retrieve the statuses, types, priorities and severities
                IncidentData statusesDataSet = incidentTempObject.RetrieveIncidentStatuses(existingProjectId, false);
                for (int j = 0; j < statusesDataSet.IncidentStatus.Count; j++)
                {
                    int existingIncidentStatusId = statusesDataSet.IncidentStatus[j].IncidentStatusId;
                    // Statuses are copied before workflows because transitions and field states
                    // refer to them through relatedIncidentStatusIdList.
                    int newIncidentStatusId = incidentTempObject.InsertIncidentStatus(newProjectId,
                        statusesDataSet.IncidentStatus[j].Name,
                        (statusesDataSet.IncidentStatus[j].OpenStatusYn == "Y"),
                        (statusesDataSet.IncidentStatus[j].DefaultYn == "Y"),
                        (statusesDataSet.IncidentStatus[j].ActiveYn == "Y"));
                    relatedIncidentStatusIdList.Add(existingIncidentStatusId, newIncidentStatusId);
                }

                //Now the workflow and associated data
                Workflow workflowObj = new Workflow();
                WorkflowData workflowDataSet = workflowObj.Retrieve(existingProjectId, false);
                for (int workflowId = 0; workflowId < workflowDataSet.Workflow.Count; workflowId++)
                {
                    int existingWorkflowId = workflowDataSet.Workflow[workflowId].WorkflowId;
                    int newWorkflowId = workflowObj.Insert(newProjectId, workflowDataSet.Workflow[workflowId].Name,
                        (workflowDataSet.Workflow[workflowId].DefaultYn == "Y"),
                        (workflowDataSet.Workflow[workflowId].NotifyYn == "Y"),
                        (workflowDataSet.Workflow[workflowId].ActiveYn == "Y"));
                    relatedWorkflowIdList.Add(existingWorkflowId, newWorkflowId);

                    //Now the transitions
                    WorkflowData workflowTempDataSet = workflowObj.RetrieveTransitions(existingWorkflowId);
                    for (int transitionRow = 0; transitionRow < workflowTempDataSet.WorkflowTransition.Count; transitionRow++)
                    {
                        int existingInputStatusId = workflowTempDataSet.WorkflowTransition[transitionRow].InputIncidentStatusId;
                        int existingOutputStatusId = workflowTempDataSet.WorkflowTransition[transitionRow].OutputIncidentStatusId;

                        //Make sure these statuses were copied over as a valid part of the workflow
                        if (relatedIncidentStatusIdList.ContainsKey(existingInputStatusId) && relatedIncidentStatusIdList.ContainsKey(existingOutputStatusId))
                        {
                            int existingTransitionId = workflowTempDataSet.WorkflowTransition[transitionRow].WorkflowTransitionId;
                            int newInputStatusId = relatedIncidentStatusIdList[existingInputStatusId];
                            int newOutputStatusId = relatedIncidentStatusIdList[existingOutputStatusId];
                            int newTransitionId = workflowObj.InsertTransition(newWorkflowId, newInputStatusId, newOutputStatusId, workflowTempDataSet.WorkflowTransition[transitionRow].Name, (workflowTempDataSet.WorkflowTransition[transitionRow].ExecuteByDetectorYn == "Y"),
                                (workflowTempDataSet.WorkflowTransition[transitionRow].ExecuteByOwnerYn == "Y"),
                                (workflowTempDataSet.WorkflowTransition[transitionRow].NotifyDetectorYn == "Y"),
                                (workflowTempDataSet.WorkflowTransition[transitionRow].NotifyOwnerYn == "Y")
                               );

                            //We need to add the notify and execute transition roles
                            WorkflowData tempTransitionRoleDataSet;
                            tempTransitionRoleDataSet = workflowObj.RetrieveTransitionRoles(existingTransitionId, Workflow.WorkflowTransitionRoleType.Execute);
                            for (int tr = 0; tr < tempTransitionRoleDataSet.WorkflowTransitionRole.Count; tr++)
                            {
                                workflowObj.InsertTransitionRole(newTransitionId, tempTransitionRoleDataSet.WorkflowTransitionRole[tr].ProjectRoleId, Workflow.WorkflowTransitionRoleType.Execute);
                            }
                            tempTransitionRoleDataSet = workflowObj.RetrieveTransitionRoles(existingTransitionId, Workflow.WorkflowTransitionRoleType.Notify);
                            for (int tr = 0; tr < tempTransitionRoleDataSet.WorkflowTransitionRole.Count; tr++)
                            {
                                workflowObj.InsertTransitionRole(newTransitionId, tempTransitionRoleDataSet.WorkflowTransitionRole[tr].ProjectRoleId, Workflow.WorkflowTransitionRoleType.Notify);
                            }
                        }
                    }

                    //Now the field state mappings
                    WorkflowData workflowFieldDataSet = workflowObj.RetrieveFieldStates(existingWorkflowId);
                    for (int changedFieldsRow = 0; changedFieldsRow < workflowFieldDataSet.WorkflowField.Count; changedFieldsRow++)
                    {
                        int existingStatusId = workflowFieldDataSet.WorkflowField[changedFieldsRow].IncidentStatusId;

                        //Make sure this status was copied over as a valid part of the workflow
                        if (relatedIncidentStatusIdList.ContainsKey(existingStatusId))
                        {
                            int newStatusId = relatedIncidentStatusIdList[existingStatusId];
                            workflowObj.InsertFieldState(newWorkflowId, workflowFieldDataSet.WorkflowField[changedFieldsRow].ArtifactFieldId, (Workflow.WorkflowFieldStateType)workflowFieldDataSet.WorkflowField[changedFieldsRow].WorkflowFieldStateId, newStatusId);
                        }
                    }

                    //Now the custom properties
                    workflowFieldDataSet = workflowObj.RetrieveCustomPropertyStates(existingWorkflowId);
                    for (int changedFieldsRow = 0; changedFieldsRow < workflowFieldDataSet.WorkflowCustomProperty.Count; changedFieldsRow++)
                    {
                        int existingStatusId = workflowFieldDataSet.WorkflowCustomProperty[changedFieldsRow].IncidentStatusId;

                        //Make sure this status was copied over as a valid part of the workflow
                        if (relatedIncidentStatusIdList.ContainsKey(existingStatusId))
                        {
                            int newStatusId = relatedIncidentStatusIdList[existingStatusId];
                            workflowObj.InsertCustomPropertyState(newWorkflowId, workflowFieldDataSet.WorkflowCustomProperty[changedFieldsRow].CustomPropertyId, (Workflow.WorkflowFieldStateType)workflowFieldDataSet.WorkflowCustomProperty[changedFieldsRow].WorkflowFieldStateId, newStatusId);
                        }
                    }
                }

                //Now the incident types can be copied over since they refer to the workflows
                IncidentData typeDataSet = incidentTempObject.RetrieveIncidentTypes(existingProjectId, false);
                for (int i = 0; i < typeDataSet.IncidentType.Count; i++)
                {
                    //See if we have this workflow Id in the new mapping
                    if (relatedWorkflowIdList.ContainsKey(typeDataSet.IncidentType[i].WorkflowId))
                    {
                        int newWorkflowId = relatedWorkflowIdList[typeDataSet.IncidentType[i].WorkflowId];

                        int newTypeId = incidentTempObject.InsertIncidentType(newProjectId,
                            typeDataSet.IncidentType[i].Name, newWorkflowId,
                            (typeDataSet.IncidentType[i].IssueYn == "Y"),
                            (typeDataSet.IncidentType[i].RiskYn == "Y"),
                            (typeDataSet.IncidentType[i].DefaultYn == "Y"),
                            (typeDataSet.IncidentType[i].ActiveYn == "Y"));
                        relatedIncidentTypeIdList.Add(typeDataSet.IncidentType[i].IncidentTypeId, newTypeId);
                    }
                }

                //Priorities
                typeDataSet = incidentTempObject.RetrieveIncidentPriorities(existingProjectId, false);
                for (int i = 0; i < typeDataSet.IncidentPriority.Count; i++)
                {
                    int newTypeId = incidentTempObject.InsertIncidentPriority(newProjectId,
                        typeDataSet.IncidentPriority[i].Name, typeDataSet.IncidentPriority[i].Color,
                        (typeDataSet.IncidentPriority[i].ActiveYn == "Y"));
                    relatedPriorityIdList.Add(typeDataSet.IncidentPriority[i].PriorityId, newTypeId);
                }

                //Severities
                typeDataSet = incidentTempObject.RetrieveIncidentSeverities(existingProjectId, false);
                for (int i = 0; i < typeDataSet.IncidentSeverity.Count; i++)
                {
                    int newTypeId = incidentTempObject.InsertIncidentSeverity(newProjectId,
                        typeDataSet.IncidentSeverity[i].Name, typeDataSet.IncidentSeverity[i].Color,
                        (typeDataSet.IncidentSeverity[i].ActiveYn == "Y"));
                    relatedSeverityIdList.Add(typeDataSet.IncidentSeverity[i].SeverityId, newTypeId);
                }

                //Custom properties
                CustomProperty customPropertyObj = new CustomProperty();
                // This mapping is handed back through the out parameter. Copy uses it to translate
                // list-type custom property values.
                propertyValueMapping = customPropertyObj.CopyProject(existingProjectId, newProjectId);

                //Copy the data mappings for the remaining reference data
                DataMapping dataMappingObj = new DataMapping();
                // Data mappings need every reference-data map built above, so this call must stay
                // after them.
                dataMappingObj.CopyProjectMappings(existingProjectId, newProjectId, relatedSeverityIdList, relatedPriorityIdList, relatedIncidentStatusIdList, relatedIncidentTypeIdList, propertyValueMapping);

                //Now copy the system/project notifications (these reference Incident Workflow IDs)
                Notification notificationObj = new Notification();
                // Notifications are copied last because they refer to incident workflow data that
                // is created above.
                notificationObj.CopyProjectEvents(existingProjectId, newProjectId);

                Logger.LogExitingEvent("Branonor.ElsaLix.Business.Project::CreateFromExisting");
                return newProjectId;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Business.Project::CreateFromExisting", exception);
                Logger.Flush();
                throw exception;
            }
        }

        /// <summary>
        /// Adds a new project
        /// </summary>
        /// <param name="name">The name of the new project</param>
        /// <param name="projectGroupId">The ID of the project group (if any)</param>
        /// <param name="description">The description of the new project</param>
        /// <param name="website">The project's external website (if any)</param>
        /// <param name="active">Whether the project is active or not</param>
        /// <returns>The ID of the new project</returns>
        public int Insert(
            string name,
            int? projectGroupId,
            string description,
            string website,
            bool active)
        {
            // The short overload creates the default entries with 8 hours per day, 5 days per week
            // and 0 non-working hours. All time tracking and effort flags are on, and there are no
            // default efforts.
            return this.Insert(name, projectGroupId, description, website, active, true, 8, 5, 0, true, true, true, true, true, null, null);
        }

        /// <summary>
        /// Adds a new project
        /// </summary>
        /// <param name="name">The name of the new project</param>
        /// <param name="projectGroupId">The ID of the project group (if any)</param>
        /// <param name="description">The description of the new project</param>
        /// <param name="website">The project's external website (if any)</param>
        /// <param name="active">Whether the project is active or not</param>
        /// <param name="createDefaultEntries">Indicates whether the default entries (workflow, incident types etc.) should be created</param>
        /// <param name="workingHoursPerDay">Indicates the default working hours per day (default 8)</param>
        /// <param name="workingDaysPerWeek">Indicates the default working days per week (default 5)</param>
        /// <param name="nonWorkingHoursPerMonth">Indicates the default non-working hours per month (default 0)</param>
        /// <param name="timeTrackingIncidents">Should resources be able to track time on incidents (Y/N)</param>
        /// <param name="timeTrackingTasks">Should resources be able to track time on tasks (Y/N)</param>
        /// <param name="effortCalculateIncidents">Should incident time tracking be rolled-up to release and requirement level</param>
        /// <param name="effortCalculateTasks">Should task time tracking be rolled-up to release and requirement level</param>
        /// <param name="tasksAutoCreate">Should tasks automatically be created when required effort is set</param>
        /// <param name="reqDefaultEffort">What is the default effort for requirements (will use project default if not passed)</param>
        /// <param name="taskDefaultEffort">What is the default effort for tasks (will use project default if not passed)</param>
        /// <returns>The ID of the new project</returns>
        public int Insert(
            string name,
            int? projectGroupId,
            string description,
            string website,
            bool active,
            bool createDefaultEntries,
            int workingHoursPerDay,
            int workingDaysPerWeek,
            int nonWorkingHoursPerMonth,
            bool timeTrackingIncidents,
            bool timeTrackingTasks,
            bool effortCalculateIncidents,
            bool effortCalculateTasks,
            bool tasksAutoCreate,
            int? reqDefaultEffort,
            int? taskDefaultEffort)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Business.Project::Insert");
            ProjectData resultsDataSet = new ProjectData();

            try
            {
                //Add extra logic to manually insert the new row into the data table
                string dbActive = (active) ? "Y" : "N";
                string dbTimeTrackingIncidents = (timeTrackingIncidents) ? "Y" : "N";
                string dbTimeTrackingTasks = (timeTrackingTasks) ? "Y" : "N";
                string dbEffortCalculateIncidents = (effortCalculateIncidents) ? "Y" : "N";
                string dbEffortTasks = (effortCalculateTasks) ? "Y" : "N";
                string dbTasksAutoCreate = (tasksAutoCreate) ? "Y" : "N";

                //First check to make sure a project group is supplied, if not use the default
                if (!projectGroupId.HasValue)
                {
                    //Need to create an instance of the project group business object
                    ProjectGroup projectGroupObject = new ProjectGroup();
                    projectGroupId = projectGroupObject.GetDefault();
                }

                //Add new row to projects
                resultsDataSet.Project.AddProjectRow(projectGroupId.Value, name, description, website, DateTime.Now, dbActive, workingHoursPerDay, workingDaysPerWeek, nonWorkingHoursPerMonth, dbTimeTrackingIncidents, dbTimeTrackingTasks, dbEffortCalculateIncidents, dbEffortTasks, dbTasksAutoCreate, (reqDefaultEffort.HasValue ? reqDefaultEffort.Value : -1), (taskDefaultEffort.HasValue ? taskDefaultEffort.Value : -1), "");

                //Remove a description if an empty string has been passed, but need to make it null in the DB
                if (description == "")
                {
                    resultsDataSet.Project[0].SetDescriptionNull();
                }
                //Remove a website if an empty string has been passed, but need to make it null in the DB
                if (website == "")
                {
                    resultsDataSet.Project[0].SetWebsiteNull();
                }

                //Handle the effort estimate null values
                if (!reqDefaultEffort.HasValue)
                {
                    resultsDataSet.Project[0].SetReqDefaultEffortNull();
                }
                if (!taskDefaultEffort.HasValue)
                {
                    resultsDataSet.Project[0].SetTaskDefaultEffortNull();
                }

                //Select the insert command
                Clear();

                //Add the various properties
                PropertyItems.Add(new DataAccessProperty("Name", DataAccessProperty.DataAccessPropertyType.InsertData));
                PropertyItems.Add(new DataAccessProperty("ProjectGroupId", DataAccessProperty.DataAccessPropertyType.InsertData));
                PropertyItems.Add(new DataAccessProperty("Description", DataAccessProperty.DataAccessPropertyType.InsertData));
                PropertyItems.Add(new DataAccessProperty("Website", DataAccessProperty.DataAccessPropertyType.InsertData));
                PropertyItems.Add(new DataAccessProperty("CreationDate", DataAccessProperty.DataAccessPropertyType.InsertData));
                PropertyItems.Add(new DataAccessProperty("ActiveYn", DataAccessProperty.DataAccessPropertyType.InsertData));
                PropertyItems.Add(new DataAccessProperty("WorkingHours", DataAccessProperty.DataAccessPropertyType.InsertData));
                PropertyItems.Add(new DataAccessProperty("WorkingDays", DataAccessProperty.DataAccessPropertyType.InsertData));
                PropertyItems.Add(new DataAccessProperty("NonWorkingHours", DataAccessProperty.DataAccessPropertyType.InsertData));
                PropertyItems.Add(new DataAccessProperty("TimeTrackIncidentsYn", DataAccessProperty.DataAccessPropertyType.InsertData));
                PropertyItems.Add(new DataAccessProperty("TimeTrackTasksYn", DataAccessProperty.DataAccessPropertyType.InsertData));
                PropertyItems.Add(new DataAccessProperty("EffortIncidentsYn", DataAccessProperty.DataAccessPropertyType.InsertData));
                PropertyItems.Add(new DataAccessProperty("EffortTasksYn", DataAccessProperty.DataAccessPropertyType.InsertData));
                PropertyItems.Add(new DataAccessProperty("TasksAutoCreateYn", DataAccessProperty.DataAccessPropertyType.InsertData));
                PropertyItems.Add(new DataAccessProperty("ReqDefaultEffort", DataAccessProperty.DataAccessPropertyType.InsertData));
                PropertyItems.Add(new DataAccessProperty("TaskDefaultEffort", DataAccessProperty.DataAccessPropertyType.InsertData));
                PropertyItems.Add(new DataAccessProperty("ProjectId", DataAccessProperty.DataAccessPropertyType.InsertKey));

                //Make the changes
                Insert(resultsDataSet, "Project");

                //Return the ID
                int projectId = resultsDataSet.Project[0].ProjectId;

                //Finally - if required, add the rest of the items - the attachment type (default type),
                //the root attachment folder, 8 incident statuses, the default workflow and its transitions,
                //8 incident types, 4 incident priorities and severities

                if (createDefaultEntries)
                {
                    //First add the system administrator (user 1) as an owner
                    this.InsertUserMembership(1, projectId, Project.ProjectRoleProjectOwner);

                    //Create the default attachment type
                    Attachment attachmentObject = new Attachment();
                    attachmentObject.InsertProjectAttachmentType(projectId, "Default", "", true, true);

                    //Need to insert the root folder
                    attachmentObject.InsertProjectAttachmentFolder(projectId, "Root Folder", -1);

                    //Then do the status and transitions
                    Incident incidentObject = new Incident();
                    Workflow workflowObject = new Workflow();

                    //Add the statuses
                    int newStatusId = incidentObject.InsertIncidentStatus(projectId, "New", true, true, true);
                    int openStatusId = incidentObject.InsertIncidentStatus(projectId, "Open", true, false, true);
                    int assignedStatusId = incidentObject.InsertIncidentStatus(projectId, "Assigned", true, false, true);
                    int resolvedStatusId = incidentObject.InsertIncidentStatus(projectId, "Resolved", false, false, true);
                    int closedStatusId = incidentObject.InsertIncidentStatus(projectId, "Closed", false, false, true);
                    int notReproducableStatusId = incidentObject.InsertIncidentStatus(projectId, "Not Reproducible", false, false, true);
                    int duplicateStatusId = incidentObject.InsertIncidentStatus(projectId, "Duplicate", false, false, true);
                    int reopenStatusId = incidentObject.InsertIncidentStatus(projectId, "Reopen", true, false, true);

                    //Add the workflow - need this index for adding the transitions below
                    int workflowId = workflowObject.Insert(projectId, "Default Workflow", true, true, true);

                    //Add the transions
                    int transitionNewToOpenId = workflowObject.InsertTransition(workflowId, newStatusId, openStatusId, "Review Incident", false, false, false, false);
                    int transitionNewToAssignedId = workflowObject.InsertTransition(workflowId, newStatusId, assignedStatusId, "Assign Incident", false, false, false, true);
                    int transitionOpenToAssignedId = workflowObject.InsertTransition(workflowId, openStatusId, assignedStatusId, "Assign Incident", false, false, false, true);
                    workflowObject.InsertTransition(workflowId, openStatusId, duplicateStatusId, "Duplicate Incident", false, true, false, false);
                    workflowObject.InsertTransition(workflowId, assignedStatusId, resolvedStatusId, "Resolve Incident", false, true, true, false);
                    int transitionUnableToFix = workflowObject.InsertTransition(workflowId, assignedStatusId, notReproducableStatusId, "Unable to Reproduce", false, true, true, false);
                    workflowObject.InsertTransition(workflowId, assignedStatusId, duplicateStatusId, "Duplicate Incident", false, true, false, false);
                    int transitionResolvedToClosed = workflowObject.InsertTransition(workflowId, resolvedStatusId, closedStatusId, "Close Incident", true, false, false, false);
                    workflowObject.InsertTransition(workflowId, resolvedStatusId, reopenStatusId, "Reopen Incident", true, true, false, true);
                    workflowObject.InsertTransition(workflowId, closedStatusId, reopenStatusId, "Reopen Incident", true, true, false, true);
                    workflowObject.InsertTransition(workflowId, notReproducableStatusId, reopenStatusId, "Reopen Incident", true, true, false, true);
                    int transitionDuplicateToReopen = workflowObject.InsertTransition(workflowId, duplicateStatusId, reopenStatusId, "Reopen Incident", true, true, false, true);
                    workflowObject.InsertTransition(workflowId, reopenStatusId, assignedStatusId, "Assign Incident", false, true, false, true);
                    workflowObject.InsertTransition(workflowId, reopenStatusId, resolvedStatusId, "Resolve Incident", false, true, true, false);
                    workflowObject.InsertTransition(workflowId, reopenStatusId, duplicateStatusId, "Duplicate Incident", false, true, false, false);
                    int transitionReopenUnableToReproduce = workflowObject.InsertTransition(workflowId, reopenStatusId, notReproducableStatusId, "Unable to Reproduce", false, true, true, false);


                    //Add transition roles
                    workflowObject.InsertTransitionRole(transitionNewToOpenId, Project.ProjectRoleProjectOwner, Workflow.WorkflowTransitionRoleType.Execute);			//Project Owner
                    workflowObject.InsertTransitionRole(transitionNewToOpenId, Project.ProjectRoleManager, Workflow.WorkflowTransitionRoleType.Execute);				//Project Manager
                    workflowObject.InsertTransitionRole(transitionNewToAssignedId, Project.ProjectRoleProjectOwner, Workflow.WorkflowTransitionRoleType.Execute);		//Project Owner
                    workflowObject.InsertTransitionRole(transitionNewToAssignedId, Project.ProjectRoleManager, Workflow.WorkflowTransitionRoleType.Execute);			//Project Manager
                    workflowObject.InsertTransitionRole(transitionOpenToAssignedId, Project.ProjectRoleProjectOwner, Workflow.WorkflowTransitionRoleType.Execute);		//Project Owner
                    workflowObject.InsertTransitionRole(transitionOpenToAssignedId, Project.ProjectRoleManager, Workflow.WorkflowTransitionRoleType.Execute);			//Project Manager
                    workflowObject.InsertTransitionRole(transitionResolvedToClosed, Project.ProjectRoleProjectOwner, Workflow.WorkflowTransitionRoleType.Execute);		//Project Owner
                    workflowObject.InsertTransitionRole(transitionResolvedToClosed, Project.ProjectRoleManager, Workflow.WorkflowTransitionRoleType.Execute);			//Project Manager
                    workflowObject.InsertTransitionRole(transitionDuplicateToReopen, Project.ProjectRoleProjectOwner, Workflow.WorkflowTransitionRoleType.Execute);	    //Project Owner
                    workflowObject.InsertTransitionRole(transitionDuplicateToReopen, Project.ProjectRoleManager, Workflow.WorkflowTransitionRoleType.Execute);			//Project Manager
                    workflowObject.InsertTransitionRole(transitionUnableToFix, Project.ProjectRoleManager, Workflow.WorkflowTransitionRoleType.Notify);					//Project Manager
                    workflowObject.InsertTransitionRole(transitionReopenUnableToReproduce, Project.ProjectRoleManager, Workflow.WorkflowTransitionRoleType.Notify);		//Project Manager

                    //Add the field state mappings
                    //==============================

                    //=Active fields for New=
                    workflowObject.InsertFieldState(workflowId, 1, Workflow.WorkflowFieldStateType.Active, newStatusId);
                    workflowObject.InsertFieldState(workflowId, 2, Workflow.WorkflowFieldStateType.Active, newStatusId);
                    workflowObject.InsertFieldState(workflowId, 4, Workflow.WorkflowFieldStateType.Active, newStatusId);
                    workflowObject.InsertFieldState(workflowId, 5, Workflow.WorkflowFieldStateType.Active, newStatusId);
                    workflowObject.InsertFieldState(workflowId, 7, Workflow.WorkflowFieldStateType.Active, newStatusId);
                    workflowObject.InsertFieldState(workflowId, 10, Workflow.WorkflowFieldStateType.Active, newStatusId);
                    workflowObject.InsertFieldState(workflowId, 11, Workflow.WorkflowFieldStateType.Active, newStatusId);
                    workflowObject.InsertFieldState(workflowId, 45, Workflow.WorkflowFieldStateType.Active, newStatusId);
                    workflowObject.InsertFieldState(workflowId, 47, Workflow.WorkflowFieldStateType.Active, newStatusId);
                    workflowObject.InsertFieldState(workflowId, 48, Workflow.WorkflowFieldStateType.Active, newStatusId);
                    workflowObject.InsertFieldState(workflowId, 127, Workflow.WorkflowFieldStateType.Active, newStatusId);

                    //=Active fields for Open=
                    workflowObject.InsertFieldState(workflowId, 1, Workflow.WorkflowFieldStateType.Active, openStatusId);
                    workflowObject.InsertFieldState(workflowId, 2, Workflow.WorkflowFieldStateType.Active, openStatusId);
                    workflowObject.InsertFieldState(workflowId, 4, Workflow.WorkflowFieldStateType.Active, openStatusId);
                    workflowObject.InsertFieldState(workflowId, 5, Workflow.WorkflowFieldStateType.Active, openStatusId);
                    workflowObject.InsertFieldState(workflowId, 6, Workflow.WorkflowFieldStateType.Active, openStatusId);
                    workflowObject.InsertFieldState(workflowId, 7, Workflow.WorkflowFieldStateType.Active, openStatusId);
                    workflowObject.InsertFieldState(workflowId, 8, Workflow.WorkflowFieldStateType.Active, openStatusId);
                    workflowObject.InsertFieldState(workflowId, 10, Workflow.WorkflowFieldStateType.Active, openStatusId);
                    workflowObject.InsertFieldState(workflowId, 11, Workflow.WorkflowFieldStateType.Active, openStatusId);
                    workflowObject.InsertFieldState(workflowId, 12, Workflow.WorkflowFieldStateType.Active, openStatusId);
                    workflowObject.InsertFieldState(workflowId, 45, Workflow.WorkflowFieldStateType.Active, openStatusId);
                    workflowObject.InsertFieldState(workflowId, 47, Workflow.WorkflowFieldStateType.Active, openStatusId);
                    workflowObject.InsertFieldState(workflowId, 48, Workflow.WorkflowFieldStateType.Active, openStatusId);
                    workflowObject.InsertFieldState(workflowId, 127, Workflow.WorkflowFieldStateType.Active, openStatusId);

                    //=Active fields for Assigned=
                    workflowObject.InsertFieldState(workflowId, 1, Workflow.WorkflowFieldStateType.Active, assignedStatusId);
                    workflowObject.InsertFieldState(workflowId, 2, Workflow.WorkflowFieldStateType.Active, assignedStatusId);
                    workflowObject.InsertFieldState(workflowId, 4, Workflow.WorkflowFieldStateType.Active, assignedStatusId);
                    workflowObject.InsertFieldState(workflowId, 5, Workflow.WorkflowFieldStateType.Active, assignedStatusId);
                    workflowObject.InsertFieldState(workflowId, 6, Workflow.WorkflowFieldStateType.Active, assignedStatusId);
                    workflowObject.InsertFieldState(workflowId, 7, Workflow.WorkflowFieldStateType.Active, assignedStatusId);
                    workflowObject.InsertFieldState(workflowId, 8, Workflow.WorkflowFieldStateType.Active, assignedStatusId);
                    workflowObject.InsertFieldState(workflowId, 10, Workflow.WorkflowFieldStateType.Active, assignedStatusId);
                    workflowObject.InsertFieldState(workflowId, 11, Workflow.WorkflowFieldStateType.Active, assignedStatusId);
                    workflowObject.InsertFieldState(workflowId, 12, Workflow.WorkflowFieldStateType.Active, assignedStatusId);
                    workflowObject.InsertFieldState(workflowId, 45, Workflow.WorkflowFieldStateType.Active, assignedStatusId);
                    workflowObject.InsertFieldState(workflowId, 47, Workflow.WorkflowFieldStateType.Active, assignedStatusId);
                    workflowObject.InsertFieldState(workflowId, 48, Workflow.WorkflowFieldStateType.Active, assignedStatusId);
                    workflowObject.InsertFieldState(workflowId, 127, Workflow.WorkflowFieldStateType.Active, assignedStatusId);

                    //=Active fields for Resolved=
                    workflowObject.InsertFieldState(workflowId, 1, Workflow.WorkflowFieldStateType.Active, resolvedStatusId);
                    workflowObject.InsertFieldState(workflowId, 2, Workflow.WorkflowFieldStateType.Active, resolvedStatusId);
                    workflowObject.InsertFieldState(workflowId, 4, Workflow.WorkflowFieldStateType.Active, resolvedStatusId);
                    workflowObject.InsertFieldState(workflowId, 5, Workflow.WorkflowFieldStateType.Active, resolvedStatusId);
                    workflowObject.InsertFieldState(workflowId, 6, Workflow.WorkflowFieldStateType.Active, resolvedStatusId);
                    workflowObject.InsertFieldState(workflowId, 7, Workflow.WorkflowFieldStateType.Active, resolvedStatusId);
                    workflowObject.InsertFieldState(workflowId, 8, Workflow.WorkflowFieldStateType.Active, resolvedStatusId);
                    workflowObject.InsertFieldState(workflowId, 9, Workflow.WorkflowFieldStateType.Active, resolvedStatusId);
                    workflowObject.InsertFieldState(workflowId, 12, Workflow.WorkflowFieldStateType.Active, resolvedStatusId);
                    workflowObject.InsertFieldState(workflowId, 14, Workflow.WorkflowFieldStateType.Active, resolvedStatusId);
                    workflowObject.InsertFieldState(workflowId, 45, Workflow.WorkflowFieldStateType.Active, resolvedStatusId);
                    workflowObject.InsertFieldState(workflowId, 47, Workflow.WorkflowFieldStateType.Active, resolvedStatusId);
                    workflowObject.InsertFieldState(workflowId, 48, Workflow.WorkflowFieldStateType.Active, resolvedStatusId);
                    workflowObject.InsertFieldState(workflowId, 127, Workflow.WorkflowFieldStateType.Active, resolvedStatusId);

                    //=Active fields for Closed=
                    workflowObject.InsertFieldState(workflowId, 1, Workflow.WorkflowFieldStateType.Active, closedStatusId);
                    workflowObject.InsertFieldState(workflowId, 2, Workflow.WorkflowFieldStateType.Active, closedStatusId);
                    workflowObject.InsertFieldState(workflowId, 4, Workflow.WorkflowFieldStateType.Active, closedStatusId);
                    workflowObject.InsertFieldState(workflowId, 5, Workflow.WorkflowFieldStateType.Active, closedStatusId);
                    workflowObject.InsertFieldState(workflowId, 6, Workflow.WorkflowFieldStateType.Active, closedStatusId);
                    workflowObject.InsertFieldState(workflowId, 7, Workflow.WorkflowFieldStateType.Active, closedStatusId);
                    workflowObject.InsertFieldState(workflowId, 8, Workflow.WorkflowFieldStateType.Active, closedStatusId);
                    workflowObject.InsertFieldState(workflowId, 9, Workflow.WorkflowFieldStateType.Active, closedStatusId);
                    workflowObject.InsertFieldState(workflowId, 12, Workflow.WorkflowFieldStateType.Active, closedStatusId);
                    workflowObject.InsertFieldState(workflowId, 14, Workflow.WorkflowFieldStateType.Active, closedStatusId);

                    //=Active fields for Not Reproducible=
                    workflowObject.InsertFieldState(workflowId, 1, Workflow.WorkflowFieldStateType.Active, notReproducableStatusId);
                    workflowObject.InsertFieldState(workflowId, 2, Workflow.WorkflowFieldStateType.Active, notReproducableStatusId);
                    workflowObject.InsertFieldState(workflowId, 4, Workflow.WorkflowFieldStateType.Active, notReproducableStatusId);
                    workflowObject.InsertFieldState(workflowId, 5, Workflow.WorkflowFieldStateType.Active, notReproducableStatusId);
                    workflowObject.InsertFieldState(workflowId, 6, Workflow.WorkflowFieldStateType.Active, notReproducableStatusId);
                    workflowObject.InsertFieldState(workflowId, 7, Workflow.WorkflowFieldStateType.Active, notReproducableStatusId);
                    workflowObject.InsertFieldState(workflowId, 8, Workflow.WorkflowFieldStateType.Active, notReproducableStatusId);
                    workflowObject.InsertFieldState(workflowId, 9, Workflow.WorkflowFieldStateType.Active, notReproducableStatusId);
                    workflowObject.InsertFieldState(workflowId, 12, Workflow.WorkflowFieldStateType.Active, notReproducableStatusId);
                    workflowObject.InsertFieldState(workflowId, 14, Workflow.WorkflowFieldStateType.Active, notReproducableStatusId);

                    //=Active fields for Duplicate=
                    workflowObject.InsertFieldState(workflowId, 1, Workflow.WorkflowFieldStateType.Active, duplicateStatusId);
                    workflowObject.InsertFieldState(workflowId, 2, Workflow.WorkflowFieldStateType.Active, duplicateStatusId);
                    workflowObject.InsertFieldState(workflowId, 4, Workflow.WorkflowFieldStateType.Active, duplicateStatusId);
                    workflowObject.InsertFieldState(workflowId, 5, Workflow.WorkflowFieldStateType.Active, duplicateStatusId);
                    workflowObject.InsertFieldState(workflowId, 6, Workflow.WorkflowFieldStateType.Active, duplicateStatusId);
                    workflowObject.InsertFieldState(workflowId, 7, Workflow.WorkflowFieldStateType.Active, duplicateStatusId);
                    workflowObject.InsertFieldState(workflowId, 8, Workflow.WorkflowFieldStateType.Active, duplicateStatusId);
                    workflowObject.InsertFieldState(workflowId, 9, Workflow.WorkflowFieldStateType.Active, duplicateStatusId);
                    workflowObject.InsertFieldState(workflowId, 12, Workflow.WorkflowFieldStateType.Active, duplicateStatusId);
                    workflowObject.InsertFieldState(workflowId, 14, Workflow.WorkflowFieldStateType.Active, duplicateStatusId);

                    //=Active fields for Reopen=
                    workflowObject.InsertFieldState(workflowId, 1, Workflow.WorkflowFieldStateType.Active, reopenStatusId);
                    workflowObject.InsertFieldState(workflowId, 2, Workflow.WorkflowFieldStateType.Active, reopenStatusId);
                    workflowObject.InsertFieldState(workflowId, 4, Workflow.WorkflowFieldStateType.Active, reopenStatusId);
                    workflowObject.InsertFieldState(workflowId, 5, Workflow.WorkflowFieldStateType.Active, reopenStatusId);
                    workflowObject.InsertFieldState(workflowId, 6, Workflow.WorkflowFieldStateType.Active, reopenStatusId);
                    workflowObject.InsertFieldState(workflowId, 7, Workflow.WorkflowFieldStateType.Active, reopenStatusId);
                    workflowObject.InsertFieldState(workflowId, 8, Workflow.WorkflowFieldStateType.Active, reopenStatusId);
                    workflowObject.InsertFieldState(workflowId, 9, Workflow.WorkflowFieldStateType.Active, reopenStatusId);
                    workflowObject.InsertFieldState(workflowId, 10, Workflow.WorkflowFieldStateType.Active, reopenStatusId);
                    workflowObject.InsertFieldState(workflowId, 11, Workflow.WorkflowFieldStateType.Active, reopenStatusId);
                    workflowObject.InsertFieldState(workflowId, 12, Workflow.WorkflowFieldStateType.Active, reopenStatusId);
                    workflowObject.InsertFieldState(workflowId, 14, Workflow.WorkflowFieldStateType.Active, reopenStatusId);
                    workflowObject.InsertFieldState(workflowId, 45, Workflow.WorkflowFieldStateType.Active, reopenStatusId);
                    workflowObject.InsertFieldState(workflowId, 47, Workflow.WorkflowFieldStateType.Active, reopenStatusId);
                    workflowObject.InsertFieldState(workflowId, 48, Workflow.WorkflowFieldStateType.Active, reopenStatusId);
                    workflowObject.InsertFieldState(workflowId, 127, Workflow.WorkflowFieldStateType.Active, reopenStatusId);

                    //=Required fields for New=
                    workflowObject.InsertFieldState(workflowId, 4, Workflow.WorkflowFieldStateType.Required, newStatusId);
                    workflowObject.InsertFieldState(workflowId, 5, Workflow.WorkflowFieldStateType.Required, newStatusId);
                    workflowObject.InsertFieldState(workflowId, 10, Workflow.WorkflowFieldStateType.Required, newStatusId);
                    workflowObject.InsertFieldState(workflowId, 11, Workflow.WorkflowFieldStateType.Required, newStatusId);

                    //=Required fields for Open=
                    workflowObject.InsertFieldState(workflowId, 2, Workflow.WorkflowFieldStateType.Required, openStatusId);
                    workflowObject.InsertFieldState(workflowId, 4, Workflow.WorkflowFieldStateType.Required, openStatusId);
                    workflowObject.InsertFieldState(workflowId, 5, Workflow.WorkflowFieldStateType.Required, openStatusId);
                    workflowObject.InsertFieldState(workflowId, 10, Workflow.WorkflowFieldStateType.Required, openStatusId);
                    workflowObject.InsertFieldState(workflowId, 11, Workflow.WorkflowFieldStateType.Required, openStatusId);

                    //=Required fields for Assigned=
                    workflowObject.InsertFieldState(workflowId, 2, Workflow.WorkflowFieldStateType.Required, assignedStatusId);
                    workflowObject.InsertFieldState(workflowId, 4, Workflow.WorkflowFieldStateType.Required, assignedStatusId);
                    workflowObject.InsertFieldState(workflowId, 5, Workflow.WorkflowFieldStateType.Required, assignedStatusId);
                    workflowObject.InsertFieldState(workflowId, 6, Workflow.WorkflowFieldStateType.Required, assignedStatusId);
                    workflowObject.InsertFieldState(workflowId, 10, Workflow.WorkflowFieldStateType.Required, assignedStatusId);
                    workflowObject.InsertFieldState(workflowId, 11, Workflow.WorkflowFieldStateType.Required, assignedStatusId);
                    workflowObject.InsertFieldState(workflowId, 45, Workflow.WorkflowFieldStateType.Required, assignedStatusId);
                    workflowObject.InsertFieldState(workflowId, 47, Workflow.WorkflowFieldStateType.Required, assignedStatusId);

                    //=Required fields for Resolved=
                    workflowObject.InsertFieldState(workflowId, 2, Workflow.WorkflowFieldStateType.Required, resolvedStatusId);
                    workflowObject.InsertFieldState(workflowId, 4, Workflow.WorkflowFieldStateType.Required, resolvedStatusId);
                    workflowObject.InsertFieldState(workflowId, 5, Workflow.WorkflowFieldStateType.Required, resolvedStatusId);
                    workflowObject.InsertFieldState(workflowId, 6, Workflow.WorkflowFieldStateType.Required, resolvedStatusId);
                    workflowObject.InsertFieldState(workflowId, 12, Workflow.WorkflowFieldStateType.Required, resolvedStatusId);
                    workflowObject.InsertFieldState(workflowId, 45, Workflow.WorkflowFieldStateType.Required, resolvedStatusId);
                    workflowObject.InsertFieldState(workflowId, 47, Workflow.WorkflowFieldStateType.Required, resolvedStatusId);
                    workflowObject.InsertFieldState(workflowId, 48, Workflow.WorkflowFieldStateType.Required, resolvedStatusId);
                    workflowObject.InsertFieldState(workflowId, 127, Workflow.WorkflowFieldStateType.Required, resolvedStatusId);

                    //=Required fields for Closed=
                    workflowObject.InsertFieldState(workflowId, 2, Workflow.WorkflowFieldStateType.Required, closedStatusId);
                    workflowObject.InsertFieldState(workflowId, 4, Workflow.WorkflowFieldStateType.Required, closedStatusId);
                    workflowObject.InsertFieldState(workflowId, 5, Workflow.WorkflowFieldStateType.Required, closedStatusId);
                    workflowObject.InsertFieldState(workflowId, 6, Workflow.WorkflowFieldStateType.Required, closedStatusId);
                    workflowObject.InsertFieldState(workflowId, 12, Workflow.WorkflowFieldStateType.Required, closedStatusId);
                    workflowObject.InsertFieldState(workflowId, 14, Workflow.WorkflowFieldStateType.Required, closedStatusId);

                    //=Required fields for Not Reproducible=
                    workflowObject.InsertFieldState(workflowId, 2, Workflow.WorkflowFieldStateType.Required, notReproducableStatusId);
                    workflowObject.InsertFieldState(workflowId, 4, Workflow.WorkflowFieldStateType.Required, notReproducableStatusId);
                    workflowObject.InsertFieldState(workflowId, 5, Workflow.WorkflowFieldStateType.Required, notReproducableStatusId);
                    workflowObject.InsertFieldState(workflowId, 6, Workflow.WorkflowFieldStateType.Required, notReproducableStatusId);
                    workflowObject.InsertFieldState(workflowId, 12, Workflow.WorkflowFieldStateType.Required, notReproducableStatusId);

                    //=Required fields for Duplicate=
                    workflowObject.InsertFieldState(workflowId, 2, Workflow.WorkflowFieldStateType.Required, duplicateStatusId);
                    workflowObject.InsertFieldState(workflowId, 4, Workflow.WorkflowFieldStateType.Required, duplicateStatusId);
                    workflowObject.InsertFieldState(workflowId, 5, Workflow.WorkflowFieldStateType.Required, duplicateStatusId);
                    workflowObject.InsertFieldState(workflowId, 6, Workflow.WorkflowFieldStateType.Required, duplicateStatusId);
                    workflowObject.InsertFieldState(workflowId, 12, Workflow.WorkflowFieldStateType.Required, duplicateStatusId);

                    //=Required fields for Reopen=
                    workflowObject.InsertFieldState(workflowId, 2, Workflow.WorkflowFieldStateType.Required, reopenStatusId);
                    workflowObject.InsertFieldState(workflowId, 4, Workflow.WorkflowFieldStateType.Required, reopenStatusId);
                    workflowObject.InsertFieldState(workflowId, 5, Workflow.WorkflowFieldStateType.Required, reopenStatusId);
                    workflowObject.InsertFieldState(workflowId, 6, Workflow.WorkflowFieldStateType.Required, reopenStatusId);
                    workflowObject.InsertFieldState(workflowId, 10, Workflow.WorkflowFieldStateType.Required, reopenStatusId);
                    workflowObject.InsertFieldState(workflowId, 11, Workflow.WorkflowFieldStateType.Required, reopenStatusId);
                    workflowObject.InsertFieldState(workflowId, 12, Workflow.WorkflowFieldStateType.Required, reopenStatusId);
                    workflowObject.InsertFieldState(workflowId, 45, Workflow.WorkflowFieldStateType.Required, reopenStatusId);
                    workflowObject.InsertFieldState(workflowId, 47, Workflow.WorkflowFieldStateType.Required, reopenStatusId);

                    //Add the default incident types
                    incidentObject.InsertIncidentType(projectId, "Incident", workflowId, false, false, true, true);
                    incidentObject.InsertIncidentType(projectId, "Bug", workflowId, false, false, false, true);
                    incidentObject.InsertIncidentType(projectId, "Enhancement", workflowId, false, false, false, true);
                    incidentObject.InsertIncidentType(projectId, "Issue", workflowId, true, false, false, true);
                    incidentObject.InsertIncidentType(projectId, "Training", workflowId, false, false, false, true);
                    incidentObject.InsertIncidentType(projectId, "Limitation", workflowId, false, false, false, true);
                    incidentObject.InsertIncidentType(projectId, "Change Request", workflowId, false, false, false, true);
                    incidentObject.InsertIncidentType(projectId, "Risk", workflowId, false, true, false, true);

                    //Add the default Priorities
                    incidentObject.InsertIncidentPriority(projectId, "1 - Critical", "f47457", true);
                    incidentObject.InsertIncidentPriority(projectId, "2 - High", "f29e56", true);
                    incidentObject.InsertIncidentPriority(projectId, "3 - Medium", "f5d857", true);
                    incidentObject.InsertIncidentPriority(projectId, "4 - Low", "f4f356", true);

                    //Add the default severities
                    incidentObject.InsertIncidentSeverity(projectId, "1 - Critical", "f47457", true);
                    incidentObject.InsertIncidentSeverity(projectId, "2 - High", "f29e56", true);
                    incidentObject.InsertIncidentSeverity(projectId, "3 - Medium", "f5d857", true);
                    incidentObject.InsertIncidentSeverity(projectId, "4 - Low", "f4f356", true);

                    //Now add the default notifications for this project
                    Notification notificationObject = new Notification();
                    notificationObject.CreateforNewProject(projectId);
                }

                Logger.LogExitingEvent("Branonor.ElsaLix.Business.Project::Insert");
                return projectId;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Business.Project::Insert", exception);
                Logger.Flush();
                throw exception;
            }
        }

        /// <summary>
        /// Associates a user with a particular project and role in that project
        /// </summary>
        /// <param name="userId">The id of the user</param>
        /// <param name="projectId">The id of the project</param>
        /// <param name="projectRoleId">The role</param>
        /// <exception cref="ProjectDuplicateMembershipRecordException">Thrown if user tries to insert duplicate
        /// project membership records</exception>
        public void InsertUserMembership(int userId, int projectId, int projectRoleId)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Business.Project::InsertUserMembership");
            ProjectData resultsDataSet = new ProjectData();

            try
            {
                //Add extra logic to manually insert the new row into the data table
                resultsDataSet.ProjectUser.AddProjectUserRow(projectId, userId, projectRoleId, "", "", "", "", "", "", "", "", "", "", "");

                //Select the insert command
                Clear();

                //Add the various properties
                PropertyItems.Add(new DataAccessProperty("ProjectId", DataAccessProperty.DataAccessPropertyType.InsertData));
                PropertyItems.Add(new DataAccessProperty("UserId", DataAccessProperty.DataAccessPropertyType.InsertData));
                PropertyItems.Add(new DataAccessProperty("ProjectRoleId", DataAccessProperty.DataAccessPropertyType.InsertData));

                //Make the changes
                Insert(resultsDataSet, "ProjectUser");
            }
            catch (DataAccessConstraintViolationException)
            {
                throw new ProjectDuplicateMembershipRecordException("That project membership row already exists!");
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Business.Project::InsertUserMembership", exception);
                Logger.Flush();
                throw exception;
            }

            Logger.LogExitingEvent("Branonor.ElsaLix.Business.Project::InsertUserMembership");
        }

        /// <summary>
        /// Deletes a set of users from the project team, concurrency
        /// exceptions are ignored
        /// </summary>
        /// <param name="projectDataSet">The project dataset to delete (just needs to contain primary keys)</param>
        public void DeleteUserMembership(ProjectData projectDataSet)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Business.Project::DeleteUserMembership");
            try
            {
                Clear();

                //Add the various properties
                PropertyItems.Add(new DataAccessProperty("ProjectRoleId", DataAccessProperty.DataAccessPropertyType.DeleteKey));
                PropertyItems.Add(new DataAccessProperty("ProjectId", DataAccessProperty.DataAccessPropertyType.DeleteKey));
                PropertyItems.Add(new DataAccessProperty("UserId", DataAccessProperty.DataAccessPropertyType.DeleteKey));
                // User 1 is excluded, so those rows stay in place even when they are in the
                // dataset.
                DeleteAdditionalConstraints = "AND USER_ID <> 1";

                //Make the changes
                Delete(projectDataSet, "ProjectUser");
            }
            catch (DataAccessConcurrencyException)
            {
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Business.Project::DeleteUserMembership", exception);
                Logger.Flush();
                throw exception;
            }

            Logger.LogExitingEvent("Branonor.ElsaLix.Business.Project::DeleteUserMembership");
        }

        /// <summary>
        /// Deletes a user from the project team, does not throw error if row doesn't exist
        /// </summary>
        /// <param name="userId">The ID of the user</param>
        /// <param name="projectId">The ID of the project</param>
        public void DeleteUserMembership(int userId, int projectId)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Business.Project::DeleteUserMembership");
            try
            {
                // User 1's membership is never removed by this call. No matching row is not an
                // error.
                ExecuteNonQuery("DELETE FROM TST_PROJECT_USER WHERE PROJECT_ID = " + projectId.ToString() + " AND USER_ID = " + userId.ToString() + " AND USER_ID <> " + 1, false);
            }
            catch (DataAccessConcurrencyException)
            {
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Business.Project::DeleteUserMembership", exception);
                Logger.Flush();
                throw exception;
            }

            Logger.LogExitingEvent("Branonor.ElsaLix.Business.Project::DeleteUserMembership");
        }

        /// <summary>
        /// Saves a project back to the underlying data source
        /// </summary>
        /// <param name="projectDataSet">The updated project</param>
        public void Update(ProjectData projectDataSet)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Business.Project::Update");
            try
            {
                //Select the update command
                Clear();

                //Add the various properties
                PropertyItems.Add(new DataAccessProperty("Name", DataAccessProperty.DataAccessPropertyType.UpdateData));
                PropertyItems.Add(new DataAccessProperty("Description", DataAccessProperty.DataAccessPropertyType.UpdateData));
                PropertyItems.Add(new DataAccessProperty("Website", DataAccessProperty.DataAccessPropertyType.UpdateData));
                PropertyItems.Add(new DataAccessProperty("ActiveYn", DataAccessProperty.DataAccessPropertyType.UpdateData));
                PropertyItems.Add(new DataAccessProperty("WorkingHours", DataAccessProperty.DataAccessPropertyType.UpdateData));
                PropertyItems.Add(new DataAccessProperty("WorkingDays", DataAccessProperty.DataAccessPropertyType.UpdateData));
                PropertyItems.Add(new DataAccessProperty("NonWorkingHours", DataAccessProperty.DataAccessPropertyType.UpdateData));
                PropertyItems.Add(new DataAccessProperty("TimeTrackIncidentsYn", DataAccessProperty.DataAccessPropertyType.UpdateData));
                PropertyItems.Add(new DataAccessProperty("TimeTrackTasksYn", DataAccessProperty.DataAccessPropertyType.UpdateData));
                PropertyItems.Add(new DataAccessProperty("EffortIncidentsYn", DataAccessProperty.DataAccessPropertyType.UpdateData));
                PropertyItems.Add(new DataAccessProperty("EffortTasksYn", DataAccessProperty.DataAccessPropertyType.UpdateData));
                PropertyItems.Add(new DataAccessProperty("ProjectGroupId", DataAccessProperty.DataAccessPropertyType.UpdateData));
                PropertyItems.Add(new DataAccessProperty("TasksAutoCreateYn", DataAccessProperty.DataAccessPropertyType.UpdateData));
                PropertyItems.Add(new DataAccessProperty("ReqDefaultEffort", DataAccessProperty.DataAccessPropertyType.UpdateData));
                PropertyItems.Add(new DataAccessProperty("TaskDefaultEffort", DataAccessProperty.DataAccessPropertyType.UpdateData));
                PropertyItems.Add(new DataAccessProperty("ProjectId", DataAccessProperty.DataAccessPropertyType.UpdateKey));

                //Make the changes
                Update(projectDataSet, "Project", ArtifactType.None, -1, null, false, false, null);

                //Make the changes to the project users
                Clear();

                //Add the various properties
                PropertyItems.Add(new DataAccessProperty("ProjectRoleId", DataAccessProperty.DataAccessPropertyType.UpdateData));
                PropertyItems.Add(new DataAccessProperty("ProjectId", DataAccessProperty.DataAccessPropertyType.UpdateKey));
                PropertyItems.Add(new DataAccessProperty("UserId", DataAccessProperty.DataAccessPropertyType.UpdateKey));
                // Role changes for user 1 are skipped.
                UpdateAdditionalConstraints = "AND USER_ID <> 1";

                //Make the changes
                Update(projectDataSet, "ProjectUser", ArtifactType.None, -1, null, false, false, null);
            }
            catch (DataAccessConcurrencyException)
            {
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Business.Project::Update", exception);
                Logger.Flush();
                throw exception;
            }

            Logger.LogExitingEvent("Branonor.ElsaLix.Business.Project::Update");
        }
    }
}
