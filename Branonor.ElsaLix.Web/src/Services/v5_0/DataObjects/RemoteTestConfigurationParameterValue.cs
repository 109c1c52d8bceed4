namespace Branonor.ElsaLix.Web.Services.v5_0.DataObjects
{
    /// <summary>
    /// Represents a single test case parameter value in a configuration set entry
    /// </summary>
    public class RemoteTestConfigurationParameterValue
    {
        /// <summary>
        /// Holds the id of the test case parameter
        /// </summary>
        public int TestCaseParameterId;
        /// <summary>
        /// Holds the name of the test case parameter
        /// </summary>
        public string Name;
        /// <summary>
        /// Holds the value of the test case parameter
        /// </summary>
        public string Value;
    }
}
