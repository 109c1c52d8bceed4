using System;
namespace Branonor.ElsaLix.Business
{
    /// <summary>
    /// Is used to declare that a given business object fails to meet minimum data requirements
    /// </summary>
    public class DataValidationException: Exception
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public DataValidationException()
        {
        }

        /// <summary>
        /// Constructor with a message
        /// </summary>
        public DataValidationException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Constructor with an inner exception
        /// </summary>
        public DataValidationException(string message, Exception inner)
            : base(message, inner)
        {
        }
    }
}
