using System;
using System.Collections.Generic;

namespace Branonor.ElsaLix.Web.Services.v5_0.DataObjects
{
    /// <summary>
    /// Represents an automated test run in the system.
    /// </summary>
    /// <remarks>
    /// This class is used for automated tests that do NOT match the run-step format
    /// </remarks>
    public class RemoteAutomatedTestRun : RemoteTestRun
    {
        /// <summary>
        /// The format of the test run. should always be 1 for standard automated tests
        /// </summary>
        public int TestRunFormatId;

        //Public properties

        /// <summary>
        /// The name of the test-runner
        /// </summary>
        public string RunnerName;
        /// <summary>
        /// Name of the test that was run from the test-runner (if automated)
        /// </summary>
        public string RunnerTestName;
        /// <summary>
        /// The number of asserts (if automated)
        /// </summary>
        public int? RunnerAssertCount;
        /// <summary>
        /// The message (if automated)
        /// </summary>
        public string RunnerMessage;
        /// <summary>
        /// The stack-trace (if automated)
        /// </summary>
        public string RunnerStackTrace;

        /// <summary>
        /// The automation host (if automated)
        /// </summary>
        public int? AutomationHostId;
        /// <summary>
        /// The automation engine (if automated)
        /// </summary>
        public int? AutomationEngineId;
        /// <summary>
        /// The API key of the automation engine (used to create the run)
        /// </summary>
        public string AutomationEngineToken;
        /// <summary>
        /// The associated automation attachment ID if one was uploaded
        /// </summary>
        /// <remarks>
        /// Use the TestRun_AddAttachment web service method to upload log files
        /// </remarks>
        public int? AutomationAttachmentId;

        /// <summary>
        /// The list of optional test parameters
        /// </summary>
        public List<RemoteTestSetTestCaseParameter> Parameters;

        /// <summary>
        /// The date this test was scheduled (if automated and scheduled
        /// </summary>
        public Nullable<System.DateTime> ScheduledDate;

        /// <summary>
        /// The list of automated test steps that were executed. This should only be present if the run is executed in Run-Step Format
        /// </summary>
        public List<RemoteTestRunStep> TestRunSteps;

    }
}
