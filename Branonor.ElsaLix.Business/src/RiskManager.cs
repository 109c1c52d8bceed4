using System;
using System.Collections.Generic;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;

namespace Branonor.ElsaLix.Business
{
    /// <summary>
    /// The risks of a project and the risk statuses of the project templates
    /// </summary>
    public class RiskManager : ManagerBase
    {
        private const string CLASS_NAME = "Branonor.ElsaLix.Business.RiskManager::";

        /// <summary>
        /// Retrieves a risk
        /// </summary>
        /// <param name="riskId">The risk</param>
        /// <param name="includeDeleted">Also if it is deleted</param>
        /// <returns>The risk</returns>
        /// <exception cref="ArtifactNotExistsException">No such risk</exception>
        public Risk Risk_RetrieveById(int riskId, bool includeDeleted = false)
        {
            Risk risk = QueryFirst<Risk>("SELECT * FROM TST_RISK WHERE RISK_ID = @RiskId AND (NOT IS_DELETED OR @IncludeDeleted)",
                new { RiskId = riskId, IncludeDeleted = includeDeleted });
            if (risk == null)
            {
                throw new ArtifactNotExistsException("Risk " + riskId + " does not exist");
            }
            return risk;
        }

        /// <summary>
        /// Retrieves the risk statuses of a project template
        /// </summary>
        /// <param name="projectTemplateId">The project template</param>
        /// <param name="activeOnly">Only the active ones</param>
        /// <param name="sortByName">By name instead of by position</param>
        /// <returns>The statuses</returns>
        public List<RiskStatus> RiskStatus_Retrieve(int projectTemplateId, bool activeOnly, bool sortByName = false)
        {
            return Query<RiskStatus>(
                "SELECT * FROM TST_RISK_STATUS WHERE PROJECT_TEMPLATE_ID = @ProjectTemplateId AND (IS_ACTIVE OR NOT @ActiveOnly) " +
                "ORDER BY CASE WHEN @SortByName THEN NAME END, POSITION, RISK_STATUS_ID",
                new { ProjectTemplateId = projectTemplateId, ActiveOnly = activeOnly, SortByName = sortByName });
        }
    }
}
