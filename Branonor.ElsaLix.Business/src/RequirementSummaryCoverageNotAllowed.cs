using System;

namespace Branonor.ElsaLix.Business

{
    /// <summary>
    /// Represents an exception in trying to add coverage to a requirement summary item
    /// </summary>
    public class RequirementSummaryCoverageNotAllowed : System.ApplicationException
    {
        /// <summary>
        /// Summary requirements cannot take coverage, so linking one raises this. The name carries
        /// no Exception suffix, unlike most siblings.
        /// </summary>
        public RequirementSummaryCoverageNotAllowed()
        {
        }

        public RequirementSummaryCoverageNotAllowed(string message)
            : base(message)
        {
        }

        public RequirementSummaryCoverageNotAllowed(string message, Exception inner)
            : base(message, inner)
        {
        }
    }
}
