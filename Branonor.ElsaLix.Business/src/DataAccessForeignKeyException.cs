using System;
namespace Branonor.ElsaLix.Business
{
    /// <summary>
    /// Is used to declare that an issue with a foreign key constraint due to the data being deleted
    /// </summary>
    public class DataAccessForeignKeyException: Exception
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public DataAccessForeignKeyException()
        {
        }

        /// <summary>
        /// Constructor with a message
        /// </summary>
        public DataAccessForeignKeyException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Constructor with an inner exception
        /// </summary>
        public DataAccessForeignKeyException(string message, Exception inner)
            : base(message, inner)
        {
        }
    }
}
