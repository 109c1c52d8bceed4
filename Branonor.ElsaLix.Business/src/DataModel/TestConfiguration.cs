using System;

namespace Branonor.ElsaLix.DataModel
{
    /// <summary>
    /// A set of test configurations: the combinations of parameter values a test set runs with (table TST_TEST_CONFIGURATION_SET)
    /// </summary>
    public class TestConfigurationSet : Entity
    {
        /// <summary>The id of the configuration set</summary>
        public int TestConfigurationSetId { get; set; }
        /// <summary>The id of the project</summary>
        public int ProjectId { get; set; }
        /// <summary>The name</summary>
        public string Name { get; set; }
        /// <summary>The description</summary>
        public string Description { get; set; }
        /// <summary>Is it in use</summary>
        public bool IsActive { get; set; }
        /// <summary>When it was created</summary>
        public DateTime CreationDate { get; set; }
        /// <summary>When it was last changed</summary>
        public DateTime LastUpdatedDate { get; set; }
        /// <summary>The date used to detect concurrent changes</summary>
        public DateTime ConcurrencyDate { get; set; }
    }

    /// <summary>
    /// The value one parameter takes in one configuration (entry) of a configuration set
    /// (table TST_TEST_CONFIGURATION_ENTRY, read through VW_TEST_CONFIGURATION_ENTRY_LIST)
    /// </summary>
    public class TestConfigurationEntry : Entity
    {
        /// <summary>The id of the configuration (one row of the set, shared by its parameter values)</summary>
        public int TestConfigurationEntryId { get; set; }
        /// <summary>The id of the configuration set</summary>
        public int TestConfigurationSetId { get; set; }
        /// <summary>The id of the test case parameter</summary>
        public int TestCaseParameterId { get; set; }
        /// <summary>The name of the parameter</summary>
        public string ParameterName { get; set; }
        /// <summary>The value of the parameter</summary>
        public string ParameterValue { get; set; }
    }
}
