using System;
using System.Collections.Generic;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;

namespace Branonor.ElsaLix.Business
{
    /// <summary>
    /// Retrieves the filters that the users saved for the lists of artifacts
    /// </summary>
    public class SavedFilterManager : ManagerBase
    {
        private const string CLASS_NAME = "Branonor.ElsaLix.Business.SavedFilterManager::";

        /// <summary>
        /// Retrieves the filters a user saved (without their entries)
        /// </summary>
        /// <param name="userId">The user</param>
        /// <param name="projectId">Only those of this project (null: all)</param>
        /// <returns>The filters with their project and artifact type names, by project and name</returns>
        public List<SavedFilter> Retrieve(int userId, int? projectId = null)
        {
            const string METHOD_NAME = "Retrieve";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);

            List<SavedFilter> savedFilters = Query<SavedFilter>(
                "SELECT * FROM VW_SAVED_FILTER_LIST WHERE USER_ID = @UserId AND (@AllProjects OR PROJECT_ID = @ProjectId) ORDER BY PROJECT_NAME, NAME, SAVED_FILTER_ID",
                new { UserId = userId, AllProjects = !projectId.HasValue, ProjectId = projectId ?? 0 });

            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
            return savedFilters;
        }

        /// <summary>
        /// Retrieves a saved filter with its entries
        /// </summary>
        /// <param name="savedFilterId">The filter</param>
        /// <returns>The filter, null if there is none</returns>
        public SavedFilter RetrieveById(int savedFilterId)
        {
            const string METHOD_NAME = "RetrieveById";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);

            SavedFilter savedFilter = QueryFirst<SavedFilter>("SELECT * FROM VW_SAVED_FILTER_LIST WHERE SAVED_FILTER_ID = @SavedFilterId", new { SavedFilterId = savedFilterId });
            if (savedFilter != null)
            {
                savedFilter.Entries = new TrackableCollection<SavedFilterEntry>(Query<SavedFilterEntry>(
                    "SELECT * FROM TST_SAVED_FILTER_ENTRY WHERE SAVED_FILTER_ID = @SavedFilterId ORDER BY ENTRY_KEY", new { SavedFilterId = savedFilterId }));
                savedFilter.AcceptChanges();
            }

            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
            return savedFilter;
        }
    }
}
