using System;

namespace Branonor.ElsaLix.Business
{
    /// <summary>
    /// Is used to declare that an infinite recursion condition has occurred
    /// </summary>
    public class DataAccessInfiniteRecursionException : Exception
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public DataAccessInfiniteRecursionException()
        {
        }

        /// <summary>
        /// Constructor with a message
        /// </summary>
        public DataAccessInfiniteRecursionException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Constructor with an inner exception
        /// </summary>
        public DataAccessInfiniteRecursionException(string message, Exception inner)
            : base(message, inner)
        {
        }
    }
}
