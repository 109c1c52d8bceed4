using System;

namespace Branonor.ElsaLix.Business
{
    /// <summary>
    /// Is used to declare that a user attempt to view/access an artifact that they don't have access to.
    /// </summary>
    public class ArtifactAuthorizationException : Exception
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public ArtifactAuthorizationException()
        {
        }

        /// <summary>
        /// Constructor with a message
        /// </summary>
        public ArtifactAuthorizationException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Constructor with an inner exception
        /// </summary>
        public ArtifactAuthorizationException(string message, Exception inner)
            : base(message, inner)
        {
        }
    }
}
