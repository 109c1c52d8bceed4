/*
 * Reads project groups, the roles a member can hold and group memberships from PostgreSQL, and
 * writes membership changes back. RetrieveById loads one group and, when asked, attaches the list
 * that RetrieveUserMembership returns, then accepts changes so the group is left as just loaded.
 * SaveUserMembership reads each membership's change-tracker state and turns Added, Deleted and
 * Modified into one INSERT, DELETE or UPDATE each, all inside a single transaction. It accepts
 * changes only after that transaction commits.
 */
using System;
using System.Collections.Generic;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using Npgsql;

namespace Branonor.ElsaLix.Business
{
    /// <summary>
    /// Manages the project groups (programs) and their members
    /// </summary>
    public class ProjectGroupManager : ManagerBase
    {
        private const string CLASS_NAME = "Branonor.ElsaLix.Business.ProjectGroupManager::";

        /// <summary>
        /// Retrieves a project group
        /// </summary>
        /// <param name="projectGroupId">The group</param>
        /// <param name="includeUsers">Fill in the members of the group</param>
        /// <returns>The group</returns>
        /// <exception cref="ArtifactNotExistsException">There is no such group</exception>
        public ProjectGroup RetrieveById(int projectGroupId, bool includeUsers = false)
        {
            const string METHOD_NAME = "RetrieveById";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);

            ProjectGroup projectGroup = QueryFirst<ProjectGroup>("SELECT * FROM TST_PROJECT_GROUP WHERE PROJECT_GROUP_ID = @ProjectGroupId", new { ProjectGroupId = projectGroupId });
            // A missing group is reported as ArtifactNotExistsException, so callers never receive
            // null from this method.
            if (projectGroup == null)
            {
                throw new ArtifactNotExistsException("Project group " + projectGroupId + " does not exist in the system");
            }
            if (includeUsers)
            {
                // Assigning Users changes the group, so AcceptChanges follows right after to leave
                // the loaded members as the group's starting state rather than as edits.
                projectGroup.Users = new TrackableCollection<ProjectGroupUser>(RetrieveUserMembership(projectGroupId));
                projectGroup.AcceptChanges();
            }

            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
            return projectGroup;
        }

        /// <summary>
        /// Retrieves the roles a member of a project group can have
        /// </summary>
        /// <param name="activeOnly">Only the active roles</param>
        /// <returns>The roles, by id</returns>
        public List<ProjectGroupRole> RetrieveRoles(bool activeOnly)
        {
            const string METHOD_NAME = "RetrieveRoles";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);

            // With activeOnly false the first condition holds for every row, so inactive roles
            // come back too; with true only rows with IS_ACTIVE pass.
            List<ProjectGroupRole> roles = Query<ProjectGroupRole>(
                "SELECT * FROM TST_PROJECT_GROUP_ROLE WHERE (@ActiveOnly = FALSE OR IS_ACTIVE = TRUE) ORDER BY PROJECT_GROUP_ROLE_ID", new { ActiveOnly = activeOnly });

            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
            return roles;
        }

        /// <summary>
        /// Retrieves the members of a project group
        /// </summary>
        /// <param name="projectGroupId">The group</param>
        /// <returns>The memberships, by the users' names</returns>
        public List<ProjectGroupUser> RetrieveUserMembership(int projectGroupId)
        {
            const string METHOD_NAME = "RetrieveUserMembership";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);

            // The INNER JOIN drops memberships whose user row is missing. The LEFT JOIN keeps
            // users without a profile: their null names sort last under PostgreSQL's ascending
            // default, and the user name orders them among themselves.
            List<ProjectGroupUser> memberships = Query<ProjectGroupUser>(
                "SELECT GU.* FROM TST_PROJECT_GROUP_USER GU INNER JOIN TST_USER U ON GU.USER_ID = U.USER_ID LEFT JOIN TST_USER_PROFILE P ON U.USER_ID = P.USER_ID " +
                "WHERE GU.PROJECT_GROUP_ID = @ProjectGroupId ORDER BY P.FIRST_NAME, P.LAST_NAME, U.USER_NAME", new { ProjectGroupId = projectGroupId });

            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
            return memberships;
        }

        /// <summary>
        /// Saves the changes made to the members of project groups: added memberships are inserted, deleted ones
        /// removed and the role of modified ones updated
        /// </summary>
        /// <param name="memberships">The memberships</param>
        /// <exception cref="ProjectDuplicateMembershipRecordException">An added user is already a member</exception>
        public void SaveUserMembership(List<ProjectGroupUser> memberships)
        {
            const string METHOD_NAME = "SaveUserMembership";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);

            // Every statement shares this connection and transaction. If any statement throws, the
            // using blocks dispose the transaction uncommitted, so no row changes at all.
            using (NpgsqlConnection connection = OpenConnection())
            using (NpgsqlTransaction transaction = connection.BeginTransaction())
            {
                foreach (ProjectGroupUser membership in memberships)
                {
                    string sql;
                    // Memberships in any other state, such as unchanged ones, reach the default
                    // branch and send no statement.
                    switch (membership.ChangeTracker.State)
                    {
                        case ObjectState.Added:
                            sql = "INSERT INTO TST_PROJECT_GROUP_USER (PROJECT_GROUP_ID, USER_ID, PROJECT_GROUP_ROLE_ID) VALUES (@ProjectGroupId, @UserId, @ProjectGroupRoleId)";
                            break;
                        case ObjectState.Deleted:
                            // A membership row is identified by group and user alone, so the
                            // delete and the update leave the role out of their WHERE clause. Each
                            // command is still given all three parameters.
                            sql = "DELETE FROM TST_PROJECT_GROUP_USER WHERE PROJECT_GROUP_ID = @ProjectGroupId AND USER_ID = @UserId";
                            break;
                        case ObjectState.Modified:
                            sql = "UPDATE TST_PROJECT_GROUP_USER SET PROJECT_GROUP_ROLE_ID = @ProjectGroupRoleId WHERE PROJECT_GROUP_ID = @ProjectGroupId AND USER_ID = @UserId";
                            break;
                        default:
                            continue;
                    }
                    using (NpgsqlCommand command = new NpgsqlCommand(sql, connection, transaction))
                    {
                        command.Parameters.AddWithValue("ProjectGroupId", membership.ProjectGroupId);
                        command.Parameters.AddWithValue("UserId", membership.UserId);
                        command.Parameters.AddWithValue("ProjectGroupRoleId", membership.ProjectGroupRoleId);
                        try
                        {
                            command.ExecuteNonQuery();
                        }
                        catch (PostgresException exception) when (exception.SqlState == "23505")
                        {
                            throw new ProjectDuplicateMembershipRecordException("That project group membership row already exists!", exception);
                        }
                    }
                }
                transaction.Commit();
            }
            // This runs only after Commit, so trackers are reset only once the database holds the
            // changes. Deleted memberships keep their Deleted state.
            foreach (ProjectGroupUser membership in memberships)
            {
                if (membership.ChangeTracker.State != ObjectState.Deleted)
                {
                    membership.AcceptChanges();
                }
            }

            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
        }
    }
}
