using System;
using System.Collections.Generic;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;

namespace Branonor.ElsaLix.Business
{
    /// <summary>
    /// Manages the test configuration sets of a project: the combinations of test case parameter values that a
    /// test set is run with
    /// </summary>
    public class TestConfigurationManager : ManagerBase
    {
        private const string CLASS_NAME = "Branonor.ElsaLix.Business.TestConfigurationManager::";

        /// <summary>Retrieves the test configuration sets of a project, sorted by name</summary>
        /// <param name="projectId">The id of the project</param>
        /// <param name="activeOnly">Only the active sets</param>
        public List<TestConfigurationSet> RetrieveSets(int projectId, bool activeOnly = false)
        {
            const string METHOD_NAME = "RetrieveSets";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);
            List<TestConfigurationSet> sets = Query<TestConfigurationSet>(
                "SELECT * FROM TST_TEST_CONFIGURATION_SET WHERE PROJECT_ID = @ProjectId AND (IS_ACTIVE OR NOT @ActiveOnly) ORDER BY NAME, TEST_CONFIGURATION_SET_ID",
                new { ProjectId = projectId, ActiveOnly = activeOnly });
            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
            return sets;
        }

        /// <summary>Retrieves a test configuration set by its id</summary>
        /// <param name="testConfigurationSetId">The id of the set</param>
        /// <param name="activeOnly">Only if it is active</param>
        /// <exception cref="ArtifactNotExistsException">No such set</exception>
        public TestConfigurationSet RetrieveSetById(int testConfigurationSetId, bool activeOnly = false)
        {
            const string METHOD_NAME = "RetrieveSetById";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);
            TestConfigurationSet set = QueryFirst<TestConfigurationSet>(
                "SELECT * FROM TST_TEST_CONFIGURATION_SET WHERE TEST_CONFIGURATION_SET_ID = @Id AND (IS_ACTIVE OR NOT @ActiveOnly)",
                new { Id = testConfigurationSetId, ActiveOnly = activeOnly });
            if (set == null)
            {
                throw new ArtifactNotExistsException("Test configuration set " + testConfigurationSetId + " doesn't exist in the system.");
            }
            set.StartTracking();
            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
            return set;
        }

        /// <summary>
        /// Retrieves the entries of a test configuration set of a project: one row per parameter value, the rows
        /// of one configuration sharing its entry id, in the order the configurations were made
        /// </summary>
        /// <param name="projectId">The id of the project</param>
        /// <param name="testConfigurationSetId">The id of the set</param>
        public List<TestConfigurationEntry> RetrieveEntries(int projectId, int testConfigurationSetId)
        {
            const string METHOD_NAME = "RetrieveEntries";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);
            List<TestConfigurationEntry> entries = Query<TestConfigurationEntry>(
                "SELECT ENT.* FROM VW_TEST_CONFIGURATION_ENTRY_LIST ENT INNER JOIN TST_TEST_CONFIGURATION_SET TCS ON TCS.TEST_CONFIGURATION_SET_ID = ENT.TEST_CONFIGURATION_SET_ID "
                + "WHERE TCS.PROJECT_ID = @ProjectId AND ENT.TEST_CONFIGURATION_SET_ID = @Id ORDER BY ENT.TEST_CONFIGURATION_ENTRY_ID, ENT.PARAMETER_NAME",
                new { ProjectId = projectId, Id = testConfigurationSetId });
            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
            return entries;
        }
    }
}
