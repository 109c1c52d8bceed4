using System;
namespace Branonor.ElsaLix.Business
{
    /// <summary>
    /// Is used to declare that a constraint in the data access layer has been violated
    /// </summary>
    public class DataAccessConstraintViolationException: Exception
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public DataAccessConstraintViolationException()
        {
        }

        /// <summary>
        /// Constructor with a message
        /// </summary>
        public DataAccessConstraintViolationException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Constructor with an inner exception
        /// </summary>
        public DataAccessConstraintViolationException(string message, Exception inner)
            : base(message, inner)
        {
        }
    }
}
