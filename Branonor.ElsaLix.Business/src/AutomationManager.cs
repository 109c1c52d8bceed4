using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;

namespace Branonor.ElsaLix.Business
{
    /// <summary>
    /// Manages the automation engines (the test tools the system knows by their token) and the automation hosts
    /// of a project (the machines that run automated test sets)
    /// </summary>
    public class AutomationManager : ManagerBase
    {
        private const string CLASS_NAME = "Branonor.ElsaLix.Business.AutomationManager::";

        #region Engines

        /// <summary>Retrieves an automation engine by its id</summary>
        /// <param name="automationEngineId">The id of the engine</param>
        /// <param name="fetchAutomationHosts">Kept for the callers; an engine carries no hosts</param>
        /// <returns>The engine</returns>
        /// <exception cref="ArtifactNotExistsException">No such engine</exception>
        public AutomationEngine RetrieveEngineById(int automationEngineId, bool fetchAutomationHosts = false)
        {
            const string METHOD_NAME = "RetrieveEngineById";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);
            AutomationEngine engine = QueryFirst<AutomationEngine>("SELECT * FROM TST_AUTOMATION_ENGINE WHERE AUTOMATION_ENGINE_ID = @Id", new { Id = automationEngineId });
            if (engine == null)
            {
                throw new ArtifactNotExistsException("Automation engine " + automationEngineId + " doesn't exist in the system.");
            }
            engine.StartTracking();
            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
            return engine;
        }

        /// <summary>Retrieves an automation engine by its token</summary>
        /// <param name="token">The token of the engine</param>
        /// <param name="fetchAutomationHosts">Kept for the callers; an engine carries no hosts</param>
        /// <returns>The engine</returns>
        /// <exception cref="ArtifactNotExistsException">No engine has the token</exception>
        public AutomationEngine RetrieveEngineByToken(string token, bool fetchAutomationHosts = false)
        {
            const string METHOD_NAME = "RetrieveEngineByToken";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);
            AutomationEngine engine = QueryFirst<AutomationEngine>("SELECT * FROM TST_AUTOMATION_ENGINE WHERE TOKEN = @Token", new { Token = token });
            if (engine == null)
            {
                throw new ArtifactNotExistsException("Automation engine with token '" + token + "' doesn't exist in the system.");
            }
            engine.StartTracking();
            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
            return engine;
        }

        /// <summary>Retrieves the automation engines, sorted by name</summary>
        /// <param name="activeOnly">Only the active engines</param>
        /// <param name="fetchAutomationHosts">Kept for the callers; an engine carries no hosts</param>
        public List<AutomationEngine> RetrieveEngines(bool activeOnly, bool fetchAutomationHosts = false)
        {
            return Query<AutomationEngine>("SELECT * FROM TST_AUTOMATION_ENGINE WHERE (IS_ACTIVE OR NOT @ActiveOnly) ORDER BY NAME, AUTOMATION_ENGINE_ID",
                new { ActiveOnly = activeOnly });
        }

        /// <summary>Inserts a new automation engine</summary>
        /// <param name="name">The name</param>
        /// <param name="token">The token (unique)</param>
        /// <param name="description">The description</param>
        /// <param name="active">Is it active</param>
        /// <param name="userId">The user making the change</param>
        /// <returns>The id of the new engine</returns>
        public int InsertEngine(string name, string token, string description, bool active, int userId)
        {
            const string METHOD_NAME = "InsertEngine";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);
            if (Scalar<long>("SELECT COUNT(*) FROM TST_AUTOMATION_ENGINE WHERE TOKEN = @Token", new { Token = token }) > 0)
            {
                throw new DataValidationException("An automation engine with the token '" + token + "' already exists.");
            }
            AutomationEngine engine = new AutomationEngine { Name = name, Token = token, Description = description, IsActive = active };
            int id = Insert(engine, "TST_AUTOMATION_ENGINE", "AUTOMATION_ENGINE_ID");
            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
            return id;
        }

        /// <summary>Saves the changes made to an automation engine</summary>
        /// <param name="engine">The engine</param>
        /// <param name="userId">The user making the change</param>
        public void UpdateEngine(AutomationEngine engine, int userId)
        {
            const string METHOD_NAME = "UpdateEngine";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);
            if (Scalar<long>("SELECT COUNT(*) FROM TST_AUTOMATION_ENGINE WHERE TOKEN = @Token AND AUTOMATION_ENGINE_ID <> @Id",
                new { Token = engine.Token, Id = engine.AutomationEngineId }) > 0)
            {
                throw new DataValidationException("An automation engine with the token '" + engine.Token + "' already exists.");
            }
            if (Update(engine, "TST_AUTOMATION_ENGINE", "AUTOMATION_ENGINE_ID") == 0)
            {
                throw new ArtifactNotExistsException("Automation engine " + engine.AutomationEngineId + " doesn't exist in the system.");
            }
            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
        }

        #endregion

        #region Hosts

        /// <summary>Retrieves an automation host by its id, as the lists show it</summary>
        /// <param name="automationHostId">The id of the host</param>
        /// <param name="includeDeleted">Also a host in the recycle bin</param>
        /// <exception cref="ArtifactNotExistsException">No such host (or deleted)</exception>
        public AutomationHostView RetrieveHostById(int automationHostId, bool includeDeleted = false)
        {
            AutomationHostView host = QueryFirst<AutomationHostView>(
                "SELECT * FROM VW_AUTOMATION_HOST_LIST WHERE AUTOMATION_HOST_ID = @Id AND (NOT IS_DELETED OR @IncludeDeleted)",
                new { Id = automationHostId, IncludeDeleted = includeDeleted });
            if (host == null)
            {
                throw new ArtifactNotExistsException("Automation host " + automationHostId + " doesn't exist in the system.");
            }
            return host;
        }

        /// <summary>Retrieves an automation host by its id, ready to be changed and saved with UpdateHost</summary>
        /// <param name="automationHostId">The id of the host</param>
        /// <param name="includeDeleted">Also a host in the recycle bin</param>
        /// <exception cref="ArtifactNotExistsException">No such host (or deleted)</exception>
        public AutomationHost RetrieveHostById2(int automationHostId, bool includeDeleted = false)
        {
            AutomationHost host = QueryFirst<AutomationHost>(
                "SELECT * FROM TST_AUTOMATION_HOST WHERE AUTOMATION_HOST_ID = @Id AND (NOT IS_DELETED OR @IncludeDeleted)",
                new { Id = automationHostId, IncludeDeleted = includeDeleted });
            if (host == null)
            {
                throw new ArtifactNotExistsException("Automation host " + automationHostId + " doesn't exist in the system.");
            }
            host.StartTracking();
            return host;
        }

        /// <summary>Retrieves the automation host of a project that has a token</summary>
        /// <param name="projectId">The id of the project</param>
        /// <param name="token">The token of the host</param>
        /// <param name="includeDeleted">Also a host in the recycle bin</param>
        /// <exception cref="ArtifactNotExistsException">No host of the project has the token</exception>
        public AutomationHostView RetrieveHostByToken(int projectId, string token, bool includeDeleted = false)
        {
            AutomationHostView host = QueryFirst<AutomationHostView>(
                "SELECT * FROM VW_AUTOMATION_HOST_LIST WHERE PROJECT_ID = @ProjectId AND TOKEN = @Token AND (NOT IS_DELETED OR @IncludeDeleted) ORDER BY IS_DELETED, AUTOMATION_HOST_ID",
                new { ProjectId = projectId, Token = token, IncludeDeleted = includeDeleted });
            if (host == null)
            {
                throw new ArtifactNotExistsException("Automation host with token '" + token + "' doesn't exist in project " + projectId + ".");
            }
            return host;
        }

        /// <summary>Retrieves the automation hosts of a project, filtered, sorted and paged</summary>
        /// <param name="projectId">The id of the project</param>
        /// <param name="sortProperty">The property to sort by</param>
        /// <param name="sortAscending">Sort ascending</param>
        /// <param name="startRow">The first row (1-based)</param>
        /// <param name="numberOfRows">The number of rows</param>
        /// <param name="filters">The filters (property name, value)</param>
        /// <param name="utcOffset">The offset of the user's time zone (hours)</param>
        /// <param name="includeDeleted">Also the hosts in the recycle bin</param>
        public List<AutomationHostView> RetrieveHosts(int projectId, string sortProperty, bool sortAscending, int startRow, int numberOfRows, Hashtable filters = null, double utcOffset = 0, bool includeDeleted = false)
        {
            TestingQuery query = new TestingQuery(typeof(AutomationHostView));
            query.Add("PROJECT_ID = {0}", projectId);
            if (!includeDeleted)
            {
                query.Add("NOT IS_DELETED");
            }
            query.AddFilters(filters, utcOffset);
            return query.Query<AutomationHostView>("SELECT * FROM VW_AUTOMATION_HOST_LIST WHERE TRUE" + query.Where
                + query.OrderAndPage(sortProperty, sortAscending, "NAME, AUTOMATION_HOST_ID", startRow, numberOfRows));
        }

        /// <summary>Inserts a new automation host into a project</summary>
        /// <returns>The id of the new host</returns>
        public int InsertHost(int projectId, string name, string token, string description, bool active, int userId)
        {
            const string METHOD_NAME = "InsertHost";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);
            DateTime now = DateTime.UtcNow;
            AutomationHost host = new AutomationHost
            {
                ProjectId = projectId,
                Name = name,
                Token = token,
                Description = description,
                IsActive = active,
                LastUpdateDate = now,
                ConcurrencyDate = now
            };
            int id = Insert(host, "TST_AUTOMATION_HOST", "AUTOMATION_HOST_ID");
            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
            return id;
        }

        /// <summary>Saves the changes made to an automation host</summary>
        /// <param name="host">The host (from RetrieveHostById2)</param>
        /// <param name="userId">The user making the change</param>
        /// <param name="rollbackId">The history change set being rolled back, if any</param>
        /// <exception cref="OptimisticConcurrencyException">Someone else changed the host since it was retrieved</exception>
        public void UpdateHost(AutomationHost host, int userId, long? rollbackId = null)
        {
            const string METHOD_NAME = "UpdateHost";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);
            DateTime concurrencyDate = host.ConcurrencyDate;
            DateTime now = DateTime.UtcNow;
            host.LastUpdateDate = now;
            host.ConcurrencyDate = now;
            int count = Execute("UPDATE TST_AUTOMATION_HOST SET NAME = @Name, TOKEN = @Token, DESCRIPTION = @Description, IS_ACTIVE = @IsActive, IS_DELETED = @IsDeleted, "
                + "IS_ATTACHMENTS = @IsAttachments, TAGS = @Tags, LAST_UPDATE_DATE = @Now, CONCURRENCY_DATE = @Now, LAST_CONTACT_DATE = @LastContactDate "
                + "WHERE AUTOMATION_HOST_ID = @Id AND ABS(EXTRACT(EPOCH FROM (CONCURRENCY_DATE - @ConcurrencyDate))) < 0.001",
                new { host.Name, host.Token, host.Description, host.IsActive, host.IsDeleted, host.IsAttachments, host.Tags, Now = now, host.LastContactDate, Id = host.AutomationHostId, ConcurrencyDate = concurrencyDate });
            if (count == 0)
            {
                host.ConcurrencyDate = concurrencyDate;
                if (Scalar<long>("SELECT COUNT(*) FROM TST_AUTOMATION_HOST WHERE AUTOMATION_HOST_ID = @Id", new { Id = host.AutomationHostId }) == 0)
                {
                    throw new ArtifactNotExistsException("Automation host " + host.AutomationHostId + " doesn't exist in the system.");
                }
                throw new OptimisticConcurrencyException("The automation host has been changed by another user since it was retrieved.");
            }
            host.AcceptChanges();
            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
        }

        /// <summary>Puts an automation host of a project in the recycle bin</summary>
        /// <exception cref="ArtifactNotExistsException">No such host in the project</exception>
        public void MarkHostAsDeleted(int projectId, int automationHostId, int userId)
        {
            const string METHOD_NAME = "MarkHostAsDeleted";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);
            DateTime now = DateTime.UtcNow;
            if (Execute("UPDATE TST_AUTOMATION_HOST SET IS_DELETED = TRUE, LAST_UPDATE_DATE = @Now, CONCURRENCY_DATE = @Now WHERE AUTOMATION_HOST_ID = @Id AND PROJECT_ID = @ProjectId",
                new { Now = now, Id = automationHostId, ProjectId = projectId }) == 0)
            {
                throw new ArtifactNotExistsException("Automation host " + automationHostId + " doesn't exist in project " + projectId + ".");
            }
            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
        }

        #endregion
    }
}
