using Branonor.ElsaLix.DataModel;
using System.Collections.Generic;

namespace Branonor.ElsaLix.Web.Services.v3_0.DataObjects
{
    /// <summary>
    /// Represents an automated test run
    /// </summary>
    public class RemoteAutomatedTestRun : RemoteTestRun
    {
        /// <summary>
        /// Declared here, not on RemoteTestRun, so only automated runs carry a ProjectId.
        /// </summary>
        public int? ProjectId;

        public string RunnerName;

        public string RunnerTestName;

        public int? RunnerAssertCount;

        public string RunnerMessage;

        public string RunnerStackTrace;

        public int? AutomationHostId;

        public int? AutomationEngineId;

        public string AutomationEngineToken;

        public int? AutomationAttachmentId;

        /// <summary>
        /// Each entry is a plain name/value pair.
        /// </summary>
        public List<RemoteTestSetTestCaseParameter> Parameters;

        public System.DateTime? ScheduledDate;
    }

    /// <summary>
    /// Represents a manual test run
    /// </summary>
    public class RemoteManualTestRun : RemoteTestRun
    {
        /// <summary>
        /// Manual runs carry their steps here; automated runs carry the runner fields instead.
        /// </summary>
        public List<RemoteTestRunStep> TestRunSteps;
    }

    /// <summary>
    /// Represents a paramater values for a hetergenous execution
    /// </summary>
    public class RemoteTestSetTestCaseParameter
    {
        public string Name;

        public string Value;
    }
}
