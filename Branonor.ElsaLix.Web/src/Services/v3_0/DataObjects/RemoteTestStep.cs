/*
 * Describes one step of a test case: its position, description, expected result, sample data,
 * optional execution status, optional linked test case ID and last update date. It also inherits
 * the custom property fields.
 */
using Branonor.ElsaLix.DataModel;

namespace Branonor.ElsaLix.Web.Services.v3_0.DataObjects
{
    /// <summary>
    /// Represents a test step
    /// </summary>
    public class RemoteTestStep : RemoteArtifact
    {
        public int? TestStepId;

        public int TestCaseId;

        public int? ExecutionStatusId;

        public int Position;

        public string Description;

        public string ExpectedResult;

        public string SampleData;

        public int? LinkedTestCaseId;

        public System.DateTime LastUpdateDate;
    }
}
