using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using Npgsql;

namespace Branonor.ElsaLix.Business
{
    /// <summary>
    /// Manages the projects, their memberships, the project roles and their permissions, and the cached
    /// test execution and progress figures of the project's artifacts
    /// </summary>
    public class ProjectManager : ManagerBase
    {
        private const string CLASS_NAME = "Branonor.ElsaLix.Business.ProjectManager::";

        /// <summary>The id of the system administrator, who stays a member of every project he/she is added to</summary>
        public const int SYSTEM_ADMINISTRATOR_USER_ID = 1;

        /// <summary>The id of the default project template</summary>
        public const int DEFAULT_PROJECT_TEMPLATE_ID = 1;

        /// <summary>The permissions as this manager names them (the ids of TST_PERMISSION)</summary>
        public enum PermissionEnum
        {
            Create = 1,
            Modify = 2,
            Delete = 3,
            View = 4
        }

        /// <summary>The execution status ids (TST_EXECUTION_STATUS)</summary>
        private const int EXECUTION_STATUS_NOT_RUN = 3;

        #region Projects

        /// <summary>
        /// Retrieves the active projects that a user is a member of, with the user's role
        /// </summary>
        /// <param name="userId">The id of the user</param>
        /// <returns>The projects, sorted by name</returns>
        public List<ProjectForUserView> RetrieveForUser(int userId)
        {
            const string METHOD_NAME = "RetrieveForUser";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);

            List<ProjectForUserView> projects = Query<ProjectForUserView>(
                "SELECT * FROM VW_PROJECT_FOR_USER WHERE USER_ID = @UserId AND IS_ACTIVE = TRUE ORDER BY NAME, PROJECT_ID",
                new { UserId = userId });

            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
            return projects;
        }

        /// <summary>
        /// Retrieves a project by its id
        /// </summary>
        /// <param name="projectId">The id of the project</param>
        /// <returns>The project</returns>
        /// <exception cref="ArtifactNotExistsException">There is no such project</exception>
        public Project RetrieveById(int projectId)
        {
            const string METHOD_NAME = "RetrieveById";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);

            Project project = QueryFirst<Project>("SELECT * FROM TST_PROJECT WHERE PROJECT_ID = @ProjectId", new { ProjectId = projectId });
            if (project == null)
            {
                throw new ArtifactNotExistsException("Project " + projectId + " does not exist in the system");
            }
            project.Group = QueryFirst<ProjectGroup>("SELECT * FROM TST_PROJECT_GROUP WHERE PROJECT_GROUP_ID = @ProjectGroupId", new { ProjectGroupId = project.ProjectGroupId });
            project.AcceptChanges();

            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
            return project;
        }

        /// <summary>
        /// Adds a new project with the standard settings
        /// </summary>
        /// <param name="name">The name of the project</param>
        /// <param name="projectGroupId">The project group (null for the default group)</param>
        /// <param name="description">The description</param>
        /// <param name="website">The project's website</param>
        /// <param name="active">Is the project active</param>
        /// <param name="projectTemplateId">The project template (null for the template of the group, else the default one)</param>
        /// <param name="userId">The user creating the project, who becomes its owner (null for none)</param>
        /// <returns>The id of the new project</returns>
        public int Insert(string name, int? projectGroupId, string description, string website, bool active, int? projectTemplateId = null, int? userId = null)
        {
            return Insert(name, projectGroupId, description, website, active, projectTemplateId, 8, 5, 0, true, true, true, true, false, false, 1.0M, 480, null, true, true, true, userId);
        }

        /// <summary>
        /// Adds a new project
        /// </summary>
        /// <param name="name">The name of the project</param>
        /// <param name="projectGroupId">The project group (null for the default group)</param>
        /// <param name="description">The description</param>
        /// <param name="website">The project's website</param>
        /// <param name="active">Is the project active</param>
        /// <param name="projectTemplateId">The project template (null for the template of the group, else the default one)</param>
        /// <param name="workingHours">The working hours per day</param>
        /// <param name="workingDays">The working days per week</param>
        /// <param name="nonWorkingHours">The non-working hours per month</param>
        /// <param name="timeTrackIncidents">Is time tracked on incidents</param>
        /// <param name="timeTrackTasks">Is time tracked on tasks</param>
        /// <param name="effortIncidents">Is incident effort rolled up</param>
        /// <param name="effortTasks">Is task effort rolled up</param>
        /// <param name="effortTestCases">Is test case effort rolled up</param>
        /// <param name="tasksAutoCreate">Are tasks created automatically</param>
        /// <param name="reqPointEffort">The effort of one requirement point (hours)</param>
        /// <param name="reqDefaultEstimate">The default requirement estimate (minutes)</param>
        /// <param name="taskDefaultEffort">The default task effort (minutes)</param>
        /// <param name="reqStatusAutoPlanned">Is the requirement status changed when planned</param>
        /// <param name="reqPointsAutomated">Are the requirement points calculated</param>
        /// <param name="tasksRollUp">Are the task figures rolled up</param>
        /// <param name="userId">The user creating the project, who becomes its owner (null for none)</param>
        /// <returns>The id of the new project</returns>
        /// <remarks>
        /// The project table keeps the working time of the project; the planning options are the defaults of
        /// the installation. The system administrator and the creating user are made project owners, and the
        /// root document folder is made.
        /// </remarks>
        public int Insert(string name, int? projectGroupId, string description, string website, bool active, int? projectTemplateId,
            int? workingHours, int? workingDays, int? nonWorkingHours,
            bool timeTrackIncidents, bool timeTrackTasks, bool effortIncidents, bool effortTasks, bool effortTestCases, bool tasksAutoCreate,
            decimal? reqPointEffort, int? reqDefaultEstimate, int? taskDefaultEffort,
            bool reqStatusAutoPlanned, bool reqPointsAutomated, bool tasksRollUp, int? userId = null)
        {
            const string METHOD_NAME = "Insert";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);

            if (String.IsNullOrWhiteSpace(name))
            {
                throw new DataValidationException("The name of the project is required");
            }

            //The default group, and the template of the group (else the default template)
            if (!projectGroupId.HasValue)
            {
                projectGroupId = Scalar<int?>("SELECT PROJECT_GROUP_ID FROM TST_PROJECT_GROUP WHERE IS_DEFAULT = TRUE ORDER BY PROJECT_GROUP_ID LIMIT 1");
                if (!projectGroupId.HasValue)
                {
                    projectGroupId = Scalar<int>("SELECT MIN(PROJECT_GROUP_ID) FROM TST_PROJECT_GROUP");
                }
            }
            if (!projectTemplateId.HasValue)
            {
                projectTemplateId = Scalar<int?>("SELECT PROJECT_TEMPLATE_ID FROM TST_PROJECT_GROUP WHERE PROJECT_GROUP_ID = @ProjectGroupId", new { ProjectGroupId = projectGroupId.Value });
                if (!projectTemplateId.HasValue)
                {
                    projectTemplateId = DEFAULT_PROJECT_TEMPLATE_ID;
                }
            }

            Project project = new Project();
            project.Name = name.Trim();
            project.ProjectGroupId = projectGroupId.Value;
            project.ProjectTemplateId = projectTemplateId.Value;
            project.Description = String.IsNullOrEmpty(description) ? null : description;
            project.Website = String.IsNullOrEmpty(website) ? null : website;
            project.IsActive = active;
            project.CreationDate = DateTime.UtcNow;
            project.WorkingHours = workingHours ?? 8;
            project.WorkingDays = workingDays ?? 5;
            project.NonWorkingHours = nonWorkingHours ?? 0;
            project.PercentComplete = 0;
            Insert(project, "TST_PROJECT", "PROJECT_ID");
            int projectId = project.ProjectId;

            //The system administrator and the creating user own the project
            InsertUserMembership(SYSTEM_ADMINISTRATOR_USER_ID, projectId, (int)ProjectRole.RoleEnum.ProjectOwner);
            if (userId.HasValue && userId.Value != SYSTEM_ADMINISTRATOR_USER_ID)
            {
                InsertUserMembership(userId.Value, projectId, (int)ProjectRole.RoleEnum.ProjectOwner);
            }

            //The root folder of the project's documents
            Execute("INSERT INTO TST_PROJECT_ATTACHMENT_FOLDER (PROJECT_ID, PARENT_PROJECT_ATTACHMENT_FOLDER_ID, NAME) VALUES (@ProjectId, NULL, @Name)",
                new { ProjectId = projectId, Name = "Root Folder" });

            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
            return projectId;
        }

        /// <summary>
        /// Creates a new project from an existing one: the same group, template (or a copy of it) and settings,
        /// the same document folders and (optionally) the same members, without the artifacts
        /// </summary>
        /// <param name="name">The name of the new project</param>
        /// <param name="description">The description of the new project</param>
        /// <param name="website">The website of the new project</param>
        /// <param name="existingProjectId">The project to copy</param>
        /// <param name="copyMembership">Should the members of the existing project be members of the new one</param>
        /// <param name="createNewTemplate">Should the new project get its own copy of the template</param>
        /// <param name="active">Is the new project active</param>
        /// <param name="workingHours">The working hours per day (null for those of the existing project)</param>
        /// <param name="workingDays">The working days per week (null for those of the existing project)</param>
        /// <param name="nonWorkingHours">The non-working hours (null for those of the existing project)</param>
        /// <returns>The id of the new project</returns>
        public int CreateFromExisting(string name, string description, string website, int existingProjectId, bool copyMembership = true, bool createNewTemplate = false,
            bool active = true, int? workingHours = null, int? workingDays = null, int? nonWorkingHours = null)
        {
            const string METHOD_NAME = "CreateFromExisting";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);

            Project existing = RetrieveById(existingProjectId);

            int projectTemplateId = existing.ProjectTemplateId;
            if (createNewTemplate)
            {
                ProjectTemplate template = new TemplateManager().RetrieveById(existing.ProjectTemplateId);
                projectTemplateId = new TemplateManager().Insert(name, template.Description, true, existing.ProjectTemplateId);
            }

            Project project = new Project();
            project.Name = name;
            project.ProjectGroupId = existing.ProjectGroupId;
            project.ProjectTemplateId = projectTemplateId;
            project.Description = String.IsNullOrEmpty(description) ? null : description;
            project.Website = String.IsNullOrEmpty(website) ? null : website;
            project.IsActive = active;
            project.CreationDate = DateTime.UtcNow;
            project.WorkingHours = workingHours ?? existing.WorkingHours;
            project.WorkingDays = workingDays ?? existing.WorkingDays;
            project.NonWorkingHours = nonWorkingHours ?? existing.NonWorkingHours;
            project.StartDate = existing.StartDate;
            project.EndDate = existing.EndDate;
            Insert(project, "TST_PROJECT", "PROJECT_ID");
            int projectId = project.ProjectId;

            //The members (at least the system administrator)
            if (copyMembership)
            {
                Execute("INSERT INTO TST_PROJECT_USER (PROJECT_ID, USER_ID, PROJECT_ROLE_ID) SELECT @ProjectId, USER_ID, PROJECT_ROLE_ID FROM TST_PROJECT_USER WHERE PROJECT_ID = @ExistingProjectId",
                    new { ProjectId = projectId, ExistingProjectId = existingProjectId });
            }
            Execute("INSERT INTO TST_PROJECT_USER (PROJECT_ID, USER_ID, PROJECT_ROLE_ID) VALUES (@ProjectId, @UserId, @ProjectRoleId) ON CONFLICT DO NOTHING",
                new { ProjectId = projectId, UserId = SYSTEM_ADMINISTRATOR_USER_ID, ProjectRoleId = (int)ProjectRole.RoleEnum.ProjectOwner });

            //The document folders, parents first
            CopyAttachmentFolders(existingProjectId, projectId);

            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
            return projectId;
        }

        /// <summary>
        /// Copies the document folder tree of one project into another
        /// </summary>
        private void CopyAttachmentFolders(int existingProjectId, int projectId)
        {
            List<ProjectAttachmentFolderRow> folders = Query<ProjectAttachmentFolderRow>(
                "SELECT PROJECT_ATTACHMENT_FOLDER_ID, PARENT_PROJECT_ATTACHMENT_FOLDER_ID, NAME FROM TST_PROJECT_ATTACHMENT_FOLDER WHERE PROJECT_ID = @ProjectId ORDER BY PROJECT_ATTACHMENT_FOLDER_ID",
                new { ProjectId = existingProjectId });
            if (folders.Count == 0)
            {
                Execute("INSERT INTO TST_PROJECT_ATTACHMENT_FOLDER (PROJECT_ID, PARENT_PROJECT_ATTACHMENT_FOLDER_ID, NAME) VALUES (@ProjectId, NULL, @Name)",
                    new { ProjectId = projectId, Name = "Root Folder" });
                return;
            }

            Dictionary<int, int> newIds = new Dictionary<int, int>();
            bool added = true;
            while (added)
            {
                added = false;
                foreach (ProjectAttachmentFolderRow folder in folders)
                {
                    if (newIds.ContainsKey(folder.ProjectAttachmentFolderId))
                    {
                        continue;
                    }
                    int? newParentId = null;
                    if (folder.ParentProjectAttachmentFolderId.HasValue)
                    {
                        int mappedParentId;
                        if (!newIds.TryGetValue(folder.ParentProjectAttachmentFolderId.Value, out mappedParentId))
                        {
                            continue;
                        }
                        newParentId = mappedParentId;
                    }
                    newIds[folder.ProjectAttachmentFolderId] = Scalar<int>(
                        "INSERT INTO TST_PROJECT_ATTACHMENT_FOLDER (PROJECT_ID, PARENT_PROJECT_ATTACHMENT_FOLDER_ID, NAME) VALUES (@ProjectId, @ParentId, @Name) RETURNING PROJECT_ATTACHMENT_FOLDER_ID",
                        new { ProjectId = projectId, ParentId = newParentId, Name = folder.Name });
                    added = true;
                }
            }
        }

        /// <summary>A row of TST_PROJECT_ATTACHMENT_FOLDER, as the folder copy reads it</summary>
        private class ProjectAttachmentFolderRow
        {
            public int ProjectAttachmentFolderId { get; set; }
            public int? ParentProjectAttachmentFolderId { get; set; }
            public string Name { get; set; }
        }

        /// <summary>
        /// Saves the changes made to a project
        /// </summary>
        /// <param name="project">The project (tracked)</param>
        /// <exception cref="System.Data.OptimisticConcurrencyException">The project was deleted meanwhile</exception>
        public void Update(Project project)
        {
            const string METHOD_NAME = "Update";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);

            if (project == null)
            {
                throw new ArgumentNullException("project");
            }
            if (String.IsNullOrWhiteSpace(project.Name))
            {
                throw new DataValidationException("The name of the project is required");
            }

            if (project.ChangeTracker.State != ObjectState.Unchanged || !project.ChangeTracker.ChangeTrackingEnabled)
            {
                if (Update(project, "TST_PROJECT", "PROJECT_ID") == 0)
                {
                    throw new System.Data.OptimisticConcurrencyException("Project " + project.ProjectId + " no longer exists");
                }
            }

            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
        }

        /// <summary>
        /// Deletes a project and everything that belongs to it
        /// </summary>
        /// <param name="userId">The user deleting the project</param>
        /// <param name="projectId">The project</param>
        /// <param name="updateBackgroundProcessStatus">If given, called with the progress (0-100) and a message</param>
        public void Delete(int userId, int projectId, Action<int, string> updateBackgroundProcessStatus = null)
        {
            const string METHOD_NAME = "Delete";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);

            //The tables that hold rows of projects (every table with a PROJECT_ID column, the project itself last)
            List<string> tables = QueryValues<string>(
                "SELECT C.TABLE_NAME FROM INFORMATION_SCHEMA.COLUMNS C INNER JOIN INFORMATION_SCHEMA.TABLES T ON C.TABLE_NAME = T.TABLE_NAME AND C.TABLE_SCHEMA = T.TABLE_SCHEMA " +
                "WHERE C.TABLE_SCHEMA = CURRENT_SCHEMA() AND T.TABLE_TYPE = 'BASE TABLE' AND UPPER(C.COLUMN_NAME) = 'PROJECT_ID' AND UPPER(C.TABLE_NAME) <> 'TST_PROJECT' ORDER BY C.TABLE_NAME");

            using (NpgsqlConnection connection = OpenConnection())
            using (NpgsqlTransaction transaction = connection.BeginTransaction())
            {
                Report(updateBackgroundProcessStatus, 0, "Deleting the links, subscriptions and values of the artifacts");

                //The rows that point to the project's artifacts by artifact type and id
                ExecuteIn(connection, transaction,
                    "DELETE FROM TST_ARTIFACT_LINK WHERE CAST(FN_ARTIFACT_COLUMN(SOURCE_ARTIFACT_TYPE_ID, SOURCE_ARTIFACT_ID, 'PROJECT_ID') AS INTEGER) = @ProjectId " +
                    "OR CAST(FN_ARTIFACT_COLUMN(DEST_ARTIFACT_TYPE_ID, DEST_ARTIFACT_ID, 'PROJECT_ID') AS INTEGER) = @ProjectId", projectId);
                ExecuteIn(connection, transaction,
                    "DELETE FROM TST_NOTIFICATION_USER_SUBSCRIPTION WHERE CAST(FN_ARTIFACT_COLUMN(ARTIFACT_TYPE_ID, ARTIFACT_ID, 'PROJECT_ID') AS INTEGER) = @ProjectId", projectId);

                //The documents that are filed in this project only
                ExecuteIn(connection, transaction,
                    "DELETE FROM TST_ATTACHMENT A WHERE A.ATTACHMENT_ID IN (SELECT ATTACHMENT_ID FROM TST_PROJECT_ATTACHMENT WHERE PROJECT_ID = @ProjectId) " +
                    "AND NOT EXISTS (SELECT 1 FROM TST_PROJECT_ATTACHMENT PA WHERE PA.ATTACHMENT_ID = A.ATTACHMENT_ID AND PA.PROJECT_ID <> @ProjectId)", projectId);
                Report(updateBackgroundProcessStatus, 10, "Deleting the artifacts of the project");

                //Then the rows of every table that has the project's id, in an order that the references allow
                List<string> remaining = new List<string>(tables);
                int total = Math.Max(1, remaining.Count);
                int pass = 0;
                while (remaining.Count > 0 && pass < tables.Count + 1)
                {
                    pass++;
                    List<string> failed = new List<string>();
                    foreach (string table in remaining)
                    {
                        using (NpgsqlCommand savepoint = new NpgsqlCommand("SAVEPOINT DELETE_PROJECT_TABLE", connection, transaction))
                        {
                            savepoint.ExecuteNonQuery();
                        }
                        try
                        {
                            ExecuteIn(connection, transaction, "DELETE FROM " + QuoteIdentifier(table) + " WHERE PROJECT_ID = @ProjectId", projectId);
                            using (NpgsqlCommand release = new NpgsqlCommand("RELEASE SAVEPOINT DELETE_PROJECT_TABLE", connection, transaction))
                            {
                                release.ExecuteNonQuery();
                            }
                        }
                        catch (PostgresException exception) when (exception.SqlState == "23503")
                        {
                            //Still referenced by rows of another table: try again after the others
                            using (NpgsqlCommand rollback = new NpgsqlCommand("ROLLBACK TO SAVEPOINT DELETE_PROJECT_TABLE", connection, transaction))
                            {
                                rollback.ExecuteNonQuery();
                            }
                            failed.Add(table);
                        }
                    }
                    if (failed.Count == remaining.Count)
                    {
                        break;
                    }
                    remaining = failed;
                    Report(updateBackgroundProcessStatus, 10 + (80 * (total - remaining.Count) / total), "Deleting the artifacts of the project");
                }

                //Finally the project (its memberships, folders, filters and history go with it)
                ExecuteIn(connection, transaction, "DELETE FROM TST_PROJECT WHERE PROJECT_ID = @ProjectId", projectId);
                transaction.Commit();
            }

            Report(updateBackgroundProcessStatus, 100, "The project has been deleted");
            Logger.LogInformationalEvent(CLASS_NAME + METHOD_NAME, "Project " + projectId + " deleted by user " + userId);
            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
        }

        private static void Report(Action<int, string> updateBackgroundProcessStatus, int progress, string message)
        {
            if (updateBackgroundProcessStatus != null)
            {
                updateBackgroundProcessStatus(progress, message);
            }
        }

        private static int ExecuteIn(NpgsqlConnection connection, NpgsqlTransaction transaction, string sql, int projectId)
        {
            using (NpgsqlCommand command = new NpgsqlCommand(sql, connection, transaction))
            {
                command.Parameters.AddWithValue("ProjectId", projectId);
                return command.ExecuteNonQuery();
            }
        }

        private static string QuoteIdentifier(string name)
        {
            return "\"" + name.Replace("\"", "\"\"") + "\"";
        }

        #endregion

        #region Membership

        /// <summary>
        /// Retrieves the membership of a user in a project, with the user's details and role
        /// </summary>
        /// <param name="projectId">The project</param>
        /// <param name="userId">The user</param>
        /// <returns>The membership, null if the user is not a member</returns>
        public ProjectUserView RetrieveUserMembershipById(int projectId, int userId)
        {
            const string METHOD_NAME = "RetrieveUserMembershipById";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);

            ProjectUserView projectUser = QueryFirst<ProjectUserView>(
                "SELECT * FROM VW_PROJECT_USER WHERE PROJECT_ID = @ProjectId AND USER_ID = @UserId",
                new { ProjectId = projectId, UserId = userId });

            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
            return projectUser;
        }

        /// <summary>
        /// Retrieves the members of a project, with their user accounts, profiles and roles
        /// </summary>
        /// <param name="projectId">The project</param>
        /// <param name="includeInactive">Should inactive users be included</param>
        /// <returns>The memberships, sorted by the users' names</returns>
        public List<ProjectUser> RetrieveUserMembershipById(int projectId, bool includeInactive)
        {
            const string METHOD_NAME = "RetrieveUserMembershipById";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);

            List<ProjectUser> projectUsers = Query<ProjectUser>(
                "SELECT PU.* FROM TST_PROJECT_USER PU INNER JOIN TST_USER U ON PU.USER_ID = U.USER_ID LEFT JOIN TST_USER_PROFILE P ON U.USER_ID = P.USER_ID " +
                "WHERE PU.PROJECT_ID = @ProjectId AND (@IncludeInactive OR U.IS_ACTIVE = TRUE) ORDER BY P.FIRST_NAME, P.LAST_NAME, U.USER_NAME",
                new { ProjectId = projectId, IncludeInactive = includeInactive });
            FillMembershipNavigation(projectUsers);

            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
            return projectUsers;
        }

        /// <summary>
        /// Retrieves the projects that a user is a member of
        /// </summary>
        /// <param name="userId">The user</param>
        /// <returns>The memberships, with their projects and roles</returns>
        public List<ProjectUser> RetrieveProjectMembershipForUser(int userId)
        {
            const string METHOD_NAME = "RetrieveProjectMembershipForUser";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);

            List<ProjectUser> projectUsers = Query<ProjectUser>(
                "SELECT PU.* FROM TST_PROJECT_USER PU INNER JOIN TST_PROJECT P ON PU.PROJECT_ID = P.PROJECT_ID WHERE PU.USER_ID = @UserId ORDER BY P.NAME, P.PROJECT_ID",
                new { UserId = userId });
            FillMembershipNavigation(projectUsers);

            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
            return projectUsers;
        }

        /// <summary>
        /// Retrieves the projects that a user can enter: those he/she is a member of, and the projects of the
        /// project groups he/she is a member of (a group owner as project owner, an executive as observer)
        /// </summary>
        /// <param name="userId">The user</param>
        /// <returns>The memberships (direct memberships come first for a project)</returns>
        public List<ProjectUserView> RetrieveProjectMembershipForUserIncludingGroupMembership(int userId)
        {
            const string METHOD_NAME = "RetrieveProjectMembershipForUserIncludingGroupMembership";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);

            List<ProjectUserView> memberships = Query<ProjectUserView>(
                "SELECT * FROM VW_PROJECT_USER WHERE USER_ID = @UserId ORDER BY PROJECT_NAME, PROJECT_ID", new { UserId = userId });

            List<ProjectUserView> groupMemberships = Query<ProjectUserView>(
                "SELECT PRJ.PROJECT_ID, PRJ.NAME AS PROJECT_NAME, U.USER_ID, U.USER_NAME, P.FIRST_NAME, P.LAST_NAME, P.MIDDLE_INITIAL, UFN.FULL_NAME, " +
                "U.EMAIL_ADDRESS, P.DEPARTMENT, COALESCE(P.IS_ADMIN, FALSE) AS IS_ADMIN, U.IS_ACTIVE, R.PROJECT_ROLE_ID, R.NAME AS PROJECT_ROLE_NAME " +
                "FROM TST_PROJECT_GROUP_USER GU " +
                "INNER JOIN TST_PROJECT PRJ ON GU.PROJECT_GROUP_ID = PRJ.PROJECT_GROUP_ID " +
                "INNER JOIN TST_USER U ON GU.USER_ID = U.USER_ID " +
                "INNER JOIN VW_USER_FULL_NAME UFN ON U.USER_ID = UFN.USER_ID " +
                "LEFT JOIN TST_USER_PROFILE P ON U.USER_ID = P.USER_ID " +
                "INNER JOIN TST_PROJECT_ROLE R ON R.PROJECT_ROLE_ID = CASE WHEN GU.PROJECT_GROUP_ROLE_ID = @GroupOwner THEN @ProjectOwner ELSE @Observer END " +
                "WHERE GU.USER_ID = @UserId ORDER BY PRJ.NAME, PRJ.PROJECT_ID",
                new
                {
                    UserId = userId,
                    GroupOwner = (int)ProjectGroupRole.ProjectGroupRoleEnum.GroupOwner,
                    ProjectOwner = (int)ProjectRole.RoleEnum.ProjectOwner,
                    Observer = (int)ProjectRole.RoleEnum.Observer
                });
            foreach (ProjectUserView groupMembership in groupMemberships)
            {
                if (!memberships.Any(m => m.ProjectId == groupMembership.ProjectId))
                {
                    memberships.Add(groupMembership);
                }
            }

            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
            return memberships;
        }

        /// <summary>
        /// Fills the user (with profile), project and role of the memberships
        /// </summary>
        private void FillMembershipNavigation(List<ProjectUser> projectUsers)
        {
            if (projectUsers.Count == 0)
            {
                return;
            }
            int[] userIds = projectUsers.Select(p => p.UserId).Distinct().ToArray();
            int[] projectIds = projectUsers.Select(p => p.ProjectId).Distinct().ToArray();
            Dictionary<int, User> users = Query<User>("SELECT * FROM TST_USER WHERE USER_ID = ANY(@UserIds)", new { UserIds = userIds }).ToDictionary(u => u.UserId);
            Dictionary<int, UserProfile> profiles = Query<UserProfile>("SELECT * FROM TST_USER_PROFILE WHERE USER_ID = ANY(@UserIds)", new { UserIds = userIds }).ToDictionary(u => u.UserId);
            Dictionary<int, Project> projects = Query<Project>("SELECT * FROM TST_PROJECT WHERE PROJECT_ID = ANY(@ProjectIds)", new { ProjectIds = projectIds }).ToDictionary(p => p.ProjectId);
            Dictionary<int, ProjectRole> roles = Query<ProjectRole>("SELECT * FROM TST_PROJECT_ROLE").ToDictionary(r => r.ProjectRoleId);
            foreach (ProjectUser projectUser in projectUsers)
            {
                User user;
                if (users.TryGetValue(projectUser.UserId, out user))
                {
                    UserProfile profile;
                    if (profiles.TryGetValue(user.UserId, out profile))
                    {
                        user.Profile = profile;
                    }
                    projectUser.User = user;
                }
                Project project;
                if (projects.TryGetValue(projectUser.ProjectId, out project))
                {
                    projectUser.Project = project;
                }
                ProjectRole role;
                if (roles.TryGetValue(projectUser.ProjectRoleId, out role))
                {
                    projectUser.Role = role;
                }
                projectUser.AcceptChanges();
            }
        }

        /// <summary>
        /// Makes a user a member of a project
        /// </summary>
        /// <param name="userId">The user</param>
        /// <param name="projectId">The project</param>
        /// <param name="projectRoleId">The user's role in the project</param>
        /// <exception cref="ProjectDuplicateMembershipRecordException">The user is already a member</exception>
        public void InsertUserMembership(int userId, int projectId, int projectRoleId)
        {
            const string METHOD_NAME = "InsertUserMembership";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);

            try
            {
                Execute("INSERT INTO TST_PROJECT_USER (PROJECT_ID, USER_ID, PROJECT_ROLE_ID) VALUES (@ProjectId, @UserId, @ProjectRoleId)",
                    new { ProjectId = projectId, UserId = userId, ProjectRoleId = projectRoleId });
            }
            catch (PostgresException exception) when (exception.SqlState == "23505")
            {
                throw new ProjectDuplicateMembershipRecordException("That project membership row already exists!", exception);
            }

            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
        }

        /// <summary>
        /// Removes a user from a project (the system administrator is never removed); nothing happens if the
        /// user is not a member
        /// </summary>
        /// <param name="userId">The user</param>
        /// <param name="projectId">The project</param>
        public void DeleteUserMembership(int userId, int projectId)
        {
            const string METHOD_NAME = "DeleteUserMembership";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);

            Execute("DELETE FROM TST_PROJECT_USER WHERE PROJECT_ID = @ProjectId AND USER_ID = @UserId AND USER_ID <> @AdministratorId",
                new { ProjectId = projectId, UserId = userId, AdministratorId = SYSTEM_ADMINISTRATOR_USER_ID });

            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
        }

        /// <summary>
        /// Saves the changes made to a list of memberships: added ones are inserted, deleted ones removed
        /// (except the system administrator's) and the role of modified ones is updated
        /// </summary>
        /// <param name="projectUsers">The memberships</param>
        public void UpdateMembership(List<ProjectUser> projectUsers)
        {
            const string METHOD_NAME = "UpdateMembership";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);

            foreach (ProjectUser projectUser in projectUsers)
            {
                switch (projectUser.ChangeTracker.State)
                {
                    case ObjectState.Added:
                        InsertUserMembership(projectUser.UserId, projectUser.ProjectId, projectUser.ProjectRoleId);
                        break;

                    case ObjectState.Deleted:
                        DeleteUserMembership(projectUser.UserId, projectUser.ProjectId);
                        break;

                    case ObjectState.Modified:
                        Execute("UPDATE TST_PROJECT_USER SET PROJECT_ROLE_ID = @ProjectRoleId WHERE PROJECT_ID = @ProjectId AND USER_ID = @UserId",
                            new { ProjectId = projectUser.ProjectId, UserId = projectUser.UserId, ProjectRoleId = projectUser.ProjectRoleId });
                        break;
                }
                if (projectUser.ChangeTracker.State != ObjectState.Deleted)
                {
                    projectUser.AcceptChanges();
                }
            }

            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
        }

        #endregion

        #region Roles and permissions

        /// <summary>
        /// Retrieves the project roles
        /// </summary>
        /// <param name="activeOnly">Only the active roles</param>
        /// <param name="includePermissions">Should the permissions of each role be filled in</param>
        /// <returns>The roles, by id</returns>
        public List<ProjectRole> RetrieveProjectRoles(bool activeOnly, bool includePermissions = false)
        {
            const string METHOD_NAME = "RetrieveProjectRoles";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);

            List<ProjectRole> roles = Query<ProjectRole>(
                "SELECT * FROM TST_PROJECT_ROLE WHERE (@ActiveOnly = FALSE OR IS_ACTIVE = TRUE) ORDER BY PROJECT_ROLE_ID",
                new { ActiveOnly = activeOnly });
            if (includePermissions && roles.Count > 0)
            {
                List<ProjectRolePermission> permissions = Query<ProjectRolePermission>(
                    "SELECT * FROM TST_PROJECT_ROLE_PERMISSION ORDER BY PROJECT_ROLE_ID, ARTIFACT_TYPE_ID, PERMISSION_ID");
                foreach (ProjectRole role in roles)
                {
                    role.RolePermissions = new TrackableCollection<ProjectRolePermission>(permissions.Where(p => p.ProjectRoleId == role.ProjectRoleId));
                }
            }

            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
            return roles;
        }

        /// <summary>
        /// Retrieves a project role with its permissions
        /// </summary>
        /// <param name="projectRoleId">The role</param>
        /// <returns>The role, null if there is no such role</returns>
        public ProjectRole RetrieveRolePermissions(int projectRoleId)
        {
            const string METHOD_NAME = "RetrieveRolePermissions";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);

            ProjectRole role = QueryFirst<ProjectRole>("SELECT * FROM TST_PROJECT_ROLE WHERE PROJECT_ROLE_ID = @ProjectRoleId", new { ProjectRoleId = projectRoleId });
            if (role != null)
            {
                role.RolePermissions = new TrackableCollection<ProjectRolePermission>(Query<ProjectRolePermission>(
                    "SELECT * FROM TST_PROJECT_ROLE_PERMISSION WHERE PROJECT_ROLE_ID = @ProjectRoleId ORDER BY ARTIFACT_TYPE_ID, PERMISSION_ID",
                    new { ProjectRoleId = projectRoleId }));
                role.AcceptChanges();
            }

            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
            return role;
        }

        /// <summary>
        /// Checks whether a project role has a permission on a type of artifact
        /// </summary>
        /// <param name="projectRoleId">The project role of the user</param>
        /// <param name="artifactType">The type of artifact</param>
        /// <param name="permission">The permission needed (None: membership is enough; ProjectAdmin or any other
        /// complement of a permission, such as ~Create: an administrator role)</param>
        /// <returns>Authorized or Prohibited</returns>
        /// <remarks>An artifact type that the licence does not cover is never authorized</remarks>
        public Project.AuthorizationState IsAuthorized(int projectRoleId, Artifact.ArtifactTypeEnum artifactType, Project.PermissionEnum permission)
        {
            const string METHOD_NAME = "IsAuthorized";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);

            bool authorized;
            if (permission == Project.PermissionEnum.None)
            {
                authorized = true;
            }
            else if (permission < Project.PermissionEnum.None)
            {
                authorized = Scalar<bool>("SELECT COALESCE((SELECT IS_ADMIN FROM TST_PROJECT_ROLE WHERE PROJECT_ROLE_ID = @ProjectRoleId AND IS_ACTIVE = TRUE), FALSE)",
                    new { ProjectRoleId = projectRoleId });
            }
            else
            {
                authorized = Scalar<long>(
                    "SELECT COUNT(*) FROM TST_PROJECT_ROLE_PERMISSION RP INNER JOIN TST_PROJECT_ROLE R ON RP.PROJECT_ROLE_ID = R.PROJECT_ROLE_ID " +
                    "WHERE RP.PROJECT_ROLE_ID = @ProjectRoleId AND RP.ARTIFACT_TYPE_ID = @ArtifactTypeId AND RP.PERMISSION_ID = @PermissionId AND R.IS_ACTIVE = TRUE",
                    new { ProjectRoleId = projectRoleId, ArtifactTypeId = (int)artifactType, PermissionId = (int)permission }) > 0;
            }

            //The licence must cover the type of artifact
            if (!IsSupportedByLicense(artifactType))
            {
                authorized = false;
            }

            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
            return authorized ? Project.AuthorizationState.Authorized : Project.AuthorizationState.Prohibited;
        }

        /// <summary>
        /// Does the licence cover a type of artifact
        /// </summary>
        private static bool IsSupportedByLicense(Artifact.ArtifactTypeEnum artifactType)
        {
            bool supported = true;

            //Tasks not supported by requirements edition
            if (License.LicenseProductName == LicenseProductNameEnum.Requirements && artifactType == Artifact.ArtifactTypeEnum.Task)
            {
                supported = false;
            }

            //Only Requirements and Incidents supported by the defect tracking license
            if (License.LicenseProductName == LicenseProductNameEnum.Defect)
            {
                if (artifactType == Artifact.ArtifactTypeEnum.TestCase || artifactType == Artifact.ArtifactTypeEnum.TestRun
                    || artifactType == Artifact.ArtifactTypeEnum.TestSet || artifactType == Artifact.ArtifactTypeEnum.TestStep)
                {
                    supported = false;
                }
            }

            return supported;
        }

        #endregion

        #region Cached figures

        /// <summary>
        /// Recomputes the cached execution figures (the execution status of the test cases, the counts of the
        /// test case folders, test sets and test set folders, the status of the test cases in the releases) and
        /// the task progress of the project, from the test runs and tasks
        /// </summary>
        /// <param name="projectId">The project</param>
        /// <param name="runAsync">Do the work in the background and return at once</param>
        /// <param name="releaseId">Only the figures of this release (null for all of the project)</param>
        public void RefreshTestStatusAndTaskProgressCache(int projectId, bool runAsync, int? releaseId = null)
        {
            const string METHOD_NAME = "RefreshTestStatusAndTaskProgressCache";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);

            if (runAsync)
            {
                ThreadPool.QueueUserWorkItem(state =>
                {
                    try
                    {
                        RefreshCaches(projectId, releaseId);
                    }
                    catch (Exception exception)
                    {
                        Logger.LogErrorEvent(CLASS_NAME + METHOD_NAME, exception);
                        Logger.Flush();
                    }
                });
            }
            else
            {
                RefreshCaches(projectId, releaseId);
            }

            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
        }

        /// <summary>
        /// Does the work of RefreshTestStatusAndTaskProgressCache, in one transaction
        /// </summary>
        private void RefreshCaches(int projectId, int? releaseId)
        {
            using (NpgsqlConnection connection = OpenConnection())
            using (NpgsqlTransaction transaction = connection.BeginTransaction())
            {
                //The status of the test cases in the releases: that of the latest finished run in the release
                RefreshIn(connection, transaction,
                    "UPDATE TST_RELEASE_TEST_CASE RTC SET EXECUTION_STATUS_ID = COALESCE(LR.EXECUTION_STATUS_ID, @NotRun), EXECUTION_DATE = LR.END_DATE, ACTUAL_DURATION = LR.ACTUAL_DURATION " +
                    "FROM TST_RELEASE_TEST_CASE X " +
                    "INNER JOIN TST_TEST_CASE TC ON X.TEST_CASE_ID = TC.TEST_CASE_ID " +
                    "LEFT JOIN LATERAL (SELECT R.EXECUTION_STATUS_ID, R.END_DATE, R.ACTUAL_DURATION FROM TST_TEST_RUN R " +
                    "    WHERE R.TEST_CASE_ID = X.TEST_CASE_ID AND R.RELEASE_ID = X.RELEASE_ID AND R.IS_DELETED = FALSE AND R.END_DATE IS NOT NULL " +
                    "    ORDER BY R.END_DATE DESC, R.TEST_RUN_ID DESC LIMIT 1) LR ON TRUE " +
                    "WHERE RTC.RELEASE_ID = X.RELEASE_ID AND RTC.TEST_CASE_ID = X.TEST_CASE_ID AND TC.PROJECT_ID = @ProjectId " +
                    "AND (@ReleaseId IS NULL OR X.RELEASE_ID = @ReleaseId)",
                    projectId, releaseId);

                //The status of the test cases: that of the latest finished run
                RefreshIn(connection, transaction,
                    "UPDATE TST_TEST_CASE TC SET EXECUTION_STATUS_ID = COALESCE(LR.EXECUTION_STATUS_ID, @NotRun), EXECUTION_DATE = LR.END_DATE, ACTUAL_DURATION = LR.ACTUAL_DURATION " +
                    "FROM TST_TEST_CASE X " +
                    "LEFT JOIN LATERAL (SELECT R.EXECUTION_STATUS_ID, R.END_DATE, R.ACTUAL_DURATION FROM TST_TEST_RUN R " +
                    "    WHERE R.TEST_CASE_ID = X.TEST_CASE_ID AND R.IS_DELETED = FALSE AND R.END_DATE IS NOT NULL " +
                    "    ORDER BY R.END_DATE DESC, R.TEST_RUN_ID DESC LIMIT 1) LR ON TRUE " +
                    "WHERE TC.TEST_CASE_ID = X.TEST_CASE_ID AND X.PROJECT_ID = @ProjectId",
                    projectId, releaseId);

                //The counts of the test case folders: the test cases in the folder and its sub-folders
                RefreshIn(connection, transaction,
                    "WITH RECURSIVE TREE (ROOT_ID, TEST_CASE_FOLDER_ID) AS ( " +
                    "    SELECT TEST_CASE_FOLDER_ID, TEST_CASE_FOLDER_ID FROM TST_TEST_CASE_FOLDER WHERE PROJECT_ID = @ProjectId " +
                    "    UNION ALL " +
                    "    SELECT T.ROOT_ID, F.TEST_CASE_FOLDER_ID FROM TST_TEST_CASE_FOLDER F INNER JOIN TREE T ON F.PARENT_TEST_CASE_FOLDER_ID = T.TEST_CASE_FOLDER_ID), " +
                    "COUNTS AS ( " +
                    "    SELECT T.ROOT_ID, " +
                    "        COUNT(TC.TEST_CASE_ID) FILTER (WHERE TC.EXECUTION_STATUS_ID = 2) AS COUNT_PASSED, " +
                    "        COUNT(TC.TEST_CASE_ID) FILTER (WHERE TC.EXECUTION_STATUS_ID = 1) AS COUNT_FAILED, " +
                    "        COUNT(TC.TEST_CASE_ID) FILTER (WHERE TC.EXECUTION_STATUS_ID = 6) AS COUNT_CAUTION, " +
                    "        COUNT(TC.TEST_CASE_ID) FILTER (WHERE TC.EXECUTION_STATUS_ID = 5) AS COUNT_BLOCKED, " +
                    "        COUNT(TC.TEST_CASE_ID) FILTER (WHERE TC.EXECUTION_STATUS_ID = 3) AS COUNT_NOT_RUN, " +
                    "        COUNT(TC.TEST_CASE_ID) FILTER (WHERE TC.EXECUTION_STATUS_ID = 4) AS COUNT_NOT_APPLICABLE, " +
                    "        MAX(TC.EXECUTION_DATE) AS EXECUTION_DATE, SUM(TC.ESTIMATED_DURATION) AS ESTIMATED_DURATION, SUM(TC.ACTUAL_DURATION) AS ACTUAL_DURATION " +
                    "    FROM TREE T LEFT JOIN TST_TEST_CASE TC ON TC.TEST_CASE_FOLDER_ID = T.TEST_CASE_FOLDER_ID AND TC.IS_DELETED = FALSE " +
                    "    GROUP BY T.ROOT_ID) " +
                    "UPDATE TST_TEST_CASE_FOLDER F SET COUNT_PASSED = C.COUNT_PASSED, COUNT_FAILED = C.COUNT_FAILED, COUNT_CAUTION = C.COUNT_CAUTION, " +
                    "    COUNT_BLOCKED = C.COUNT_BLOCKED, COUNT_NOT_RUN = C.COUNT_NOT_RUN, COUNT_NOT_APPLICABLE = C.COUNT_NOT_APPLICABLE, " +
                    "    EXECUTION_DATE = C.EXECUTION_DATE, ESTIMATED_DURATION = C.ESTIMATED_DURATION, ACTUAL_DURATION = C.ACTUAL_DURATION " +
                    "FROM COUNTS C WHERE F.TEST_CASE_FOLDER_ID = C.ROOT_ID",
                    projectId, releaseId);

                //The counts of the test sets: the status of each test case in the set is that of its latest finished run in the set
                RefreshIn(connection, transaction,
                    "WITH STATUSES AS ( " +
                    "    SELECT STC.TEST_SET_ID, COALESCE(LR.EXECUTION_STATUS_ID, @NotRun) AS EXECUTION_STATUS_ID, LR.END_DATE, LR.ACTUAL_DURATION, TC.ESTIMATED_DURATION " +
                    "    FROM TST_TEST_SET_TEST_CASE STC " +
                    "    INNER JOIN TST_TEST_SET TS ON STC.TEST_SET_ID = TS.TEST_SET_ID " +
                    "    INNER JOIN TST_TEST_CASE TC ON STC.TEST_CASE_ID = TC.TEST_CASE_ID AND TC.IS_DELETED = FALSE " +
                    "    LEFT JOIN LATERAL (SELECT R.EXECUTION_STATUS_ID, R.END_DATE, R.ACTUAL_DURATION FROM TST_TEST_RUN R " +
                    "        WHERE R.TEST_SET_TEST_CASE_ID = STC.TEST_SET_TEST_CASE_ID AND R.IS_DELETED = FALSE AND R.END_DATE IS NOT NULL " +
                    "        ORDER BY R.END_DATE DESC, R.TEST_RUN_ID DESC LIMIT 1) LR ON TRUE " +
                    "    WHERE TS.PROJECT_ID = @ProjectId), " +
                    "COUNTS AS ( " +
                    "    SELECT TS.TEST_SET_ID, " +
                    "        COUNT(S.TEST_SET_ID) FILTER (WHERE S.EXECUTION_STATUS_ID = 2) AS COUNT_PASSED, " +
                    "        COUNT(S.TEST_SET_ID) FILTER (WHERE S.EXECUTION_STATUS_ID = 1) AS COUNT_FAILED, " +
                    "        COUNT(S.TEST_SET_ID) FILTER (WHERE S.EXECUTION_STATUS_ID = 6) AS COUNT_CAUTION, " +
                    "        COUNT(S.TEST_SET_ID) FILTER (WHERE S.EXECUTION_STATUS_ID = 5) AS COUNT_BLOCKED, " +
                    "        COUNT(S.TEST_SET_ID) FILTER (WHERE S.EXECUTION_STATUS_ID = 3) AS COUNT_NOT_RUN, " +
                    "        COUNT(S.TEST_SET_ID) FILTER (WHERE S.EXECUTION_STATUS_ID = 4) AS COUNT_NOT_APPLICABLE, " +
                    "        MAX(S.END_DATE) AS EXECUTION_DATE, SUM(S.ESTIMATED_DURATION) AS ESTIMATED_DURATION, SUM(S.ACTUAL_DURATION) AS ACTUAL_DURATION " +
                    "    FROM TST_TEST_SET TS LEFT JOIN STATUSES S ON TS.TEST_SET_ID = S.TEST_SET_ID " +
                    "    WHERE TS.PROJECT_ID = @ProjectId AND (@ReleaseId IS NULL OR TS.RELEASE_ID = @ReleaseId) " +
                    "    GROUP BY TS.TEST_SET_ID) " +
                    "UPDATE TST_TEST_SET T SET COUNT_PASSED = C.COUNT_PASSED, COUNT_FAILED = C.COUNT_FAILED, COUNT_CAUTION = C.COUNT_CAUTION, " +
                    "    COUNT_BLOCKED = C.COUNT_BLOCKED, COUNT_NOT_RUN = C.COUNT_NOT_RUN, COUNT_NOT_APPLICABLE = C.COUNT_NOT_APPLICABLE, " +
                    "    EXECUTION_DATE = C.EXECUTION_DATE, ESTIMATED_DURATION = C.ESTIMATED_DURATION, ACTUAL_DURATION = C.ACTUAL_DURATION " +
                    "FROM COUNTS C WHERE T.TEST_SET_ID = C.TEST_SET_ID",
                    projectId, releaseId);

                //The counts of the test set folders: the test sets in the folder and its sub-folders
                RefreshIn(connection, transaction,
                    "WITH RECURSIVE TREE (ROOT_ID, TEST_SET_FOLDER_ID) AS ( " +
                    "    SELECT TEST_SET_FOLDER_ID, TEST_SET_FOLDER_ID FROM TST_TEST_SET_FOLDER WHERE PROJECT_ID = @ProjectId " +
                    "    UNION ALL " +
                    "    SELECT T.ROOT_ID, F.TEST_SET_FOLDER_ID FROM TST_TEST_SET_FOLDER F INNER JOIN TREE T ON F.PARENT_TEST_SET_FOLDER_ID = T.TEST_SET_FOLDER_ID), " +
                    "COUNTS AS ( " +
                    "    SELECT T.ROOT_ID, COALESCE(SUM(TS.COUNT_PASSED), 0) AS COUNT_PASSED, COALESCE(SUM(TS.COUNT_FAILED), 0) AS COUNT_FAILED, " +
                    "        COALESCE(SUM(TS.COUNT_CAUTION), 0) AS COUNT_CAUTION, COALESCE(SUM(TS.COUNT_BLOCKED), 0) AS COUNT_BLOCKED, " +
                    "        COALESCE(SUM(TS.COUNT_NOT_RUN), 0) AS COUNT_NOT_RUN, COALESCE(SUM(TS.COUNT_NOT_APPLICABLE), 0) AS COUNT_NOT_APPLICABLE, " +
                    "        MAX(TS.EXECUTION_DATE) AS EXECUTION_DATE, SUM(TS.ESTIMATED_DURATION) AS ESTIMATED_DURATION, SUM(TS.ACTUAL_DURATION) AS ACTUAL_DURATION " +
                    "    FROM TREE T LEFT JOIN TST_TEST_SET TS ON TS.TEST_SET_FOLDER_ID = T.TEST_SET_FOLDER_ID AND TS.IS_DELETED = FALSE " +
                    "    GROUP BY T.ROOT_ID) " +
                    "UPDATE TST_TEST_SET_FOLDER F SET COUNT_PASSED = C.COUNT_PASSED, COUNT_FAILED = C.COUNT_FAILED, COUNT_CAUTION = C.COUNT_CAUTION, " +
                    "    COUNT_BLOCKED = C.COUNT_BLOCKED, COUNT_NOT_RUN = C.COUNT_NOT_RUN, COUNT_NOT_APPLICABLE = C.COUNT_NOT_APPLICABLE, " +
                    "    EXECUTION_DATE = C.EXECUTION_DATE, ESTIMATED_DURATION = C.ESTIMATED_DURATION, ACTUAL_DURATION = C.ACTUAL_DURATION " +
                    "FROM COUNTS C WHERE F.TEST_SET_FOLDER_ID = C.ROOT_ID",
                    projectId, releaseId);

                //The task progress of the project: the share of the estimated task effort that is done
                RefreshIn(connection, transaction,
                    "UPDATE TST_PROJECT P SET PERCENT_COMPLETE = COALESCE(( " +
                    "    SELECT CASE WHEN SUM(COALESCE(T.ESTIMATED_EFFORT, 0)) > 0 " +
                    "        THEN LEAST(100, GREATEST(0, ROUND(100.0 * SUM(GREATEST(COALESCE(T.ESTIMATED_EFFORT, 0) - COALESCE(T.REMAINING_EFFORT, T.ESTIMATED_EFFORT, 0), 0)) / SUM(COALESCE(T.ESTIMATED_EFFORT, 0))))) " +
                    "        ELSE NULL END " +
                    "    FROM TST_TASK T WHERE T.PROJECT_ID = P.PROJECT_ID AND T.IS_DELETED = FALSE), 0) " +
                    "WHERE P.PROJECT_ID = @ProjectId",
                    projectId, releaseId);

                transaction.Commit();
            }
        }

        private static void RefreshIn(NpgsqlConnection connection, NpgsqlTransaction transaction, string sql, int projectId, int? releaseId)
        {
            using (NpgsqlCommand command = new NpgsqlCommand(sql, connection, transaction))
            {
                command.Parameters.AddWithValue("ProjectId", projectId);
                command.Parameters.Add(new NpgsqlParameter("ReleaseId", NpgsqlTypes.NpgsqlDbType.Integer) { Value = releaseId.HasValue ? (object)releaseId.Value : DBNull.Value });
                command.Parameters.AddWithValue("NotRun", EXECUTION_STATUS_NOT_RUN);
                command.ExecuteNonQuery();
            }
        }

        #endregion
    }
}
