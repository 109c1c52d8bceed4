using System;

namespace Branonor.ElsaLix.Business
{
    /// <summary>
    /// Is thrown when saving an entity would break a database constraint (e.g. a duplicate unique value)
    /// </summary>
    public class EntityConstraintViolationException : ApplicationException
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public EntityConstraintViolationException()
        {
        }

        /// <summary>
        /// Constructor with a message
        /// </summary>
        public EntityConstraintViolationException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Constructor with an inner exception
        /// </summary>
        public EntityConstraintViolationException(string message, Exception inner)
            : base(message, inner)
        {
        }
    }
}
