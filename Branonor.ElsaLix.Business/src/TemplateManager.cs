using System;
using System.Collections.Generic;
using System.Linq;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using Npgsql;

namespace Branonor.ElsaLix.Business
{
    /// <summary>
    /// Manages the project templates: the workflows, types, statuses, custom properties and lists that the
    /// projects of a template share
    /// </summary>
    public class TemplateManager : ManagerBase
    {
        private const string CLASS_NAME = "Branonor.ElsaLix.Business.TemplateManager::";

        /// <summary>
        /// Retrieves the template of a project
        /// </summary>
        /// <param name="projectId">The project</param>
        /// <returns>The template</returns>
        /// <exception cref="ArtifactNotExistsException">There is no such project</exception>
        public Template RetrieveForProject(int projectId)
        {
            const string METHOD_NAME = "RetrieveForProject";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);

            Template template = QueryFirst<Template>(
                "SELECT T.* FROM TST_PROJECT_TEMPLATE T INNER JOIN TST_PROJECT P ON T.PROJECT_TEMPLATE_ID = P.PROJECT_TEMPLATE_ID WHERE P.PROJECT_ID = @ProjectId",
                new { ProjectId = projectId });
            if (template == null)
            {
                throw new ArtifactNotExistsException("Project " + projectId + " does not exist in the system");
            }

            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
            return template;
        }

        /// <summary>
        /// Retrieves a template by its id
        /// </summary>
        /// <param name="projectTemplateId">The template</param>
        /// <returns>The template</returns>
        /// <exception cref="ArtifactNotExistsException">There is no such template</exception>
        public ProjectTemplate RetrieveById(int projectTemplateId)
        {
            const string METHOD_NAME = "RetrieveById";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);

            ProjectTemplate template = QueryFirst<ProjectTemplate>(
                "SELECT * FROM TST_PROJECT_TEMPLATE WHERE PROJECT_TEMPLATE_ID = @ProjectTemplateId", new { ProjectTemplateId = projectTemplateId });
            if (template == null)
            {
                throw new ArtifactNotExistsException("Project template " + projectTemplateId + " does not exist in the system");
            }

            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
            return template;
        }

        /// <summary>
        /// Retrieves the templates
        /// </summary>
        /// <param name="activeOnly">Only the active templates</param>
        /// <returns>The templates, by name</returns>
        public List<ProjectTemplate> Retrieve(bool activeOnly = false)
        {
            const string METHOD_NAME = "Retrieve";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);

            List<ProjectTemplate> templates = Query<ProjectTemplate>(
                "SELECT * FROM TST_PROJECT_TEMPLATE WHERE (@ActiveOnly = FALSE OR IS_ACTIVE = TRUE) ORDER BY NAME, PROJECT_TEMPLATE_ID",
                new { ActiveOnly = activeOnly });

            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
            return templates;
        }

        /// <summary>
        /// Adds a template, as a copy of an existing one (its types, statuses, workflows, custom properties,
        /// lists, ...); without an existing one, as a copy of the default template
        /// </summary>
        /// <param name="name">The name</param>
        /// <param name="description">The description</param>
        /// <param name="isActive">Is it active</param>
        /// <param name="existingProjectTemplateId">The template to copy (null for the default template)</param>
        /// <returns>The id of the new template</returns>
        public int Insert(string name, string description, bool isActive, int? existingProjectTemplateId = null)
        {
            const string METHOD_NAME = "Insert";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);

            if (String.IsNullOrWhiteSpace(name))
            {
                throw new DataValidationException("The name of the template is required");
            }
            int sourceTemplateId = existingProjectTemplateId ?? ProjectManager.DEFAULT_PROJECT_TEMPLATE_ID;
            RetrieveById(sourceTemplateId);

            int projectTemplateId;
            using (NpgsqlConnection connection = OpenConnection())
            using (NpgsqlTransaction transaction = connection.BeginTransaction())
            {
                using (NpgsqlCommand command = new NpgsqlCommand(
                    "INSERT INTO TST_PROJECT_TEMPLATE (NAME, DESCRIPTION, IS_ACTIVE) VALUES (@Name, @Description, @IsActive) RETURNING PROJECT_TEMPLATE_ID",
                    connection, transaction))
                {
                    command.Parameters.AddWithValue("Name", name.Trim());
                    command.Parameters.AddWithValue("Description", String.IsNullOrEmpty(description) ? (object)DBNull.Value : description);
                    command.Parameters.AddWithValue("IsActive", isActive);
                    projectTemplateId = Convert.ToInt32(command.ExecuteScalar());
                }

                new TemplateCopier(connection, transaction).Copy(sourceTemplateId, projectTemplateId);
                transaction.Commit();
            }

            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
            return projectTemplateId;
        }

        /// <summary>
        /// Saves the changes made to a template
        /// </summary>
        /// <param name="projectTemplate">The template</param>
        /// <exception cref="ArtifactNotExistsException">The template no longer exists</exception>
        public void Update(ProjectTemplate projectTemplate)
        {
            const string METHOD_NAME = "Update";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);

            if (String.IsNullOrWhiteSpace(projectTemplate.Name))
            {
                throw new DataValidationException("The name of the template is required");
            }
            if (Update(projectTemplate, "TST_PROJECT_TEMPLATE", "PROJECT_TEMPLATE_ID") == 0)
            {
                throw new ArtifactNotExistsException("Project template " + projectTemplate.ProjectTemplateId + " does not exist in the system");
            }

            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
        }

        /// <summary>
        /// Deletes a template with everything it holds. A template that projects or project groups still use
        /// cannot be deleted.
        /// </summary>
        /// <param name="userId">The user deleting it</param>
        /// <param name="projectTemplateId">The template</param>
        /// <exception cref="DataValidationException">Projects still use the template</exception>
        public void Delete(int userId, int projectTemplateId)
        {
            const string METHOD_NAME = "Delete";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);

            RetrieveById(projectTemplateId);
            long projectCount = Scalar<long>("SELECT COUNT(*) FROM TST_PROJECT WHERE PROJECT_TEMPLATE_ID = @ProjectTemplateId", new { ProjectTemplateId = projectTemplateId });
            if (projectCount > 0)
            {
                throw new DataValidationException("The project template is used by " + projectCount + " project(s) and cannot be deleted");
            }

            using (NpgsqlConnection connection = OpenConnection())
            using (NpgsqlTransaction transaction = connection.BeginTransaction())
            {
                Execute(connection, transaction, "UPDATE TST_PROJECT_GROUP SET PROJECT_TEMPLATE_ID = NULL WHERE PROJECT_TEMPLATE_ID = @ProjectTemplateId", projectTemplateId);
                new TemplateCopier(connection, transaction).Delete(projectTemplateId);
                Execute(connection, transaction, "DELETE FROM TST_PROJECT_TEMPLATE WHERE PROJECT_TEMPLATE_ID = @ProjectTemplateId", projectTemplateId);
                transaction.Commit();
            }

            Logger.LogInformationalEvent(CLASS_NAME + METHOD_NAME, "Project template " + projectTemplateId + " deleted by user " + userId);
            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
        }

        private static void Execute(NpgsqlConnection connection, NpgsqlTransaction transaction, string sql, int projectTemplateId)
        {
            using (NpgsqlCommand command = new NpgsqlCommand(sql, connection, transaction))
            {
                command.Parameters.AddWithValue("ProjectTemplateId", projectTemplateId);
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Can a user view (use) a template: a system administrator, a member of a project of the template,
        /// or a member of a project group whose template it is
        /// </summary>
        /// <param name="userId">The user</param>
        /// <param name="projectTemplateId">The template</param>
        /// <returns>True if authorized</returns>
        public bool IsAuthorizedToViewTemplate(int userId, int projectTemplateId)
        {
            const string METHOD_NAME = "IsAuthorizedToViewTemplate";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);

            bool authorized = Scalar<bool>(
                "SELECT EXISTS (SELECT 1 FROM TST_USER_PROFILE WHERE USER_ID = @UserId AND IS_ADMIN = TRUE) " +
                "OR EXISTS (SELECT 1 FROM TST_PROJECT_USER PU INNER JOIN TST_PROJECT P ON PU.PROJECT_ID = P.PROJECT_ID " +
                "    WHERE PU.USER_ID = @UserId AND P.PROJECT_TEMPLATE_ID = @ProjectTemplateId) " +
                "OR EXISTS (SELECT 1 FROM TST_PROJECT_GROUP_USER GU INNER JOIN TST_PROJECT_GROUP G ON GU.PROJECT_GROUP_ID = G.PROJECT_GROUP_ID " +
                "    WHERE GU.USER_ID = @UserId AND G.PROJECT_TEMPLATE_ID = @ProjectTemplateId)",
                new { UserId = userId, ProjectTemplateId = projectTemplateId });

            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
            return authorized;
        }

        /// <summary>
        /// Can a user change a template: a system administrator, or a user whose role in a project of the
        /// template is an administrator role
        /// </summary>
        /// <param name="userId">The user</param>
        /// <param name="projectTemplateId">The template</param>
        /// <returns>True if authorized</returns>
        public bool IsAuthorizedToEditTemplate(int userId, int projectTemplateId)
        {
            const string METHOD_NAME = "IsAuthorizedToEditTemplate";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);

            bool authorized = Scalar<bool>(
                "SELECT EXISTS (SELECT 1 FROM TST_USER_PROFILE WHERE USER_ID = @UserId AND IS_ADMIN = TRUE) " +
                "OR EXISTS (SELECT 1 FROM TST_PROJECT_USER PU INNER JOIN TST_PROJECT P ON PU.PROJECT_ID = P.PROJECT_ID " +
                "    INNER JOIN TST_PROJECT_ROLE R ON PU.PROJECT_ROLE_ID = R.PROJECT_ROLE_ID " +
                "    WHERE PU.USER_ID = @UserId AND P.PROJECT_TEMPLATE_ID = @ProjectTemplateId AND R.IS_ADMIN = TRUE AND R.IS_ACTIVE = TRUE)",
                new { UserId = userId, ProjectTemplateId = projectTemplateId });

            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
            return authorized;
        }

        /// <summary>
        /// Copies and deletes the rows that belong to a template: the rows of every table with a
        /// PROJECT_TEMPLATE_ID column (types, statuses, workflows, custom properties, lists, ...) and the rows of
        /// the tables that depend on those (transitions, list values, options, ...), as the foreign keys of the
        /// schema tell. The new rows get new ids, and their references are mapped to the copied rows.
        /// </summary>
        private class TemplateCopier
        {
            private readonly NpgsqlConnection connection;
            private readonly NpgsqlTransaction transaction;

            /// <summary>A foreign key column of a table</summary>
            private class ForeignKey
            {
                public string Table;
                public string Column;
                public string ReferencedTable;
            }

            /// <summary>The tables of the template, parents before children</summary>
            private readonly List<string> tables = new List<string>();
            private readonly Dictionary<string, List<ForeignKey>> foreignKeys = new Dictionary<string, List<ForeignKey>>();
            private readonly Dictionary<string, string> serialKeys = new Dictionary<string, string>();
            private readonly Dictionary<string, List<string>> columns = new Dictionary<string, List<string>>();

            /// <summary>The tables that are not copied with a template (the template itself, projects, groups)</summary>
            private static readonly string[] excludedTables = { "tst_project_template", "tst_project", "tst_project_group" };

            public TemplateCopier(NpgsqlConnection connection, NpgsqlTransaction transaction)
            {
                this.connection = connection;
                this.transaction = transaction;
                ReadSchema();
            }

            private List<object[]> Rows(string sql, params KeyValuePair<string, object>[] parameters)
            {
                using (NpgsqlCommand command = new NpgsqlCommand(sql, connection, transaction))
                {
                    foreach (KeyValuePair<string, object> parameter in parameters)
                    {
                        command.Parameters.AddWithValue(parameter.Key, parameter.Value ?? DBNull.Value);
                    }
                    List<object[]> rows = new List<object[]>();
                    using (NpgsqlDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            object[] values = new object[reader.FieldCount];
                            reader.GetValues(values);
                            rows.Add(values);
                        }
                    }
                    return rows;
                }
            }

            private static KeyValuePair<string, object> P(string name, object value)
            {
                return new KeyValuePair<string, object>(name, value);
            }

            /// <summary>
            /// Finds the tables of a template and orders them so that referenced tables come first
            /// </summary>
            private void ReadSchema()
            {
                //Every single-column foreign key of the schema
                List<ForeignKey> allKeys = Rows(
                    "SELECT CL.RELNAME, A.ATTNAME, RCL.RELNAME FROM PG_CONSTRAINT C " +
                    "INNER JOIN PG_CLASS CL ON C.CONRELID = CL.OID INNER JOIN PG_CLASS RCL ON C.CONFRELID = RCL.OID " +
                    "INNER JOIN PG_NAMESPACE N ON CL.RELNAMESPACE = N.OID " +
                    "INNER JOIN PG_ATTRIBUTE A ON A.ATTRELID = C.CONRELID AND A.ATTNUM = C.CONKEY[1] " +
                    "WHERE C.CONTYPE = 'f' AND ARRAY_LENGTH(C.CONKEY, 1) = 1 AND N.NSPNAME = CURRENT_SCHEMA()")
                    .Select(r => new ForeignKey { Table = (string)r[0], Column = (string)r[1], ReferencedTable = (string)r[2] }).ToList();

                //The tables with a PROJECT_TEMPLATE_ID column, then those that depend on a table of the template
                HashSet<string> templateTables = new HashSet<string>(Rows(
                    "SELECT C.TABLE_NAME FROM INFORMATION_SCHEMA.COLUMNS C INNER JOIN INFORMATION_SCHEMA.TABLES T ON C.TABLE_NAME = T.TABLE_NAME AND C.TABLE_SCHEMA = T.TABLE_SCHEMA " +
                    "WHERE C.TABLE_SCHEMA = CURRENT_SCHEMA() AND T.TABLE_TYPE = 'BASE TABLE' AND C.COLUMN_NAME = 'project_template_id'")
                    .Select(r => (string)r[0]).Where(t => !excludedTables.Contains(t)));
                //The tables that hold the data of projects and users (and those that depend on them) are never part of a template
                HashSet<string> projectTables = new HashSet<string>(Rows(
                    "SELECT C.TABLE_NAME FROM INFORMATION_SCHEMA.COLUMNS C INNER JOIN INFORMATION_SCHEMA.TABLES T ON C.TABLE_NAME = T.TABLE_NAME AND C.TABLE_SCHEMA = T.TABLE_SCHEMA " +
                    "WHERE C.TABLE_SCHEMA = CURRENT_SCHEMA() AND T.TABLE_TYPE = 'BASE TABLE' AND C.COLUMN_NAME = 'project_id'")
                    .Select(r => (string)r[0]));
                projectTables.UnionWith(new[] { "tst_project", "tst_user", "tst_project_group" });
                bool added = true;
                while (added)
                {
                    added = false;
                    foreach (ForeignKey key in allKeys)
                    {
                        if (!projectTables.Contains(key.Table) && projectTables.Contains(key.ReferencedTable))
                        {
                            projectTables.Add(key.Table);
                            added = true;
                        }
                    }
                }
                templateTables.ExceptWith(projectTables);

                //Then the tables that depend on a table of the template
                added = true;
                while (added)
                {
                    added = false;
                    foreach (ForeignKey key in allKeys)
                    {
                        if (!templateTables.Contains(key.Table) && templateTables.Contains(key.ReferencedTable)
                            && !excludedTables.Contains(key.Table) && !projectTables.Contains(key.Table))
                        {
                            templateTables.Add(key.Table);
                            added = true;
                        }
                    }
                }

                foreach (string table in templateTables)
                {
                    foreignKeys[table] = allKeys.Where(k => k.Table == table && templateTables.Contains(k.ReferencedTable) && k.ReferencedTable != table).ToList();
                    columns[table] = Rows("SELECT COLUMN_NAME FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_SCHEMA = CURRENT_SCHEMA() AND TABLE_NAME = @Table ORDER BY ORDINAL_POSITION", P("Table", table))
                        .Select(r => (string)r[0]).ToList();
                    List<object[]> serial = Rows(
                        "SELECT A.ATTNAME FROM PG_INDEX I INNER JOIN PG_ATTRIBUTE A ON A.ATTRELID = I.INDRELID AND A.ATTNUM = ANY(I.INDKEY) " +
                        "INNER JOIN PG_CLASS CL ON I.INDRELID = CL.OID INNER JOIN PG_NAMESPACE N ON CL.RELNAMESPACE = N.OID " +
                        "WHERE I.INDISPRIMARY AND CL.RELNAME = @Table AND N.NSPNAME = CURRENT_SCHEMA() AND I.INDNATTS = 1 " +
                        "AND PG_GET_SERIAL_SEQUENCE(CL.RELNAME, A.ATTNAME) IS NOT NULL", P("Table", table));
                    if (serial.Count == 1)
                    {
                        serialKeys[table] = (string)serial[0][0];
                    }
                }

                //References that the schema cannot declare (the incident statuses are made after the workflows that
                //name them): a column named as the key of a template table (or input_/output_ and that key)
                foreach (string table in templateTables)
                {
                    foreach (string column in columns[table])
                    {
                        if ((serialKeys.ContainsKey(table) && serialKeys[table] == column) || foreignKeys[table].Any(k => k.Column == column))
                        {
                            continue;
                        }
                        foreach (KeyValuePair<string, string> serialKey in serialKeys)
                        {
                            if (serialKey.Key != table && templateTables.Contains(serialKey.Key)
                                && (column == serialKey.Value || column == "input_" + serialKey.Value || column == "output_" + serialKey.Value))
                            {
                                foreignKeys[table].Add(new ForeignKey { Table = table, Column = column, ReferencedTable = serialKey.Key });
                                break;
                            }
                        }
                    }
                }

                //Parents first
                HashSet<string> placed = new HashSet<string>();
                while (placed.Count < templateTables.Count)
                {
                    List<string> ready = templateTables.Where(t => !placed.Contains(t) && foreignKeys[t].All(k => placed.Contains(k.ReferencedTable))).OrderBy(t => t).ToList();
                    if (ready.Count == 0)
                    {
                        //A cycle: take the rest in name order
                        ready = templateTables.Where(t => !placed.Contains(t)).OrderBy(t => t).ToList();
                    }
                    foreach (string table in ready)
                    {
                        placed.Add(table);
                        tables.Add(table);
                    }
                }
            }

            /// <summary>
            /// The condition that selects the rows of a table that belong to the template (directly, or through
            /// the row of a template table they depend on)
            /// </summary>
            private string Condition(string table, string alias, int depth)
            {
                if (columns[table].Contains("project_template_id"))
                {
                    return alias + ".project_template_id = @ProjectTemplateId";
                }
                if (depth > 10)
                {
                    return "FALSE";
                }
                List<string> conditions = new List<string>();
                int index = 0;
                foreach (ForeignKey key in foreignKeys[table])
                {
                    string parentAlias = alias + "_" + (index++);
                    string parentKey = serialKeys.ContainsKey(key.ReferencedTable) ? serialKeys[key.ReferencedTable] : null;
                    if (parentKey == null)
                    {
                        continue;
                    }
                    conditions.Add("EXISTS (SELECT 1 FROM " + key.ReferencedTable + " " + parentAlias + " WHERE " + parentAlias + "." + parentKey + " = " + alias + "." + key.Column
                        + " AND " + Condition(key.ReferencedTable, parentAlias, depth + 1) + ")");
                }
                return conditions.Count == 0 ? "FALSE" : "(" + String.Join(" OR ", conditions) + ")";
            }

            /// <summary>
            /// Copies the rows of one template into another
            /// </summary>
            public void Copy(int sourceTemplateId, int targetTemplateId)
            {
                //old id -> new id, by table
                Dictionary<string, Dictionary<long, long>> mappings = new Dictionary<string, Dictionary<long, long>>();
                foreach (string table in tables)
                {
                    mappings[table] = new Dictionary<long, long>();
                    List<string> tableColumns = columns[table];
                    string key = serialKeys.ContainsKey(table) ? serialKeys[table] : null;
                    List<object[]> rows = Rows("SELECT " + String.Join(", ", tableColumns.Select(c => "T." + c)) + " FROM " + table + " T WHERE " + Condition(table, "T", 0)
                        + (key != null ? " ORDER BY T." + key : ""), P("ProjectTemplateId", sourceTemplateId));

                    List<string> insertColumns = tableColumns.Where(c => c != key).ToList();
                    string sql = "INSERT INTO " + table + " (" + String.Join(", ", insertColumns) + ") VALUES (" + String.Join(", ", insertColumns.Select((c, i) => "@p" + i)) + ")"
                        + (key != null ? " RETURNING " + key : "");
                    foreach (object[] row in rows)
                    {
                        using (NpgsqlCommand command = new NpgsqlCommand(sql, connection, transaction))
                        {
                            for (int i = 0; i < insertColumns.Count; i++)
                            {
                                string column = insertColumns[i];
                                object value = row[tableColumns.IndexOf(column)];
                                if (column == "project_template_id")
                                {
                                    value = targetTemplateId;
                                }
                                else if (value != null && !(value is DBNull))
                                {
                                    ForeignKey foreignKey = foreignKeys[table].FirstOrDefault(k => k.Column == column);
                                    Dictionary<long, long> mapping;
                                    long newId;
                                    if (foreignKey != null && mappings.TryGetValue(foreignKey.ReferencedTable, out mapping) && mapping.TryGetValue(Convert.ToInt64(value), out newId))
                                    {
                                        value = (value is long) ? (object)newId : (object)Convert.ToInt32(newId);
                                    }
                                }
                                command.Parameters.AddWithValue("p" + i, value ?? DBNull.Value);
                            }
                            if (key != null)
                            {
                                object newKey = command.ExecuteScalar();
                                mappings[table][Convert.ToInt64(row[tableColumns.IndexOf(key)])] = Convert.ToInt64(newKey);
                            }
                            else
                            {
                                command.ExecuteNonQuery();
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// Deletes the rows of a template, children first
            /// </summary>
            public void Delete(int projectTemplateId)
            {
                for (int i = tables.Count - 1; i >= 0; i--)
                {
                    string table = tables[i];
                    using (NpgsqlCommand command = new NpgsqlCommand("DELETE FROM " + table + " T WHERE " + Condition(table, "T", 0), connection, transaction))
                    {
                        command.Parameters.AddWithValue("ProjectTemplateId", projectTemplateId);
                        command.ExecuteNonQuery();
                    }
                }
            }
        }
    }
}
