using System.Collections.Generic;

namespace Branonor.ElsaLix.Web.Services.v5_0.DataObjects
{
    /// <summary>
    /// Represents an automated test run in the system.
    /// </summary>
    /// <remarks>
    /// This class is used for automated tests that match the run-step format
    /// </remarks>
    public class RemoteManualTestRun : RemoteTestRun
    {
        /// <summary>
        /// The list of automated test steps that were executed. This should only be present if the run is executed in Run-Step Format
        /// </summary>
        public List<RemoteTestRunStep> TestRunSteps;
    }
}
