using System;
namespace Branonor.ElsaLix.Business
{
    /// <summary>
    /// Is used to declare that the data access layer has failed to save the artifact because of
    /// concurrency conflict errors, i.e. another update occurred between the fetch and store operation
    /// </summary>
    public class DataAccessConcurrencyException : Exception
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public DataAccessConcurrencyException()
        {
        }

        /// <summary>
        /// Constructor with a message
        /// </summary>
        public DataAccessConcurrencyException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Constructor with an inner exception
        /// </summary>
        public DataAccessConcurrencyException(string message, Exception inner)
            : base(message, inner)
        {
        }
    }
}
