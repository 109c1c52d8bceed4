using System;

namespace Branonor.ElsaLix.Business
{
    /// <summary>
    /// Thrown when a workflow that an artifact type still uses is deleted or made inactive
    /// </summary>
    public class WorkflowInUseException : ApplicationException
    {
        public WorkflowInUseException()
        {
        }

        public WorkflowInUseException(string message)
            : base(message)
        {
        }

        public WorkflowInUseException(string message, Exception inner)
            : base(message, inner)
        {
        }
    }

    /// <summary>
    /// Thrown when a workflow is made default while it is inactive
    /// </summary>
    public class WorkflowMustBeActiveException : ApplicationException
    {
        public WorkflowMustBeActiveException()
        {
        }

        public WorkflowMustBeActiveException(string message)
            : base(message)
        {
        }

        public WorkflowMustBeActiveException(string message, Exception inner)
            : base(message, inner)
        {
        }
    }
}
