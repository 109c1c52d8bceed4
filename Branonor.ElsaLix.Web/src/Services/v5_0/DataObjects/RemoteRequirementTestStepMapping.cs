using System;
using System.Collections.Generic;

namespace Branonor.ElsaLix.Web.Services.v5_0.DataObjects
{
    /// <summary>
    /// Represents a mapping between a requirement and a test step
    /// </summary>
    public class RemoteRequirementTestStepMapping
    {
        /// <summary>
        /// The id of the requirement
        /// </summary>
        public int RequirementId;

        /// <summary>
        /// The id of the test step
        /// </summary>
        public int TestStepId;
    }
}
