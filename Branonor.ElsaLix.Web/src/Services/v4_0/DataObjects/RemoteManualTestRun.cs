using System;
using System.Collections.Generic;

namespace Branonor.ElsaLix.Web.Services.v4_0.DataObjects
{
    /// <summary>
    /// Represents a manual test run
    /// </summary>
    public class RemoteManualTestRun : RemoteTestRun
    {
        /// <summary>
        /// The steps of the test run
        /// </summary>
        public List<RemoteTestRunStep> TestRunSteps;
    }
}
