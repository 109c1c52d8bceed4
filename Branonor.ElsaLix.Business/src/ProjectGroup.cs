namespace Branonor.ElsaLix.Business
{
    /// <summary>
    /// Manages the project groups within the system and their user membership
    /// </summary>
    public class ProjectGroup : DataAccess
    {
        //Private Constants
        private const string CLASS_NAME = "Branonor.ElsaLix.Business.ProjectGroup::";

        /// <summary>
        /// A list of the roles available for project group users
        /// </summary>
        public enum ProjectGroupRole : int
        {
            /// <summary>
            /// These values must match PROJECT_GROUP_ROLE_ID in TST_PROJECT_GROUP_ROLE, because
            /// they are put straight into SQL.
            /// </summary>
            GroupOwner = 1,
            Executive = 2
        }

        /// <summary>
        /// Creates an object for the object
        /// </summary>
        public ProjectGroup()
        {
            //Set the entering function event for the logging service
            Branonor.ElsaLix.Common.Logger.LogEnteringEvent(CLASS_NAME + "ProjectGroup");

            //Let the base class know which entity we're working with (gets the types and mappings)
            PopulateTableAndColumnMappings("http://www.branonor.com/ElsaLix/DataSets/ProjectGroupDataSet.xsd");

            //Set the exiting function event for the logging service
            Branonor.ElsaLix.Common.Logger.LogExitingEvent(CLASS_NAME + "ProjectGroup");
        }


        /// <summary>
        /// Retrieves all project groups in the system (used by admin section)
        /// </summary>
        /// <param name="filters">Any filters to apply</param>
        /// <param name="groupOwnerId">the id of the user. If -1, returns all groups</param>
        /// <returns>An enumerator containing a list of all the project groups in the system</returns>
        public Branonor.ElsaLix.DataSets.ProjectGroupData Retrieve(System.Collections.Hashtable filters, int groupOwnerId)
        {
            const string METHOD_NAME = CLASS_NAME + "Retrieve";
            Branonor.ElsaLix.Common.Logger.LogEnteringEvent(METHOD_NAME);

            Branonor.ElsaLix.DataSets.ProjectGroupData projectGroupDataSet = new Branonor.ElsaLix.DataSets.ProjectGroupData();
            try
            {
                //Add the filters as needed
                string sqlFilter = "";
                if (filters != null)
                {
                    // Each clause ends in " AND " and the list always closes with "1=1", so the
                    // text stays valid for any mix of filters, including none. For example, Name
                    // "Alpha" alone gives "WHERE PRG.NAME LIKE 'Alpha%' AND 1=1 ".
                    sqlFilter += "WHERE ";
                    if (filters["Name"] != null)
                    {
                        // Name and WebSite match on a prefix: "Alpha" finds "Alpha" and
                        // "Alphabet", but not "The Alpha".
                        sqlFilter += "PRG.NAME LIKE '" + SqlEncode((string)filters["Name"]) + "%' AND ";
                    }
                    if (filters["WebSite"] != null)
                    {
                        sqlFilter += "PRG.WEBSITE LIKE '" + SqlEncode((string)filters["WebSite"]) + "%' AND ";
                    }
                    if (filters["ActiveYn"] != null)
                    {
                        sqlFilter += "PRG.ACTIVE_YN = '" + SqlEncode((string)filters["ActiveYn"]) + "' AND ";
                    }
                    if (filters["DefaultYn"] != null)
                    {
                        sqlFilter += "PRG.DEFAULT_YN = '" + SqlEncode((string)filters["DefaultYn"]) + "' AND ";
                    }

                    //Specific filter needed for Project Group Id
                    int projectGroupId;
                    // An id that does not parse as an integer is dropped without error, so the
                    // query then runs without an id restriction.
                    if (filters["ProjectGroupId"] != null && int.TryParse(filters["ProjectGroupId"].ToString(), out projectGroupId))
                    {
                        sqlFilter = sqlFilter + "PRG.PROJECT_GROUP_ID = " + projectGroupId + " AND ";
                    }
                    sqlFilter += "1=1 ";
                }

                // -1 means no owner restriction. Any other value limits the result to groups where
                // that user holds the GroupOwner role, and the owner conditions are added after
                // the filter text with AND.
                if (groupOwnerId == -1)
                {
                    //For full admins
                    SelectCommand =
                        @"SELECT
						PRG.PROJECT_GROUP_ID,
						PRG.NAME,
                        PRG.DESCRIPTION,
                        PRG.WEBSITE,
						PRG.ACTIVE_YN,
                        PRG.DEFAULT_YN
					FROM
						TST_PROJECT_GROUP PRG
					" + sqlFilter +
                        " ORDER BY PRG.NAME ASC";
                }
                else
                {
                    //For group owners
                    SelectCommand =
                        @"SELECT
						PRG.PROJECT_GROUP_ID,
						PRG.NAME,
                        PRG.DESCRIPTION,
                        PRG.WEBSITE,
						PRG.ACTIVE_YN,
						PRG.DEFAULT_YN
					FROM
						TST_PROJECT_GROUP PRG
					INNER JOIN TST_PROJECT_GROUP_USER PGU ON
						PRG.PROJECT_GROUP_ID = PGU.PROJECT_GROUP_ID 
					" + sqlFilter +
                    @" AND
						PGU.USER_ID = " + groupOwnerId.ToString() + @"
					AND
						PGU.PROJECT_GROUP_ROLE_ID = " + (int)ProjectGroupRole.GroupOwner + @"
					ORDER BY PRG.NAME ASC";
                }

                //Fill the dataset
                Fill(projectGroupDataSet, "ProjectGroup");
            }
            catch (System.Exception exception)
            {
                Branonor.ElsaLix.Common.Logger.LogErrorEvent(METHOD_NAME, exception);
                Branonor.ElsaLix.Common.Logger.Flush();
                throw exception;
            }
            Branonor.ElsaLix.Common.Logger.LogExitingEvent(METHOD_NAME);
            return projectGroupDataSet;
        }

        /// <summary>
        /// Generates the tooltip for the group progress indicator
        /// </summary>
        /// <param name="dataRowView">The data from the progress summary table</param>
        /// <returns>The tooltip</returns>
        public static string GenerateTaskProgressTooltip(System.Data.DataRowView dataRowView)
        {
            // Given TaskCount 4 and percentages 50, 25, 0 and 25, this builds "# Tasks=4, On
            // Schedule=50%, Running Late=25%, Starting Late=0%, Not Started=25%", with labels
            // taken from the resources. The percentages are read only when there is at least one
            // task.
            int taskCount = (int)dataRowView["TaskCount"];
            if (taskCount == 0)
            {
                return GlobalResources.General.Global_NoTasks;
            }
            else
            {
                string strReturn =
                    "# " + GlobalResources.General.Global_Tasks + "=" + taskCount + ", " +
                    GlobalResources.General.Task_OnSchedule + "=" + (int)dataRowView["TaskPercentOnTime"] + "%, " +
                    GlobalResources.General.Task_RunningLate + "=" + (int)dataRowView["TaskPercentLateFinish"] + "%, " +
                    GlobalResources.General.Task_StartingLate + "=" + (int)dataRowView["TaskPercentLateStart"] + "%, " +
                    GlobalResources.General.Task_NotStarted + "=" + (int)dataRowView["TaskPercentNotStart"] + "%";
                return strReturn;
            }
        }

        /// <summary>
        /// Inserts a project group into the system (used by WebServices)
        /// </summary>
        /// <param name="isActive">Is the project group active?</param>
        /// <param name="isDefault">Is the project group default?</param>
        public int Insert(string name, string description, string website, bool isActive, bool isDefault)
        {
            const string METHOD_NAME = CLASS_NAME + "Insert";
            Branonor.ElsaLix.Common.Logger.LogEnteringEvent(METHOD_NAME);

            Branonor.ElsaLix.DataSets.ProjectGroupData projectGroupDataSet = new Branonor.ElsaLix.DataSets.ProjectGroupData();

            try
            {
                string activeYn = (isActive ? "Y" : "N");
                string defaultYn = (isDefault ? "Y" : "N");

                // This is checked before anything is written, so a rejected call leaves the
                // database untouched.
                if (!isActive && isDefault)
                {
                    throw new ProjectGroupDefaultException("You cannot make an inactive project group the default one in the system.");
                }

                Branonor.ElsaLix.DataSets.ProjectGroupData.ProjectGroupRow projectGroupDataRow;
                projectGroupDataRow = projectGroupDataSet.ProjectGroup.AddProjectGroupRow(name, description, website, activeYn, defaultYn);
                // Empty description or website strings are stored as NULL rather than as "".
                if (description == "")
                {
                    projectGroupDataRow.SetDescriptionNull();
                }
                if (website == "")
                {
                    projectGroupDataRow.SetWebsiteNull();
                }

                //Now clear the list and re-populate
                Clear();
                PropertyItems.Add(new DataAccessProperty("Name", DataAccessProperty.DataAccessPropertyType.InsertData));
                PropertyItems.Add(new DataAccessProperty("Description", DataAccessProperty.DataAccessPropertyType.InsertData));
                PropertyItems.Add(new DataAccessProperty("Website", DataAccessProperty.DataAccessPropertyType.InsertData));
                PropertyItems.Add(new DataAccessProperty("ActiveYn", DataAccessProperty.DataAccessPropertyType.InsertData));
                PropertyItems.Add(new DataAccessProperty("DefaultYn", DataAccessProperty.DataAccessPropertyType.InsertData));
                // The key is marked InsertKey so the base class can return the generated id into
                // the row. It is read back from that row below.
                PropertyItems.Add(new DataAccessProperty("ProjectGroupId", DataAccessProperty.DataAccessPropertyType.InsertKey));

                //Insert the row
                Insert(projectGroupDataSet, "ProjectGroup");

                //Get the new primary key
                int projectGroupId = projectGroupDataSet.ProjectGroup[0].ProjectGroupId;

                //If setting as the default group, reset the other rows
                if (isDefault)
                {
                    ExecuteNonQuery(
                        @"UPDATE
						TST_PROJECT_GROUP
					SET
						DEFAULT_YN = 'N'
					WHERE
						PROJECT_GROUP_ID <> " + projectGroupId, false);
                }

                Branonor.ElsaLix.Common.Logger.LogExitingEvent(METHOD_NAME);
                return projectGroupId;
            }
            catch (System.Exception exception)
            {
                Branonor.ElsaLix.Common.Logger.LogErrorEvent(METHOD_NAME, exception);
                Branonor.ElsaLix.Common.Logger.Flush();
                throw exception;
            }
        }

        /// <summary>
        /// Deletes a project group object
        /// </summary>
        /// <param name="projectGroupId">The id of the project group to delete</param>
        public void Delete(int projectGroupId)
        {
            const string METHOD_NAME = CLASS_NAME + "Delete";
            Branonor.ElsaLix.Common.Logger.LogEnteringEvent(METHOD_NAME);

            try
            {
                //First retrieve the project group to make sure its not the default group
                Branonor.ElsaLix.DataSets.ProjectGroupData projectGroupDataSet = RetrieveById(projectGroupId);
                // RetrieveById throws ArtifactNotExistsException for an unknown id, so a missing
                // group never reaches the delete steps.
                if (projectGroupDataSet.ProjectGroup[0].DefaultYn == "Y")
                {
                    throw new ProjectGroupDefaultException("You cannot delete the default project group.");
                }

                //First reset any projects associated with this group to the default
                int defaultProjectGroupId = GetDefault();
                // Projects are re-pointed and memberships removed before the group row is deleted.
                // That way no project or membership is left referring to a group that no longer
                // exists.
                ExecuteNonQuery(
                    @"UPDATE
						TST_PROJECT
					SET
						PROJECT_GROUP_ID = " + defaultProjectGroupId + @"
					WHERE
						PROJECT_GROUP_ID = " + projectGroupId, false);

                //Now remove any project users that are associated with this group
                ExecuteNonQuery(
                    @"DELETE FROM
						TST_PROJECT_GROUP_USER
					WHERE
						PROJECT_GROUP_ID = " + projectGroupId, false);

                //Now delete the project group itself
                ExecuteNonQuery(
                    @"DELETE FROM
						TST_PROJECT_GROUP
					WHERE
						PROJECT_GROUP_ID = " + projectGroupId, false);

            }
            catch (System.Exception exception)
            {
                Branonor.ElsaLix.Common.Logger.LogErrorEvent(METHOD_NAME, exception);
                Branonor.ElsaLix.Common.Logger.Flush();
                throw exception;
            }
            Branonor.ElsaLix.Common.Logger.LogExitingEvent(METHOD_NAME);
        }

        /// <summary>
        /// Updates project group object
        /// </summary>
        public void Update(Branonor.ElsaLix.DataSets.ProjectGroupData projectGroupDataSet)
        {
            const string METHOD_NAME = CLASS_NAME + "Update";
            Branonor.ElsaLix.Common.Logger.LogEnteringEvent(METHOD_NAME);

            try
            {
                //Cannot make inactive if the default
                //Cannot turn off the default flag unless another project group has default flag

                //Get the id of the project group marked as default now
                int defaultProjectGroupId = -1;
                foreach (Branonor.ElsaLix.DataSets.ProjectGroupData.ProjectGroupRow row in projectGroupDataSet.ProjectGroup)
                {
                    // This checks the final values, so the row is rejected whether or not either
                    // flag was changed in this edit.
                    if (row.ActiveYn == "N" && row.DefaultYn == "Y")
                    {
                        throw new ProjectGroupDefaultException("You cannot make an inactive project group the default one in the system.");
                    }
                    // A change from "Y" to "N" is rejected outright. The only way to move the
                    // default is to set "Y" on another group, which clears this one further down.
                    // Comparing the Current and Original row versions is what tells a real change
                    // apart from a row that was already "N".
                    if (row["DefaultYn", System.Data.DataRowVersion.Current].ToString() == "N" && row["DefaultYn", System.Data.DataRowVersion.Original].ToString() == "Y")
                    {
                        throw new ProjectGroupDefaultException("You need to have at one project group set as the default in the system.");
                    }
                    // A row switching from "N" to "Y" becomes the new default. If several rows in
                    // the set do this, the last one in table order wins and all the others are
                    // cleared afterwards.
                    if (row["DefaultYn", System.Data.DataRowVersion.Current].ToString() == "Y" && row["DefaultYn", System.Data.DataRowVersion.Original].ToString() == "N")
                    {
                        defaultProjectGroupId = row.ProjectGroupId;
                    }
                }

                //Update
                Clear();
                PropertyItems.Add(new DataAccessProperty("Name", DataAccessProperty.DataAccessPropertyType.UpdateData));
                PropertyItems.Add(new DataAccessProperty("Description", DataAccessProperty.DataAccessPropertyType.UpdateData));
                PropertyItems.Add(new DataAccessProperty("Website", DataAccessProperty.DataAccessPropertyType.UpdateData));
                PropertyItems.Add(new DataAccessProperty("ActiveYn", DataAccessProperty.DataAccessPropertyType.UpdateData));
                PropertyItems.Add(new DataAccessProperty("DefaultYn", DataAccessProperty.DataAccessPropertyType.UpdateData));
                PropertyItems.Add(new DataAccessProperty("ProjectGroupId", DataAccessProperty.DataAccessPropertyType.UpdateKey));

                //Update the row
                Update(projectGroupDataSet, "ProjectGroup", ArtifactType.None, -1);

                //If setting as the default group, reset the other rows
                if (defaultProjectGroupId != -1)
                {
                    ExecuteNonQuery(
                        @"UPDATE
						TST_PROJECT_GROUP
					SET
						DEFAULT_YN = 'N'
					WHERE
						PROJECT_GROUP_ID <> " + defaultProjectGroupId, false);
                }
            }
            catch (System.Exception exception)
            {
                Branonor.ElsaLix.Common.Logger.LogErrorEvent(METHOD_NAME, exception);
                Branonor.ElsaLix.Common.Logger.Flush();
                throw exception;
            }
            Branonor.ElsaLix.Common.Logger.LogExitingEvent(METHOD_NAME);
        }

        /// <summary>
        /// Retrieves a project group by id
        /// </summary>
        /// <param name="projectGroupId">The id of the project group</param>
        public Branonor.ElsaLix.DataSets.ProjectGroupData RetrieveById(int projectGroupId)
        {
            return RetrieveById(projectGroupId, false);
        }

        /// <summary>
        /// Determines if a user is a project group admin
        /// </summary>
        /// <param name="userId">The id of the user</param>
        /// <returns>TRUE if there are membership rows in projects groups</returns>
        /// <remarks>
        /// We don't need to check the global role any more because the user logging in
        /// to the admin section IS a full admin
        /// </remarks>
        public bool IsAdmin(int userId)
        {
            const string METHOD_NAME = CLASS_NAME + "IsAdmin";
            Branonor.ElsaLix.Common.Logger.LogEnteringEvent(METHOD_NAME);

            try
            {
                //Now retrieve the datasets for project group membership
                Branonor.ElsaLix.DataSets.ProjectGroupData projectGroupDataSet = new Branonor.ElsaLix.DataSets.ProjectGroupData();
                // Only the GroupOwner role counts here. A user who holds only the Executive role
                // gets false.
                SelectCommand =
                    @"SELECT
						PGU.PROJECT_GROUP_ID,
						PGU.USER_ID,
						PGU.PROJECT_GROUP_ROLE_ID
					FROM
						TST_PROJECT_GROUP_USER PGU
					WHERE
						PGU.USER_ID = " + userId + @"
					AND
						PGU.PROJECT_GROUP_ROLE_ID = " + (int)ProjectGroupRole.GroupOwner;

                //Fill the dataset and check if we have any result rows
                Fill(projectGroupDataSet, "ProjectGroupUser");

                Branonor.ElsaLix.Common.Logger.LogExitingEvent(METHOD_NAME);
                // True when the user owns at least one group, whichever group it is.
                return (projectGroupDataSet.ProjectGroupUser.Count > 0);
            }
            catch (System.Exception exception)
            {
                Branonor.ElsaLix.Common.Logger.LogErrorEvent(METHOD_NAME, exception);
                Branonor.ElsaLix.Common.Logger.Flush();
                throw exception;
            }
        }

        /// <summary>
        /// Retrieves a project group by id
        /// </summary>
        /// <param name="projectGroupId">The id of the project group</param>
        /// <param name="includeMembership">Do you want to include user membership and roles in the dataset</param>
        /// <returns>The project group dataset</returns>
        public Branonor.ElsaLix.DataSets.ProjectGroupData RetrieveById(int projectGroupId, bool includeMembership)
        {
            const string METHOD_NAME = CLASS_NAME + "RetrieveById";
            Branonor.ElsaLix.Common.Logger.LogEnteringEvent(METHOD_NAME);

            try
            {
                //Create the filter hash
                System.Collections.Hashtable filters = new System.Collections.Hashtable();
                // This reuses the general Retrieve with no owner restriction, so inactive groups
                // are found too.
                filters.Add("ProjectGroupId", projectGroupId);

                //First we retrieve the main project detail table
                Branonor.ElsaLix.DataSets.ProjectGroupData projectGroupDataSet = Retrieve(filters, -1);

                //If we have no rows returned, throw an exception
                if (projectGroupDataSet.ProjectGroup.Count == 0)
                {
                    throw new ArtifactNotExistsException("Project Group " + projectGroupId + " doesn't exist in the system");
                }

                //Optionally retrieve the project members data as well
                if (includeMembership)
                {
                    // The membership rows go into the ProjectGroupUser table of the same dataset
                    // as the group row. Users with no middle initial get a single space between
                    // first and last name, because RTRIM removes the space that would otherwise be
                    // left.
                    SelectCommand =
                        @"SELECT
						PGU.PROJECT_GROUP_ID,
						PGU.USER_ID,
						PGU.PROJECT_GROUP_ROLE_ID,
						PRG.NAME AS PROJECT_GROUP_NAME,
						(RTRIM(USR.FIRST_NAME + ' ' + ISNULL(USR.MIDDLE_INITIAL,'')) + ' ' + USR.LAST_NAME) AS FULL_NAME,
                        USR.USER_NAME,
						PGR.NAME AS PROJECT_GROUP_ROLE_NAME
					FROM
						TST_PROJECT_GROUP PRG 
					INNER JOIN TST_PROJECT_GROUP_USER PGU ON
						PRG.PROJECT_GROUP_ID = PGU.PROJECT_GROUP_ID
					INNER JOIN TST_USER USR ON
						PGU.USER_ID = USR.USER_ID
					INNER JOIN TST_PROJECT_GROUP_ROLE PGR ON
						PGU.PROJECT_GROUP_ROLE_ID = PGR.PROJECT_GROUP_ROLE_ID
					WHERE
						PRG.PROJECT_GROUP_ID = " + projectGroupId + @"
					ORDER BY FULL_NAME";

                    //Fill the dataset
                    Fill(projectGroupDataSet, "ProjectGroupUser");
                }

                Branonor.ElsaLix.Common.Logger.LogExitingEvent(METHOD_NAME);
                return projectGroupDataSet;
            }
            catch (ArtifactNotExistsException exception)
            {
                //We don't actually log this since it is a logic exception in calling module
                //We just pass it through
                throw exception;
            }
            catch (System.Exception exception)
            {
                Branonor.ElsaLix.Common.Logger.LogErrorEvent(METHOD_NAME, exception);
                Branonor.ElsaLix.Common.Logger.Flush();
                throw exception;
            }
        }

        /// <summary>
        /// Saves the project group membership (will either create a new row, update a row, or
        /// delete a row based on the dataset data provided)
        /// </summary>
        /// <param name="projectGroupDataSet">The membership dataset for a project group</param>
        /// <returns>Nothing</returns>
        public void SaveUserMembership(Branonor.ElsaLix.DataSets.ProjectGroupData projectGroupDataSet)
        {
            const string METHOD_NAME = CLASS_NAME + "SaveUserMembership";
            Branonor.ElsaLix.Common.Logger.LogEnteringEvent(METHOD_NAME);

            try
            {
                //Reset the list and re-map using the project membership mappings
                Clear();
                // One mapping serves all three operations. Inserts write all three columns,
                // updates change only the role keyed by group and user, and deletes remove by
                // group and user.
                PropertyItems.Add(new DataAccessProperty("ProjectGroupId", DataAccessProperty.DataAccessPropertyType.InsertData));
                PropertyItems.Add(new DataAccessProperty("UserId", DataAccessProperty.DataAccessPropertyType.InsertData));
                PropertyItems.Add(new DataAccessProperty("ProjectGroupRoleId", DataAccessProperty.DataAccessPropertyType.InsertData));
                PropertyItems.Add(new DataAccessProperty("ProjectGroupRoleId", DataAccessProperty.DataAccessPropertyType.UpdateData));
                PropertyItems.Add(new DataAccessProperty("ProjectGroupId", DataAccessProperty.DataAccessPropertyType.UpdateKey));
                PropertyItems.Add(new DataAccessProperty("UserId", DataAccessProperty.DataAccessPropertyType.UpdateKey));
                PropertyItems.Add(new DataAccessProperty("ProjectGroupId", DataAccessProperty.DataAccessPropertyType.DeleteKey));
                PropertyItems.Add(new DataAccessProperty("UserId", DataAccessProperty.DataAccessPropertyType.DeleteKey));

                //Now save the datasets using the base class function
                //These will determine whether we need to insert, update or delete
                try
                {
                    // The base Save chooses insert, update or delete for each row from that row's
                    // state in the dataset.
                    Save(projectGroupDataSet, "ProjectGroupUser");
                }
                catch (DataAccessConstraintViolationException)
                {
                    throw new ProjectDuplicateMembershipRecordException("That project group membership row already exists!");
                }
            }
            catch (ProjectDuplicateMembershipRecordException exception)
            {
                // A duplicate is logged as a warning rather than an error, then passed on to the
                // caller.
                Branonor.ElsaLix.Common.Logger.LogWarningEvent(METHOD_NAME, exception.Message);
                Branonor.ElsaLix.Common.Logger.Flush();
                throw exception;
            }
            catch (System.Exception exception)
            {
                Branonor.ElsaLix.Common.Logger.LogErrorEvent(METHOD_NAME, exception);
                Branonor.ElsaLix.Common.Logger.Flush();
                throw exception;
            }
            Branonor.ElsaLix.Common.Logger.LogExitingEvent(METHOD_NAME);
        }

        /// <summary>
        /// Retrieves the list of active project groups
        /// </summary>
        /// <returns>The data table containing the list of active project groups</returns>
        public Branonor.ElsaLix.DataSets.ProjectGroupData RetrieveActive()
        {
            const string METHOD_NAME = CLASS_NAME + "RetrieveActive";
            Branonor.ElsaLix.Common.Logger.LogEnteringEvent(METHOD_NAME);

            try
            {
                //Instantiate the filter hash and populate
                System.Collections.Hashtable filters = new System.Collections.Hashtable();
                // Only the ActiveYn filter is set, so default groups are included as long as they
                // are active.
                filters.Add("ActiveYn", "Y");

                //Use the base retrieve function and limit it to active groups
                Branonor.ElsaLix.DataSets.ProjectGroupData projectGroupDataSet = Retrieve(filters, -1);

                Branonor.ElsaLix.Common.Logger.LogExitingEvent(METHOD_NAME);
                return projectGroupDataSet;
            }
            catch (System.Exception exception)
            {
                Branonor.ElsaLix.Common.Logger.LogErrorEvent(METHOD_NAME, exception);
                Branonor.ElsaLix.Common.Logger.Flush();
                throw exception;
            }
        }

        /// <summary>
        /// Retrieves the roles that group users can have
        /// </summary>
        /// <param name="activeOnly">Only retrieve active roles</param>
        /// <returns>DataSet containing the available roles</returns>
        /// <remarks>
        /// Currently various hard-coded numbers are used in the user management section.  For
        /// example, if we added a new role this code would require both the view and the code be
        /// modified to support it.  As a result we load this data for the front-end display
        /// and it gets created as a constant so that the server code can reference it
        /// </remarks>
        public System.Data.DataSet RetrieveRoles(bool activeOnly)
        {
            System.Data.DataSet dataSet = new System.Data.DataSet();

            const string METHOD_NAME = CLASS_NAME + "RetrieveRoles";
            Branonor.ElsaLix.Common.Logger.LogEnteringEvent(METHOD_NAME);

            try
            {
                //Set the select command
                SelectCommand =
                    @"SELECT
						PROJECT_GROUP_ROLE_ID AS ProjectGroupRoleId,
                        NAME AS Name,
                        DESCRIPTION AS Description,
                        ACTIVE_YN AS ActiveYn
					FROM
						TST_PROJECT_GROUP_ROLE ";
                // Each fragment ends in a space so the pieces join into valid SQL whether or not
                // the WHERE part is added.
                if (activeOnly)
                {
                    SelectCommand +=
                        @"WHERE
						ACTIVE_YN = 'Y' ";
                }
                SelectCommand +=
                    @"ORDER BY PROJECT_GROUP_ROLE_ID";

                //Fill the dataset
                Fill(dataSet, "ProjectGroupRole");
            }
            catch (System.Exception exception)
            {
                Branonor.ElsaLix.Common.Logger.LogErrorEvent(METHOD_NAME, exception);
                Branonor.ElsaLix.Common.Logger.Flush();
                throw exception;
            }
            Branonor.ElsaLix.Common.Logger.LogExitingEvent(METHOD_NAME);
            return dataSet;
        }

        /// <summary>
        /// Gets the id of the project group marked as default
        /// </summary>
        /// <returns>The id of the default project group</returns>
        public int GetDefault()
        {
            const string METHOD_NAME = CLASS_NAME + "GetDefault";
            Branonor.ElsaLix.Common.Logger.LogEnteringEvent(METHOD_NAME);

            try
            {
                //Instantiate the filter hash and populate
                System.Collections.Hashtable filters = new System.Collections.Hashtable();
                filters.Add("DefaultYn", "Y");

                //Use the base retrieve function and limit it to the default project group
                Branonor.ElsaLix.DataSets.ProjectGroupData projectGroupDataSet = Retrieve(filters, -1);
                // No default group counts as an error, because Delete relies on always having
                // somewhere to move projects.
                if (projectGroupDataSet.ProjectGroup.Count == 0)
                {
                    throw new ProjectGroupDefaultException("Unable to locate a default project group");
                }
                // If more than one group is marked default, the first one by name is returned.
                int projectGroupId = projectGroupDataSet.ProjectGroup[0].ProjectGroupId;
                Branonor.ElsaLix.Common.Logger.LogExitingEvent(METHOD_NAME);
                return projectGroupId;
            }
            catch (System.Exception exception)
            {
                Branonor.ElsaLix.Common.Logger.LogErrorEvent(METHOD_NAME, exception);
                Branonor.ElsaLix.Common.Logger.Flush();
                throw exception;
            }
        }

        /// <summary>
        /// Checks if a user is a member of a project group
        /// </summary>
        /// <param name="projectGroupId">The id of the project group</param>
        /// <param name="userId">The id of the user</param>
        /// <returns>True if user is a member of a the project group</returns>
        public bool IsAuthorized(int userId, int projectGroupId)
        {
            const string METHOD_NAME = CLASS_NAME + "IsAuthorized";
            Branonor.ElsaLix.Common.Logger.LogEnteringEvent(METHOD_NAME);

            try
            {
                //Now retrieve the datasets for project group membership
                Branonor.ElsaLix.DataSets.ProjectGroupData projectGroupDataSet = new Branonor.ElsaLix.DataSets.ProjectGroupData();
                // Any role counts as membership here, not only GroupOwner.
                SelectCommand =
                    @"SELECT
						PGU.PROJECT_GROUP_ID,
						PGU.USER_ID,
						PGU.PROJECT_GROUP_ROLE_ID
					FROM
						TST_PROJECT_GROUP_USER PGU
					WHERE
						PGU.USER_ID = " + userId + @"
					AND
						PGU.PROJECT_GROUP_ID = " + projectGroupId;

                //Fill the dataset and check if we have any result rows
                Fill(projectGroupDataSet, "ProjectGroupUser");

                Branonor.ElsaLix.Common.Logger.LogExitingEvent(METHOD_NAME);
                return (projectGroupDataSet.ProjectGroupUser.Count > 0);
            }
            catch (System.Exception exception)
            {
                Branonor.ElsaLix.Common.Logger.LogErrorEvent(METHOD_NAME, exception);
                Branonor.ElsaLix.Common.Logger.Flush();
                throw exception;
            }
        }
    }
}
