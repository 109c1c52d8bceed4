using System;

namespace Branonor.ElsaLix.Business

{
    /// <summary>
    /// Represents an exception in trying to link an artifact to a summary item
    /// </summary>
    public class ArtifactLinkSummaryItemException : System.ApplicationException
    {
        /// <summary>
        /// Summary items cannot be the target of an artifact link; this is raised instead of
        /// creating one. Message overloads pass straight to ApplicationException.
        /// </summary>
        public ArtifactLinkSummaryItemException()
        {
        }

        public ArtifactLinkSummaryItemException(string message)
            : base(message)
        {
        }

        public ArtifactLinkSummaryItemException(string message, Exception inner)
            : base(message, inner)
        {
        }
    }
}
