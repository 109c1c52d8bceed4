using System;
using System.Collections.Generic;

namespace Branonor.ElsaLix.Web.Services.v4_0.DataObjects
{
    /// <summary>
    /// Represents an automated test run
    /// </summary>
    public class RemoteAutomatedTestRun : RemoteTestRun
    {
        /// <summary>
        /// The format of the runner message (plain text or HTML)
        /// </summary>
        public int TestRunFormatId;

        /// <summary>
        /// The name of the automated tool that ran the test
        /// </summary>
        public string RunnerName;

        /// <summary>
        /// The name of the test in the automated tool
        /// </summary>
        public string RunnerTestName;

        /// <summary>
        /// The number of assertions (errors) reported by the tool
        /// </summary>
        public int? RunnerAssertCount;

        /// <summary>
        /// The message reported by the tool
        /// </summary>
        public string RunnerMessage;

        /// <summary>
        /// The stack trace (details) reported by the tool
        /// </summary>
        public string RunnerStackTrace;

        /// <summary>
        /// The automation host that ran the test
        /// </summary>
        public int? AutomationHostId;

        /// <summary>
        /// The automation engine that ran the test
        /// </summary>
        public int? AutomationEngineId;

        /// <summary>
        /// The token of the automation engine
        /// </summary>
        public string AutomationEngineToken;

        /// <summary>
        /// The attachment holding the automated test script
        /// </summary>
        public int? AutomationAttachmentId;

        /// <summary>
        /// The parameter values passed to the test script
        /// </summary>
        public List<RemoteTestSetTestCaseParameter> Parameters;

        /// <summary>
        /// The date the test is scheduled to run
        /// </summary>
        public DateTime? ScheduledDate;

        /// <summary>
        /// The steps of the test run
        /// </summary>
        public List<RemoteTestRunStep> TestRunSteps;
    }
}
